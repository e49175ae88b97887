/*
 * Reuses the ActivityPaymenyAccumulation reward list for another activity. It calls
 * TryToAskActivityRewards with 6, titles each reward with system message 311 formatted with the
 * needed value, and leaves progress values unscaled.
 */
using UnityEngine;
using Game.Design.Table;
using Game.Design;
using Game.Core.Design;
using Game.Core.Common;
using Game.Play;
using Game.Common;

namespace Game.Activity
{
    public class ActivityLevelUp : ActivityPaymenyAccumulation
    {
        public override void OnActivityEnable()
        {
            SingletonBase<Player>.Instance.PlayerActivity.TryToAskActivityRewards(6);
        }

        protected override string SetRewardTital(int needValue)
        {
            string tital = string.Format(SysMsg.GetMsgTextByIndex(311), needValue);
            return tital;
        }

        protected override int SetUIShowValue(int value)
        {
            // Returns the value unchanged, where ActivityPaymentEveryDay divides it by 100.
            return value; ;
        }
    }
}
