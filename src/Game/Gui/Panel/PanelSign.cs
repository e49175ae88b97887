/*
 * Fills the sign-in calendar panel. Enabling it reads the sign-in data container and, after a
 * short wait, gives each day tag in the grid its reward and friend-day flag for the current month.
 * It hides tags past the month's length and opens the tags up to today's day. It then works out
 * today's total from the base reward plus the VIP and friend-day bonuses and writes the labels.
 * Design tables and button handlers are set up once in OnPanelAwake; the close button switches
 * sub-scene and the rule button opens the rule group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.Data;
using Game.Core.Design;
using Game.Core.Extension;
using Game.Core.Gui;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Design.Table;
using Game.Option.Sign;
using Game.Play;
using UnityEngine;

namespace Game.Gui.Panel
{
	/// <summary>
	/// Class, who is in charge of SignIn panel of GUI
	/// </summary>
	public class PanelSign : PanelBase
	{
		[SerializeField]
		SignTag[] _signTags;

		[SerializeField]
		UILabel _rewardToday;
		[SerializeField]
		UILabel _totalRewardToday;
		[SerializeField]
		UILabel _loginDays;
		[SerializeField]
		UILabel _vipRateLabel;
		[SerializeField]
		UILabel _friendRateLabel;

		[SerializeField]
		UISprite _vipIconSprite;
		[SerializeField]
		UISprite _vipNumSprite;

		[SerializeField]
		UIGrid _tagGrid;

		[SerializeField]
		GameObject _btnRule;
		[SerializeField]
		GameObject _btnClose;

		[SerializeField]
		GameObject _groupRule;


		SysMsgDesignTable _sysMsgDesignTable;
		VipSettingDesignTable _vipSettingDesignTable;

		/// <summary>
		/// All game life circle functions
		/// </summary>
		#region life circle functions
		protected override void OnPanelAwake()
		{
			// Tags come from the grid's children, so array index i is taken to be day i+1 in the
			// order GetComponentsInChildren returns them.
			_signTags = _tagGrid.GetComponentsInChildren<SignTag>();

			UIEventListener.Get(_btnClose).onClick = OnCloseBtnClick;
			UIEventListener.Get(_btnRule).onClick = OnBtnRuleClick;

			_sysMsgDesignTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<SysMsgDesignTable>();
			_vipSettingDesignTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<VipSettingDesignTable>();
		}
		protected override void OnPanelStart()
		{
			// Not Implement
		}
		protected override void OnPanelUpdate()
		{
			// Not Implement
		}
		protected override void OnPanelEnable()
		{
			// Collects the tags again when the array is empty so that UpdatePanel has tags to
			// fill.
			if(_signTags.Length == 0)
			{
				_signTags = _tagGrid.GetComponentsInChildren<SignTag>();
			}
			// Runs as a coroutine because UpdatePanel yields before it fills anything.
			StartCoroutine(UpdatePanel());
		}
		protected override void OnPanelDisable()
		{
			// Not Implement
		}
		protected override void OnPanelDestroy()
		{
			// Not Implement
		}
		#endregion // life circle functions


		/// <summary>
		/// Update panel
		/// </summary>
		/// <value>The update panel.</value>
		public IEnumerator UpdatePanel()
		{
			SignContainer sc = SingletonBase<DataContainerManager>.Instance.GetDataContainer<SignContainer>();

			// Yields briefly so the tags are filled on a later frame than the one that enabled the
			// panel.
			yield return new WaitForSeconds(0.01f);
			//set all pic

			for(int i = 0; i < _signTags.Length; ++i)
			{
				// Reward days are 1-based: tag i is asked for day i+1 of month sc.YYYYMMToday, and
				// a param1 of 1 marks a friend day.
				_signTags[i].Reward = (ulong)sc.signRewardData.GetSignRewardNum(sc.YYYYMMToday, (UInt16)(i + 1));
				_signTags[i].SetFriendDay(1 == sc.signRewardData.GetSignRewardParam1(sc.YYYYMMToday, (UInt16)(i + 1)));
				// Tags past the month's length are hidden, for example indexes 30 and up in a
				// 30-day month; their reward is still set above.
				if(i >= sc.MaxDaysThisMonth())
				{
					_signTags[i].gameObject.SetActive(false);
					continue;
				}
				else if((i == sc.Days - 1) && sc.IsSignIn)
				{
					
					// Today's tag right after a sign-in adds or reuses a TweenScale on the
					// shadow's first child, starting at 100x scale over 1.5s. Clearing IsSignIn
					// keeps later refreshes out of this branch until the flag is set again.
					_signTags[i].gameObject.SetActive(true);
					_signTags[i].Shadow.transform.GetChild(0).gameObject.GetAddComponent<TweenScale>();
					_signTags[i].Shadow.transform.GetChild(0).GetComponent<TweenScale>().from = new Vector3(100, 100, 100);
					_signTags[i].Shadow.transform.GetChild(0).GetComponent<TweenScale>().delay = 0f;
					_signTags[i].Shadow.transform.GetChild(0).GetComponent<TweenScale>().duration = 1.5f;
					sc.IsSignIn = false;
					_signTags[i].Opened = true;
				}
				else if(i < sc.Days)
				{
					
					// Earlier days, and today once IsSignIn is cleared, are shown opened.
					_signTags[i].gameObject.SetActive(true);
					_signTags[i].Opened = true;
				}
				else
				{
					
					// Days after today are shown closed.
					_signTags[i].gameObject.SetActive(true);
					_signTags[i].Opened = false;
				}
				
			}
			//render all lables
			
			int days = sc.Days - 1;
			// Today's tag is index Days - 1, so Days must be at least 1 and within the tag count.
			ulong rewardToday = _signTags[days].Reward;
			int vipLv = SingletonBase<Player>.Instance.PlayerVip.VipLevel;
			float signRate = _vipSettingDesignTable.GetSignRate(vipLv);

			_loginDays.text = string.Format(_sysMsgDesignTable.GetMsg((int)Common.SysMsgID.LoginDays), sc.Days);
			_rewardToday.text = rewardToday.ToString();
			// The VIP bonus is the reward times the rate, rounded. For example, reward 1000 and
			// rate 0.2 give 200, and the label shows 20.
			int vipBonus = Mathf.RoundToInt(rewardToday * signRate);
			int friendBonus = 0;
			_vipRateLabel.text = string.Format(Common.SysMsg.GetMsgText(Common.SysMsgID.SIGN_VIP_RATE), Mathf.RoundToInt(signRate * 100));
			SetVipIcon();

			// A friend bonus is added only on friend days, rounded the same way; otherwise the
			// label is hidden and the bonus stays 0.
			if(sc.IsFriendDay)
			{ 
				float friendRate = sc.FriendDayRate;
				friendBonus = Mathf.RoundToInt(rewardToday * friendRate);
				_friendRateLabel.gameObject.SetActive(true);
				_friendRateLabel.color = Color.blue;
				_friendRateLabel.text = string.Format(Common.SysMsg.GetMsgText(Common.SysMsgID.SIGN_FRIENDDAY_RATE), Mathf.RoundToInt(friendRate * 100));
			}
			else
			{
				_friendRateLabel.gameObject.SetActive(false);
			}


			// The total adds base, VIP and friend bonuses, for example 1000 + 200 + 100 = 1300.
			_totalRewardToday.text = (rewardToday + (ulong)vipBonus + (ulong)friendBonus).ToString();
		}

		void SetVipIcon()
		{
			int vipLv = SingletonBase<Player>.Instance.PlayerVip.VipLevel;
			// Level 0 hides the number sprite; higher levels pick the number sprite by formatting
			// the level into its name.
			if(vipLv == 0)
			{
				_vipIconSprite.spriteName = "btn_Vip_g";
				_vipNumSprite.gameObject.SetActive(false);
			}
			else
			{
				_vipIconSprite.spriteName = "btn_Vip_p";
				_vipNumSprite.gameObject.SetActive(true);
				_vipNumSprite.spriteName = string.Format("btnT_vip{0}", vipLv);
			}
		}

		/// <summary>
		/// Raises the close btn click event.
		/// </summary>
		/// <param name="btn">Button.</param>
		void OnCloseBtnClick(GameObject btn)
		{
			// Closing asks the current scene to switch sub-scene with the key "sign" instead of
			// hiding the panel directly.
			SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("sign");
		}

		void OnBtnRuleClick(GameObject btn)
		{
			_groupRule.SetActive(true);
			// Shows the rule group and has its GroupRule display the sign rule message.
			_groupRule.GetComponent<GroupRule>().OnOpenRule(Common.SysMsgID.SignRule);
		}
	}
}
