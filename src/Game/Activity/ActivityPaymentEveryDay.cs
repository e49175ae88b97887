/*
 * Daily payment activity panel. On enable it calls TryToAskActivityRewards with 2, and it divides
 * progress values by 100 before they are shown and compared.
 */
using UnityEngine;
using Game.Design.Table;
using Game.Design;
using Game.Core.Design;
using Game.Core.Common;
using Game.Play;

namespace Game.Activity
{
    public class ActivityPaymentEveryDay : ActivityMsgBoxBase
    {
        private void Start() { }

        public override void OnActivityEnable()
        {
            SingletonBase<Player>.Instance.PlayerActivity.TryToAskActivityRewards(2);
        }

        /// <summary>
        /// 每日儲值 percenft/100 最後$:50-10000
        /// </summary>
        protected override int SetUIShowValue(int value)
        {
            // Example: 12345 becomes 123.45 and rounds to 123. Math.Round rounds halves to even,
            // so 250 gives 2 and 350 gives 4.
            double temp = (double)value / 100f;
            int result = (int)System.Math.Round(temp);
            return result;
        }
    }
}
