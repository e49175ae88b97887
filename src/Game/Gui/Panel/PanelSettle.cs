/*
 * Builds the post-race settlement screen and then moves the player on to the next scene.
 * OnPanelStart pulls the bets, lottery numbers and lottery type from GambleData and the finishing
 * order from RacingMgr, then calls ShowResult once. ShowResult clones detail rows for the winning
 * single and pair bets, and lays out the jackpot or three-star result. It then picks a
 * coin-particle tier and sound from the payout against the bet value, and passes the combined
 * total to GambleData.Settlement. FixedUpdate then runs a ten-second countdown that switches
 * scenes, and it also times the particles using the durations ShowResult stored. A big win stops
 * that countdown, schedules a screenshot and may offer a Facebook post, which polls for the image
 * before posting and leaving.
 */
using Game.Common;
using Game.Core.Common;
using Game.Core.Data;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Gamble;
using Game.Play;
using Game.Play.Quest;
using Game.Scene;
using Prime31;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Game.Gui.Panel
{
    using Component = UnityEngine.Component;

    public class PanelSettle : PanelBase
    {
        /// <summary>
        /// Seconds ShowResult waits, through WaitSecondsThenScreenShot, before capturing the screen
        /// on a big win.
        /// </summary>
        private const float SCREENSHOT_WAIT_SECOND = 1.50f;
        #region 金幣相關數值
        /// <summary>
        /// 噴金幣金幣出現速度(極端大獎專用)
        /// </summary>
        private const float COIN_START_SPEED_BURST = 0.22f;

        /// <summary>
        /// 噴金幣金幣出現速度(5 分鐘內大獎專用)
        /// </summary>
        private const float COIN_START_SPEED_BIG = 0.13f;

        /// <summary>
        /// 噴金幣金幣出現速度(1分鐘內大獎專用)
        /// </summary>
        private const float COIN_START_SPEED_MID = 0.05f;

        /// <summary>
        /// 噴金幣金幣出現速度(微量噴射)
        /// </summary>
        private const float COIN_START_SPEED_SMALL = 0.01f;

        /// <summary>
        /// 噴金幣噴灑時間(極端大獎專用)
        /// </summary>
        private const float COIN_FALL_DURATION_BURST = 0.0f;

        /// <summary>
        /// 噴金幣噴灑時間(5 分鐘內大獎專用)
        /// </summary>
        private const float COIN_FALL_DURATION_BIG = 5.0f;

        /// <summary>
        /// 噴金幣噴灑時間(1分鐘內大獎專用)
        /// </summary>
        private const float COIN_FALL_DURATION_MID = 4.0f;

        /// <summary>
        /// 噴金幣噴灑時間(大贏一倍專用)
        /// </summary>
        private const float COIN_FALL_DURATION_SMALL = 3.0f;

        /// <summary>
        /// 噴金幣噴灑時間(小贏專用)
        /// </summary>
        private const float COIN_FALL_DURATION_MICRO = 2.0f;
        #endregion
        /// <summary>
        /// Filled from GambleData in OnPanelStart; ShowResult uses it to choose the jackpot label
        /// layout and coin tier, with Bingo_five being the jackpot case.
        /// </summary>
        public LotteryType lotteryType;

        private RacingMgr _racingMgr;

        private RacingSoundBase _soundMain;

        /// <summary>
        /// Index 0 is cloned for each single-horse row and index 1 for each pair row; index 2 is
        /// never cloned, only hidden in OnPanelStart and shown by JpMoneyPrint.
        /// </summary>
        [SerializeField]
        private GameObject[] _printDetail = new GameObject[3];

        [SerializeField]
        private UIGrid _detailGrid;

        [SerializeField]
        private UILabel _jpMoneyWin;

        [SerializeField]
        private UILabel _totalWin;

        [SerializeField]
        private UILabel _jpLabel;

        [SerializeField]
        private UILabel _bigWinLabel;

        [SerializeField]
        private UILabel _totalWinNoBetLabel;

        [SerializeField]
        private GameObject _coin_Small;

        [SerializeField]
        private GameObject _coin_Middel;

        [SerializeField]
        private GameObject _coin_Large;

        [SerializeField]
        private GameObject _coin_Burst;

        [SerializeField]
        private GameObject _btnEnd;

        [SerializeField]
        private GameObject _btnPostFB;

        [SerializeField]
        private GameObject _btnPostLine;

        [SerializeField]
        private GameObject _groupCountDown;

        [SerializeField]
        private UISprite _bigTitle;

        [SerializeField]
        private UISprite _finalCountDown;

        [SerializeField]
        private Transform _lotteryParent;

        /// <summary>
        /// Index 0 is the centre position and 1 and 2 the side positions; RepositionBtn reads all
        /// three when three buttons are active.
        /// </summary>
        [SerializeField]
        private Transform[] _btnAnchors;

        [SerializeField]
        private ParticleSystem _coinFall;

        [SerializeField]
        private ParticleSystem _coinHeap;

        /// <summary>
        /// Drawn numbers compared by JpNumberPrint against the tail of the race ranking; an empty
        /// list or a first value of 0 hides the lottery row.
        /// </summary>
        public List<int> LotteryNum;
        /// <summary>
        /// Same list object as _racingMgr.ranking, taken in ShowResult and passed to
        /// GambleData.GetTotal.
        /// </summary>
        private List<int> ranking;

        /// <summary>
        /// Payout built by ShowResult: the jackpot (Bingo_five only) plus GambleData.GetTotal, then
        /// settled and displayed.
        /// </summary>
        private int totalWin = 0;

        private int betsValue;

        /// <summary>
        /// Seconds left before the automatic scene switch; set to 10 in OnPanelEnable and lowered
        /// in FixedUpdate.
        /// </summary>
        private float Timer = 0;

        // 噴灑天女散花時間
        private float _coinFallTime;

        // 金幣堆疊時間
        private float _coinHeapTime;

        /// <summary>
        /// One-shot guard so the timed switch fires once; EndButtonClick also sets it before
        /// switching to "gamble", so the click and the timer do not both switch there.
        /// </summary>
        private bool _isChangeToGambleScene = false;

        //是否為大獎
        private bool _bigWin;

        /// <summary>
        /// Three-star prize shown in _jpMoneyWin, five times the bet value, e.g. a bet value of 200
        /// shows 1000; it is only displayed and never added to totalWin.
        /// </summary>
        private int BingoFour;

        #region 是否是大獎
        /// <summary>
        /// Setting this also refreshes the share buttons: Facebook shows only for a big win by a
        /// Facebook-logged player who finished teaching, Line is always hidden, and RepositionBtn
        /// lays out whatever stays visible.
        /// </summary>
        private bool IsBigWin
        {
            get
            {
                return _bigWin;
            }
            set
            {
                _bigWin = value;

                if (Player.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK
                    && Player.Instance.PlayerTeaching.isTeachingDone)
                {
                    _btnPostFB.SetActive(_bigWin);
                }
                else
                {
                    _btnPostFB.SetActive(false);
                }

                _btnPostLine.SetActive(false);

                RepositionBtn();
            }
        }
        #endregion

        protected override void OnPanelAwake()
        {

        }

        /// <summary>
        /// The fields must be loaded before ShowResult, which reads _racingMgr.ranking, LotteryNum,
        /// lotteryType and _soundMain; IsBigWin = false resets the buttons before ShowResult may
        /// set it true.
        /// </summary>
        protected override void OnPanelStart()
        {
            _soundMain = DataContainerManager.Instance.GetRacingSound();
            _racingMgr = FindObjectOfType<RacingMgr>();

            LotteryNum = GambleData.Instance.GetLotteryNum();
            betsValue = GambleData.Instance.GetBetValue();
            lotteryType = GambleData.Instance.GetLotteryType();

            UIEventListener.Get(_btnEnd).onClick = EndButtonClick;
            UIEventListener.Get(_btnPostFB).onClick = OnBtnPostFbClick;

            _printDetail[2].SetActive(false);

            BingoFour = betsValue * 5;

            IsBigWin = false;

            ShowResult();

        }

        protected override void OnPanelEnable()
        {
            // Restarts the ten-second countdown each time the panel is enabled.
            Timer = 10;

            #region Teaching
            // While teaching is unfinished, the teaching panel is loaded the first time or
            // reactivated later, and teaching moves to step 9; EndButtonClick later sets step 10.
            if (!Player.Instance.PlayerTeaching.isTeachingDone)
            {
                //遊戲教學
                if (!PanelManager.Instance.PanelIsExist("panel_teaching"))
                {
                    PanelManager.Instance.LoadPanelAndActive("panel_teaching", transform);
                }
                else
                {
                    PanelManager.Instance.SetPanelActive("panel_teaching", true);
                }


                Player.Instance.PlayerTeaching.GoToTeachingStep(9);
            }
            #endregion

            ((Component)_bigWinLabel).gameObject.SetActive(false);
            ((Component)_bigTitle).gameObject.SetActive(true);
        }

        protected override void OnPanelDisable()
        {
        }

        protected override void OnPanelUpdate()
        {
        }

        /// <summary>
        /// Time.deltaTime read inside FixedUpdate yields the fixed timestep, so Timer falls by that
        /// amount each physics tick; the countdown runs when there is no big win, or always for
        /// gameType 1.
        /// </summary>
        private void FixedUpdate()
        {

            if (!IsBigWin || Player.Instance.PlayerInfo.gameType == 1)
            {
                Timer -= Time.deltaTime;
                // The sprite follows whole seconds, e.g. Timer 9.7 floors to 9 and selects
                // "time_9".
                _finalCountDown.spriteName = "time_" + Mathf.Floor(Timer);
                if (Timer <= 0 && _isChangeToGambleScene == false)
                {
                    _isChangeToGambleScene = true;
                    // Outside a SceneRacing scene nothing switches, yet the guard is already set,
                    // so the timer never tries again.
                    if (SceneManager.Instance.CurScene is SceneRacing)
                    {
                        // Not connected goes to login, unfinished teaching to the lobby, otherwise
                        // gameType 10 goes to the happy horse gamble scene and others to "gamble";
                        // CheckMoneyEnoughToPlay always returns true.
                        if (NetAgent.Instance.IsConnected())
                        {
                            if (Player.Instance.PlayerTeaching.isTeachingDone)
                            {
                                //檢查錢是否足夠
                                if (CheckMoneyEnoughToPlay())
                                {
                                    if (Player.Instance.PlayerInfo.gameType == 10)
                                    {
                                        SceneManager.Instance.SwitchScene("happy_horse_racing_gamble");
                                    }
                                    else
                                    {
                                        SceneManager.Instance.SwitchScene("gamble");
                                    }
                                }
                            }
                            else
                            {
                                SceneManager.Instance.SwitchScene("lobby");
                            }
                        }
                        else
                        {
                            SceneManager.Instance.SwitchScene("login");
                        }
                    }
                }
            }

            //金幣噴濺持續時間
            if (_coinHeap.isPlaying && _coinHeap.time > _coinHeapTime)
            {
                // Once playback passes _coinHeapTime (3 seconds from ShowResult) the heap is
                // frozen in place rather than cleared.
                _coinHeap.Pause();
            }

            //天女散花持續時間
            if (_coinFall.isPlaying && _coinFall.time > _coinFallTime && _coinFallTime != 0)
            {
                // A _coinFallTime of 0 marks the jackpot, whose rain this block never stops; other
                // tiers end looping and stop emitting on the rain's own system once playback
                // passes their duration.
                _coinFall.loop = false;
                _coinFall.Stop(false);
                // Raising the limit to 20 keeps this block from repeating every tick while the
                // remaining particles finish and isPlaying is still true.
                _coinFallTime = 20;
            }
        }
        protected override void OnPanelDestroy()
        {
        }

        /// <summary>
        /// 回到首頁按鈕
        /// </summary>
        /// <param name="button"></param>
        public void EndButtonClick(GameObject button)
        {
            // Same routing as the timed switch but with no SceneRacing check; the guard covers
            // only the "gamble" branch, and unfinished teaching also sets the teaching step to 10.
            if (NetAgent.Instance.IsConnected())
            {
                if (Player.Instance.PlayerTeaching.isTeachingDone)
                {
                    if (CheckMoneyEnoughToPlay())
                    {
                        if (Player.Instance.PlayerInfo.gameType == 10)
                        {
                            SceneManager.Instance.SwitchScene("happy_horse_racing_gamble");
                        }
                        else if (_isChangeToGambleScene == false)
                        {
                            _isChangeToGambleScene = true;
                            SceneManager.Instance.SwitchScene("gamble");
                        }
                    }
                }
                else
                {
                    SceneManager.Instance.SwitchScene("lobby");
                    Player.Instance.PlayerTeaching.nowStep = 10;
                }
            }
            else
            {
                SceneManager.Instance.SwitchScene("login");
            }

        }

        /// <summary>
        /// Result handler for Facebook.postImage: logs the error, or dumps the result through
        /// Utils.logObject.
        /// </summary>
        static void completionHandler(string error, object result)
        {
            if (error != null)
            {
                Debug.LogError(error);
            }
            else
            {
                Utils.logObject(result);
            }
        }

        private void OnBtnPostFbClick(GameObject btn)
        {
            PostImage2Facebook();
        }

        private void PostImage2Facebook()
        {
            // Only Facebook-logged players post; the publish permission is requested with the
            // onlyMe audience and the polling coroutine starts right after the request.
            if (Player.Instance.PlayerWeb.WebType != DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
                return;

            string[] PERMS = { "publish_actions" };
            FacebookCombo.reauthorizeWithPublishPermissions(PERMS, FacebookSessionDefaultAudience.onlyMe);

            StartCoroutine(WaitScreenShotAndPost());
        }

        // 稍微等一下再截圖
        private IEnumerator WaitSecondsThenScreenShot(float second)
        {
            // Runs only when ShowResult starts it on a big win; the file name matches the one
            // WaitScreenShotAndPost looks for under Application.persistentDataPath.
            yield return new WaitForSeconds(second);
            if (Player.Instance.PlayerWeb.WebType == DefLoginType.LOGIN_WEB_TYPE_FACEBOOK)
            {
                Application.CaptureScreenshot("ScreenShotFileName.png");
            }
        }

        // 等 ScreeShot & auth 後再開分享窗
        private IEnumerator WaitScreenShotAndPost()
        {
            // Drops any handler on the reauthorization event; posting then depends only on the
            // screenshot file appearing.
            Player.Instance.PlayerWeb.onReauthorizationSucceededEvent = null;

            string path = string.Format("{0}/ScreenShotFileName.png", Application.persistentDataPath);

            int tryCount = 0;
            // Checks once per second for up to five tries, e.g. a file written after 2.3 seconds
            // is found on the third check; after five misses the coroutine logs and stops without
            // switching scenes.
            while (!File.Exists(path) && tryCount < 5)
            {
                tryCount++;
                yield return new WaitForSeconds(1);
            }
            if (!File.Exists(path))
            {
                Debug.LogError("image(" + path + ") isn't exists.");
                yield break;
            }

            byte[] bytes = File.ReadAllBytes(path);

            // Posts with an empty caption; the outcome only reaches completionHandler, and the
            // code below runs straight after this call.
            Facebook.instance.postImage(bytes, string.Empty, completionHandler);

            Player.Instance.PlayerQuest.SendQuestAction(PlayerQuest.ACT_TYPE_ADDPROGRESS, QuestDef.QUEST_D_POST_FB_2);

            // Leaves the panel: lobby during teaching, otherwise the gamble scene chosen by
            // gameType.
            if (!Player.Instance.PlayerTeaching.isTeachingDone)
            {
                SceneManager.Instance.SwitchScene("lobby");
            }
            else if (Player.Instance.PlayerInfo.gameType == 10)
            {
                SceneManager.Instance.SwitchScene("happy_horse_racing_gamble");
            }
            else
            {
                SceneManager.Instance.SwitchScene("gamble");
            }
            yield break;
        }

        /// <summary>
        /// 結算開獎金額跑秀
        /// </summary>
        public void ShowResult()
        {
            // Order matters: detail rows first, then jackpot labels and numbers, then the coin
            // tier that may set IsBigWin, then messages keyed on IsBigWin, and settlement last;
            // isDoubleOdds only doubles the winnings shown in rows.
            bool isDoubleOdds = false;
            totalWin = 0;
            ranking = _racingMgr.ranking;
            GambleData _gambleData = GambleData.Instance;
            // Each type lists staked bets before unstaked ones. Normal and DoubleOdds cover the
            // winner and the top-two pair, GodHorse the top six and five pairs, DoubleLine the top
            // two and the three pairs among the top three.
            switch (_gambleData.racingType)
            {
                case GambleData.RacingType.Normal:
                    _bigTitle.spriteName = "title_1";
                    _bigTitle.MakePixelPerfect();
                    CheckFirstWinBets(1, false, isDoubleOdds);
                    CheckSecondWinBets(2, false, isDoubleOdds);
                    CheckFirstWinBets(1, true, isDoubleOdds);
                    CheckSecondWinBets(2, true, isDoubleOdds);
                    break;
                case GambleData.RacingType.GodHorse:
                    _bigTitle.spriteName = "title_2";
                    _bigTitle.MakePixelPerfect();
                    CheckFirstWinBets(6, false, isDoubleOdds);
                    CheckSecondWinBets(6, false, isDoubleOdds);
                    CheckFirstWinBets(6, true, isDoubleOdds);
                    CheckSecondWinBets(6, true, isDoubleOdds);
                    break;
                case GambleData.RacingType.DoubleLine:
                    _bigTitle.spriteName = "title_3";
                    _bigTitle.MakePixelPerfect();
                    CheckFirstWinBets(2, false, isDoubleOdds);
                    CheckSecondWinBets(3, false, isDoubleOdds);
                    CheckFirstWinBets(2, true, isDoubleOdds);
                    CheckSecondWinBets(3, true, isDoubleOdds);
                    break;
                case GambleData.RacingType.DoubleOdds:
                    _bigTitle.spriteName = "title_4";
                    _bigTitle.MakePixelPerfect();
                    isDoubleOdds = true;
                    CheckFirstWinBets(1, false, isDoubleOdds);
                    CheckSecondWinBets(2, false, isDoubleOdds);
                    CheckFirstWinBets(1, true, isDoubleOdds);
                    CheckSecondWinBets(2, true, isDoubleOdds);
                    break;
            }

            // None and Bingo_None show right-aligned wide text with no amount, Bingo_Three narrow
            // left text beside BingoFour, and Bingo_five clears the text and scrolls the jackpot.
            switch (lotteryType)
            {
                case LotteryType.None:
                    _jpLabel.text = SysMsg.GetMsgText(SysMsgID.SETTLE_JP_LABEL_01);
                    _jpLabel.alignment = NGUIText.Alignment.Right;
                    _jpLabel.width = 494;
                    _jpMoneyWin.text = null;
                    break;
                case LotteryType.Bingo_None:
                    _jpLabel.text = SysMsg.GetMsgText(SysMsgID.SETTLE_JP_LABEL_02);
                    _jpLabel.alignment = NGUIText.Alignment.Right;
                    _jpLabel.width = 494;
                    _jpMoneyWin.text = null;
                    break;
                case LotteryType.Bingo_Three:
                    _jpLabel.text = SysMsg.GetMsgText(SysMsgID.SETTLE_JP_LABEL_03);
                    _jpLabel.alignment = NGUIText.Alignment.Left;
                    _jpLabel.width = 159;
                    _jpMoneyWin.text = BingoFour.ToString();
                    break;
                case LotteryType.Bingo_five:
                    _jpLabel.text = null;
                    JpMoneyPrint(_gambleData.GetJpMoney());
                    break;
            }
            JpNumberPrint();

            // Render queues change only if the end button's first child has a UISprite; then the
            // rain (3050) draws after the heap (3016), both in Unity's transparent range.
            UISprite _button = _btnEnd.transform.GetChild(0).GetComponent<UISprite>();

            if (_button != null)
            {
                _coinFall.renderer.material.renderQueue = 3050;
                _coinHeap.renderer.material.renderQueue = 3016;
            }

            // The heap plays for 3 seconds in every tier before FixedUpdate pauses it.
            _coinHeapTime = 3f;

            // The jackpot outranks the race tiers; its money goes into totalWin here and the race
            // payout is added further down, and _coinFallTime 0 keeps the rain running.
            if (lotteryType == LotteryType.Bingo_five)
            {
                SetWinLabelTitalMsgAndActive(SysMsg.GetMsgText(SysMsgID.SETTLE_WIN_LABEL_MSG_JP_WIN));
                _coinFallTime = 0.0f;
                _coinHeap.startSpeed = COIN_START_SPEED_BURST;
                _coinFall.Play(true);
                IsBigWin = true;
                _finalCountDown.spriteName = string.Empty;
                _soundMain.PlaysprayMoneySoundSound();
                var _jpMoney = _gambleData.GetJpMoney();
                totalWin += _jpMoney;
            }
            else if (_gambleData.GetTotal(ranking) == 0 && _gambleData.GetTotalBetMoney() != 0)
            {
                // No payout with a stake placed plays the losing sound; with no stake at all, no
                // sound plays and no coins fall.
                _soundMain.PlaynoWinSound();
            }
            else if (_gambleData.GetTotal(ranking) != 0)
            {
                // Tiers by payout over bet value: up to 8x gives 2 s, up to 15x 3 s, up to 30x 4
                // s, and above 30x 5 s plus a big win. E.g. bet value 100 and payout 2000 passes
                // 1500 but not 3000, giving 4 s at mid speed.
                if (_gambleData.GetTotal(ranking) <= Convert.ToUInt64(_gambleData.GetBetValue()) * 8)
                {
                    _coinFallTime = 2f;
                    // Play(false) starts only the rain's own system, not its children, unlike the
                    // other tiers.
                    _coinFall.Play(false);
                    _soundMain.PlaySmallWinSound();
                }
                else if (_gambleData.GetTotal(ranking) <= Convert.ToUInt64(_gambleData.GetBetValue()) * 15)
                {
                    _coinFallTime = 3f;
                    _coinHeap.startSpeed = COIN_START_SPEED_SMALL;
                    _coinFall.Play(true);
                    _soundMain.PlaysprayMoneySoundSound();
                }
                else if (_gambleData.GetTotal(ranking) <= Convert.ToUInt64(_gambleData.GetBetValue()) * 30)
                {
                    _coinFallTime = 4f;
                    _coinHeap.startSpeed = COIN_START_SPEED_MID;
                    _coinFall.Play(true);
                    _soundMain.PlaysprayMoneySoundSound();
                }
                else if (_gambleData.GetTotal(ranking) > Convert.ToUInt64(_gambleData.GetBetValue()) * 30)
                {
                    _coinFallTime = 5f;
                    _coinHeap.startSpeed = COIN_START_SPEED_BIG;
                    _coinFall.Play(true);
                    _finalCountDown.spriteName = string.Empty;
                    _soundMain.PlaysprayMoneySoundSound();
                    IsBigWin = true;
                }
            }

            // The big-win text appears only on Normal races without a three or five star result;
            // the countdown group hides because FixedUpdate stops the timer on big wins except for
            // gameType 1.
            if (IsBigWin)
            {
                if (lotteryType != LotteryType.Bingo_five && lotteryType != LotteryType.Bingo_Three &&
                   _gambleData.racingType == GambleData.RacingType.Normal)
                {
                    SetWinLabelTitalMsgAndActive(SysMsg.GetMsgText(SysMsgID.SETTLE_WIN_LABEL_MSG_BIG_WIN));
                }
                _groupCountDown.SetActive(false);
                StartCoroutine(WaitSecondsThenScreenShot(SCREENSHOT_WAIT_SECOND));
            }
            else
            {
                _groupCountDown.SetActive(true);
            }

            // Set after the big-win text, so on a Normal race the three-star message replaces it.
            if (lotteryType == LotteryType.Bingo_Three && _gambleData.racingType == GambleData.RacingType.Normal)
            {
                SetWinLabelTitalMsgAndActive(SysMsg.GetMsgText(SysMsgID.SETTLE_WIN_LABEL_MSG_THREE_STAR_WIN));
            }
            // Convert.ToInt32 throws an OverflowException if the payout exceeds int.MaxValue.
            totalWin += Convert.ToInt32(_gambleData.GetTotal(ranking));
            // Settlement receives the combined amount, jackpot included.
            _gambleData.Settlement(totalWin);

            // With no stake the scrolling total is blanked and the no-bet text shown instead.
            if (_gambleData.GetTotalBetMoney() != 0)
            {
                TotalWinNumPrint(totalWin);
            }
            else
            {
                _totalWin.text = string.Empty;
                _totalWinNoBetLabel.text = SysMsg.GetMsgText(SysMsgID.SETTLE_NO_BET);
            }
        }

        /// <summary>
        /// Always true, so no caller's money check blocks a scene switch.
        /// </summary>
        bool CheckMoneyEnoughToPlay()
        {
            return true;
        }

        /// <summary>
        /// 設定結算頁的勝利文字要顯示的訊息，並顯示該訊息
        /// </summary>
        /// <param name="msg"></param>
        private void SetWinLabelTitalMsgAndActive(string msg)
        {
            // The latest call's text wins; the title sprite is hidden in its place until
            // OnPanelEnable reverses both.
            _bigWinLabel.text = msg;
            ((Component)_bigWinLabel).gameObject.SetActive(true);
            ((Component)_bigTitle).gameObject.SetActive(false);
        }
        /// <summary>
        /// Bets and odds are looked up with the horse number as a string key. Child 0 is the number
        /// sprite, 1 the bet, 2 the odds, 3 the winnings and 6 the double-odds marker.
        /// </summary>
        private void Print_FirstWin(int _f, bool isDoubleOdds)
        {
            GameObject o = Instantiate(_printDetail[0]) as GameObject;

            // Reparenting through transform.parent keeps world scale, so localScale is reset; the
            // sibling index puts each row last, so rows follow call order.
            o.transform.parent = _detailGrid.transform;
            o.transform.SetSiblingIndex(_detailGrid.transform.childCount);
            o.transform.localScale = Vector3.one;

            o.transform.GetChild(0).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", _f);
            o.transform.GetChild(1).GetComponent<UILabel>().text = GambleData.Instance.bets[_f.ToString()].ToString();
            o.transform.GetChild(2).GetComponent<UILabel>().text = GambleData.Instance.odds[_f.ToString()].ToString();

            if (isDoubleOdds)
            {
                o.transform.GetChild(6).gameObject.SetActive(true);
                // Doubling happens before rounding, and RoundToInt rounds halves to even, e.g.
                // 12.5 shows 12 plainly but 25 when doubled.
                o.transform.GetChild(3).GetComponent<UILabel>().text = Mathf.RoundToInt(GambleData.Instance.GetFirstWin(_f) * 2).ToString();
            }
            else
            {
                o.transform.GetChild(3).GetComponent<UILabel>().text = Mathf.RoundToInt(GambleData.Instance.GetFirstWin(_f)).ToString();
                o.transform.GetChild(6).gameObject.SetActive(false);
            }


            _detailGrid.enabled = true;

        }

        /// <summary>
        /// The pair key comes from CombineKey, and the sprites show the lower number first, e.g.
        /// horses 5 and 2 display as 2 then 5. Children 2, 3, 4 and 7 hold bet, odds, winnings and
        /// the marker.
        /// </summary>
        private void Print_SecondWin(int _f, int _s, bool isDoubleOdds)
        {
            GameObject o = Instantiate(_printDetail[1]) as GameObject;

            o.transform.parent = _detailGrid.transform;
            o.transform.SetSiblingIndex(_detailGrid.transform.childCount);
            o.transform.localScale = Vector3.one;
            _detailGrid.enabled = true;

            string _key = GambleData.Instance.CombineKey(_f, _s);

            if (_f < _s)
            {
                o.transform.GetChild(0).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", _f);
                o.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", _s);
            }
            else
            {
                o.transform.GetChild(0).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", _s);
                o.transform.GetChild(1).GetComponent<UISprite>().spriteName = string.Format("ingamenumber_{0}", _f);
            }


            o.transform.GetChild(2).GetComponent<UILabel>().text = GambleData.Instance.bets[_key].ToString();
            o.transform.GetChild(3).GetComponent<UILabel>().text = GambleData.Instance.odds[_key].ToString();

            if (isDoubleOdds)
            {
                o.transform.GetChild(7).gameObject.SetActive(true);
                o.transform.GetChild(4).GetComponent<UILabel>().text = Mathf.RoundToInt(GambleData.Instance.GetDoubleWin(_f, _s) * 2).ToString();
            }
            else
            {
                o.transform.GetChild(4).GetComponent<UILabel>().text = Mathf.RoundToInt(GambleData.Instance.GetDoubleWin(_f, _s)).ToString();
                o.transform.GetChild(7).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Scans the first amount ranking places; horse 7 is skipped by moving on and extending the
        /// range, e.g. ranking 3,7,5 with amount 2 checks 3 and 5. The test reads as (bets == 0) ==
        /// isZero, so isZero selects unstaked horses.
        /// </summary>
        private void CheckFirstWinBets(int amount, bool isZero, bool isDoubleOdds)
        {
            GambleData _gambleData = GambleData.Instance;

            for (int i = 0; i < amount; i++)
            {
                //防呆
                if (_racingMgr.ranking[i] == 7)
                {
                    i++;
                    amount++;
                }

                if (_gambleData.bets[(_racingMgr.ranking[i]).ToString()] == 0 == isZero)
                {
                    Print_FirstWin(_racingMgr.ranking[i], isDoubleOdds);
                }
            }
        }

        /// <summary>
        /// The outer loop takes positions 0 and 1 and pairs each with later places below amount,
        /// e.g. amount 3 gives (1st,2nd), (1st,3rd) and (2nd,3rd), while amount 2 gives only
        /// (1st,2nd).
        /// </summary>
        private void CheckSecondWinBets(int amount, bool isZero, bool isDoubleOdds)
        {
            GambleData _gambleData = GambleData.Instance;
            string _key;
            for (int i = 0; i < 2; i++)
            {
                //防呆
                if (_racingMgr.ranking[i] == 7)
                {
                    i++;
                    amount++;
                }

                for (int j = i + 1; j < amount; j++)
                {
                    _key = _gambleData.CombineKey(_racingMgr.ranking[i], _racingMgr.ranking[j]);

                    if (_gambleData.bets[_key] == 0 == isZero)
                    {
                        Print_SecondWin(_racingMgr.ranking[i], _racingMgr.ranking[j], isDoubleOdds);
                    }

                    // With amount 6 the winner pairs only with second, and second pairs with third
                    // to sixth, giving five pairs.
                    if (i == 0 && amount == 6)
                        break;
                }
            }

        }

        private void JpNumberPrint()
        {
            // The lottery row is hidden when there are no numbers or the first is 0.
            if (LotteryNum.Count == 0 || LotteryNum[0] == 0)
            {
                _lotteryParent.gameObject.SetActive(false);
                return;
            }
            // _list is a copy of _racingMgr.ranking, so trimming it leaves the ranking (and the
            // `ranking` field) whole. This runs after the bet rows were built, which therefore
            // saw the full ranking.
            List<int> _list = new List<int>(_racingMgr.ranking);

            // Keeps only the last places, e.g. an eight-horse ranking with three drawn numbers
            // compares against ranking[5], [6] and [7].
            while (_list.Count > LotteryNum.Count)
            {
                _list.RemoveAt(0);
            }

            for (int i = 0; i < LotteryNum.Count; i++)
            {
                _lotteryParent.GetChild(i).GetComponent<UISprite>().spriteName = string.Format("number_{0}", LotteryNum[i]);

                // Child 0 of each slot marks a drawn number that equals the horse at the matching
                // trailing position.
                if (LotteryNum[i] == _list[i])
                {
                    _lotteryParent.GetChild(i).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    _lotteryParent.GetChild(i).GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Scrolls the jackpot into _jpMoneyWin and reveals the detail object that OnPanelStart
        /// hid.
        /// </summary>
        private void JpMoneyPrint(int _jpMoney)
        {
            TurnScrollValue _script = _jpMoneyWin.GetComponent<TurnScrollValue>();
            _script.PlayScrollValue(_jpMoney, 3);
            _printDetail[2].SetActive(true);
        }
        private void TotalWinNumPrint(int _total)
        {
            // Clears the no-bet text so only the scrolling total is visible.
            _totalWinNoBetLabel.text = string.Empty;
            TurnScrollValue _script = _totalWin.GetComponent<TurnScrollValue>();
            _script.PlayScrollValue(_total, 3);
        }

        // 準備重定按鈕
        private void RepositionBtn()
        {
            // Collects the active buttons in the fixed order Facebook, Line, End;
            // activeInHierarchy also leaves out a button whose parent is inactive.
            List<GameObject> btnList = new List<GameObject>();
            if (_btnPostFB.gameObject.activeInHierarchy)
            {
                btnList.Add(_btnPostFB);
            }
            if (_btnPostLine.gameObject.activeInHierarchy)
            {
                btnList.Add(_btnPostLine);
            }
            if (_btnEnd.gameObject.activeInHierarchy)
            {
                btnList.Add(_btnEnd);
            }

            // One button goes to the centre; two go to the side anchors; with three the middle one
            // takes the centre. With no active buttons nothing moves.
            switch (btnList.Count)
            {
                case 1:
                    // 置中
                    btnList[0].transform.position = _btnAnchors[0].position;
                    break;
                case 2:
                    btnList[0].transform.position = _btnAnchors[1].position;
                    btnList[1].transform.position = _btnAnchors[2].position;
                    break;
                case 3:
                    btnList[0].transform.position = _btnAnchors[1].position;
                    btnList[1].transform.position = _btnAnchors[0].position;
                    btnList[2].transform.position = _btnAnchors[2].position;
                    break;
            }
        }

    }
}
