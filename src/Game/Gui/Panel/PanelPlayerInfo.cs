/*
 * Shows the player's profile panel: money, level progress, best wins, rankings, ID, nickname, VIP
 * level, monthly-card days, avatar choice and the Facebook bind button. The values are read from
 * the Player singleton and design tables. Awake builds the event dispatcher and wires the buttons.
 * Each enable starts InitPanel, which waits until every child sprite has an atlas and then fills
 * in all fields. A Facebook bind click goes through the panel's own Event dispatcher to
 * FacebookBindTokenReq, which sends a bind-token request. Avatar choice writes
 * PlayerInfo.PhotoNum, and the confirm button sends that number to the server.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Play;
using Game.Option;
using Game.Core.Common;
using Game.Common;
using Game.Core.Design;
using Game.Design.Table;
using Game.Net.Gamble;
using Game.Core.TcpNet;
using Game.Core.Event;
using TcpNet;

//Facebook
using Game.Play.Rank;

namespace Game.Gui.Panel
{
	public class PanelPlayerInfo : PanelBase 
	{
		#region sprites
		[SerializeField] private GameObject _photoPanelObj;
		[SerializeField] private GameObject[] _photoObjs;
		#endregion

		#region label

		[SerializeField] private UISlider _levelUISlider;
		[SerializeField] private UILabel _moneyLable;
		[SerializeField] private UILabel _levelLable;
		[SerializeField] private UILabel _maxWinMoneyLable;
		[SerializeField] private UILabel _maxWinJPMoneyLable;

		[SerializeField] private UILabel _friendRankLable;
		[SerializeField] private UILabel _worldRankLable;
		[SerializeField] private UILabel _playerGIDLable;
		[SerializeField] private UILabel _levelProgressLabel;
		[SerializeField] private UILabel _nickNameLable;
		[SerializeField] private UILabel _monthDaysLabel;
		[SerializeField] private UILabel _vipLevelLabel;

		#endregion
		
		#region detail ui
		[SerializeField] private UISprite _photoSprite;
		[SerializeField] private UISprite _vipBtnBgSprite;
		[SerializeField] private UISprite _fbBtnBgSprite;
		[SerializeField] private UISprite _fbBtnBindSprite;
		[SerializeField] private UISprite _fbBtnUnBindSprite;
		#endregion

		#region Btn
		[SerializeField] private GameObject _btnOpenVipPanel ;
		[SerializeField] private GameObject _btnOpenPhotoPanel ;
		[SerializeField] private GameObject _btnClosePanelPlayerInfo ;
		[SerializeField] private GameObject _btnDeterminePhoto ;
		[SerializeField] private UIButton _btnFBBind;

		#endregion

		#region fb
		[SerializeField] private UITexture _photoFbTexture;
		[SerializeField] private UITexture _previewFbTexture;
		#endregion

		/// <summary>
		/// Dispatcher created in ButtonEventInit and set to null in OnPanelDestroy; the bind
		/// button's click is routed through it so other code can also listen for CLICK_FB_BIND.
		/// </summary>
		public EventDispatcher<PanelPlayerInfoEvent> Event { get; private set; }

		/// <summary>
		/// Greys out and disables the bind button and swaps to the "bound" sprite;
		/// ShowFBBindBtnStatus also uses it for Facebook logins.
		/// </summary>
		public void DisabledFBBindBtn()
		{
			_fbBtnBgSprite.color = Color.gray;
			_btnFBBind.enabled = false;
			_fbBtnUnBindSprite.enabled = false;
			_fbBtnBindSprite.enabled = true;
		}

		/// <summary>
		/// The IsValid check keeps repeated calls from stacking a second dispatch delegate on the
		/// same onClick list.
		/// </summary>
		public void RegisterEventListener()
		{
			if(!EventDelegate.IsValid(_btnFBBind.onClick))
			{
				EventDelegate.Add(_btnFBBind.onClick, ()=> Event.Dispatch(PanelPlayerInfoEventType.CLICK_FB_BIND), true);
			}
		}

		protected override void OnPanelAwake () 
		{
			// The photo chooser starts hidden and is shown only by OpenPhotoPanel.
			_photoPanelObj.SetActive(false);
			ButtonEventInit();
		}
		
		protected override void OnPanelStart () 
		{
		}
		
		protected override void OnPanelUpdate () 
		{
		}

		protected override void OnPanelEnable () 
		{
			// Runs as a coroutine so the labels are filled only after the sprites are ready; it
			// restarts on every enable, so values are refreshed each time the panel opens.
			StartCoroutine(InitPanel());
		}

		protected override void OnPanelDisable () 
		{
		}
		
		protected override void OnPanelDestroy () 
		{
			
			if(Event != null)
			{
				Event.RemoveListener(PanelPlayerInfoEventType.CLICK_FB_BIND, FacebookBindTokenReq);
				Event = null;
			}
		}
		
		IEnumerator InitPanel()
		{
			UISprite[] _sprites = this.gameObject.GetComponentsInChildren<UISprite>();
			
			// Each sprite is polled once per frame until its atlas is set; the next sprite is
			// checked only after the current one is ready.
			for(int i = 0; i < _sprites.Length; i++)
			{
				while(_sprites[i].atlas == null)
				{
					yield return null;
				}
			}
			
			ShowMoney();
			ShowLevelProgress();
			ShowMaxMoney();
			ShowMaxWinJPMoney();
			ShowNickName();
			// InitPhotoChoose must run before ShowFBBindBtnStatus; the latter may then hide the
			// first avatar slot.
			InitPhotoChoose();
			ShowfriendRank();
			ShowWorldRank();
			ShowPlayerGID();
			ShowVip();
			ShowMonthCakeDays();
			ShowFBBindBtnStatus();
		}
		
		private void ButtonEventInit()
		{
			// The dispatcher must exist before RegisterEventListener, because the click lambda
			// dispatches through Event.
			Event = new EventDispatcher<PanelPlayerInfoEvent>();
			RegisterEventListener();
            Event.AddListener(PanelPlayerInfoEventType.CLICK_FB_BIND, FacebookBindTokenReq);
			
			UIEventListener.Get(_btnOpenVipPanel).onClick = OpenVipPanel;
			UIEventListener.Get(_btnOpenPhotoPanel).onClick = OpenPhotoPanel;
			UIEventListener.Get(_btnClosePanelPlayerInfo).onClick = ClosePanelPlayerInfo;
			UIEventListener.Get(_btnDeterminePhoto).onClick = DeterminePhoto;
			
			// Every avatar slot shares ChoosePhoto; the slot's own GameObject name tells which
			// photo it is.
			for(int i = 0; i < _photoObjs.Length; i++) 
			{
				UIEventListener.Get(_photoObjs[i]).onClick = ChoosePhoto;
			}
		}
		
		private void ClosePanelPlayerInfo(GameObject btnObj)
		{
			// Called with this panel's sub-scene name to close it; afterwards the payment module
			// decides whether to show its panel.
			SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("player_info");
			SingletonBase<Player>.Instance.PlayerPayment.CheckShowPLHPanel();
		}
		
		public void OpenPhotoPanel(GameObject btnObj)
		{
			_photoPanelObj.SetActive(true);
			InitPhotoChoose();
		}
		
		/// <summary>
		/// 連結FB Web Server做驗諜
		/// </summary>
		/// <param name="e">Event.</param>
		public void FacebookBindTokenReq(PanelPlayerInfoEvent e)
		{
			// Shows the loading overlay, then sends CMD_GET_BIND_TOKEN with a single eReqToken
			// byte as its payload.
			SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
			FlashRequestWithStr packet = new FlashRequestWithStr((uint)Net.NetCmd.NetSendCmd.CMD_GET_BIND_TOKEN);
			packet.writeByte((byte)(FBLoginType.eReqToken));
			SingletonBase<NetAgent>.Instance.Send(packet);
		}
		
		public void OpenVipPanel(GameObject btnObj)
		{
			SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("vip");
		}
		
		public void DeterminePhoto(GameObject btnObj)
		{
			_photoPanelObj.SetActive(false);
			// Sends the PhotoNum stored by the last ChoosePhoto call, not the slot that is
			// highlighted.
			SingletonBase<GambleSendAgent>.Instance.SendPhotoNumber(SingletonBase<Player>.Instance.PlayerInfo.PhotoNum);
		}
		
		public void ChoosePhoto(GameObject thisBtn)
		{
			thisBtn.GetComponent<TabToggle>().ChooseThisTab(thisBtn);
			// The button name must have at least three '_'-separated parts, and the third must
			// parse as an integer. For example, "a_b_3" gives 3, which becomes PhotoNum.
			string chooseStr = thisBtn.name.Split('_')[2];
			int convert2Int = System.Convert.ToInt32(chooseStr);
			
			SingletonBase<Player>.Instance.PlayerInfo.PhotoNum = convert2Int;
			
			// The Facebook picture is loaded through the Facebook callback; any other number uses
			// a built-in head sprite.
			if(convert2Int == (int)PhotoType.FBPic)
			{
				ShowFBPhoto();
			}else
			{
				ShowPhoto();
			}
		}
		
		/// <summary>
		/// 顯示player的money
		/// </summary>
		private void ShowMoney()
		{
			_moneyLable.text = SingletonBase<Player>.Instance.PlayerInfo.money.ToString();
		}
		
		/// <summary>
		/// 顯示player的LevelProgress
		/// </summary>
		private void ShowLevelProgress()
		{
			//目前層級
			int lv = (int)SingletonBase<Player>.Instance.PlayerInfo.lv;
			//對應的需求經驗
			int needExp = (int)SingletonBase<DesignTableManager>.Instance.GetDesignTable<LevelSettingDesignTable>().GetNeedExp(lv);
			//擁有的經驗值
			float chgExp = (float)SingletonBase<Player>.Instance.PlayerInfo.exp;
			
			// Carries over at most one level. With lv 5, needExp 100 and exp 130, the panel shows
			// level 6 with 30 exp toward level 6's requirement.
			if(chgExp >= needExp)
			{
				lv = lv + 1;
				chgExp = chgExp - needExp;
				
				needExp = (int)SingletonBase<DesignTableManager>.Instance.GetDesignTable<LevelSettingDesignTable>().GetNeedExp(lv);
			}
			
			float expProgressPercent = chgExp / needExp;
			_levelUISlider.value = expProgressPercent;
			//Fixed to Zero
            int percent = (int)(expProgressPercent * 100);
            _levelProgressLabel.text = string.Format("{0}%",percent);
			_levelLable.text = lv.ToString();
		}
		
		private void ShowMaxMoney()
		{
			_maxWinMoneyLable.text = SingletonBase<Player>.Instance.PlayerInfo.maxMoney.ToString();
		}
		
		private void ShowMaxWinJPMoney()
		{
			_maxWinJPMoneyLable.text = SingletonBase<Player>.Instance.PlayerInfo.maxWinJpMoney.ToString();
		}
		
		private void ShowfriendRank()
		{
			// Shows rank 0 when there is no friend-rank entry.
			int rank = SingletonBase<Player>.Instance.PlayerRank.GetMyRankData(PlayerRank.RANK_TYPE_FRIEND) == null ? 0 :(int) SingletonBase<Player>.Instance.PlayerRank.GetMyRankData(PlayerRank.RANK_TYPE_FRIEND).Rank;
			_friendRankLable.text = string.Format(SysMsg.GetMsgTextByIndex(362), rank);
		}
		
		private void ShowWorldRank()
		{
			// Shows rank 0 when there is no world-rank entry; it uses the same message template,
			// 362, as the friend rank.
			int rank = SingletonBase<Player>.Instance.PlayerRank.GetMyRankData(PlayerRank.RANK_TYPE_WORLD) == null ? 0 :(int) SingletonBase<Player>.Instance.PlayerRank.GetMyRankData(PlayerRank.RANK_TYPE_WORLD).Rank;
			_worldRankLable.text = string.Format(SysMsg.GetMsgTextByIndex(362), rank);
		}
		
		private void ShowPlayerGID()
		{
			string gid = SingletonBase<Player>.Instance.PlayerInfo.GID ;
			_playerGIDLable.text = string.Format("{0}{1}",SysMsg.GetMsgTextByIndex(261),gid);
		}
		
		private void ShowVip()
		{
			int vip = SingletonBase<Player>.Instance.PlayerVip.VipLevel;
			_vipLevelLabel.text = vip.ToString();
			
			// VIP 0 gets one button background; any other level gets the second.
			if(vip == 0)
			{
				_vipBtnBgSprite.spriteName = "btn_Vip_g";
			}else
			{
				_vipBtnBgSprite.spriteName = "btn_Vip_p";
			}
		}
		
		private void ShowNickName()
		{
			string nickName = SingletonBase<Player>.Instance.PlayerInfo.nickname;
			_nickNameLable.text = string.Format("{0}{1}",SysMsg.GetMsgTextByIndex(262),nickName);
		}
		
		private void InitPhotoChoose()
		{
			int chooseNum = SingletonBase<Player>.Instance.PlayerInfo.PhotoNum;
			// PhotoNum is 1-based here: PhotoNum 1 selects _photoObjs[0]. ShowPhoto, however,
			// indexes HEAD_SPRITES with the raw PhotoNum.
			ChoosePhoto(_photoObjs[chooseNum - 1]);
		}
		
		private void ShowPhoto()
		{
			_photoSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[SingletonBase<Player>.Instance.PlayerInfo.PhotoNum];	
            // Clears any Facebook texture so it does not cover the chosen head sprite.
            _photoFbTexture.mainTexture = null;
		}

		private void ShowFBPhoto()
		{
			Facebook.instance.fetchProfileImageForUserId (
				 SingletonBase<Player>.Instance.PlayerWeb.WebUid, 
							(Texture2D tex)=>{ 
								// When the fetch returns a null texture, the previous sprite and
								// textures are left as they were.
								if(tex != null)
								{
									_photoSprite.spriteName= string.Empty;
									_photoFbTexture.mainTexture = tex;
									_previewFbTexture.mainTexture = tex;
								}
			});
		}
		
		private void ShowMonthCakeDays()
		{
			// When dayLeft equals MonthType.MaxDays, the label is left empty instead of showing a
			// count.
			if(SingletonBase<Player>.Instance.PlayerPayment.MonthData.dayLeft == (uint)MonthType.MaxDays)
			{
				_monthDaysLabel.text = string.Empty;
				return;
			}

			uint dayLeft = SingletonBase<Player>.Instance.PlayerPayment.MonthData.dayLeft;								
			string title = string.Format(SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>().GetMsg((int)SysMsgID.MonthDaysText), dayLeft);
			_monthDaysLabel.text = title;
		}

		private void ShowFBBindBtnStatus()
		{
			// For Facebook accounts the bind button is greyed out, and only the preview texture is
			// loaded.
			if(SingletonBase<Player>.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
			{
				DisabledFBBindBtn();
				Facebook.instance.fetchProfileImageForUserId (
					SingletonBase<Player>.Instance.PlayerWeb.WebUid, 
					(Texture2D tex)=>{ 
						if(tex != null)
						{
							_previewFbTexture.mainTexture = tex;
						}
					}
				);
				return;
			}

			_fbBtnBgSprite.color = Color.white;
			_btnFBBind.enabled = true;
			_fbBtnUnBindSprite.enabled = true;
			_fbBtnBindSprite.enabled = false;
			// Hides the first avatar slot (the Facebook picture) when the account is not a Facebook one.
			_photoObjs[0].SetActive(false);
		}
		
		private UILabel GetUILable(string road)
		{
			// Finds a child by relative path below this panel and returns its UILabel.
			UILabel thisUILabel = this.transform.FindChild(road).GetComponent<UILabel>();
			return thisUILabel;
		}
		
		private UISprite GetUISprite(GameObject parentObj, string road)
		{
			UISprite thisSprite = parentObj.transform.FindChild(road).GetComponent<UISprite>();
			return thisSprite;
		}
		
		private string GetChineseNum(int num)
		{
			// Index 0 maps to an empty string, so valid input is 0 to 10.
			string[] chineseAry = {
				string.Empty,
				"一",
				"二",
				"三",
				"四",
				"五",
				"六",
				"七",
				"八",
				"九",
				"十"
			}	;
			
			return chineseAry[num];
		}
		
		private void ClearAllPhotoFullShow()
		{
			// Hides the fullSprite child of photoPanel/photo_1 through photo_7.
			for(int i = 1; i <= 7; i++)
			{
				string road = string.Format("photoPanel/photo_{0}/fullSprite",i);
				this.transform.FindChild(road).gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Event type for the PanelPlayerInfo dispatcher; it carries an optional untyped payload, which
	/// is null when the parameterless constructor is used.
	/// </summary>
	public sealed class PanelPlayerInfoEvent : EventBase
	{
		private object _value;
		
		public PanelPlayerInfoEvent(){}
		
		public PanelPlayerInfoEvent(object value)
		{
			this._value = value;
		}
		
		public object Value { get { return _value; } }
	}
}
