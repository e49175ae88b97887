/*
 * Drives an in-race panel that shows the player's placed bets as a scrollable bottom bar, the
 * jackpot amount and numbers, live ranking digits and final-rank banners. InitPanel runs one frame
 * after start. It builds the Bets map from GambleData, with single bets keyed by horse number and
 * pair bets keyed by CombineKey, and resets every banner and effect. Outside callers then drive
 * RankingPrint, FinalRankPrint and the timed effect coroutines. Both of those read
 * BroadcastManager._horseRank, indexed by place from 1. The lit bottom-bar entries are kept in
 * BrightBets so each new highlight pass can first switch off the previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Object = UnityEngine.Object;

using Game.Common;
using Game.Design;
using Game.Design.Table;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Design;
using Game.Core.Event;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Core.Gui.Panel;
using Game.Play;
using Game.Play.Rank;

using Game.Gamble;

namespace Game.Gui.Panel
{
	public sealed class PanelRacing : PanelBase
	{
		private const string num = "Num-";
		private const string box = "box";

		/// <summary>
		/// Created only when GameRuntime.IsTestAutoReconnect is set; in every other mode it stays
		/// null.
		/// </summary>
		public EventDispatcher<PanelRacingEvent> Event { get; private set; }

		[SerializeField]
		private GameObject _reconnectBtn;

		[SerializeField]
		private Transform _movingThing;
		[SerializeField]
		private GameObject[] _finalRankBanner = new GameObject[6];
		[SerializeField]
		private GameObject[] _rankingNumBox = new GameObject[6];
		[SerializeField]
		private UISprite[] _RankingNum = new UISprite[6];
		[SerializeField]
		private UISprite[] _JPNum = new UISprite[6];
		/// <summary>
		/// Marker at the end of the bottom bar. Each added bet entry pushes it right by dis, and a
		/// world x below 1.6 is taken to mean no further page lies to the right.
		/// </summary>
		[SerializeField]
		private Transform _enderPos;
		[SerializeField]
		private Transform _doubleLinePrint;
		[SerializeField]
		private Transform _doubleLinePrint_en;
		[SerializeField]
		private Transform _anchorBroadcast;
		/// <summary>
		/// Found by object name in InitPanel; supplies the _horseRank array read by all ranking and
		/// highlight methods.
		/// </summary>
		private BroadcastManager _broadcastManager;
		[SerializeField]
		private UIGrid _bottomBarGrid;
		[SerializeField]
		private UIGrid _bottomDividerGrid;
		[SerializeField]
		private GameObject _firstWin;
		[SerializeField]
		private GameObject _secondWin;
		[SerializeField]
		private GameObject _godHorseEffectObj;
		[SerializeField]
		private GameObject _doubleOddsBanner;
		[SerializeField]
		private GameObject _doubleOddsBannerText;
		[SerializeField]
		private GameObject _btnRight;
		[SerializeField]
		private GameObject _btnLeft;
		[SerializeField]
		private GameObject _countDownGroup;
		[SerializeField]
		private GameObject _jpGroup;

		[SerializeField]
		private UISprite 	_replaySprite;
		[SerializeField]
		private UISprite	_jpTypeSprite;
		[SerializeField]
		private UILabel		_jpMoney;

		/// <summary>
		/// Bottom-bar entry per placed bet: "1".."6" for single bets, a CombineKey string for pair
		/// bets. Child 0 of each entry is its highlight object.
		/// </summary>
		private Dictionary<string, GameObject> Bets;
		/// <summary>
		/// Jackpot numbers; rank boxes are only compared when the list holds exactly six.
		/// </summary>
		private List<int> lotteryNum;
		/// <summary>
		/// Entries whose highlight is currently on, emptied at the start of each highlight pass.
		/// </summary>
		private List<GameObject> BrightBets;
		/// <summary>
		/// Count of right-page scrolls; the left button hides again when this returns to 0.
		/// </summary>
		private int	BottomPages;
		/// <summary>
		/// Index of the next final-rank banner to fill, also used as an offset into _horseRank by
		/// FinalRankPrint.
		/// </summary>
		private int ShowRankCount;
		/// <summary>
		/// Place label (1..6) for the next banner. It is not advanced between the two banners of a
		/// double-line finish, so both get the same label.
		/// </summary>
		private int FinalRankStringNum;
		/// <summary>
		/// Width of one bottom-bar entry; one scroll page is ten of these.
		/// </summary>
		public Vector3 dis;

		public bool GM_lottery    = false;
		/// <summary>
		/// Flags polled in OnPanelUpdate; each starts its effect once and then clears itself.
		/// </summary>
		public bool GM_DoubleOdd  = false;
		public bool GM_DoubleLine = false;

		/// <summary>
		/// Reached only through the reconnect button wired in OnPanelAwake for develop builds.
		/// </summary>
		private void TestAutoReconnect(PanelRacingEvent e)
		{
			SingletonBase<NetAgent>.Instance.TestSetLiftPktOverflow();
		}

		protected override void OnPanelAwake ()
		{
			// Set here so it is ready before InitPanel uses it to move _enderPos.
			dis = new Vector3(90f, 0f, 0f);
			if (GameRuntime.IsTestAutoReconnect)
			{
				Event = new EventDispatcher<PanelRacingEvent>();

				// The reconnect button is shown and wired only in develop builds; in other builds
				// it is hidden.
				if (SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode == Conf.APK_DEV_MODE.Develop)
				{
					if (_reconnectBtn)
					{
						_reconnectBtn.SetActive(true);
						EventDelegate.Add(_reconnectBtn.GetComponent<UIButton>().onClick, ()=>{
							Event.Dispatch(PanelRacingEventType.CLICK_RECONNECT_BUTTON);
						});

						Event.AddListener(PanelRacingEventType.CLICK_RECONNECT_BUTTON, TestAutoReconnect);
					}
				}
				else
				{
					_reconnectBtn.SetActive(false);
				}
			}
			else if (_reconnectBtn)
			{
				_reconnectBtn.SetActive(false);
			}
		}

		protected override void OnPanelStart ()
		{
			// InitPanel yields one frame before setting up, so the scene objects and singletons it
			// reads have had a frame to start.
			StartCoroutine(InitPanel());
		}
		protected override void OnPanelEnable ()
		{}
		protected override void OnPanelDisable ()
		{}
		protected override void OnPanelUpdate ()
		{
			/// GM TEST ///
			if (GM_DoubleOdd)
			{
				StartCoroutine(DoubleOddsBannerShow());
				GM_DoubleOdd = false;
			}
			if (GM_DoubleLine)
			{
				StartCoroutine(ShowDoubleLineLabel());
				GM_DoubleLine = false;
			}
			/// GM TEST ///
		}
		protected override void OnPanelDestroy ()
		{}

		private IEnumerator InitPanel ()
		{
			yield return null;

			Bets = new Dictionary<string, GameObject>();
			lotteryNum = new List<int>();
			BrightBets = new List<GameObject>();
			_broadcastManager = GameObject.Find("ScriptCtrlMain").GetComponent<BroadcastManager>();
			for (int i=0; i<6; ++i)
			{
				_rankingNumBox[i].SetActive(false);
				_RankingNum[i].spriteName = "noSprite";
				_finalRankBanner[i].SetActive(false);
			}
			UIEventListener.Get(_btnRight).onClick = OnBottomBtnRightClick;
			UIEventListener.Get(_btnLeft).onClick = OnBottomBtnLeftClick;

			BottomPages = 0;
			ShowRankCount = 0;
			FinalRankStringNum = 1;
			// Runs before the right-button check below, because building the bar is what moves
			// _enderPos.
			bottomCtrl();
			// Game type 10 hides the jackpot group; FinalRankPrint also does nothing for this
			// type.
			if (SingletonBase<Player>.Instance.PlayerInfo.gameType == 10)
			{
				_jpGroup.SetActive(false);
			}
			else
			{
				lotteryMoneyCtrl(SingletonBase<GambleData>.Instance.GetJpMoney());
				ShowJpType();
			}
			lotteryNumCtrl(SingletonBase<GambleData>.Instance.GetLotteryNum());
			if (_enderPos.position.x < 1.6f)
			{
				_btnRight.SetActive(false);
			}
			_btnLeft.SetActive (false);
			_countDownGroup.SetActive(false);
			_doubleOddsBanner.SetActive(false);
			_godHorseEffectObj.SetActive(false);
			_replaySprite.gameObject.SetActive(false);
			_doubleLinePrint.gameObject.SetActive(false);
			_doubleLinePrint_en.gameObject.SetActive(false);
		}

		/// <summary>
		/// Public coroutine the caller must start. It loads the broadcast board panel only if it is
		/// not already present, then shows the countdown for 10 seconds.
		/// </summary>
		public IEnumerator CountDownOnStartCtrl ()
		{
			if (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_broadcast_board")) 
			{
				SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_broadcast_board", _anchorBroadcast);
			}
			_countDownGroup.SetActive(true);
			yield return new WaitForSeconds(10.0f);
			_countDownGroup.SetActive(false);
		}

		public void DoGodHorseShow()
		{
			StartCoroutine(GodHorseShow());
		}
		private IEnumerator GodHorseShow ()
		{
			_godHorseEffectObj.SetActive(true);
			yield return new WaitForSeconds(3.0f);
			_godHorseEffectObj.SetActive(false);
		}

		public IEnumerator DoubleOddsBannerShow ()
		{
			_doubleOddsBanner.SetActive(true);
			yield return new WaitForSeconds(3.0f);
			_doubleOddsBanner.SetActive(false);
		}

		public void WaitReplay (int _time, RacingMgr.ReplayReady cb_ready)
		{
			StartCoroutine(ReplayText(_time, cb_ready));
		}

		/// <summary>
		/// Blinks the replay sprite once per second, _time times, then calls cb_ready. For example,
		/// _time 3 calls back after about 3 s, and _time 0 or less calls back at once.
		/// </summary>
		private IEnumerator ReplayText (int _time, RacingMgr.ReplayReady cb_ready)
		{
			int _t=0;
			while(_t<_time)
			{
				_replaySprite.gameObject.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				_replaySprite.gameObject.SetActive(false);
				yield return new WaitForSeconds(0.5f);
				_t++;
			}
			cb_ready();
		}

		public void UpdateLotteryMoney()
		{
			lotteryMoneyCtrl(SingletonBase<GambleData>.Instance.GetJpMoney());
		}
		public void lotteryMoneyCtrl (int _lotteryMoney)
		{
			_jpMoney.text = _lotteryMoney.ToString();
		}

		private void ShowJpType()
		{
			int _betPrice = SingletonBase<GambleData>.Instance.GetBetValue();
			// Integer division picks the sprite: a bet of 5000 gives "jp_5k", 1500 gives "jp_1k",
			// and anything under 1000 gives "jp_0k".
			_jpTypeSprite.spriteName = string.Format("jp_{0}k", (_betPrice/1000).ToString());
			_jpTypeSprite.MakePixelPerfect();
		}

		public void lotteryBroadcast (string _name, int _money)
		{

		}

		/// <summary>
		/// Sets slot i's digit from _horseRank[i+1] and updates its match box, then re-highlights
		/// the bottom bar. For example, with _horseRank[1]=4 and _horseRank[2]=2, entries "4" and
		/// CombineKey(4,2) light up if bet on.
		/// </summary>
		public void RankingPrint ()
		{
			for (int i=0; i<6; ++i)
			{
				int k = i+1;
				_RankingNum[i].spriteName = string.Format("ingamenumber_{0}", _broadcastManager._horseRank[k]);
				BoxOfRankNumCtrl(i);
			}
			BoxOfBottomBetsCheck();
		}

		private void BoxOfRankNumCtrl (int i)
		{
			// With anything other than six jackpot numbers the box keeps its current state, which
			// InitPanel set to hidden.
			if (lotteryNum.Count!=6)
			{
				return;
			}
			int k = i+1;
			if (_broadcastManager._horseRank[k] == lotteryNum[i])
			{
				_rankingNumBox[i].gameObject.SetActive(true);
			}
			else
			{
				_rankingNumBox[i].gameObject.SetActive(false);
			}
		}
		
		private void BoxOfBottomBetsCheck ()
		{
			string _singleRank = _broadcastManager._horseRank[1].ToString();
			string _firstWinRank = SingletonBase<GambleData>.Instance.CombineKey(_broadcastManager._horseRank[1], _broadcastManager._horseRank[2]);
			
			int i=0;
			// Removing at index 0 on each pass empties the list while switching off each
			// highlight; i never needs to advance.
			while (i<BrightBets.Count)
			{
				BrightBets[i].transform.GetChild(0).gameObject.SetActive(false);
				BrightBets.RemoveAt(i);
			}
			
			if (Bets.ContainsKey(_singleRank))
			{
				Bets[_singleRank].transform.GetChild(0).gameObject.SetActive(true);
				BrightBets.Add(Bets[_singleRank]);
			}
			
			if (Bets.ContainsKey(_firstWinRank))
			{
				Bets[_firstWinRank].transform.GetChild(0).gameObject.SetActive(true);
				BrightBets.Add(Bets[_firstWinRank]);
			}
		}
		
		/// <summary>
		/// Double-line variant that lights both leading single bets plus the pairs 1st–3rd, 2nd–3rd
		/// and 1st–2nd. With ranks 5,1,3 the keys are "5", "1", CombineKey(5,3), CombineKey(1,3)
		/// and CombineKey(5,1).
		/// </summary>
		public void BoxOfBottomBetsCtrlForDoubleLine ()
		{
			string _firstRank 	= _broadcastManager._horseRank[1].ToString();
			string _secondRank 	= _broadcastManager._horseRank[2].ToString();
			string _firstWinRank0 = SingletonBase<GambleData>.Instance.CombineKey(_broadcastManager._horseRank[1], _broadcastManager._horseRank[3]);
			string _firstWinRank1 = SingletonBase<GambleData>.Instance.CombineKey(_broadcastManager._horseRank[2], _broadcastManager._horseRank[3]);
			string _secondWinRank = SingletonBase<GambleData>.Instance.CombineKey(_broadcastManager._horseRank[1], _broadcastManager._horseRank[2]);
			
			int i=0;
			while (i<BrightBets.Count)
			{
				BrightBets[i].transform.GetChild(0).gameObject.SetActive(false);
				BrightBets.RemoveAt(i);
			}
			
			if (Bets.ContainsKey(_firstRank))
			{
				Bets[_firstRank].transform.GetChild(0).gameObject.SetActive(true);
				BrightBets.Add(Bets[_firstRank]);
			}
			if (Bets.ContainsKey(_secondRank))
			{
				Bets[_secondRank].transform.GetChild(0).gameObject.SetActive(true);
				BrightBets.Add(Bets[_secondRank]);
			}
			if (Bets.ContainsKey(_firstWinRank0))
			{
				Bets[_firstWinRank0].transform.GetChild(0).gameObject.SetActive(true);
				BrightBets.Add(Bets[_firstWinRank0]);
			}
			if (Bets.ContainsKey(_firstWinRank1))
			{
				Bets[_firstWinRank1].transform.GetChild(0).gameObject.SetActive(true);
				BrightBets.Add(Bets[_firstWinRank1]);
			}
			if (Bets.ContainsKey(_secondWinRank))
			{
				Bets[_secondWinRank].transform.GetChild(0).gameObject.SetActive(true);
				BrightBets.Add(Bets[_secondWinRank]);
			}
		}

		/// <summary>
		/// Any list length other than six clears all six jackpot sprites to null.
		/// </summary>
		public void lotteryNumCtrl (List<int> _lotteryNum)
		{
			lotteryNum = _lotteryNum;
			for (int i=0; i<6; ++i)
			{
				if (_lotteryNum.Count==6)
				{
					_JPNum[i].spriteName = string.Format("number_{0}",_lotteryNum[i]);
				}
				else
				{
					_JPNum[i].spriteName = null;
				}
			}
		}

		/// <summary>
		/// Must run only once per panel: a second call would re-add existing keys, and
		/// Dictionary.Add throws on a duplicate key.
		/// </summary>
		public void bottomCtrl ()
		{
			CheckFirstWinBets();
			CheckSecondWinBets();
			_bottomBarGrid.enabled = true;
			
			// One divider between each pair of neighbouring entries. Four bets show three
			// dividers; with no bets the sum is -1 and every divider is hidden.
			int _sum = Bets.Count - 1;
			ShowBottomDivider(_sum);
		}

		private void CheckFirstWinBets ()
		{
			GambleData _gm = SingletonBase<GambleData>.Instance;
			
			for (int i=1; i<=6; ++i)
			{
				if (_gm.bets[i.ToString()] != 0)
				{
					GameObject _obj = Instantiate(_firstWin) as GameObject;
					_obj.transform.parent = _bottomBarGrid.transform;
					_obj.transform.localScale = Vector3.one;
					_obj.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", (i));
					_obj.transform.GetChild(0).gameObject.SetActive(false);
					Bets.Add(i.ToString(), _obj);
					// Each added entry moves the end marker one entry width (90) to the right.
					_enderPos.localPosition += dis;
				}
			}
		}
		private void CheckSecondWinBets ()
		{
			GambleData _gm = SingletonBase<GambleData>.Instance;
			
			// Visits all 15 pairs with i < j, so each pair key is built as CombineKey(smaller,
			// larger).
			for (int i=1; i<=5; ++i)
			{
				for (int j=i+1; j<=6; ++j)
				{
					string _key = _gm.CombineKey(i, j);
					if (_gm.bets[_key] != 0)
					{
						GameObject _obj = Instantiate(_secondWin) as GameObject;
						_obj.transform.parent = _bottomBarGrid.transform;
						_obj.transform.localScale = Vector3.one;
						_obj.transform.GetChild(0).gameObject.SetActive(false);
						_obj.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", (i));
						_obj.transform.GetChild(2).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", (j));
						
						Bets.Add(_key, _obj);
						_enderPos.localPosition += dis;
					}
				}
			}
		}

		private void ShowBottomDivider (int _dividerSum)
		{
			for (int i=0; i<_bottomDividerGrid.transform.childCount; ++i)
			{
				if (i<_dividerSum)
				{
					_bottomDividerGrid.transform.GetChild(i).gameObject.SetActive(true);
				}
				else
				{
					_bottomDividerGrid.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// An id of 7 fills the next banner with that id directly. Any other value is ignored, and
		/// the horse comes from _horseRank instead: at ShowRankCount for GodHorse races, at
		/// ShowRankCount+1 otherwise. In a DoubleLine race the first call fills two banners,
		/// _horseRank[1] and [2], both labelled place 1, and shows the double-line label. The next
		/// call then fills banner 2 with _horseRank[3] labelled place 2.
		/// </summary>
		public void FinalRankPrint (int _horseID)
		{
			if (SingletonBase<Player>.Instance.PlayerInfo.gameType == 10)
			{
				return ;
			}
			if (_horseID==7)
			{
				FinalRankBannerEdit(_horseID, FinalRankStringNum);
				_finalRankBanner[ShowRankCount].SetActive(true);
				ShowRankCount += 1;
				FinalRankStringNum += 1;
			}
			else
			{
				int showHorseID;
				if (SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.GodHorse)
				{
					showHorseID = _broadcastManager._horseRank[ShowRankCount];
				}
				else
				{
					showHorseID = _broadcastManager._horseRank[ShowRankCount+1];
				}
				FinalRankBannerEdit(showHorseID, FinalRankStringNum);
				_finalRankBanner[ShowRankCount].SetActive(true);
				ShowRankCount += 1;
				if (SingletonBase<GambleData>.Instance.racingType == GambleData.RacingType.DoubleLine && ShowRankCount == 1)
				{
					showHorseID = _broadcastManager._horseRank[ShowRankCount+1];
					FinalRankBannerEdit(showHorseID, FinalRankStringNum);
					_finalRankBanner[ShowRankCount].SetActive(true);
					ShowRankCount += 1;
					StartCoroutine(ShowDoubleLineLabel());
				}
				FinalRankStringNum += 1;
			}
		}

		/// <summary>
		/// Writes into the banner at the current ShowRankCount, so it must run before the caller
		/// advances that index. A _rank outside 1..6 leaves the place label null.
		/// </summary>
		private void FinalRankBannerEdit (int _horseID, int _rank)
		{
			string _rankString = null;
			switch (_rank)
			{
			case 1:
				_rankString = SysMsg.GetMsgText(SysMsgID.RACING_RANK_LABEL_01);
				break;
			case 2:
				_rankString = SysMsg.GetMsgText(SysMsgID.RACING_RANK_LABEL_02);
				break;
			case 3:
				_rankString = SysMsg.GetMsgText(SysMsgID.RACING_RANK_LABEL_03);
				break;
			case 4:
				_rankString = SysMsg.GetMsgText(SysMsgID.RACING_RANK_LABEL_04);
				break;
			case 5:
				_rankString = SysMsg.GetMsgText(SysMsgID.RACING_RANK_LABEL_05);
				break;
			case 6:
				_rankString = SysMsg.GetMsgText(SysMsgID.RACING_RANK_LABEL_06);
				break;
			}
			_finalRankBanner[ShowRankCount].transform.GetChild(0).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", (_horseID));
			if (_horseID != 7)
			{
				// Horse ids are 1-based here, so id 3 reads GambleData.horseNumber[2].
				_finalRankBanner[ShowRankCount].transform.GetChild(1).GetComponent<UILabel>().text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<HorseDataDesignTable>().GetHorseDataName(SingletonBase<GambleData>.Instance.horseNumber[_horseID-1]);
			}
			else
			{
				_finalRankBanner[ShowRankCount].transform.GetChild(1).GetComponent<UILabel>().text = SysMsg.GetMsgTextByIndex(323);
			}
			_finalRankBanner[ShowRankCount].transform.GetChild(2).GetComponent<UILabel>().text = _rankString;
		}

		/// <summary>
		/// Only Taiwan and English builds have a label object; any other language ends the
		/// coroutine at once.
		/// </summary>
		private IEnumerator ShowDoubleLineLabel ()
		{
			GameObject actObj;

			switch (SingletonBase<Player>.Instance.PlayerSetting.Language)
			{
			case BuildLanguage.Taiwan:
				actObj = _doubleLinePrint.gameObject;
				break;
			case BuildLanguage.English:
				actObj = _doubleLinePrint_en.gameObject;
				break;
			default:
				actObj = null;
				break;
			}

			if (actObj == null)
				yield break;
			
			actObj.SetActive(true);
			yield return new WaitForSeconds(2.0f);
			actObj.SetActive(false);
		}

		/// <summary>
		/// Shifts the bar left by ten entry widths (900 units), then hides this button once the end
		/// marker's world x drops below 1.6.
		/// </summary>
		private void OnBottomBtnRightClick (GameObject btn)
		{
			_movingThing.localPosition -= dis*10.0f;
			_btnLeft.SetActive(true);
			++BottomPages;
			if (_enderPos.position.x < 1.6f)
			{
				_btnRight.SetActive(false);
			}
		}
		/// <summary>
		/// Reverses one right scroll; the left button hides when the page count is back at 0.
		/// </summary>
		private void OnBottomBtnLeftClick (GameObject btn)
		{
			_movingThing.localPosition += dis*10.0f;
			_btnRight.SetActive(true);
			--BottomPages;
			if (BottomPages == 0)
			{
				_btnLeft.SetActive (false);
			}
		}
	}
}
