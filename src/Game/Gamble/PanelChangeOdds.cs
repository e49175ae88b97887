/*
 * GM and debug panel for the gamble scene. A button toggles a command menu, and typed "name
 * number" commands are parsed and dispatched. Bad input shows an error label for three seconds.
 * Several methods write to the shared GambleData singleton: SetRank and AddGodHorse replace
 * inGameRank, SetGameType picks racingType, WinTheJp_Button sets gmLotterywin and lotteryNumber,
 * and SohwFps turns on isShowFps. StartGame reads _isGmModGoldHorse and gmLotterywin to decide
 * whether to reshuffle, so a god-horse or jackpot ranking prepared here must be set before
 * StartGame is called.
 */
using Game.Core.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Core.Common;
using Game.Gui.Panel;
using Game.Gui.Component;
using Game.Core.Gui.Panel;
using Game.Net;
using Game.Net.NetCmd;
using Game.Scene;






namespace Game.Gamble
{
    public class PanelChangeOdds :PanelBase
    {
        [SerializeField]
        UIButton _btnGmMode;

        [SerializeField]
        GameObject _gmMenu;

        string _gmCmdString;

        [SerializeField]
        UILabel _gmInputLabel;

        [SerializeField]
        GameObject _errorMsg;

        /// <summary>
        /// Counts OnPanelUpdate calls since the last FPS sample; GetFps divides it by the
        /// half-second window and then resets it.
        /// </summary>
        float _frame = 0;

        #region strong offline code

        /// <summary>
        /// Set only by SetGameType. While true, StartGame keeps the seven-entry ranking built by
        /// AddGodHorse instead of reshuffling six horses.
        /// </summary>
        bool _isGmModGoldHorse = false;
        private int dwExp;
        private int bLV = 1;

        /// <summary>
        /// Experience threshold for each level, indexed by bLV: at level 1 the next level needs 5,
        /// and at level 2 it needs 10.
        /// </summary>
        private int[] NeedExp = new int[] { 0, 5, 10, 20, 40 };

        #endregion strong offline code



        /// <summary>
        /// Gm按鈕
        /// </summary>
        public UIButton btnGmMode
        {
            get{ return _btnGmMode; }
        }

        /// <summary>
        /// Gm選單
        /// </summary>
        public GameObject gmMenu
        {
            get{ return _gmMenu; }
        }

        protected override void OnPanelAwake()
        {
            // Each click on the GM button toggles the menu through OnClickGMMode.
            _btnGmMode.gameObject.AddComponent<UIEventListener>().onClick = OnClickGMMode;

            _isGmModGoldHorse = false;

            // FPS sampling starts switched off; SohwFps turns it on.
            GambleData.Instance.isShowFps = false;
        }

        protected override void OnPanelStart()
        {
            gmMenu.SetActive(false);
            _errorMsg.SetActive(false);
        }

        protected override void OnPanelEnable(){}

        protected override void OnPanelDisable(){}

        protected override void OnPanelUpdate()
        {
            // Frames are counted only while the FPS display is on, so GetFps sees only the frames
            // from its last half second.
            if (GambleData.Instance.isShowFps)
            {
                _frame++;
            }

            // The else-if chain handles at most one of Q, W and E per frame, checked in that
            // order; E runs no action.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                DebugTest();
            }
            else if (Input.GetKeyDown(KeyCode.W))
            {
                DebugTestW();
            }
            else if(Input.GetKeyDown(KeyCode.E))
            {
                
            }
        }

        protected override void OnPanelDestroy(){}

        private void OnClickGMMode(GameObject go)
        {
            gmMenu.SetActive(!gmMenu.activeSelf);
        }


        #region debug
        private void DebugTest()
        {
            
        }

        public void DebugTestW()
        {
            
        }


        #endregion debug

        #region GM

        public void OnInputGmCmdStringChange()
        {
            // Caches the input's text on every change so that OnGmCmdSubmit can parse it later.
            _gmCmdString = UIInput.current.value;
        }

        public void OnGmCmdSubmit()
        {
            // Splits on single spaces, so "addexp 5" gives the name "addexp" and the value 5.
            // Tokens after the second are ignored, and a single word shows the error.
            string[] components = _gmCmdString.Split(' ');
            if (components.Length < 2)
            {
                ShowCmdError();
                return;
            }

            string cmdName = components[0];
            string cmdValue = components[1];

            int intCmdValue;
            // A value that is not an integer, or does not fit in Int32, shows the error and
            // returns before the input is cleared, so the text stays for editing.
            try
            {
                intCmdValue = Convert.ToInt32(cmdValue);
            }
            catch
            {
                ShowCmdError();
                return;
            }

            switch (cmdName)
            {
                case "addlv":
                    GmCmdAddLv(intCmdValue);
                    break;
                case "addexp":
                    GmCmdAddExp(intCmdValue);
                    break;
                // An unknown command name shows the error but, unlike a bad number, still falls
                // through to clearing the input.
                default:
                    ShowCmdError();
                    break;
            }

            //清空輸入框
            _gmInputLabel.transform.GetComponent<UIInput>().value = string.Empty;
        }


        
        /// <summary>
        /// GM增加LV
        /// </summary>
        private void GmCmdAddLv(int addLvValue)
        {
        }

        /// <summary>
        /// GM增加Exp
        /// </summary>
        private void GmCmdAddExp(int addExpValue)
        {
           
        }

        /// <summary>
        /// 檢查等級提昇
        /// </summary>
        private void CheckLevelUp()
        {
            // Raises at most one level per call. With bLV 1 and dwExp 7, the threshold NeedExp[1]
            // is 5, so bLV becomes 2 and the next threshold is 10; experience is not subtracted.
            int needExp = NeedExp[bLV];

            if (dwExp >= needExp)
            {
                bLV += 1;
            }
        }

        /// <summary>
        /// GM回到大廳場景
        /// </summary>
        public void ReturnLobbyScene()
        {
            // Asks the server to leave the game through the common send agent rather than
            // switching scenes locally.
            SingletonBase<CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
        }

        private void AddExp()
        {
            dwExp += 1;
        }

        #endregion GM

        private void ShowCmdError()
        {
            // Stopping the named coroutine first restarts the three-second timer, so repeated
            // errors keep the message up until three seconds after the last one. Stopping by name
            // works because the coroutine is started by the same string.
            StopCoroutine("DelayTimeCloseErrorMsg");
            _errorMsg.SetActive(true);
            StartCoroutine("DelayTimeCloseErrorMsg");
        }

        IEnumerator DelayTimeCloseErrorMsg()
        {
            yield return new WaitForSeconds(3);
            _errorMsg.SetActive(false);
        }
        /// <summary>
        /// Every five seconds this looks up "panel_bet" and shows its jackpot money if it is a
        /// PanelBetUICtrl. It then starts a new copy of itself, so it keeps repeating while this
        /// component runs coroutines.
        /// </summary>
        public IEnumerator AddJpMoneyAndShow()
        {
            yield return new WaitForSeconds(5);
            PanelBetUICtrl panelBet = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (panelBet != null)
            {
                panelBet.ShowTheJpMoney();
            }
            StartCoroutine(AddJpMoneyAndShow());
        }
        #region GmCmd

        public void  GmAddLv()
        {
          
          
        }

        public void GmAddExp()
        {
            
        }

        public void  GmChangeLvToOne()
        {
           
         
        }

        public void GetGold_Button()
        {
           
          
        }

        //縮短動畫時間
        public void ReduceTime_Button()
        {
        }

        public void  WinTheJp_Button()
        {
            // Setting gmLotterywin makes StartGame and SetLotterNum leave the prepared result
            // alone.
            GambleData.Instance.gmLotterywin = true;
            SetRank(6);
            // The lottery result is taken from the ranking just shuffled by SetRank(6).
            GambleData.Instance.lotteryNumber = GambleData.Instance.inGameRank;

        }

        public void SohwFps(GameObject fpsObj)
        {
            // Guarded so that a second call does not start another sampling loop.
            if (!GambleData.Instance.isShowFps)
            {
                GambleData.Instance.isShowFps = true;
                fpsObj.SetActive(true);
                StartCoroutine(GetFps(fpsObj));
            }
        }

        #endregion GmCmd
        #region strong offline code


        public void StartGame()
        {
            // The scene switch runs before the ranking check below, whichever way that check goes.
            if (SceneManager.Instance.CurScene is SceneGamble)
            {
                (SceneManager.Instance.CurScene as SceneGamble).Switch2RacingScene();
            }


            // A god-horse ranking or a GM jackpot result is kept; otherwise six horses are
            // shuffled afresh.
            if (_isGmModGoldHorse || GambleData.Instance.gmLotterywin) return;

            SetRank(6);

        }




        private IEnumerator GetFps(GameObject _fpsObj)
        {
            yield return new WaitForSeconds(0.5f);
            // Counts frames over a 0.5 s window: 30 counted updates gives 60, shown rounded to two
            // decimals, and the counter then restarts at zero.
            float _fps = _frame/0.5f;
            float _fps2 = (float)System.Math.Round(_fps, 2);
            _fpsObj.GetComponent<UILabel>().text = string.Format("Fps：{0}", _fps2);
            _frame = 0;
            // The loop stops rescheduling once isShowFps is false.
            if (GambleData.Instance.isShowFps)
            {
                StartCoroutine(GetFps(_fpsObj));
            }
        }


        private void SetLotterNum()
        {
            if (GambleData.Instance.gmLotterywin) return;
            // Uses a fresh shuffle of six numbers unless a GM jackpot win has already fixed
            // lotteryNumber.
            GambleData.Instance.lotteryNumber = Game.Util.Numbers.CreateShuffledIntList(6);
        }
       
        /// <summary>
        /// 給所有馬亂數
        /// </summary>
        private void SetRank(int horsenum)
        {
            GambleData _gambleData = SingletonBase<GambleData>.Instance;
            // The old ranking is cleared and then replaced by a new shuffled list of horsenum
            // entries.
            _gambleData.inGameRank.Clear();
            _gambleData.inGameRank = Game.Util.Numbers.CreateShuffledIntList(horsenum);
            string debugMessage = string.Empty;
            for (int i = 0; i < _gambleData.inGameRank.Count; i++)
                debugMessage += _gambleData.inGameRank[i] + ",";
        }

        /// <summary>
        /// 加神馬
        /// </summary>
        private void AddGodHorse()
        {
            List<int> newIngGameRank = new List<int> ();

            // Horse 7 goes first, followed by the six shuffled horses (for example 7,3,1,6,2,5,4),
            // giving seven entries.
            newIngGameRank.Add(7);
            SetRank(6);
            GambleData _gambleData = SingletonBase<GambleData>.Instance;
            foreach (int item in _gambleData.inGameRank)
            {
                newIngGameRank.Add(item);
            }
            _gambleData.inGameRank = newIngGameRank;
            string debugMessage = string.Empty;
            for (int i = 0; i < _gambleData.inGameRank.Count; i++)
                debugMessage += _gambleData.inGameRank[i] + ",";

        }
        /// <summary>
        /// 設定遊戲種類
        /// </summary>
        public void SetGameType(GameObject buttonObj)
        {
            // The mode follows the clicked button's name. A name that matches none of the four
            // leaves the racing type and the god-horse flag unchanged.
            if(buttonObj.name == "typeButton0")
            {
                GambleData.Instance.racingType = GambleData.RacingType.Normal;
                _isGmModGoldHorse = false;
            }
            else if(buttonObj.name == "typeButton1")
            {
                GambleData.Instance.racingType = GambleData.RacingType.DoubleLine;
                _isGmModGoldHorse = false;
            }
            else if(buttonObj.name == "typeButton2")
            {
                GambleData.Instance.racingType = GambleData.RacingType.GodHorse;
                _isGmModGoldHorse = true;
                // Only this mode rebuilds the ranking straight away, and the flag set just above
                // stops StartGame from overwriting it.
                AddGodHorse();
            }
            else if(buttonObj.name == "typeButton3")
            {
                GambleData.Instance.racingType = GambleData.RacingType.DoubleOdds;
                _isGmModGoldHorse = false;
            }

        }



        #endregion strong offline code
    }
}
