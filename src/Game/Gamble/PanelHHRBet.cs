/*
 * Drives a betting panel with six single bets and fifteen pair bets, backed by the GambleData and
 * Player singletons. Setup waits until every child sprite has an atlas, resets the bet labels,
 * fills in odds, money, level and nickname, and then asks the server to start a round once
 * GambleData allows it. Button clicks become GambleSendAgent requests. Server results come back
 * through public methods such as ShowAddBetEffect and ShowStakeValue, which refresh the labels.
 * Bet buttons are matched to GambleData keys by their names: "1" to "6" for singles and "i|j" with
 * i<j for pairs. A separate chain of one-second coroutines counts down the payment offer on the
 * payment button while PLHState is PLH_STATE_START.
 */
using UnityEngine;
using System.Collections;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Net.Gamble;
using Game.Core.Scene;
using Game.Scene;
using Game.Play;
using System.Collections.Generic;
using System;
using Game.Core.Event;
using Game.Core.Conf;
using Game.Play.Payment;
using Game.Core.Data;
using Game.Gui.Panel;
using Game.Core.TcpNet;
using Game.Common;

namespace Game.Gamble
{
    /// <summary>
    /// HHR押注面板
    /// </summary>
    public sealed class PanelHHRBet : PanelBase
    {
        /// <summary>
        /// Test-only button. When ButtonEventInit shows it, a click dispatches event 2, which is
        /// routed to TestAutoReconnect.
        /// </summary>
        [SerializeField]
        GameObject _reconnectBtn;
        /// <summary>
        /// Fetched once in OnPanelAwake. It serves the music, the add-bet sound and the click
        /// sound.
        /// </summary>
        GambleSound _gambleSound;

        [SerializeField]
        UIButton _returnLobbyBtn;

        #region PanelHHRBetEvent
        //GameObject allbet
        [SerializeField]
        GameObject _oddBetBtnObjParent;
        //GameObject showplayerinfo
        [SerializeField]
        GameObject _showPlayerInfoBtn;
        //GameObject startracing
        [SerializeField]
        GameObject _startRacingBtn;
        //GameObject nomalmode
        [SerializeField]
        GameObject _ChangeToNomalModeBtn;
        //GameObject double
        [SerializeField]
        GameObject _ChangeToDoubleOddModeBtn;
        //btn payment
        [SerializeField]
        GameObject _btnPayment;
        /// <summary>
        /// Created in OnPanelAwake. The return-lobby button dispatches 1 and the reconnect test
        /// button dispatches 2. Only 2 gets a listener inside this class.
        /// </summary>
        public EventDispatcher<PanelHHRBetEvent> Event;
        #endregion PanelHHRBetEvent

        #region UI Components
        //Sprite photo
        [SerializeField]
        UISprite _photoSprite;
        //Sprite UImoney
        [SerializeField]
        UISprite _stakeSprite;

        //Label playerMoney
        [SerializeField]
        UILabel _playerMoneyLabel;
        // Lv:xx
        [SerializeField]
        UILabel _LvLabel;
        [SerializeField]
        UILabel _nickName;
        //Label lastBetQuantity
        [SerializeField]
        UILabel _lastBetQuantity;
        //Label stakeValue
        [SerializeField]
        UILabel _freeStakeValue;
        //texture photoFacebook
        [SerializeField]
        UITexture _photoFbTexture;
        #endregion


        /// <summary>
        /// Set when ShowAddBetEffect confirms a bet, and cleared on either mode change.
        /// TryToStartRacing needs it set once all free bets are used.
        /// </summary>
        private bool _isBetNow;
        /// <summary>
        /// Both countdown fields are looked up in InitPaymentBtn, and the countdown coroutines read
        /// them. InitPaymentBtn must therefore run before WaitTimeShowLastTime.
        /// </summary>
        private UILabel _lastTimeLabel;
        private GameObject _lastTimeObj;

        public PanelHHRBet()
        {
        }

        /// <summary>
        /// Listener for event 2. It is registered only when the auto-reconnect flag is set in a
        /// Develop build, and it only calls the NetAgent test hook.
        /// </summary>
        void TestAutoReconnect(PanelHHRBetEvent e)
        {
            NetAgent.Instance.TestSetLiftPktOverflow();
        }

        //和原本的booth面板不一样，为了测试autoconnect增加了一个button
        protected override void OnPanelAwake()
        {
            _isBetNow = false;
            _gambleSound = DataContainerManager.Instance.GetDataContainer<GambleSound>();
            // Stays disabled until preloadRacingScene has preloaded the current scene, two seconds
            // after the panel is enabled.
            _returnLobbyBtn.GetComponent<UIButton>().isEnabled = false;

            // The dispatcher must exist before ButtonEventInit, which adds the event-2 listener to
            // it.
            Event = new EventDispatcher<PanelHHRBetEvent>();
            // The final true makes this a one-shot NGUI delegate, so the return-lobby click
            // dispatches 1 only once.
            EventDelegate.Add(_returnLobbyBtn.onClick, () => { Event.Dispatch(1); }, true);

            ButtonEventInit();
        }

        protected override void OnPanelStart()
        {
            // InitPanel may wait several frames for atlases. The music and sounds start right
            // away, before the labels are filled.
            StartCoroutine(InitPanel());
             _gambleSound.StartGambleMusic();
             _gambleSound.StartGambleSound();


        }

        protected override void OnPanelEnable()
        {
            // Lets PlayerPayment refresh the payment button through InitPaymentBtn. OnPanelDestroy
            // clears the hook again.
            InitDelegate();

            StartCoroutine(preloadRacingScene());
        }

        protected override void OnPanelDisable()
        {
            // Fetches the container again instead of using _gambleSound. Only the music is stopped
            // here.
            DataContainerManager.Instance.GetDataContainer<GambleSound>().StopGambleMusic();
        }

        protected override void OnPanelUpdate()
        {

        }

        protected override void OnPanelDestroy()
        {
            UninitDelegate();
        }

        IEnumerator InitPanel()
        {
            // Polls each sprite once per frame and moves to the next one only when its atlas is
            // set, so setup starts after all atlases are present.
            UISprite[] _sprites = gameObject.GetComponentsInChildren<UISprite>();
            for (int i = 0; i < _sprites.Length; i++)
            {
                while (_sprites[i].atlas == null)
                {
                    yield return null;
                }
            }

            // GambleDataInit runs first because ClearTheBetShow clears GambleData's bets and
            // ShowOdds reads its odds. ShowOdds needs entries for all 21 keys.
            SingletonBase<GambleData>.Instance.GambleDataInit();

            ClearTheBetShow();

            ShowOdds();

            SingletonBase<GambleSendAgent>.Instance.GetRewardTimeAndMoneyFormSvr();
            ShowThePanelMoney();
            ShowPlayerLv();
            ShowPlayerNickName();
            InitPaymentBtn();

            // A wait of 0 is stored. When the request is actually sent is decided by
            // GambleData.IsTimeToStartGamble.
            AskStartHHRGamble(0);


        }

        void InitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerPayment.UpdateInitPaymentBtn = new PlayerPayment.updateDelegate(InitPaymentBtn);
        }

        void UninitDelegate()
        {
            SingletonBase<Player>.Instance.PlayerPayment.UpdateInitPaymentBtn = null;
        }


        /// <summary>
        /// Stores the wait in GambleData, then polls each frame and sends one start request. Every
        /// call starts its own polling coroutine.
        /// </summary>
        public void AskStartHHRGamble(int waitTime)
        {
            SingletonBase<GambleData>.Instance.SetWaitTime(waitTime);

            StartCoroutine(WaitTimeToAskStartGamble(waitTime));
        }

        IEnumerator WaitTimeToAskStartGamble(float waitTime)
        {
            // Checked once per frame. After the single start request is sent, the coroutine ends.
            while (!(SingletonBase<GambleData>.Instance.IsTimeToStartGamble()))
            {
                yield return null;
            }

            SingletonBase<GambleSendAgent>.Instance.StartHHRGambleTOSvr();
        }

        public void NewGameInit()
        {
            // Hides the waiting loader, then reports any pending consolation prize.
            SceneManager.Instance.ShowHorseLoading(LoadingType.waiting,false);
            CheckConsolationPrize();
        }

        void CheckConsolationPrize()
        {
            // The prize is reset to 0 after the message, so each award is shown once. For example,
            // 500 produces one message carrying 500, and the next check finds 0.
            if (SingletonBase<GambleData>.Instance.consolationPrize != 0)
            {
                SceneManager.Instance.ShowInfoMsg(SysMsgID.HHRConsolationPrize, 0, null, SingletonBase<GambleData>.Instance.consolationPrize);
                SingletonBase<GambleData>.Instance.consolationPrize = 0;
            }

        }


        /// <summary>
        /// Only works while the current scene is a SceneHHRGamble.
        /// </summary>
        public void StartHHRRacing()
        {
            (SingletonBase<SceneManager>.Instance.CurScene as SceneHHRGamble).Switch2RacingScene();           
        }


        IEnumerator preloadRacingScene()
        {
            // Preloading is delayed two seconds after enable. The return-lobby button becomes
            // usable only after the preload call.
            yield return new WaitForSeconds(2f);
            SingletonBase<SceneManager>.Instance.CurScene.Preload();
            _returnLobbyBtn.GetComponent<UIButton>().isEnabled = true;
        }

        /// <summary>
        /// Also called through the PlayerPayment hook set in InitDelegate, so it can run many
        /// times. The child objects are looked up by name on each call.
        /// </summary>
        public void InitPaymentBtn()
        {
            int initState = SingletonBase<Player>.Instance.PlayerPayment.PLHState;

            _lastTimeObj = _btnPayment.transform.FindChild("Group_PLH_LastTime").gameObject;
            GameObject btn_Payment = _lastTimeObj.transform.FindChild("Btn_LastTime").gameObject;

            // Plain assignment replaces the previous handler, so repeated calls do not stack
            // clicks. The inner button uses the same handler as the outer payment button.
            UIEventListener.Get(btn_Payment).onClick = OnBtnPaymentClick;


            _lastTimeLabel = _lastTimeObj.transform.FindChild("Lable_LastTime").GetComponent<UILabel>();
            

            if (initState == PlayerPaymentDefine.PLH_STATE_START)
            {
                _lastTimeObj.SetActive(true);
                // Each call starts another countdown chain. Repeated calls while the state is
                // PLH_STATE_START run several chains in parallel.
                StartCoroutine(WaitTimeShowLastTime());
            }
            else
                _lastTimeObj.SetActive(false);
        }

        void OnBtnPaymentClick(GameObject btn)
        {
            // The sub-scene is chosen from the current state, so a countdown that has ended and
            // reset the state to PLH_STATE_CLOSE opens "payment".
            if (SingletonBase<Player>.Instance.PlayerPayment.PLHState == PlayerPaymentDefine.PLH_STATE_START)
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("payment_luck_horse");//to PLHPayment
            else
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("payment");            
            
        }

        void ShowPLHLastTime()
        {
            StartCoroutine(WaitTimeShowLastTime());
        }

        IEnumerator WaitTimeShowLastTime()
        {
            long _clientNowTime = System.DateTime.Now.Ticks;
            long _endTime = SingletonBase<Player>.Instance.PlayerPayment.PLHEndTime;
            // PLHEndTime is compared with DateTime.Now.Ticks, so it must use the same 100-ns ticks
            // on local time. Dividing by 10,000,000 gives whole seconds. For example, 754 s left
            // shows "12:34".
            int _lastTimeSec = (int)((_endTime - _clientNowTime) / 10000000);

            // An end time already passed is clamped to 0 and shown as "00:00". CheckTimeUp then
            // ends the chain.
            if (_lastTimeSec < 0)
            {
                _lastTimeSec = 0;
            }

            string _min = GetMinuteTimeString(_lastTimeSec);
            string _sec = GetSecTimeString(_lastTimeSec);

            _lastTimeLabel.text = string.Format("{0}:{1}", _min, _sec);
            yield return new WaitForSeconds(1f);

            // The seconds value passed on is the one computed before the one-second wait. When it
            // reaches 0, the countdown closes after one more second.
            CheckTimeUp(_lastTimeSec);


        }
        void CheckTimeUp(int lastTime)
        {
            int _state = SingletonBase<Player>.Instance.PlayerPayment.PLHState;

            // Stops the chain quietly when the state has left PLH_STATE_START for another reason.
            if (_state != PlayerPaymentDefine.PLH_STATE_START)
            {
                _lastTimeObj.SetActive(false);
                return;
            }

            // At zero the label is hidden and the state is set back to PLH_STATE_CLOSE locally, so a later
            // InitPaymentBtn keeps the countdown hidden.
            if (lastTime > 0)
            {
                StartCoroutine(WaitTimeShowLastTime());
            }
            else
            {
                _lastTimeObj.SetActive(false);
                SingletonBase<Player>.Instance.PlayerPayment.PLHState = PlayerPaymentDefine.PLH_STATE_CLOSE;
            }
        }

        /// <summary>
        /// Pads minutes to at least two digits. Longer values keep all their digits, so 6000 s
        /// gives "100".
        /// </summary>
        string GetMinuteTimeString(int timeSec)
        {
            int _min = timeSec / 60;
            string _minString;

            if (_min < 10)
            {
                _minString = string.Format("0{0}", _min);
            }
            else
            {
                _minString = _min.ToString();
            }

            return _minString;

        }
        string GetSecTimeString(int timeSec)
        {
            // For a non-negative input the seconds part is 0 to 59, zero-padded, so 65 gives "05".
            int _sec = timeSec % 60;
            string _secString;

            if (_sec < 10)
            {
                _secString = string.Format("0{0}", _sec);
            }
            else
            {
                _secString = _sec.ToString();
            }

            return _secString;

        }

        //bet
        void TryToAddBet(GameObject btnObj)
        {
            // Clicks outside the bet state are ignored, and a message replaces the bet when no
            // free bets remain. Here the bet is only sent; the labels change later in
            // ShowAddBetEffect.
            if (SingletonBase<Player>.Instance.PlayerInfo.playerState != Game.Play.Info.PlayerInfo.PlayerState.bet)
            {
                return;
            }

            if (SingletonBase<GambleData>.Instance.lastFreeBetQuantity == 0)
            {
                 SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.HHRNoFreeBetWhanBet);
                 return;
            }

            

            DoAddBet(btnObj);

        }

        public void DoAddBet(GameObject theButtinObj)
        {
            // Takes the third underscore-separated part of the button name. "Btn_Bet_5" sends 5
            // and "Btn_Bet_25" sends 25, so a pair goes out as one two-digit number.
            string enumName = theButtinObj.name.Split('_')[2];
            int nameNumber = Convert.ToInt32(enumName);          
            SingletonBase<GambleSendAgent>.Instance.SendHHRBetData(nameNumber);
        }

        /// <summary>
        /// Turns the server's bet number back into a GambleData key, records it, and writes that
        /// key's new total on the button named after the number.
        /// </summary>
        public void ShowAddBetEffect(int betNumber)
        {
            _gambleSound.PlayAddBetSound();
            _isBetNow = true;
            string betchange;

            // Values up to 6 are single bets. Larger values split into tens and units, so 25
            // becomes key "2|5" while the button stays "Btn_Bet_25".
            if (betNumber > 6)
            {
                betchange = string.Format("{0}|{1}", ((betNumber / 10) % 10), betNumber % 10);
            }
            else
            {
                betchange = betNumber.ToString();
            }

            SingletonBase<GambleData>.Instance.AddBetInputButton(betchange);

            int currentMoney = SingletonBase<GambleData>.Instance.bets[betchange.ToString()];
            string theLabelName = string.Format("Btn_Bet_{0}", betNumber);

            string labelName = string.Format("Group_AllBet/{0}", theLabelName);

            // Finds the button by path under the panel, for example "Group_AllBet/Btn_Bet_25".
            GameObject theBtnObj = this.transform.FindChild(labelName).gameObject;
            UILabel theLabel = theBtnObj.transform.FindChild("Label_BetMoney").GetComponent<UILabel>();
            theLabel.text = currentMoney.ToString();

        }

        void OpenPlayerInfoPanel(GameObject btnObj)
        {
            SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("player_info");
            _gambleSound.ClickNomalButton();
        }

        void TryToStartRacing(GameObject btnObj)
        {
            // A start is requested only when lastFreeBetQuantity is 0 and at least one bet was
            // confirmed since the last mode change.
            if (SingletonBase<GambleData>.Instance.lastFreeBetQuantity != 0)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.HHRCanNotStart);
                return;
            }

            if (SingletonBase<GambleData>.Instance.lastFreeBetQuantity == 0 && !_isBetNow)
            {
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.HHHRNoFreeBetWhanStart);
                return;
            }
         

            SingletonBase<GambleSendAgent>.Instance.SendTryToStartHHRRacing();
        }

        void ChangeRacingModeToNomal(GameObject btnObj)
        {
            // Sends mode 0. The displayed and stored bets are cleared and _isBetNow is reset at
            // once, without waiting for a server reply.
            SingletonBase<GambleSendAgent>.Instance.SendChangeHHRRacingMode(0);
            ClearTheBetShow();
            _isBetNow = false;
        }
        void ChangeRacingModeDoubleOdd(GameObject btnObj)
        {
            // Same reset as ChangeRacingModeToNomal, but it sends mode 2.
            SingletonBase<GambleSendAgent>.Instance.SendChangeHHRRacingMode(2);
            ClearTheBetShow();
            _isBetNow = false;
        }            

        public void ShowNoFreeBetWhanStartMsg()
        {
            SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.HHHRNoFreeBetWhanStart);
        }

        public void ShowLastBetQuantity(int lastBetQuantity)
        {
            _lastBetQuantity.text = lastBetQuantity.ToString();
        }

        public void ShowThePanelMoney()
        {
            // Reads the value at call time, so it must be called again after the money changes.
            _playerMoneyLabel.text = SingletonBase<Player>.Instance.PlayerInfo.money.ToString();
        }

        public void ShowPlayerLv()
        {
            _LvLabel.text = SingletonBase<Player>.Instance.PlayerInfo.lv.ToString();
        }

        public void ShowPlayerNickName()
        
        {
            _nickName.text = SingletonBase<Player>.Instance.PlayerInfo.nickname;
        }

        public void ShowOdds()
        {
            // Six single labels first. Key "3" feeds "Btn_Bet_3/Label_Odd".
            for (int i = 1; i <= 6; i++)
            {
                string name = string.Format("Group_AllBet/Btn_Bet_{0}/Label_Odd", i);
                UILabel oddLabel = this.transform.FindChild(name).GetComponent<UILabel>();
                string Bettype = string.Format("{0}", i);
                float odd = SingletonBase<GambleData>.Instance.odds[Bettype];
                oddLabel.text = odd.ToString();
                
            }

            // Pairs use i<j only, giving 15 buttons. Key "1|2" feeds "Btn_Bet_12", and no
            // "Btn_Bet_21" is looked up.
            for (int i = 1; i < 6; i++)
			{
                for (int j = i + 1; j <= 6; j++)
			    {
                    string name = string.Format("Group_AllBet/Btn_Bet_{0}{1}/Label_Odd", i, j);
                    UILabel oddLabel = this.transform.FindChild(name).GetComponent<UILabel>();
                    string Bettype = string.Format("{0}|{1}", i, j);
                    float odd = SingletonBase<GambleData>.Instance.odds[Bettype];
                    oddLabel.text = odd.ToString();                    
			    }
            }
        }

        //===========Show Small Photo============
        public void ShowSmallPhoto(int photoNum)
        {
            // Default means no photo has been chosen yet. The two checks test opposite login
            // types, so exactly one of them stores a choice in PlayerInfo, sends it to the server
            // and shows it.
            if(photoNum == (int)PhotoType.Default)  //第一次work
            {
                CheckFBLogin();
                CheckFirstFastLogin();
            }
            else if (photoNum == (int)PhotoType.FBPic)
            {
                ShowFBPhoto();
            }
            else  //FastPic
            {
                // Any value other than Default or FBPic lands here. The sprite comes from
                // PlayerInfo.PhotoNum, not from photoNum.
                ShowNomalPhoto();
            }

           

        }
        
        void CheckFBLogin()
        {
            if (SingletonBase<Player>.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
            {
                SingletonBase<Player>.Instance.PlayerInfo.PhotoNum = (int)PhotoType.FBPic;
                SingletonBase<GambleSendAgent>.Instance.SendPhotoNumber(SingletonBase<Player>.Instance.PlayerInfo.PhotoNum);
                ShowFBPhoto();
            }
        }

        void ShowNomalPhoto()
        {
            _photoSprite.spriteName = PanelSpriteNameDefine.HEAD_SPRITES[SingletonBase<Player>.Instance.PlayerInfo.PhotoNum];
            // Clears the Facebook texture so the head sprite is the visible photo.
            _photoFbTexture.mainTexture = null;
        }
        void ShowFBPhoto()
        {
            // The callback runs when the image arrives. A null texture leaves the current photo
            // unchanged.
            Facebook.instance.fetchProfileImageForUserId(SingletonBase<Player>.Instance.PlayerWeb.WebUid, (tex) =>
            {
                if (tex != null)
                {
                    // The sprite name is cleared so that only the texture shows.
                    _photoSprite.spriteName = string.Empty;
                    _photoFbTexture.mainTexture = tex;
                }
            });
        }

        void CheckFirstFastLogin()
        {
            if (SingletonBase<Player>.Instance.PlayerWeb.WebType != DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
            {
                SingletonBase<Player>.Instance.PlayerInfo.PhotoNum = (int)PhotoType.FastPic;
                SingletonBase<GambleSendAgent>.Instance.SendPhotoNumber(SingletonBase<Player>.Instance.PlayerInfo.PhotoNum);
                ShowNomalPhoto();
            }
        }
        //===========ShowSmallPhoto End===========

        public void ShowStakeValue()
        {
            int currentNum = SingletonBase<GambleData>.Instance.GetBetValue();

            int unitValue;

            // The sprite name is "UImoney", then the value divided by the unit, then a language
            // suffix. For example, 20000 gives "UImoney2" plus the suffix in Taiwan, and
            // "UImoney20" plus the suffix elsewhere. Integer division drops remainders.
            if (SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
            {
                unitValue = 10000;
            }
            else
            {
                unitValue = 1000;
            }

            

            string name;
            //加判定，如果5000就特別處理
            if (currentNum == 5000)
            {
                name = string.Format("UImoney{0}{1}", currentNum, string.Empty);
            }
            else
            {
                name = string.Format("UImoney{0}{1}", currentNum/unitValue, GambleDefine.ADD_NAME[SingletonBase<Player>.Instance.PlayerSetting.GetLanguageIndex()]);
            }
            _stakeSprite.spriteName = name;
            _freeStakeValue.text = SingletonBase<GambleData>.Instance.GetBetValue().ToString();
        }

        public void ShowExplan()
        {
            GameObject explanObj = this.transform.FindChild("Group_Explain/Btn_OpenExplain").gameObject;
            UIPlayTween uiPlayTween = explanObj.GetComponent<UIPlayTween>();
            // Play(false) runs the explain button's tweens in reverse, and the controller's
            // direction is then flipped.
            uiPlayTween.Play(false);

            UIPlayerTweenCtrl uiPlayerTweenCtrl = 
                this.transform.FindChild("Group_Explain/Btn_OpenExplain").GetComponent<UIPlayerTweenCtrl>();
            uiPlayerTweenCtrl.ChangeDirection();
        }

        public void ClearTheBetShow()
        {
            // Resets the same 21 labels that ShowOdds fills, then clears GambleData's bets, so the
            // display and the data start from zero together.
            for (int i = 1; i <= 6; i++)
            {
                string name = string.Format("Group_AllBet/Btn_Bet_{0}/Label_BetMoney", i);
                UILabel label = this.transform.FindChild(name).GetComponent<UILabel>();
                label.text = "0";

            }

            for (int i = 1; i < 6; i++)
            {
                for (int j = i + 1; j <= 6; j++)
                {
                    string name = string.Format("Group_AllBet/Btn_Bet_{0}{1}/Label_BetMoney", i, j);
                    UILabel label = this.transform.FindChild(name).GetComponent<UILabel>();
                    label.text = "0";
                }
            }

            SingletonBase<GambleData>.Instance.clearAllBet();
        }

        #region Private Function

        string SetTheSpriteName(int number, string SpriteName)
        {
            // The prefix comes first and the number follows, so ("Head", 3) gives "Head3".
            string spriteName = string.Format("{0}{1}", SpriteName, number);
            return spriteName;
        }       

        string TimeNumToSrting(int timeNum)
        {
            string showTimeNum;
            // Zero-pads a single digit like the countdown helpers, so 7 gives "07" and 12 gives
            // "12".
            if (timeNum >= 10)
            {
                showTimeNum = timeNum.ToString();
            }
            else
            {
                showTimeNum = string.Format("0{0}", timeNum);
            }
            return showTimeNum;
        }

        void ButtonEventInit()
        {
            // Every direct child of the bet group becomes a bet button, so each child's name must
            // parse in DoAddBet.
            foreach (Transform childObj in _oddBetBtnObjParent.transform)
            {
                UIEventListener.Get(childObj.gameObject).onClick = TryToAddBet;
            }

            UIEventListener.Get(_showPlayerInfoBtn).onClick = OpenPlayerInfoPanel;
            UIEventListener.Get(_startRacingBtn).onClick = TryToStartRacing;
            UIEventListener.Get(_ChangeToNomalModeBtn).onClick = ChangeRacingModeToNomal;
            UIEventListener.Get(_ChangeToDoubleOddModeBtn).onClick = ChangeRacingModeDoubleOdd;
            UIEventListener.Get(_btnPayment).onClick = OnBtnPaymentClick;
            // The reconnect test button appears only when the runtime flag is set and the build
            // is in Develop mode; otherwise it is hidden.
            if (GameRuntime.IsTestAutoReconnect)
            {
                if (SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().ApkDevMode == Conf.APK_DEV_MODE.Develop)
                {
                    _reconnectBtn.SetActive(true);
                    // Not one-shot, unlike the return-lobby delegate, so every press dispatches 2.
                    EventDelegate.Add(_reconnectBtn.GetComponent<UIButton>().onClick, () => { Event.Dispatch(2); }, false);
                    Event.AddListener(2, TestAutoReconnect);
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
        }
        #endregion

    } // PanelHHRBet

    /// <summary>
    /// Payload for PanelHHRBet's dispatcher. It holds a read-only value that stays null with the
    /// parameterless constructor.
    /// </summary>
    public sealed class PanelHHRBetEvent : EventBase
    {
        private readonly object _value = null;

        public PanelHHRBetEvent()
        {
        }

        public PanelHHRBetEvent(object value)
        {
            _value = value;
        }

        public object Value { get { return _value; } }
    }


} // Game.Gamble
