/*
 * Runs the betting screen for a round. It fills the stake, odds and bet labels, wires the button
 * clicks, and runs the round loop: wait for GambleData to allow a start, pick a WHRGamble or
 * BRALENOGamble behavior by game type, then refresh a countdown every 0.05 s until the player
 * state moves to racing or back to the lobby. Most data comes from the GambleData and Player
 * singletons, which call back into the panel through delegates set on enable and cleared on
 * disable. Order matters: Awake wires buttons and sound, and Start waits for every child sprite to
 * get an atlas before it fills the UI and asks for the first round. A bet click goes to the
 * behavior's SendBetData, and ShowAddBetEffect later updates the labels and the jackpot strip.
 */
using System;
using UnityEngine;
using System.Collections;
using Game.Play;
using Game.Common;
using Game.Play.Payment;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Scene;
using Game.Core.Data;
using Game.Core.Event;
using Game.Core.Gui.Panel;
using Game.Core.Extension;
using Game.Gamble;
using Game.Net;
using Game.Net.Gamble;
using Game.Net.NetCmd;
using Game.Play.AutoBet;
using Game.Play.Info;
using Game.Core.TcpNet;
using Game.Scene;
using TitanUtil;

namespace Game.Gui.Panel
{
    /// <summary>
    /// The serialized references below are used without null checks in Awake and Start, so each one
    /// must be assigned in the scene.
    /// </summary>
    public sealed class PanelBetUICtrl : PanelBase
    {
        //returnToLobby
        [SerializeField]
        GameObject _returnLobbyBtn;

        /// <summary>
        /// This button is shown only when the auto-reconnect test flag is on and the build is in
        /// Develop mode, and is hidden in every other case.
        /// </summary>
        [SerializeField]
        GameObject _reconnectBtn;

        /// <summary>
        /// 選盤面
        /// </summary>
        [SerializeField]
        GameObject _oddBetBtnObjParent;
        
        /// <summary>
        /// 盤面背景
        /// </summary>
        [SerializeField]
        UISprite[] _gambleBg;

        //BottomManu
        [SerializeField]
        GameObject horseinfoGroup;
        /// <summary>
        /// hotGroup and historyGroup, like horseinfoGroup, must carry a HorseInfo component, which
        /// the BottomMenu methods look up on each call.
        /// </summary>
        [SerializeField]
        GameObject hotGroup;
        [SerializeField]
        GameObject historyGroup;

        /// <summary>
        /// Hidden during panel init; ShowNewStakeMsg and ShowNewTableMsg show it again, with their
        /// text in _labelNewStakeMsg.
        /// </summary>
        [SerializeField]
        GameObject newStakeMsgObj;

        [SerializeField]
        UILabel _labelNewStakeMsg;

        /// <summary>
        /// Must carry a HorseInfoTabToggle; SetRankingObjActive turns the ranking tab on or off
        /// through it each round.
        /// </summary>
        public GameObject _horseInfoTabToggleCtrlObj;
        
        [SerializeField]
        GameObject _showPlayerInfoBtn;

        //btn
        [SerializeField]
        GameObject _btnChangeBet_add;

        /// <summary>
        /// The add and reduce buttons both go to ChangeBetState, which tells them apart by
        /// GameObject name.
        /// </summary>
        [SerializeField]
        GameObject _btnChangeBet_reduce;

        [SerializeField]
        GameObject _btnPayment;

        [SerializeField]
        GameObject _btnOfflineBet;

        [SerializeField]
        GameObject _btnOnlineBet;

        public GameObject _btnHorseBook;

        //sprite
        [SerializeField]
        UISprite _photoSprite;

        [SerializeField]
        UISprite _stakeSprite;

        [SerializeField]
        UISprite _jpTypeSprite;

        [SerializeField]
        UISprite _gambleTimebg;

        [SerializeField]
        UISprite _gambleTimeText;

        /// <summary>
        /// _timeSprite1 shows the ones digit of the countdown and _timeSprite2 the tens digit.
        /// </summary>
        [SerializeField]
        UISprite _timeSprite1;

        [SerializeField]
        UISprite _timeSprite2;

        //label
        [SerializeField]
        UILabel _playerMoneyLabel;

        [SerializeField]
        UILabel _LvLabel;

        [SerializeField]
        UILabel _nickName;

        [SerializeField]
        UILabel _jpMoenyLable;

        [SerializeField]
        UILabel _screeningsNumber;

        [SerializeField]
        UILabel _labelTotalBetMoney;
        /// <summary>
        /// Hidden in InitPanel.
        /// </summary>
        public UILabel _labelWHRLastTime;

        [SerializeField]
        private UITexture _photoFbTexture;

        /// <summary>
        /// Null until WaitTimeToAskStartGamble picks WHRGamble or BRALENOGamble; OnApplicationPause
        /// checks for null before using it.
        /// </summary>
        GambleBase _gambleBehavior;
        /// <summary>
        /// Obtained in OnPanelAwake and returned by GetGambleAutoBet.
        /// </summary>
        GambleAutoBet _gambleAutoBet;

        public GambleSound _gambleSound;

        /// <summary>
        /// Becomes true on the first accepted bet of a round and then blocks stake changes in
        /// ChangeBetState; InitPanel resets it to false.
        /// </summary>
        public bool _isBetNow = false;

        /// <summary>
        /// Set once the real lottery numbers are shown; after that OpenTweenPosition stops putting
        /// random digits on the jackpot sprites.
        /// </summary>
        public bool isJpShowEnd = false;

       [SerializeField]
        private UIFont _numberFont;

        #region State

        /// <summary>
        /// Makes the red-phase music and the last-odds sound start only on the first red countdown
        /// tick.
        /// </summary>
        bool _islastTenSec = false;
        /// <summary>
        /// Keeps NewGameInit from restarting the gamble sound on later rounds.
        /// </summary>
        bool _playGambleSoundAlready = false;

        #endregion

        /// <summary>
        /// Created in OnPanelAwake, so listeners can only subscribe after Awake.
        /// </summary>
        public EventDispatcher<PanelBetEvent> Event { get; private set; }

        #region Life CallBacks

        /// <summary>
        /// Listener for CLICK_RECONNECT_BUTTON; it is registered only in Develop builds with the
        /// test flag on.
        /// </summary>
        void TestAutoReconnect(PanelBetEvent e)
        {
            SingletonBase<NetAgent>.Instance.TestSetLiftPktOverflow();
        }
        protected override void OnPanelAwake()
        {
            // The dispatcher is created first because the click handlers below dispatch through
            // it.
            Event = new EventDispatcher<PanelBetEvent>();

            // With NGUI's EventDelegate.Add, passing true makes this a one-shot handler, so the
            // return-to-lobby event fires on the first click only; the reconnect handler below
            // passes false and stays attached.
            EventDelegate.Add(_returnLobbyBtn.GetComponent<UIButton>().onClick,
                () =>
                {
                    Event.Dispatch(PanelBetEventType.CLICK_RETURN_LOBBY_BUTTON);
                }
            , true);           

            // The reconnect test button needs both the runtime test flag and Develop APK mode; any
            // other combination hides it.
            if(GameRuntime.IsTestAutoReconnect)
            {
                if(SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode == Conf.APK_DEV_MODE.Develop)
                {
                    _reconnectBtn.SetActive(true);
                    EventDelegate.Add(_reconnectBtn.GetComponent<UIButton>().onClick,
                        () =>
                        {
                            Event.Dispatch(PanelBetEventType.CLICK_RECONNECT_BUTTON);
                        }
                    , false);
                    Event.AddListener(PanelBetEventType.CLICK_RECONNECT_BUTTON, TestAutoReconnect);
                }
                else
                {
                    _reconnectBtn.SetActive(false);                     
                }
            }
            else
            {
                _reconnectBtn.SetActive(false); 
            }             

            // Obtained before the buttons are wired and before any round starts, so
            // GetGambleAutoBet has a component once Awake has run.
            _gambleAutoBet = base.gameObject.GetAddComponent<GambleAutoBet>();

            ButtonEventInit();

            // The sound container is fetched here because OnPanelStart and OnPanelDisable call its
            // music methods.
            _gambleSound = SingletonBase<DataContainerManager>.Instance.GetDataContainer<GambleSound>();
        }

        protected override void OnPanelStart()
        {
            // InitPanel runs as a coroutine because it waits for sprite atlases; the music starts
            // at once, before that init finishes.
            StartCoroutine(InitPanel());
            _gambleSound.StartGambleMusic();
        }

        protected override void OnPanelEnable()
        {
            // Delegates are attached on each enable, so the Player callbacks reach this panel only
            // while it is active.
            InitDelegate();
        }

        protected override void OnPanelDisable()
        {
            UninitDelegate();
            _gambleSound.StopGambleMusic();
        }

        protected override void OnPanelUpdate()
        {

        }
        protected override void OnPanelDestroy()
        {

        }

        #endregion

        #region Init

        IEnumerator InitPanel()
        {
            // Waits one frame at a time until each child UISprite has an atlas, plus one extra
            // frame, before any label or sprite is touched. A sprite that never gets an atlas
            // keeps the panel waiting here.
            UISprite[] _sprites = gameObject.GetComponentsInChildren<UISprite>();

            for(int i = 0; i < _sprites.Length; i++)
            {
                while(_sprites[i].atlas == null)
                {
                    yield return null;
                }                
            }
            yield return null;

            // GambleData is reset before ClearTheBet and ShowOdds read its bets and odds. The
            // first round is requested with no wait only after the UI has been filled.
            SingletonBase<GambleData>.Instance.GambleDataInit();
            ClearTheBet();
            ShowOdds();
            _isBetNow = false;
            isJpShowEnd = false;
            newStakeMsgObj.SetActive(false);
            ShowThePanelMoney();
            ShowPlayerNickName();
            ShowPlayerLv();
            ShowTheJpMoney();
			ShowGambleBg();
            InitPaymentBtn();
            CheckShowNewTableMsg();
            _labelWHRLastTime.gameObject.SetActive(false);
            AskStartGamble(0);
            ShowAutoBetUI();
        }

        /// <summary>
        /// Unity calls this on pause and on resume. On pause, a player in offline auto-bet asks to
        /// leave the game with the no-rank message flagged, and the foreground flag drops at once.
        /// On resume the flag comes back only after one second.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                if (SingletonBase<Player>.Instance.PlayerAutoBet.autoBetState == AutoBetState.OfflineAutoBet)
                {
                    SingletonBase<Player>.Instance.PlayerLobby.isNeedShowNoRankMsg = true;
                    SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
                }
                // Stopping the timer by name cancels a pending resume, so a quick pause, resume,
                // pause cannot mark the panel as foreground while it is paused.
                StopCoroutine("WaitTimeToChangeForEgroundState");
                _isForeground = false;
                if (_gambleBehavior != null)
                {
                    _gambleBehavior.CheckStopTooLongKick(pause);
                }
            }
            else
            {
                StartCoroutine("WaitTimeToChangeForEgroundState");
                if (_gambleBehavior != null)
                {
                    _gambleBehavior.CheckStopTooLongKick(pause);
                }
            }
        }

        /// <summary>
        /// Read by TryToStartRacing: when false, the racing scene is skipped and the player is sent
        /// back to the lobby.
        /// </summary>
        bool _isForeground = true;
        IEnumerator WaitTimeToChangeForEgroundState()
        {
            // Started and stopped by name, because OnApplicationPause cancels it with
            // StopCoroutine(string).
            yield return new WaitForSeconds(1.0f);
            _isForeground = true;

        }

        void InitDelegate()
        {
            // Plain assignment replaces any callback set before; UninitDelegate sets each one back
            // to null on disable.
            SingletonBase<Player>.Instance.PlayerInfo.onChangePhoto = ShowSmallPhoto;
            SingletonBase<Player>.Instance.PlayerPayment.UpdateInitPaymentBtn = InitPaymentBtn;
            SingletonBase<Player>.Instance.PlayerGamble.showNewStakeMsg = ShowNewStakeMsg;
            SingletonBase<Player>.Instance.PlayerGamble.showNewTableMsg = ShowNewTableMsg;
            SingletonBase<Player>.Instance.PlayerAutoBet.showAutoBetState = ShowAutoBetUI;
        }

        void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerInfo.onChangePhoto = null;
            SingletonBase<Player>.Instance.PlayerPayment.UpdateInitPaymentBtn = null;
            SingletonBase<Player>.Instance.PlayerGamble.showNewStakeMsg = null;
            SingletonBase<Player>.Instance.PlayerGamble.showNewTableMsg = null;
            SingletonBase<Player>.Instance.PlayerAutoBet.showAutoBetState = null;
        }

        /// <summary>
        /// 詢問是否開始Gamble
        /// </summary>
        /// <param name="waitTime">回合間要等待的時間</param>
        public void AskStartGamble(int waitTime)
        {
            // Resets the round data and stores the wait, then polls for the start time in a
            // coroutine; InitPanel calls this with 0.
            SingletonBase<GambleData>.Instance.GambleDataInit();
            SingletonBase<GambleData>.Instance.SetWaitTime(waitTime);
            StartCoroutine(WaitTimeToAskStartGamble());
        }
        IEnumerator WaitTimeToAskStartGamble()
        {
            // Checks once per frame until GambleData reports that the wait is over.
            while(!SingletonBase<GambleData>.Instance.IsTimeToStartGamble())
                yield return null;

            //檢查過待機時間後  送出開始Gamble模式 依gameType決定開啟的class與送出封包
			int _gameType = SingletonBase<Player>.Instance.PlayerInfo.gameType;
            switch(_gameType)
            {
                // Game types 1, 11, 12 and 13 use the WHR flow and its start packet; every other
                // type uses BRALENO.
                case 11:
                case 12:
                case 13:
                case 1: {
                        SingletonBase<GambleSendAgent>.Instance.StartWHRGambleTOSvr(_gameType);
                        _gambleBehavior = base.gameObject.GetAddComponent<WHRGamble>();
                        break;
                    }	
                default:
                    SingletonBase<GambleSendAgent>.Instance.StrartGambleToSvr();
                    _gambleBehavior = base.gameObject.GetAddComponent<BRALENOGamble>();
                    
                    break;
            }
            
            // Init receives this panel so the behavior can call back into it; ChooseHorseInfoTab
            // runs only after Init.
            _gambleBehavior.Init(this);
            _gambleBehavior.ChooseHorseInfoTab();
            //送出平台資料
            int _platformNum = (int)Application.platform;
            // The number sent is the integer value of Unity's RuntimePlatform enum for the running
            // device.
            SingletonBase<GambleSendAgent>.Instance.SendPlatformNum(_platformNum);
        }
        #endregion

        /// <summary>
        /// 回合更新等時間結束  執行與遊戲相關init
        /// </summary>
        public void NewGameInit()
        {
            // Runs at the start of each round. The gamble sound starts only on the first round.
            // Bets are cleared and the client start time is stored in DateTime ticks.
            if (!_playGambleSoundAlready)
            {
                _playGambleSoundAlready = true;
                _gambleSound.StartGambleSound();
            }
            ClearTheBet();
            SingletonBase<GambleData>.Instance.clientGameStartTime = DateTime.Now.Ticks;
            // For game type 2 the stake buttons are turned off each round; ChangeBetState itself
            // blocks only type 1.
            if(SingletonBase<Player>.Instance.PlayerInfo.gameType == 2)
            {
                ButtonCloseEffect(_btnChangeBet_add, false);
                ButtonCloseEffect(_btnChangeBet_reduce, false);
            }
            _gambleBehavior.ShowLastGambleTime();
            // The lucky payment prompt opens only once, because the setting flag is cleared before
            // the switch to the sub scene.
            if (SingletonBase<Player>.Instance.PlayerSetting.ShouldShowPaymentLucky &&
                SingletonBase<Player>.Instance.PlayerPayment.isShowLuckyPrompt)
            {
                SingletonBase<Player>.Instance.PlayerSetting.ShouldShowPaymentLucky = false;
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("preferential_payment");
            }

            // The ranking tab is refreshed before the behavior checks its rank milestone and its
            // ranking show.
            SetRankingObjActive();

            _gambleBehavior.CheckShowRankMilestone();

            _gambleBehavior.CheckOpenRankingShow();
        }
        #region BetEvent
        public void TryToAddBet(GameObject btnObj)
        {
            // The behavior decides whether betting is open; a refused click does nothing.
            if (!_gambleBehavior.CheckCanBet())
                return;

            DoAddBet(btnObj);
        }

        public void DoAddBet(GameObject theButtinObj)
        {
            // A bet button is identified by the third '_'-separated part of its name, e.g.
            // Btn_Bet_35 gives 35. A name with fewer parts, or a part that is not a number, throws
            // here.
            string _selectButton = theButtinObj.name.Split('_')[2];
            int _btnImageName = Convert.ToInt32(_selectButton);
            _gambleBehavior.SendBetData(_btnImageName);
        }

        /// <summary>
        /// Called with the bet number after a bet is accepted: 1 to 6 for a single, or two digits
        /// such as 35 for a pair.
        /// </summary>
        public void ShowAddBetEffect(int betNumber)
        {
            _gambleSound.PlayAddBetSound();
            // Only the first bet of a round locks the stake buttons; later bets skip this step.
            if(!_isBetNow)
            {
                ColseBtnWhenBet();
            }
            _isBetNow = true;

            SingletonBase<GambleData>.Instance.betQuantity++;

            // The jackpot strip starts spinning only when the count reaches exactly five, not on
            // later bets.
            if(SingletonBase<GambleData>.Instance.betQuantity == 5)
            {
                JpTurnShow();
            }           
            
            string _pokerNumber;

            // A pair number is split into digits to match the odds and bets keys, e.g. 35 gives
            // "3|5", while a single keeps its plain value such as "4".
            if(betNumber > 6)
            {
                _pokerNumber = string.Format("{0}|{1}", betNumber / 10 % 10, betNumber % 10);     
            }
            else
            {
                _pokerNumber = betNumber.ToString();
            }
                
            SingletonBase<GambleData>.Instance.AddBetInputButton(_pokerNumber);

            // The bets dictionary is read after AddBetInputButton, so the label shows the updated
            // amount for that key.
            int _betValue = SingletonBase<GambleData>.Instance.bets[_pokerNumber.ToString()];

            string _poolBetString;

            _poolBetString = string.Format("Btn_Bet_{0}", betNumber);
            string _path = string.Format("Group_AllBet/{0}", _poolBetString);
            // The label is found under Group_AllBet/Btn_Bet_{n}, the same naming that ShowOdds and
            // ClearTheBet use.
            GameObject _poolBetObj = transform.FindChild(_path).gameObject;
            UILabel _labelBetMoney = _poolBetObj.transform.FindChild("Label_BetMoney").GetComponent<UILabel>();
            _labelBetMoney.text = _betValue.ToString();
            // Each accepted bet is also recorded for auto-bet, and the total label is recomputed
            // from GambleData.
            SingletonBase<Player>.Instance.PlayerAutoBet.SaveAutoBetData(betNumber);
            _labelTotalBetMoney.text = SingletonBase<GambleData>.Instance.GetTotalBetMoney().ToString();
        }
        #endregion

        #region ChangeBetEvent

        public void ChangeBetState(GameObject buttonObj)
        {
            // The stake can change only before the first bet of a round. Game type 1 ignores these
            // buttons, and a click within 0.5 s of an earlier click that passed the cooldown check
            // is dropped.
            if(_isBetNow)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.MsgCanNotChangeStake);
                return;
            }

            if(SingletonBase<Player>.Instance.PlayerInfo.gameType == 1)
            {
                return;
            }

            if(CheckIsCDTime(0.5f))
            {
                return;
            }

            // Add raises the stake index by one, up to GetMaxBetState; reduce lowers it by one,
            // down to GetMinBetState. At either limit the click returns before any UI update or
            // server message.
            if(buttonObj.name == "Btn_AddBetValue")
            {
                if(SingletonBase<GambleData>.Instance.GetBetState() < SingletonBase<GambleData>.Instance.GetMaxBetState())
                {
                    int _betStateTems = SingletonBase<GambleData>.Instance.GetBetState();
                    _betStateTems++;
                    SingletonBase<GambleData>.Instance.SetBetState(_betStateTems);
                }
                else
                {
                    return;
                }
                
            }
            else if(buttonObj.name == "Btn_ReduceBetValue")
            {
                if(SingletonBase<GambleData>.Instance.GetBetState() > SingletonBase<GambleData>.Instance.GetMinBetState())
                {
                    int _betStateTems = SingletonBase<GambleData>.Instance.GetBetState();
                    _betStateTems--;
                    SingletonBase<GambleData>.Instance.SetBetState(_betStateTems);
                }
                else
                {
                    return;
                }
                
            }
            // Runs only after a real change: it refreshes the stake and jackpot sprites, sends the
            // new bet value to the server and plays the click sound.
            ShowStakeValueAndJpType();
            SingletonBase<GambleSendAgent>.Instance.ChangeStakeValue(SingletonBase<GambleData>.Instance.GetBetValue());
            _gambleSound.ClickNomalButton();
            
        }
        #endregion

        #region AutoBet

        void OnOfflineBetBtn(GameObject btnObj)
        {
            // Offline auto-bet needs level 10 or higher; a lower level gets an info message and no
            // state change.
            if (SingletonBase<Player>.Instance.PlayerInfo.lv < 10u)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.CanNoObMsg);
                return;
            }

            // Toggles the mode: if already offline, the state goes back to None; otherwise the
            // explanation sub scene opens and the state is set to offline.
            if (SingletonBase<Player>.Instance.PlayerAutoBet.autoBetState == AutoBetState.OfflineAutoBet)
            {
                SingletonBase<Player>.Instance.PlayerAutoBet.ChangeAutoBetState(AutoBetState.None);
            }
            else
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("ob_Explain");
                SingletonBase<Player>.Instance.PlayerAutoBet.ChangeAutoBetState(AutoBetState.OfflineAutoBet);
            }

            return;
        }

        void OnOnlineBetBtn(GameObject btnObj)
        {
            // Online auto-bet switches between OnlineAutoBet and None, with no level check.
            if (SingletonBase<Player>.Instance.PlayerAutoBet.autoBetState == AutoBetState.OnlineAutoBet)
            {
                //disable
                SingletonBase<Player>.Instance.PlayerAutoBet.ChangeAutoBetState(AutoBetState.None);
            }
            else
            {
                //enable
                SingletonBase<Player>.Instance.PlayerAutoBet.ChangeAutoBetState(AutoBetState.OnlineAutoBet);
            }

            return;
        }

        void ShowAutoBetUI()
        {
            // The two auto-bet modes exclude each other: while one is active its button shows
            // cancel, and the other button is grayed out and disabled. PlayerAutoBet also calls
            // this through showAutoBetState.
            switch(SingletonBase<Player>.Instance.PlayerAutoBet.autoBetState)
            {
                case AutoBetState.None:
                    SetBtnEnable(_btnOfflineBet, true);
                    SetAutoBetBtnTitalName(_btnOfflineBet, "btn_Offline");
                    SetBtnEnable(_btnOnlineBet, true);
                    SetAutoBetBtnTitalName(_btnOnlineBet, "btn_bet");                    
                    break;
                case AutoBetState.OfflineAutoBet:
                    SetBtnEnable(_btnOfflineBet, true);
                    SetAutoBetBtnTitalName(_btnOfflineBet, "btn_cancelbet");    
                    SetBtnEnable(_btnOnlineBet, false);
                    SetAutoBetBtnTitalName(_btnOnlineBet, "btn_bet");    
                    break;
                case AutoBetState.OnlineAutoBet:    
                    SetBtnEnable(_btnOfflineBet, false); 
                    SetAutoBetBtnTitalName(_btnOfflineBet, "btn_Offline");                        
                    SetBtnEnable(_btnOnlineBet, true);
                    SetAutoBetBtnTitalName(_btnOnlineBet, "btn_cancelbet");    
                    break;
            }
        }

        void SetBtnEnable(GameObject Obj, bool enable)
        {
            // Tints each direct child sprite white or gray and turns the UIButton on or off; every
            // child needs a UISprite, since the color is set on the result of GetComponent.
            if (enable)
            {
                //enable
                foreach (Transform _transObj in Obj.transform)
                {
                    _transObj.GetComponent<UISprite>().color = Color.white;
                }
            }
            else
            {
                //disable
                foreach (Transform _transObj in Obj.transform)
                {
                    _transObj.GetComponent<UISprite>().color = Color.gray;
                }
            }

            Obj.GetComponent<UIButton>().enabled = enable;

        }

        void SetAutoBetBtnTitalName(GameObject Obj, string titalName)
        {
            // The title sprite is found by name; MakePixelPerfect resizes it to fit the new
            // sprite.
            Obj.transform.FindChild("Sprite_T_AutoBet").GetComponent<UISprite>().spriteName = titalName;
            Obj.transform.FindChild("Sprite_T_AutoBet").GetComponent<UISprite>().MakePixelPerfect();
        }
        #endregion

        #region AddBet and ReduceBet Element
        /// <summary>
        /// Shared cooldown flag for the two stake buttons.
        /// </summary>
        bool _isChangeBetCd = false;

        bool CheckIsCDTime(float cdTime)
        {
            // The first call returns false and starts the cooldown; any call before ChangeCdState
            // clears the flag returns true. With 0.5 s, clicks at 0.0 s and 0.3 s give false then
            // true, and a click at 0.6 s gives false again.
            if(!_isChangeBetCd)
            {
                _isChangeBetCd = true;
                StartCoroutine(ChangeCdState(cdTime));
                return false;
            }
            else
                return true;
        }

        IEnumerator ChangeCdState(float cdTime)
        {
            yield return new WaitForSeconds(cdTime);
            _isChangeBetCd = false;
        }
        #endregion

        #region LeftBottom

        /// <summary>
        /// 顯示盤面背景
        /// </summary>
		void ShowGambleBg()
		{
            // All backgrounds are hidden first so that only one slot shows. Types 1 and 10 use
            // slot 0, types 2 to 5 slot 1 and types 6 to 9 slot 2; any other type uses slot 0 and
            // logs an error. The sprite name comes from GAMBLE_BG_NAME indexed by the game type.
            foreach (UISprite gambleBg in _gambleBg)
            {
                gambleBg.enabled = false;
            }
			switch (SingletonBase<Player>.Instance.PlayerInfo.gameType)
			{
				case 1:
				case 10:
					_gambleBg [0].spriteName = GambleDefine.GAMBLE_BG_NAME [SingletonBase<Player>.Instance.PlayerInfo.gameType];
                    _gambleBg[0].enabled = true;
					break;
				case 2:
				case 3:
				case 4:
				case 5:
					_gambleBg [1].spriteName = GambleDefine.GAMBLE_BG_NAME [SingletonBase<Player>.Instance.PlayerInfo.gameType];
                    _gambleBg[1].enabled = true;
					break;
                case 6:
                case 7:
                case 8:
                case 9:
					_gambleBg [2].spriteName = GambleDefine.GAMBLE_BG_NAME [SingletonBase<Player>.Instance.PlayerInfo.gameType];
                    _gambleBg[2].enabled = true;
					break;
				default:
					_gambleBg [0].spriteName = GambleDefine.GAMBLE_BG_NAME [SingletonBase<Player>.Instance.PlayerInfo.gameType];
                    _gambleBg[0].enabled = true;
					Log.Error("unknown game type({0})", SingletonBase<Player>.Instance.PlayerInfo.gameType);
					break;
			}
		} 

        /// <summary>
        /// Argument 0 and argument 1 pick which open sound PlayOpenHorseInfoSound plays: one for
        /// the info panel, the other for changing menus.
        /// </summary>
        public void ShowHorseInfoPanelSound()
        {
            _gambleSound.PlayOpenHorseInfoSound(0);
        }

        public void ChangeMenuSound()
        {
            _gambleSound.PlayOpenHorseInfoSound(1);
        }

        #endregion

        #region RightTop

        void OpenPlayerInfoPanel(GameObject btnObj)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("player_info");
            _gambleSound.ClickNomalButton();
        }

        /// <summary>
        /// Cached by InitPaymentBtn and reused by the countdown in WaitTimeShowLastTime and
        /// CheckTimeUp.
        /// </summary>
        GameObject _lastTimeObj;
        UILabel _lastTimeLabel;
        public void InitPaymentBtn()
        {
            // PLHState 2 shows the countdown group and starts it; any other state hides it.
            // Btn_LastTime uses the same click handler as the payment button.
            int _plhState = SingletonBase<Player>.Instance.PlayerPayment.PLHState;

            _lastTimeObj = _btnPayment.transform.FindChild("Group_PLH_LastTime").gameObject;
            GameObject _lastTimeBtn = _lastTimeObj.transform.FindChild("Btn_LastTime").gameObject;

            UIEventListener.Get(_lastTimeBtn).onClick = OnBtnPaymentClick;

            _lastTimeLabel = _lastTimeObj.transform.FindChild("Lable_LastTime").GetComponent<UILabel>();

            if (_plhState == 2)
            {
                _lastTimeObj.SetActive(true);
                StartCoroutine(WaitTimeShowLastTime());
            }
            else
            {
                _lastTimeObj.SetActive(false);
            }

        }

        void ShowPLHLastTime()
        {
            StartCoroutine(WaitTimeShowLastTime());
        }

        IEnumerator WaitTimeShowLastTime ()
        {
            // Ticks are 100 ns units, so dividing by 10,000,000 gives whole seconds left; e.g.
            // 1,250,000,000 ticks give 125 s, shown as 02:05. A negative remainder shows 00:00.
            long _clientNowTime = DateTime.Now.Ticks;
            long _endTime = SingletonBase<Player>.Instance.PlayerPayment.PLHEndTime;
            int _lastTimeSec = (int)((_endTime - _clientNowTime) / 10000000);

            if (_lastTimeSec < 0)
            {
                _lastTimeSec = 0;
            }

            string _min = GetMinuteTimeString(_lastTimeSec);
            string _sec = GetSecTimeString(_lastTimeSec);

            _lastTimeLabel.text = string.Format("{0}:{1}" , _min, _sec);

            // Each run shows one value, waits one second, and then CheckTimeUp starts the next
            // run, so the label updates about once a second.
            yield return new WaitForSeconds(1.0f);

            CheckTimeUp(_lastTimeSec);
        }

        void CheckTimeUp(int lastTime)
        {
            // The chain stops and hides the group as soon as PLHState is no longer 2. When the
            // shown value has reached 0, it also sets PLHState to 0.
            int _plhState = SingletonBase<Player>.Instance.PlayerPayment.PLHState;
            if (_plhState != 2)
            {
                _lastTimeObj.SetActive(false);                
                return;
            }

            if (lastTime > 0)
            {
                StartCoroutine(WaitTimeShowLastTime());
            }
            else
            {
                _lastTimeObj.SetActive(false);
                SingletonBase<Player>.Instance.PlayerPayment.PLHState = 0;
                return;
            }            
        }

        /// <summary>
        /// 計算顯示分的時間字串
        /// </summary>
        string GetMinuteTimeString(int timeSec)
        {
            // Whole minutes with a leading zero below 10, e.g. 125 s gives "02" and 725 s gives
            // "12".
            int _min = timeSec / 60;
            string _timeString;

            if (_min < 10)
            {
                _timeString = string.Format("0{0}", _min);
            }
            else
            {
                _timeString = _min.ToString();
            }

            return _timeString;
        }

        /// <summary>
        /// 計算顯示秒的時間字串
        /// </summary>
        string GetSecTimeString(int timeSec)
        {
            // Seconds within the minute, zero-padded, e.g. 125 s gives "05" and 59 s gives "59".
            int _sec = timeSec % 60;
            string _timeString;

            if (_sec < 10)
            {
                _timeString = string.Format("0{0}", _sec);
            }
            else
            {
                _timeString = _sec.ToString();
            }

            return _timeString;
        }

        /// <summary>
        /// Fills 21 odds labels: the singles use keys "1" to "6" with Btn_Bet_1 to Btn_Bet_6, and
        /// the pairs use keys like "2|5" with buttons like Btn_Bet_25.
        /// </summary>
        public void ShowOdds()
        {
            //說明:1~6~1..
            for(int i = 1; i <= 6; i++)
            {
                string s = string.Format("Group_AllBet/Btn_Bet_{0}/Label_Odd",i);
                UILabel _poolOdd = transform.FindChild(s).GetComponent<UILabel>();
                string _ballNumber = string.Format("{0}", i);
                // A key missing from GambleData.odds throws, so the odds must hold all 21 keys
                // before this runs.
                float _oddValue = SingletonBase<GambleData>.Instance.odds[_ballNumber];
                _poolOdd.text = _oddValue.ToString();
            }
            
            //說明:1+2~1+6..5+6
            for(int i = 1; i <= 5; i++)
            {
                // j starts above i, so each unordered pair appears once: 1|2 to 1|6, 2|3 to 2|6,
                // and so on down to 5|6, 15 pairs in all.
                for(int j = i + 1; j <= 6; j++)
                {
                    string s = string.Format("Group_AllBet/Btn_Bet_{0}{1}/Label_Odd",i,j);
                    UILabel _poolOdd = transform.FindChild(s).GetComponent<UILabel>();
                    string _ballNumber = string.Format("{0}|{1}", i, j);
                    float _oddValue = SingletonBase<GambleData>.Instance.odds[_ballNumber];
                    _poolOdd.text = _oddValue.ToString();
                }
                
            }          
        }

        public void ShowPlayerLv()
        {
            _LvLabel.text = SingletonBase<Player>.Instance.PlayerInfo.lv.ToString();
        } 

        public void ShowPlayerNickName()
        {
            _nickName.text = SingletonBase<Player>.Instance.PlayerInfo.nickname;
        }

        public void ShowThePanelMoney()
        {    
            _playerMoneyLabel.text = SingletonBase<Player>.Instance.PlayerInfo.money.ToString();
        }

        public void ShowTheJpMoney()
        {   
            _jpMoenyLable.text = SingletonBase<GambleData>.Instance.jpmoney.ToString();
        }

        public void ShowSmallPhoto()
        {
            // PhotoNum 0 means no photo has been chosen yet: CheckFBLogin or CheckFirstFastLogin
            // sets 1 or 2 depending on WebType and sends it to the server. 1 shows the Facebook
            // picture; any other value indexes HEAD_SPRITES.
            int _photoNum = SingletonBase<Player>.Instance.PlayerInfo.PhotoNum;

            if(_photoNum == 0)
            {
                CheckFBLogin();
                CheckFirstFastLogin();
            }
            else if(_photoNum == 1)
            {
                ShowFBPhoto();
            }
            else
            {
                ShowNomalPhoto();
            }
        }

        void CheckFBLogin()
        {
            // WebType 0 gets photo number 1 and the Facebook picture; CheckFirstFastLogin handles
            // every other WebType with number 2, so exactly one of the two acts.
            if(SingletonBase<Player>.Instance.PlayerWeb.WebType == 0)
            {
                SingletonBase<Player>.Instance.PlayerInfo.PhotoNum = 1;                
                SingletonBase<GambleSendAgent>.Instance.SendPhotoNumber(SingletonBase<Player>.Instance.PlayerInfo.PhotoNum);
                ShowFBPhoto();
            }
        }

        void ShowNomalPhoto()
        {
            _photoSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[SingletonBase<Player>.Instance.PlayerInfo.PhotoNum];
            // Clearing the texture lets the head sprite show instead of an earlier Facebook
            // picture.
            _photoFbTexture.mainTexture = null;
        }

        void ShowFBPhoto()
        {
            // The fetch is asynchronous, and the sprite is cleared and the texture set only if a
            // texture arrives; a null result leaves the current picture.
            Facebook.instance.fetchProfileImageForUserId(SingletonBase<Player>.Instance.PlayerWeb.WebUid, 
                (Texture2D tex) =>
                {
                    if (tex != null)
                    {
                        _photoSprite.spriteName = string.Empty;
                        _photoFbTexture.mainTexture = tex;
                    }  
                });
        }

        void CheckFirstFastLogin()
        {
            if(SingletonBase<Player>.Instance.PlayerWeb.WebType != 0)
            {
                SingletonBase<Player>.Instance.PlayerInfo.PhotoNum = 2;
                SingletonBase<GambleSendAgent>.Instance.SendPhotoNumber(SingletonBase<Player>.Instance.PlayerInfo.PhotoNum);
                ShowNomalPhoto();
            }
        }

        public void ShowStakeValueAndJpType()
        {
            // Taiwan uses a divisor of 10,000 and other languages 1,000. E.g. 50,000 in Taiwan
            // gives UImoney5 plus the language suffix and jp_50k. 5,000 is a special case that
            // gives UImoney5000 with no suffix and jp_5k.
            int _betValue = SingletonBase<GambleData>.Instance.GetBetValue();

            int _languageDiv;
            if(SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
            {
                _languageDiv = 10000;
            }
            else
            {
                _languageDiv = 1000;
            }

            string _betString;

            if(_betValue == 5000)
            {
                _betString = string.Format("UImoney{0}{1}", _betValue, string.Empty);
            }
            else
            {
                _betString = string.Format("UImoney{0}{1}", _betValue / _languageDiv, GambleDefine.ADD_NAME[SingletonBase<Player>.Instance.PlayerSetting.GetLanguageIndex()]);
            }

            _stakeSprite.spriteName = _betString;

            // The jackpot sprite name is the stake in thousands, whatever the language.
            _jpTypeSprite.spriteName = string.Format("jp_{0}k", _betValue / 1000);
            _jpTypeSprite.MakePixelPerfect();
        }

        public void ShowLevelUp()
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("levelUp", true);
        }

        public void ShowPanelAppraise()
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("appraise");
        }

        #endregion

        #region JPAnimationMethod

        public void ShowLotterNum()
        {
            //搖獎  並依燈號閃爍
            string SpriteTpJpShow = "Group_Jp/ScrollView_Jp/Sprite_Jp_Number_";
            // The six number sprites take lotteryNumber[0] to [5] with the prefix number_, so
            // lotteryNumber needs at least six entries. Their tweens start here, and isJpShowEnd
            // then stops the random spinning.
            for(int i = 1; i <= 6; i++)
            {
                string joinString = string.Format("{0}{1}", SpriteTpJpShow, i);
                UISprite Shower = transform.FindChild(joinString).GetComponent<UISprite>();
                TweenPosition ShowerTween = transform.FindChild(joinString).GetComponent<TweenPosition>();

                Shower.spriteName = SetTheSpriteName(SingletonBase<GambleData>.Instance.lotteryNumber[i - 1], "number_");
                ShowerTween.enabled = true;
            }
            isJpShowEnd = true;
        } 
        
        void JpTurnShow()
        {
            //sprite刷新

            string initMask = "Group_Jp/ScrollView_Jp/Sprite_Jp_show_";
            string stopNumber = "Group_Jp/ScrollView_Jp/Sprite_Jp_Number_";
            // Starts the six mask tweens and sets each number sprite to the name "0", because
            // SetTheSpriteName with an empty prefix returns just the number.
            for(int i = 1; i <= 6; i++)
            {
                string joinmask = string.Format("{0}{1}", initMask, i);
                string joinNumber = string.Format("{0}{1}", stopNumber, i);

                TweenPosition tp = transform.FindChild(joinmask).GetComponent<TweenPosition>();
                tp.enabled = true;

                UISprite JpCover = transform.FindChild(joinNumber).GetComponent<UISprite>();
                JpCover.spriteName = SetTheSpriteName(0, string.Empty);
            }


        }
        #region ButtonSystemNeedFunction

        public void OpenTweenPosition(GameObject obj)
        {
            // Does nothing once the real numbers are shown. Until then, each call puts a random
            // digit sprite on obj and replays its tween from the start.
            if(isJpShowEnd)
                return;

            int RndNumber = UnityEngine.Random.Range(1, 6);
            
            obj.GetComponent<UISprite>().spriteName = SetTheSpriteName(RndNumber, "number_");

            TweenPosition _tweenPosition = obj.GetComponent<TweenPosition>();
            _tweenPosition.enabled = true;

            _tweenPosition.ResetToBeginning();
        }
        #endregion


        #endregion

        #region BottomCenter

        /// <summary>
        /// Started by name so that ShowNowGambleTime can be stopped with StopCoroutine(string).
        /// </summary>
        public void StartShowGambleTime()
        {
            StartCoroutine("ShowNowGambleTime");
        }

        /// <summary>
        /// Makes the ten-second ready sound play only once.
        /// </summary>
        bool _isShowReadyTenSoundAlready;
        IEnumerator ShowNowGambleTime()
        {
            // Each run is one tick: state 1 shows the standby countdown, state 2 the red
            // countdown, state 3 tries to enter racing, and any other state schedules the idle
            // kick. States 1 and 2 restart this coroutine after 0.05 s, about 20 refreshes a
            // second; other states end the loop.
            switch(SingletonBase<Player>.Instance.PlayerInfo.playerState)
            {
                case 1:
                    {
                        int _gambleNowTime = SingletonBase<GambleData>.Instance.GetNowGambleTime();

                        if (_gambleNowTime == 10 &&
                            !_isShowReadyTenSoundAlready)
                        {
                            _gambleSound.SetReadyTenSound();
                            _isShowReadyTenSoundAlready = true;
                        }

                        _gambleTimebg.spriteName = "timebg_standby";
                        _gambleTimeText.spriteName = "timeT_standby";
                        // The ones digit goes to _timeSprite1 and the tens digit to _timeSprite2,
                        // e.g. 27 gives time_7 and time_2.
                        _timeSprite1.spriteName = SetTheSpriteName(_gambleNowTime % 10, "time_");
                        _timeSprite2.spriteName = SetTheSpriteName(_gambleNowTime / 10, "time_");

                        // When standby reaches 0, the behavior checks whether the gamble state has
                        // lasted too long.
                        if(_gambleNowTime == 0)
                        {
                            _gambleBehavior.CheckGambleStateTooLong();
                        }
                    }
                    break;
                case 2:
                    int _redNowTime = SingletonBase<GambleData>.Instance.GetNowRedWaitdTime();

                    if(!_islastTenSec)
                    {
                        _islastTenSec = true;
                        _gambleSound.StartRedTenSecMusic();
                        _gambleSound.SetlastSowoddsSound();
                    }

                    _gambleTimebg.spriteName = "timebg_start";
                    _gambleTimeText.spriteName = "timeT_start";
                    _timeSprite1.spriteName = SetTheSpriteName(_redNowTime % 10, "time_");
                    _timeSprite2.spriteName = SetTheSpriteName(_redNowTime / 10, "time_");

                    // When the red countdown reaches 0 with no ranking, the loop stops;
                    // CheckHasRankToRacing has already sent the leave request by then.
                    if(_redNowTime == 0 && !CheckHasRankToRacing())
                        StopCoroutine("ShowNowGambleTime");

                    // Preloading of the next scene starts once during the red phase, guarded by
                    // IsPreloading.
                    if(!SingletonBase<SceneManager>.Instance.CurScene.IsPreloading)
                        SingletonBase<SceneManager>.Instance.CurScene.Preload();
                    break;
                case 3:
                    TryToStartRacing();
                    break;
                default:
                    StartCoroutine(KickToLobbyWhenIdle());
                    break;
            }
            if(SingletonBase<Player>.Instance.PlayerInfo.playerState == 1 ||
                SingletonBase<Player>.Instance.PlayerInfo.playerState == 2)
            {
                yield return new WaitForSeconds(0.05f);
                StartCoroutine("ShowNowGambleTime");
            }               
        }

        void TryToStartRacing()
        {
            // Racing needs a ranking. In the foreground the racing scene is entered; otherwise the
            // player goes back to the lobby with the pause-too-long message.
            if (!CheckHasRankToRacing())
                return;

            if (_isForeground)
            {
                (SingletonBase<SceneManager>.Instance.CurScene as SceneGamble).Switch2RacingScene();
            }
            else
            {
                ReturnToLobbyAndShowMsg();
            }
        }

        IEnumerator KickToLobbyWhenIdle()
        {
            // After 2 s the state is read again, and only state 0 or 4 leads back to the lobby.
            yield return new WaitForSeconds(2.0f);
            if (SingletonBase<Player>.Instance.PlayerInfo.playerState == 0 ||
                SingletonBase<Player>.Instance.PlayerInfo.playerState == 4)
            {
                ReturnToLobbyAndShowMsg();
            }
        }

        void ReturnToLobbyAndShowMsg()
        {
            // The message flag is set before the leave request is sent.
            SingletonBase<Player>.Instance.PlayerLobby.isNeedShowPauseTooLongMsg = true;
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
        }

        bool CheckHasRankToRacing()
        {
            // Any entry in inGameRank allows racing. An empty list resets playerState to 0, flags
            // the no-rank message and asks to leave the game.
            if(SingletonBase<GambleData>.Instance.inGameRank.Count != 0)
                return true;

            SingletonBase<Player>.Instance.PlayerInfo.playerState = 0;
            SingletonBase<Player>.Instance.PlayerLobby.isNeedShowNoRankMsg = true;
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);

            return false;
        }

        #endregion

        #region BottomMenu

        //HorseInfoSystem
        public void LoadHorseInfo()
        {
            // Looks up the HorseInfo component on the group on each call.
            horseinfoGroup.GetComponent<HorseInfo>().ShowHorseInfo();
        }

        /// <summary>
        /// 顯示熱門名次
        /// </summary>
        public void ShowHot()
        {
            hotGroup.GetComponent<HorseInfo>().ShowHotInfo();
        }

        /// <summary>
        /// 顯示歷史戰績
        /// </summary>
        public void ShowHistory(int historyNum,int racingMod,int rank,float aloneOdd,float doubleOdd)
        {
            historyGroup.GetComponent<HorseInfo>().ShowHistory(historyNum,racingMod,rank,aloneOdd,doubleOdd);
        }

        public void SetRankingObjActive()
        {
            // The behavior decides whether the ranking tab is active; NewGameInit calls this each
            // round.
            bool _isActive = _gambleBehavior.IsRankingActive();
            _horseInfoTabToggleCtrlObj.GetComponent<HorseInfoTabToggle>().SetRankingActive(_isActive);
        }

        #endregion

        #region BottomLeft

        /// <summary>
        /// 顯示場次
        /// </summary>
        public void ShowScreenings(int ScreenNumber)
        {
            // Values below 1,000,000,000 get a leading zero: 123456789 / 1,000,000 = 123, which is
            // under 1000, so it shows 0123456789, while 1234567890 gives 1234 and is shown
            // unchanged. The number is then stored as the current session, and auto-bet is checked
            // right after.
            int _foorTeenNumber = ScreenNumber % 20;

            if(_foorTeenNumber == 0)
            {
                _foorTeenNumber = 20;
            }
            int _number = ScreenNumber / 1000000;
            string _tems = string.Empty;
            
            if(_number < 1000)
            {
                _tems = string.Format("0{0}", ScreenNumber);
            }
            else
            {
                _tems = ScreenNumber.ToString();
            }
            _screeningsNumber.text = string.Format("[b]{0}[/b]", _tems);
            SingletonBase<GambleData>.Instance.nowHorseInfoSession = ScreenNumber;
            SingletonBase<Player>.Instance.PlayerAutoBet.CheckDoAutoBet();
        }

        void ShowNewStakeMsg(int stakeValue)
        {
            string _stakeTems;
            // 5,000 is shown as is; other stakes are shown in units of 10,000 with the 萬 suffix
            // and a color tag, e.g. 50,000 gives [28FF28]5萬[-].
            if (stakeValue == 5000)
            {
                _stakeTems = stakeValue.ToString();
            }
            else
            {
                _stakeTems = string.Format("[28FF28]{0}萬[-]", stakeValue / 10000);
            }
            newStakeMsgObj.SetActive(true);
            _labelNewStakeMsg.text = string.Format("您現在可以押注{0}籌碼喔", _stakeTems);
        }

        void CheckShowNewTableMsg()
        {
            // Shows the new-table message during panel init when the Player flag asks for it; the
            // showNewTableMsg callback set in InitDelegate handles later requests.
            if (SingletonBase<Player>.Instance.PlayerGamble.isNeedShowNewTableName)
            {
                ShowNewTableMsg();
            }
        }

        void ShowNewTableMsg()
        {
            newStakeMsgObj.SetActive(true);
            _labelNewStakeMsg.text = SysMsg.GetMsgTextByIndex(363);
        }

        #endregion

        #region BottomRight

        public void ClearTheBet()
        {   
            // Clears GambleData's bets, then sets to zero the same 21 labels that ShowOdds fills:
            // six singles and fifteen pairs.
            SingletonBase<GambleData>.Instance.clearAllBet();
            for(int i = 1; i <= 6; i++)
            {
                string s = string.Format("Group_AllBet/Btn_Bet_{0}/Label_BetMoney", i);
                UILabel _poolnum = transform.FindChild(s).GetComponent<UILabel>();
                _poolnum.text = "0";
            }
            
            for(int i = 1; i <= 5; i++)
            {
                for(int j = i + 1; j <= 6; j++)
                {
                    string s = string.Format("Group_AllBet/Btn_Bet_{0}{1}/Label_BetMoney",i,j);
                    UILabel _poolnum = transform.FindChild(s).GetComponent<UILabel>();
                    _poolnum.text = "0";
                } 
            }
        }

        #endregion

        public GambleAutoBet GetGambleAutoBet()
        {
            return _gambleAutoBet;
        }
       
        ///<summary>
        ///拼圖模組
        ///</summary>
        string SetTheSpriteName(int number , string SpriteName)
        {   
            // Joins the prefix and the number, e.g. (7, "time_") gives time_7.
            string joinString = string.Format("{0}{1}", SpriteName, number);

            return joinString;
        }
        void ColseBtnWhenBet()
        {
            
            // Called on the first bet of a round to gray out the stake buttons.
            ButtonCloseEffect(_btnChangeBet_add, true);
            ButtonCloseEffect(_btnChangeBet_reduce, true);
        }

        void ButtonCloseEffect(GameObject btnObj, bool isUIButtonEnable)
        {
            // Sets UIButton.isEnabled from the flag and tints every child sprite gray.
            btnObj.GetComponent<UIButton>().isEnabled = isUIButtonEnable;

            foreach(Transform tis in btnObj.transform)
            {
                tis.GetComponent<UISprite>().color = Color.gray;
            }
        }

        void OnBtnPaymentClick(GameObject btn)
        {
            // PLHState 2 opens the lucky-horse payment scene; any other state opens the normal
            // payment scene. Btn_LastTime in the countdown group uses this handler too.
            if(SingletonBase<Player>.Instance.PlayerPayment.PLHState == 2)
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("payment_luck_horse");
            }
            else
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("payment");
            }
            
        }

        #region ButtonEvent
        void ButtonEventInit()
        {
            // Every direct child of _oddBetBtnObjParent becomes a bet button routed to
            // TryToAddBet, so each child's name needs a numeric third '_'-separated part for
            // DoAddBet.
            foreach(Transform _trans in _oddBetBtnObjParent.transform)
            {
                UIEventListener.Get(_trans.gameObject).onClick = TryToAddBet;
            }

            UIEventListener.Get(_showPlayerInfoBtn).onClick = OpenPlayerInfoPanel;
            UIEventListener.Get(_btnPayment).onClick = OnBtnPaymentClick;
            // onClick is assigned, not added to, so each button keeps only the handler set here.
            UIEventListener.Get(_btnChangeBet_add).onClick = ChangeBetState;
            UIEventListener.Get(_btnChangeBet_reduce).onClick = ChangeBetState;
            UIEventListener.Get(_btnOfflineBet).onClick = OnOfflineBetBtn;
            UIEventListener.Get(_btnOnlineBet).onClick = OnOnlineBetBtn;
        }

        #endregion
    }
}
