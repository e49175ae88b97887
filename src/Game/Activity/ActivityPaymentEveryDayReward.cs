/*
 * Reward entry for the daily payment activity. It labels the entry with a month and day, and shows
 * progress as now/max plus a title made from system message 315 formatted with the maximum.
 */
using UnityEngine;

using Game.Design.Table;
using Game.Design;
using Game.Core.Design;
using Game.Core.Common;
using Game.Play;

namespace Game.Activity
{
    public class ActivityPaymentEveryDayReward : ActivityRewardBase
    {
        [SerializeField]
        private UILabel _titalProgressLabel;

        public override string GetRewardDayText(int month, int rewardDay)
        {
            // Example: month 10, day 2 gives 10月2日.
            string dayText = string.Format("{0}月{1}日", month, rewardDay);
            return dayText;
        }

        /// <summary>
        /// 顯示距離下次解鎖的進度條
        /// </summary>
        protected override void ShowProgressUI(int nowProgress, int progressMax)
        {
            // Looks up the child named Label_PaymentProgress on every call, so the entry prefab
            // must have it directly under the entry's root.
            this.transform.FindChild("Label_PaymentProgress").GetComponent<UILabel>().text = string.Format("{0}/{1}", nowProgress, progressMax);
            _titalProgressLabel.text = string.Format(Game.Common.SysMsg.GetMsgTextByIndex(315), progressMax);
        }

    }
}
