/*
 * Runs the WHR betting variant of GambleBase. Betting is enabled only while the data from
 * GetWhrNearlyData reports Open, and that flag later decides whether the milestone scene opens.
 * Bets reach GambleSendAgent only for some game types, and a coroutine counts down to the WHR end
 * time. Milestone, rank-up and once-a-day ranking prompts read state kept in PlayerRank and
 * PlayerPrefs. Pause and resume calls share _stopTime to decide whether to request leaving the
 * game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Core.Design;
using Game.Core.Common;
using Game.Core.Scene;
using Game.Common;
using Game.Option;
using Game.Gamble;
using Game.Play.Gamble;
using Game.Play.Rank;
using Game.Net.Gamble;
using Game.Net.NetCmd;
using Game.Option.Rank;


namespace Game.Gamble
{
	/// <summary>
	/// 世界大賽賭博
	/// </summary>
	public class WHRGamble : GambleBase 
	{
        
        #region class member
        /// <summary>
        /// Recorded on pause in MHRTime seconds; it stays 0 until the first pause.
        /// </summary>
        long _stopTime = 0L;

        #region method



        /// <summary>
        /// Sets the milestone flag opposite to the enable flag: false when WHR is Open, true in
        /// every other state. ShowRankingWhenWHRClose reads isGambleEnable, so this must run first.
        /// </summary>
        protected override void InitGambleEnable ()
        {
            if (SingletonBase<Game.Play.Player>.Instance.PlayerGamble.GetWhrNearlyData ().GetWhrState == Game.Play.Gamble.WHRState.Open) {
                this.isGambleEnable = true;
                SingletonBase<Game.Play.Player>.Instance.PlayerGamble.isLastTimeShowRankMilestone = false;
            } else {
                this.isGambleEnable = false;
                SingletonBase<Game.Play.Player>.Instance.PlayerGamble.isLastTimeShowRankMilestone = true;
            }
        }
        #endregion

        #region override function
        public override void SendBetData (int betNum)
        {
            // Only game types 1, 11, 12 and 13 fall through to the send; any other type returns
            // without sending.
            switch (SingletonBase<Game.Play.Player>.Instance.PlayerInfo.gameType) {
                case 11:
                case 12:
                case 13:
                case 1:
                    break;
                default:
                    return;
            }
            SingletonBase<GambleSendAgent>.Instance.SendWHRBetData(SingletonBase<Game.Play.Player>.Instance.PlayerInfo.gameType, betNum);
        }

        public override void ShowLastGambleTime ()
        {
            this._panelBet._labelWHRLastTime.gameObject.SetActive (true);
            StartCoroutine ("ShowLastWHRtime");
        }

        private IEnumerator ShowLastWHRtime ()
        {
            long _whrEndTime = SingletonBase<Game.Play.Player>.Instance.PlayerGamble.GetWhrNearlyData ().whrEndTime;
            // whrEndTime is compared with DateTime.Now.Ticks, so it must be a local tick count.
            // Every 0.1 s the remaining seconds are split; for example, 3725 s gives 1 h, 2 min
            // (3725 % 3600 / 60) and 5 s.
            while (DateTime.Now.Ticks < _whrEndTime) {
                long _lastSec = (_whrEndTime - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond;
                long _sec = _lastSec % 60;
                long _min = _lastSec % 3600 / 60;
                long _hour = _lastSec / 3600;
                _panelBet._labelWHRLastTime.text = string.Format (SysMsg.GetMsgText (SysMsgID.WHRLastTimeInGamble), _hour, _min, _sec);
                yield return new WaitForSeconds (0.1f);
            }
            this._panelBet._labelWHRLastTime.text = SysMsg.GetMsgText (SysMsgID.WHRIsLastSession);
        }

        public override bool IsRankingActive ()
        {
            return true;
        }

        public override void CheckShowRankMilestone ()
        {
            if (SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG) == null) {
                return;
            }
            float oldDay = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG).showRankmilestoneTime;
            // showRankmilestoneTime is compared with Time.time, so it holds seconds since startup.
            // Once the interval has passed, the scene opens only if at most 3600 s have elapsed.
            // For example, a stored 100 and a current 5000 give 4900, so the scene does not open,
            // but the stamp still moves to 5000.
            if (Time.time > oldDay + PlayerRank.SHOW_MILESTONE_INTERVAL) {

                if (Time.time - oldDay <= 3600f) {
                    // 只有在還沒離開過時，才立刻跳場景
                    SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene ("rank_milestone", true);
                }                              
                SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG).showRankmilestoneTime = Time.time;

            }
             
            // A one-shot flag: it is cleared right after rank_top is requested, so each rank-up
            // shows once.
            if (SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG).shouldShowRankUp) {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene ("rank_top", true);
                SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG).shouldShowRankUp = false;
            }
        }

        public override void CheckOpenRankingShow ()
        {
            // GetInt returns 0 for a missing key and DayOfYear runs from 1 to 366, so the first
            // call on a device always plays the tween. Later calls on the same day return early.
            int oldDay = PlayerPrefs.GetInt ("show_whr_ranking_day");
            int currentDay = System.DateTime.Now.DayOfYear;

            if (oldDay == currentDay) {
                return;
            }

            PlayerPrefs.SetInt ("show_whr_ranking_day", currentDay);
            PlayerPrefs.Save ();

            this._panelBet._btnHorseBook.GetComponent<UIPlayTween> ().Play (false);
            this._panelBet._btnHorseBook.GetComponent<UIPlayerTweenCtrl> ().ChangeDirection ();
        }

        public override void ChooseHorseInfoTab ()
        {
            this._panelBet._horseInfoTabToggleCtrlObj.GetComponent<HorseInfoTabToggle> ().ChooseThisTab (0);
        }

        public override void ShowRankingWhenWHRClose ()
        {
            if (!this.isGambleEnable) {
                SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene ("rank_milestone", true);
            }
        }

        public override void CheckStopTooLongKick (bool pause)
        {
            if (pause) {
                _stopTime = MHRTime.GetNowSecondTime ();
            } else {
                long diff = MHRTime.GetNowSecondTime () - _stopTime;
                // Paused at 1000 and resumed at 1031 gives 31 and sends the leave request;
                // resuming at 1030 does not.
                if (diff > 30) {
                    SingletonBase<Game.Play.Player>.Instance.PlayerLobby.isNeedShowPauseTooLongMsg = true;
                    SingletonBase<Game.Net.CommonSendAgent>.Instance.RequestAction(NetSendSubCmd.ACT_TYPE_TRY_LEAVE_GAME, 0, 1);
                }
            }

        }
        #endregion

        #endregion
	}
}
