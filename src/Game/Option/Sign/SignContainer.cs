/*
 * Holds the sign-in panel's state: VIP level and rate, day count, the current year-month, whether
 * the player has signed in, and the friend-day flag and rate. It also gives access to the sign
 * reward table. MaxDaysThisMonth turns the stored year-month into that month's length using a
 * table built in Awake, so it works only after Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Core.Design;
using Game.Design.Table;
using Game.Play;
using Game.Core.Common;

namespace Game.Option.Sign
{
    public class SignContainer : MonoBehaviour
    {
        /// <summary>玩家VIP等級對應簽到比率</summary>
        private ushort vipLevel;
        private float vipRate;
        private ushort days;
        /// <summary>
        /// Encoded as year * 100 + month, such as 201402. MaxDaysThisMonth splits it back into year
        /// and month.
        /// </summary>
        private uint yyyymmToday;
        private bool isSignIn;

        private bool isFriendDay;
        private float friendRate;

        private Dictionary<ushort, ushort> month2days;

        #region initial
        private void Awake()
        {
            // February is stored as 28 and corrected for leap years in MaxDaysThisMonth.
            this.month2days = new Dictionary<ushort, ushort>();

            this.month2days.Add(1, 31);
            this.month2days.Add(2, 28);
            this.month2days.Add(3, 31);
            this.month2days.Add(4, 30);
            this.month2days.Add(5, 31);
            this.month2days.Add(6, 30);
            this.month2days.Add(7, 31);
            this.month2days.Add(8, 31);
            this.month2days.Add(9, 30);
            this.month2days.Add(10, 31);
            this.month2days.Add(11, 30);
            this.month2days.Add(12, 31);
        }
        #endregion initial

        public ushort VipLevel
        {
            get { return vipLevel; }
            set { vipLevel = value; }
        }
        public float VipRate
        {
            get { return vipRate; }
            set { vipRate = value; }
        }
        public ushort Days
        {
            get { return days; }
            set { days = value; }
        }
        public uint YYYYMMToday
        {
            get { return yyyymmToday; }
            set { yyyymmToday = value; }
        }
        public bool IsSignIn
        {
            get { return isSignIn; }
            set
            {
                isSignIn = value;
                // Only a true value is pushed to PlayerSetting.ShouldShowSign. Setting false
                // changes the local flag and leaves that setting as it was.
                if (isSignIn)
                    SingletonBase<Player>.Instance.PlayerSetting.ShouldShowSign = isSignIn;
            }
        }

        public bool IsFriendDay { get { return isFriendDay; } set { isFriendDay = value; } }
        public float FriendDayRate { get { return friendRate; } set { friendRate = value; } }

        public SignDataDesignTable signRewardData
        {
            // Fetched from DesignTableManager on each access, not cached.
            get { return SingletonBase<DesignTableManager>.Instance.GetDesignTable<SignDataDesignTable>(); }
        }

        public ushort MaxDaysThisMonth()
        {
            ushort year = (ushort)(yyyymmToday / 100);
            ushort month = (ushort)(yyyymmToday % 100);
            // A month outside 1 to 12, including 0 when the year-month was never set, is not in
            // the table, and the lookup throws KeyNotFoundException.
            ushort maxDay = this.month2days[month];

            // Example: 201602 gives year 2016, which is divisible by 4, so February has 29 days.
            // 201402 gives 28.
            if ((year % 4 == 0) && month == 2)
                maxDay++;

            return maxDay;
        }
    }
}
