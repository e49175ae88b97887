/*
 * Shows the player's WHR ranking panel. On enable it asks PlayerRank to switch to the GG ladder
 * while WHR is Open, or to GG_LAST while it is Close or Wait_to_Open. It then registers
 * UpdatePanel as onUpdateGGRankPanel so later data refreshes the panel, and disabling clears that
 * callback. UpdatePanel reads GG data with a GG_LAST fallback and fills in own rank, score,
 * ranking time and the scrolling list of RankingSample rows. A rule button and a close button show
 * and hide the rule panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Core.Design;
using Game.Common;
using Game.Core.Common;
using Game.Design.Table;
using Game.Play.Rank;


namespace Game.Option.Rank
{
    public class WHRRanking : MonoBehaviour
    {
        #region class member


        /// <summary>
        /// A begin or end equal to this value makes UpdateRankTime show the LstRankLabel message
        /// instead of a time range.
        /// </summary>
        public const ulong SYS_BEGIN_TIME = 19700101080000;


        #region inspecctor member
        [SerializeField]
        UjScrollView _scrollView;

        [SerializeField]
        GameObject _btnRule;                //規則btn
        [SerializeField]
        GameObject _rulePanel;              //規則Panel
        [SerializeField]
        GameObject _btnClosePanel;          //關閉影蔽

        [SerializeField]
        UILabel _myRankTitleLabel;          //自身排名標題
        [SerializeField]
        UILabel _myRankLabel;               //自身排名
        [SerializeField]
        UILabel _myScoreTitleLabel;         //自身積分標題
        [SerializeField]
        UILabel _myScoreLabel;              //自身積分
        [SerializeField]
        UILabel _rankTimeTitleLabel;        //排名開放時間標題
        [SerializeField]
        UILabel _rankTimeLabel;             //排名開放時間

        [SerializeField]
        UILabel _noticeLabel;               //系統公告
        #endregion
        #endregion

        #region method

        #region Mono

        void Awake ()
        {
            // The close button only hides the rule panel; Init also starts the panel hidden.
            UIEventListener.Get (_btnRule).onClick = OnBtnRuleClick;
            UIEventListener.Get (_btnClosePanel).onClick = OnBtnCloseRuleClick;
        }

        void OnEnable ()
        {
            PlayerRank rankPtr = Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerRank;
            // Any WHR state other than the three listed sends no switch request, but the panel is
            // still built from whatever data PlayerRank already holds.
            switch (Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerGamble.GetWhrNearlyData ().GetWhrState) {
                case Game.Play.Gamble.WHRState.Close:
                case Game.Play.Gamble.WHRState.Wait_to_Open:
                    rankPtr.SendRankAct (PlayerRank.RANK_ACT_TYPE_SWITCH, PlayerRank.RANK_TYPE_GG_LAST);
                    break;
                case Game.Play.Gamble.WHRState.Open:
                    rankPtr.SendRankAct (PlayerRank.RANK_ACT_TYPE_SWITCH, PlayerRank.RANK_TYPE_GG);
                    break;
            }

            // Started by name so OnDisable can stop it with the same string.
            StartCoroutine ("Init");
        }

        void OnDisable ()
        {
            StopCoroutine ("Init");
            Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerRank.onUpdateGGRankPanel = null;
        }

        #endregion

        private IEnumerator Init ()
        {
            // Registered only while enabled, and OnDisable sets it back to null, so data arriving
            // while the panel is hidden updates nothing here.
            Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerRank.onUpdateGGRankPanel = new PlayerRank.updatePanel (UpdatePanel);

            SetPanelRuleActive (false);
            UpdatePanel ();
            yield break;
        }

        void UpdatePanel ()
        {
            // Uses the same GG then GG_LAST fallback as RankingSample, so the row count here
            // matches the data each row reads.
            RankStData rankStData = Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG);
            if (rankStData == null) {
                rankStData = Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankStData (PlayerRank.RANK_TYPE_GG_LAST);
            }
            UpdateMyRank (rankStData);
            UpdateMyScore (rankStData);
            UpdateRankTime (rankStData);
            UpdateScrollView (rankStData);
        }

        void UpdateMyRank (RankStData data)
        {
            if (data == null) {
                _myRankLabel.text = "???";
            } else {
                // A rank of 0 is shown as unknown, the same as missing data.
                if (data.myRank == 0) {
                    _myRankLabel.text = "???";
                } else {
                    _myRankLabel.text = data.myRank.ToString ();
                }
            }
        }

        void UpdateMyScore (RankStData data)
        {
            if (data == null) {
                _myScoreLabel.text = "???";
            } else {
                if (data.myScore == 0) {
                    _myScoreLabel.text = "???";
                } else {
                    _myScoreLabel.text = data.myScore.ToString ();
                }
            }
        }

        void UpdateRankTime (RankStData data)
        {
            if (data == null) {
                _rankTimeLabel.text = string.Empty;
                return;
            }
           // A zero in either bound blanks the label; the SYS_BEGIN_TIME value shows the fixed
           // message instead.
           if (data.begin == 0 || data.end == 0) {
                _rankTimeLabel.text = string.Empty;
            } else if (data.begin == SYS_BEGIN_TIME || data.end == SYS_BEGIN_TIME) {
                DesignTableManager designManager = Game.Core.Common.SingletonBase<DesignTableManager>.Instance;
                SysMsgDesignTable msgDT = designManager.GetDesignTable<SysMsgDesignTable>();
                string message = msgDT.GetMsg ((int)SysMsgID.LstRankLabel);
                _rankTimeLabel.text = message;
            } else {
                // Each bound is read as decimal digits: characters 4-5, 6-7, 8-9 and 10-11 become
                // month, day, hour and minute. A value therefore needs at least 12 digits, or
                // Substring throws.
                string begin_month = data.begin.ToString ().Substring (4, 2);
                string begin_day = data.begin.ToString ().Substring (6, 2);
                string begin_hour = data.begin.ToString ().Substring (8, 2);
                string begin_min = data.begin.ToString ().Substring (10, 2);


                string end_month = data.end.ToString ().Substring (4, 2);
                string end_day = data.end.ToString ().Substring (6, 2);
                string end_hour = data.end.ToString ().Substring (8, 2);
                string end_min = data.end.ToString ().Substring (10, 2);

                // The format arguments are begin month, day, hour and minute, followed by the same
                // four for end.
                string message = string.Format (Game.Core.Common.SingletonBase<Game.Core.Design.DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.SysMsgDesignTable>().GetMsg((int)SysMsgID.RankStTime), begin_month, begin_day, begin_hour, begin_min, end_month, end_day, end_hour, end_min);
                _rankTimeLabel.text = message;
            }
        }

        void UpdateScrollView (RankStData data)
        {
            int nowContentCount = 0;
            if (data != null) {
                // Null data gives 0 rows, which empties the list.
                nowContentCount = data.ladderData.Count;
            }
            if (_scrollView != null) {

                // The list is repositioned before SetContent rebuilds the rows; each row gets only
                // its index and fetches its own data.
                _scrollView.Reposition (null);

                //呼叫自定義的 ScrollView 陣列
                _scrollView.SetContent<RankingSample> (nowContentCount, delegate(RankingSample obj,int idx) {
                    obj.SetRankingMsg (idx);
                }, false);
            }
        }

        #region btn event

        void OnBtnRuleClick (GameObject btn)
        {
            SetPanelRuleActive (true);
        }

        void OnBtnCloseRuleClick (GameObject btn)
        {
            SetPanelRuleActive (false);
        }

        void SetPanelRuleActive (bool active)
        {
            // Compares against activeInHierarchy, so SetActive is called only when the visible
            // state differs.
            if (_rulePanel.activeInHierarchy != active) {
                _rulePanel.SetActive (active);
            }
        }
        #endregion
        #endregion
    }
}
