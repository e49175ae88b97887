/*
 * Singleton that holds one round of betting state: stake and odds per key, the current stake
 * level, and client-side deadlines for the betting, red-wait, pre-start and reward countdowns.
 * Single-bet keys are "1" to "6" and pair keys are "a|b" with a below b; clearAllBet and ClearOdds
 * build them and CombineKey matches them. Deadlines are stored as DateTime.Now ticks, and the
 * getters turn the remaining gap into whole seconds clamped at zero. The private payout helpers
 * multiply stake by odds for the horses that a result list places. Coroutines poll the clock every
 * second to switch the nearest WHR data between open and closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Game.Core.Common;
using Game.Play;
using Game.Common;
using Game.Core.Scene;
using Game.Net.Gamble;

using Game.Play.Info;

using Game.Core.Design;
using Game.Design.Table;
using Game.Core.Gui.Panel;
using Game.Gui.Panel;
using Game.Play.Gamble;

namespace Game.Gamble
{
    public sealed class GambleData : SingletonBase<GambleData>
    {
        /// <summary>
        /// GambleDataInit resets this to Normal. SetRacingType casts any int, so values outside the
        /// four members are stored as they are.
        /// </summary>
        public RacingType racingType = RacingType.Normal;

        public enum RacingType
        {
            Normal = 0,
            GodHorse = 1,
            DoubleOdds = 2,
            DoubleLine = 3,
        }

        private LotteryType lotteryType;

        /// <summary>
        /// Stake per key. clearAllBet seeds all 21 keys at zero, and AddBetInputButton adds to
        /// them.
        /// </summary>
        public Dictionary<string, int> bets = new Dictionary<string, int>();
        /// <summary>
        /// Multiplier per key, read with the same key as bets when a payout is computed.
        /// </summary>
        public Dictionary<string, float> odds = new Dictionary<string, float>();

        private long rewardclinetEndTime = 0L;
        
        /// <summary>
        /// GambleBase.CheckCanBet compares this with 10. GambleDataInit resets it, and no method of
        /// this class increments it.
        /// </summary>
        public int betQuantity = 0;

        public int jpmoney = 0;

        public bool gmLotterywin = false;

        public int autoBetEnableState = GambleDefine.AUTO_BET_ENABLE_FALSE;
        public bool isAutoBetNow = false;
        public int lastAutoBetFrequency = 0;
        public bool isShowFps = false;

        public int nowHorseInfoSession = 0;

        /// <summary>
        /// DateTime.Now tick deadline set by SetWaitTime. While it is still zero,
        /// IsTimeToStartGamble returns true.
        /// </summary>
        private long _waitToStartGambleEndTime;
        public int 	gamblePassTime;
        public int gambleTimeMax;
        public long clientGameStartTime;

        /// <summary>
        /// SetReciprocalEndTime sets both deadlines together, and the red-wait end is always
        /// WHR_RED_WAIT_TIME_MAX seconds after the betting end.
        /// </summary>
        private long _gambleEndTime;
        private long _redWaitEndTime;

        public ulong willWinMoney;

        public int lastFreeBetQuantity = 0;

        public int consolationPrize = 0;

        public int _appraiseType = 0;

        public int rewardMoney = 10000;
        public int rewardTime = 10;

        /// <summary>
        /// The parameters shadow the public fields of the same names, which this method leaves
        /// unchanged. With gambleTimeMax 30 and gamblePassTime 12, betting ends 18 s from now
        /// (180,000,000 ticks) and the red wait ends 5 s after that. A pass time beyond the max
        /// puts the end in the past.
        /// </summary>
        public void SetReciprocalEndTime(int gamblePassTime, int gambleTimeMax)
        {
            long nowClientTicks = System.DateTime.Now.Ticks;
            long waitTime;
            waitTime = GambleDefine.WHR_RED_WAIT_TIME_MAX;
            _gambleEndTime  = nowClientTicks + (gambleTimeMax - gamblePassTime) * 10000000L;
            _redWaitEndTime = (_gambleEndTime) + (waitTime * 10000000);
        }

        /// <summary>
        /// 使用在可下注的倒數計時
        /// </summary>
        /// <returns></returns>
        public int GetNowGambleTime()
        {
            long nowClientTicks = System.DateTime.Now.Ticks;
            int returnTime;

            // Integer division truncates, so 4.9 s left shows as 4. Once the deadline has passed
            // the result stays 0.
            if (_gambleEndTime >= nowClientTicks)
            {
                returnTime = (int)((_gambleEndTime - nowClientTicks) / 10000000);
            }
            else {
                returnTime = 0;
            }

            return returnTime;
        }

        /// <summary>
        /// 倒數計時結束後的五秒待機的倒數計時
        /// </summary>
        /// <returns></returns>
        public int GetNowRedWaitdTime()
        {
            long nowClientTicks = System.DateTime.Now.Ticks;
            int returnTime;
            
            // Before betting ends, the raw gap still includes the betting time. For example, 12 s
            // of betting left gives 17, which the cap below cuts to 5.
            if (_redWaitEndTime >= nowClientTicks)
            {
                returnTime = (int)((_redWaitEndTime - nowClientTicks) / 10000000);
            }
            else {
                returnTime = 0;
            }

            // Game type 1 uses the WHR cap and all others use the BRALENO cap; both are now 5 s.
            if (SingletonBase<Player>.Instance.PlayerInfo.gameType == 1)
            {
                if (returnTime > GambleDefine.WHR_RED_WAIT_TIME_MAX)
                {
                    returnTime = (int)GambleDefine.WHR_RED_WAIT_TIME_MAX;
                }
            }
            else {
                if (returnTime > GambleDefine.BRALENO_RED_WAIT_TIME_MAX)
                {
                    returnTime = (int)GambleDefine.BRALENO_RED_WAIT_TIME_MAX;
                }
            }

            return returnTime;
        }

        public void SetWaitTime(int waitTime)
        {
            long nowClientTicks = System.DateTime.Now.Ticks;
            // Converts seconds to ticks (10,000,000 per second) counted from the current clock.
            _waitToStartGambleEndTime = nowClientTicks + (waitTime * 10000000);
        }

        public bool IsTimeToStartGamble()
        {
            long nowClientTicks = System.DateTime.Now.Ticks;

            // True from the deadline onward.
            if (nowClientTicks >= _waitToStartGambleEndTime)
            {
                return true;
            }
            return false;
        }

        public int GetWaitToStartTime()
        {
            long nowClientTicks = System.DateTime.Now.Ticks;
            
            long returnTicks;

            // Uses the same truncate-and-clamp rule as GetNowGambleTime.
            if (_waitToStartGambleEndTime >= nowClientTicks)
            {
                returnTicks = (_waitToStartGambleEndTime - nowClientTicks) / 10000000;
            }
            else
            {
                returnTicks = 0L;
            }

            return (int)returnTicks;
        }
        public void TransmitPlayerInfo(PlayerInfo playerinfo)
        {
        }

        /// <summary>
        /// Resets one round: odds and bets go back to zero-valued keys, the bet count and expected
        /// win are cleared, and the lottery and rank lists are emptied. The stake level and stake
        /// value are kept.
        /// </summary>
        public void GambleDataInit()
        {
            ClearOdds();
            clearAllBet();
            racingType = RacingType.Normal;
            betQuantity = 0;
            willWinMoney = 0;
            gmLotterywin = false;
            lotteryNumber.Clear();
            inGameRank.Clear();
        }

        /// <summary>
        /// Rebuilds bets from empty with six single keys plus 15 pairs (5+4+3+2+1). Each pair puts
        /// the lower number first so CombineKey finds it, giving "2|5" but never "5|2".
        /// </summary>
        public void clearAllBet()
        {
            bets.Clear();
            for (int i = 1; i <= 6; i++)
            {
                string senddata = string.Format("{0}", i);
                bets.Add(senddata, 0);
            }
            for (int i = 1; i <= 5; i++)//双重注
            {
                for (int n = i + 1; n <= 6; n++)
                {
                    string senddata = string.Format("{0}|{1}", i, n);
                    bets.Add(senddata, 0);
                }
            }
        }

        /// <summary>
        /// Turns the table's maximum stake into levels 1 to 6; any other value falls back to
        /// level 1.
        /// </summary>
        public int GetMaxBetState()
        {
            TableListDesignTable _listDesignTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>();
            int _maxSalke = _listDesignTable.GetMaxStake(SingletonBase<Player>.Instance.PlayerInfo.gameType);
            switch (_maxSalke)
            {
                case GambleDefine.STAKE_VALUE_5000:
                    return 1;
                case GambleDefine.STAKE_VALUE_50000:
                    return 2;
                case GambleDefine.STAKE_VALUE_100000:
                    return 3;
                case GambleDefine.STAKE_VALUE_500000:
                    return 4;
                case GambleDefine.STAKE_VALUE_1000000:
                    return 5;
                case GambleDefine.STAKE_VALUE_3000000:
                    return 6;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Applies the same mapping as GetMaxBetState to the table's minimum stake, so 100000 gives
        /// 3. The values 10000, 20000 and 30000 fall through to 1.
        /// </summary>
        public int GetMinBetState()
        {
            TableListDesignTable _listDesignTable = SingletonBase<DesignTableManager>.Instance.GetDesignTable<TableListDesignTable>();
            int _minStake = _listDesignTable.GetMinStake(SingletonBase<Player>.Instance.PlayerInfo.gameType);
            switch (_minStake)
            {
                case GambleDefine.STAKE_VALUE_5000:
                    return 1;
                case GambleDefine.STAKE_VALUE_50000:
                    return 2;
                case GambleDefine.STAKE_VALUE_100000:
                    return 3;
                case GambleDefine.STAKE_VALUE_500000:
                    return 4;
                case GambleDefine.STAKE_VALUE_1000000:
                    return 5;
                case GambleDefine.STAKE_VALUE_3000000:
                    return 6;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Horse numbers in finishing order as received through SetInGameRank. AddGodHorse may put
        /// the god horse in front.
        /// </summary>
        public List<int> inGameRank = new List<int>();

        public void SetInGameRank(int horseRankNum)
        {
            inGameRank.Add(horseRankNum);
        }

        /// <summary>
        /// The two private converters keep betstate and betValue in step, and level 1 pairs with
        /// 5000.
        /// </summary>
        private int betstate = 1;
        private int betValue = GambleDefine.STAKE_VALUE_5000;

        /// <summary>
        /// Adds one current stake to the key, creating the key if it is absent. At level 2 (50000),
        /// two presses on "1|3" leave 100000. betQuantity is not changed here.
        /// </summary>
        public void AddBetInputButton(string betid)
        {
            if (!bets.ContainsKey(betid))
            {
                bets.Add(betid, betValue);
            }
            else
            {
                bets[betid] += betValue;
            }
        }

        /// <summary>
        /// Sums the stake of every key, so freshly cleared bets total 0.
        /// </summary>
        public int GetTotalBetMoney()
        {
            int total = 0;
            foreach (int i in bets.Values)
            {
                total += i;
            }
            return total;
        }

        /// <summary>
        /// With the default rewardTime of 10, the deadline is now plus 100,000,000 ticks.
        /// </summary>
        public void SetRewardEndTime()
        {
            long nowDateTime = System.DateTime.Now.Ticks;
            long endDateTime = nowDateTime + rewardTime * 10000000L;
            rewardclinetEndTime = endDateTime;
        }

        public long GetRewardEndTime()
        {
            return rewardclinetEndTime;
        }
        /// <summary>
        /// Sets the level first and derives the value from it; a level outside 1 to 6 keeps the old
        /// value. If the bet panel is open, it is then told to redraw its stake display.
        /// </summary>
        public void SetBetState(int thebetState)
        {
            betstate = thebetState;
            ChangeBetStateToValue();
            PanelBetUICtrl panel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;

            if (panel != null)
            {
                panel.ShowStakeValueAndJpType();
            }
        }

        public int GetBetState()
        {
            return betstate;
        }

        /// <summary>
        /// A value outside the six mapped stakes, such as 10000, is stored but leaves betstate as
        /// it was.
        /// </summary>
        public void SetBetValue(int thebetValue)
        {
            betValue = thebetValue;
            ChangeBetValueToState();
        }

        public int GetBetValue()
        {
            return betValue;
        }

        private void ChangeBetValueToState()
        {
            switch (betValue)
            {
                case GambleDefine.STAKE_VALUE_5000:
                    betstate = 1;
                    break;
                case GambleDefine.STAKE_VALUE_50000:
                    betstate = 2;
                    break;
                case GambleDefine.STAKE_VALUE_100000:
                    betstate = 3;
                    break;
                case GambleDefine.STAKE_VALUE_500000:
                    betstate = 4;
                    break;
                case GambleDefine.STAKE_VALUE_1000000:
                    betstate = 5;
                    break;
                case GambleDefine.STAKE_VALUE_3000000:
                    betstate = 6;
                    break;
            }
        }

        private void ChangeBetStateToValue()
        {
            switch (betstate)
            {
                case 1:
                    betValue = GambleDefine.STAKE_VALUE_5000;
                    break;
                case 2:
                    betValue = GambleDefine.STAKE_VALUE_50000;
                    break;
                case 3:
                    betValue = GambleDefine.STAKE_VALUE_100000;
                    break;
                case 4:
                    betValue = GambleDefine.STAKE_VALUE_500000;
                    break;
                case 5:
                    betValue = GambleDefine.STAKE_VALUE_1000000;
                    break;
                case 6:
                    betValue = GambleDefine.STAKE_VALUE_3000000;
                    break;
            }
        }

        public void Settlement(int Total)
        {
        }

        public ulong GetTotal(List<int> _finalResult)
        {
            ulong resultGet = willWinMoney;
            return resultGet;
        }

        /// <summary>
        /// Normal race: pays the single bet on the winner and the pair bet on the first two. For
        /// result [4,2] it adds odds times stake for "4" and for "2|4". Needs at least two entries.
        /// </summary>
        private float CheckNormal(List<int> _finalResult)
        {
            int first = _finalResult[0];
            int last = _finalResult[1];
            float nowCheck = 0f;

            nowCheck += GetFirstWin(first);
            nowCheck += GetDoubleWin(first, last);
            return nowCheck;
        }

        /// <summary>
        /// Double-line race: pays singles on the first two places and pairs among the top three.
        /// For result [3,6,1] it checks "3", "6", "3|6", "1|3" and "1|6". Needs at least three
        /// entries.
        /// </summary>
        private float CheckDoubleLine(List<int> _finalResult)
        {
            int first = _finalResult[0];
            int second = _finalResult[1];
            int third = _finalResult[2];
            float nowCheck = 0f;

            nowCheck += GetFirstWin(first);
            nowCheck += GetFirstWin(second);

            nowCheck += GetDoubleWin(first, second);
            nowCheck += GetDoubleWin(first, third);
            nowCheck += GetDoubleWin(second, third);

            return nowCheck;
        }

        /// <summary>
        /// God-horse race: ignores the result and sums stake times odds over every key with a
        /// positive stake. Each such key must also exist in odds.
        /// </summary>
        private float CheckGodHorse(List<int> _finalResult)
        {
            float nowCheck = 0f;
            foreach (string _key in bets.Keys)
            {
                if (bets[_key] > 0)
                {
                    nowCheck += (bets[_key] * odds[_key]);
                }
            }
            return nowCheck;
        }

        /// <summary>
        /// Returns 0 when bets lacks the key. Otherwise it expects the same key to be present in
        /// odds.
        /// </summary>
        public float GetFirstWin(int _firstOne)
        {
            if (bets.ContainsKey(_firstOne.ToString()))
            {
                return odds[_firstOne.ToString()] * bets[_firstOne.ToString()];
            }
            return 0f;
        }

        public float GetDoubleWin(int _first, int _second)
        {
            string _telToCheck = CombineKey(_first, _second);

            if (bets.ContainsKey(_telToCheck))
            {
                return odds[_telToCheck] * bets[_telToCheck];
            }
            return 0f;
        }

        /// <summary>
        /// Puts the smaller number first, so (5,2) and (2,5) both give "2|5", matching the keys
        /// that clearAllBet and ClearOdds build.
        /// </summary>
        public string CombineKey(int _f, int _s)
        {
            string _translate = string.Empty;
            if (_f < _s)
            {
                _translate = string.Format("{0}|{1}", _f, _s);
            }
            else
            {
                _translate = string.Format("{0}|{1}", _s, _f);
            }
            return _translate;
        }

        public int GetJpMoney()
        {
            return jpmoney;
        }

        /// <summary>
        /// GambleDataInit empties this. GetLotteryNum returns the list object itself, so callers
        /// see later changes.
        /// </summary>
        public List<int> lotteryNumber = new List<int>();
        public List<int> horseNumber = new List<int>();

        public List<int> GetLotteryNum()
        {
            return lotteryNumber;
        }
        public bool GetGmLotteryWin()
        {
            return gmLotterywin;
        }
        public LotteryType GetLotteryType()
        {
            return lotteryType;
        }

        /// <summary>
        /// Casts without checking the value against the enum.
        /// </summary>
        public void SetLotteryType(int type)
        {
            lotteryType = (LotteryType)type;
        }

        /// <summary>
        /// Choosing GodHorse prepends the god horse to inGameRank, so the ranks must already be
        /// set. A second call prepends it again.
        /// </summary>
        public void SetRacingType(int type)
        {
            racingType = (RacingType)type;

            if (racingType == RacingType.GodHorse)
            {
                AddGodHorse();
            }
        }

        /// <summary>
        /// Builds a new list with GOD_HORSE_NUMBER (7) first and the existing ranks after it, so
        /// [3,1,5] becomes [7,3,1,5], and then replaces inGameRank.
        /// </summary>
        private void AddGodHorse()
        {
            List<int> tmpRank = new List<int>();
            tmpRank.Add(GambleDefine.GOD_HORSE_NUMBER);

            foreach (int i in inGameRank)
            {
                tmpRank.Add(i);
            }
            inGameRank = tmpRank;
            string s = string.Empty;
            for (int i = 0; i < inGameRank.Count; i++)
            {
                s += inGameRank[i] + ",";
            }
        }

        /// <summary>
        /// Writes through the indexer, so keys 1 to 6 and all 15 pairs are reset to 0 or created,
        /// while any other key already present keeps its value.
        /// </summary>
        public void ClearOdds()
        {
            for (int i = 1; i <= GambleDefine.MAX_HORSE_NUMBER; i++)
            {
                string senddata = i.ToString();
                odds[senddata] = 0f;
            }

            for (int i = 1; i <= GambleDefine.MAX_HORSE_NUMBER - 1; i++)//双重注
            {
                for (int n = i + 1; n <= GambleDefine.MAX_HORSE_NUMBER; n++)
                {
                    string senddata = string.Format("{0}|{1}", i, n);
                    odds[senddata] = 0f;
                }
            }
        }
        private PanelBetUICtrl GetPanelBetUICtrl()
        {
            PanelBetUICtrl _panel = SingletonBase<PanelManager>.Instance.GetPanel("panel_bet") as PanelBetUICtrl;
            if (_panel == null)
            {
            }
            return null;
        }

        #region wheel start to show rank
        /// <summary>
        /// Stops any waiter started by this name before starting a new one, so at most one such
        /// coroutine runs at a time.
        /// </summary>
        public void ShowOpenWHRMsgWhenTimeUp()
        {
            StopCoroutine("WaitTimeShowOpenWHRMsg");
            StartCoroutine("WaitTimeShowOpenWHRMsg");
        }

        IEnumerator WaitTimeShowOpenWHRMsg()
        {
            // Rereads whrStartTime every second and compares it with DateTime.Now ticks, so that
            // value must be in local-clock ticks. The open message can trail the start by up to a
            // second.
            while (System.DateTime.Now.Ticks < SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().whrStartTime)
            {
                yield return new WaitForSeconds(1f);
            }

            ShowOpenWHRMsg();
        }

        public void ShowWHREndLastTime()
        {
            StopCoroutine("WaitTimeShowWHREndTime");
            StartCoroutine("WaitTimeShowWHREndTime");
        }

        /// <summary>
        /// Polls whrEndTime every second in the same way, and sets the WHR state to Close once that
        /// time is reached.
        /// </summary>
        IEnumerator WaitTimeShowWHREndTime()
        {
            while (System.DateTime.Now.Ticks < SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().whrEndTime)
            {
                yield return new WaitForSeconds(1f);
            }

            SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState = WHRState.Close;
        }

        /// <summary>
        /// Marks WHR open, but shows the open message only once the teaching flow is done.
        /// </summary>
        private void ShowOpenWHRMsg()
        {
            SingletonBase<Player>.Instance.PlayerGamble.GetWhrNearlyData().GetWhrState = WHRState.Open;
            if (SingletonBase<Player>.Instance.PlayerTeaching.isTeachingDone)
            {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("whr_open_msg");
            }
        }
        #endregion
    }
}
