/*
 * Finds the sign-in reward for a given year, month and sign-in day count. initData parses each
 * sign row's comma-separated year, month and days text into ushort lists and stores them, with the
 * reward fields, as SignRewardRowData in rowDatas. The four GetSignReward methods split a YYYYMM
 * number into year and month and return one field of the first stored row whose three lists
 * contain the year, the month and the day count. initData must run before any lookup; otherwise
 * every lookup finds nothing and returns 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Core.Common;
using Game.Design.Row;
using UnityEngine;

namespace Game.Design.Table
{
    public class SignDataDesignTable : DesignTable<SignDataDesignData>
    {
        /// <summary>
        /// Filled only by initData, in GetAllID order, which also decides which row wins when
        /// several match.
        /// </summary>
        List<SignRewardRowData> rowDatas = new List<SignRewardRowData>();
        public SignDataDesignTable()
        {
            this.fileName = "sign";
        }
        public void initData()
        {
            // rowDatas is not cleared here, so calling initData twice stores each row twice; the
            // first copy still wins lookups.
            int[] rewardIdList = GetAllID();
            foreach (int id in rewardIdList)
            {
                SignDataDesignData data = GetDesignData(id);
                string[] years = data.year.Split(',');
                List<ushort> yearList = new List<ushort>();
                for (int j = 0; j < years.Length; j++)
                {
                    // Each piece must be a whole number from 0 to 65535. An empty piece, a
                    // negative value or a larger value makes Convert.ToUInt16 throw.
                    yearList.Add(Convert.ToUInt16(years[j]));
                }
                string[] months = data.month.Split(',');
                List<ushort> monthList = new List<ushort>();
                for (int j = 0; j < months.Length; j++)
                {
                    monthList.Add(Convert.ToUInt16(months[j]));
                }
                string[] dayss = data.days.Split(',');
                List<ushort> dayList = new List<ushort>();
                for (int j = 0; j < dayss.Length; j++)
                {
                    dayList.Add(Convert.ToUInt16(dayss[j]));
                }
                // The reward type is narrowed from int to ushort, and the amount is widened to
                // long.
                SignRewardRowData rdata = new SignRewardRowData(yearList,monthList, dayList, (ushort)data.rewardtype, data.rewardnum, data.param1, data.param2);
                rowDatas.Add(rdata);
            }
        }
        public ushort GetSignRewardType(uint YYYYMMtoday, ushort signDays)
        {
            // YYYYMM is split with integer division, so 123407 gives year 1234 and month 7.
            ushort year = (ushort)(YYYYMMtoday / 100);
            ushort month = (ushort)(YYYYMMtoday % 100);
            for (int i = 0; i < rowDatas.Count; i++)
            {
                // All three lists must contain their value. A row with days "1,2,3" matches
                // sign-in counts 1 to 3 only in its listed years and months.
                if (rowDatas[i].Year.Contains(year) && rowDatas[i].Month.Contains(month) && rowDatas[i].Days.Contains(signDays))
                {
                    return rowDatas[i].Rewardtype;
                }
            }
            // No match returns 0; the other three lookups use the same rule and fallback.
            return 0;
        }
        public long GetSignRewardNum(uint YYYYMMtoday, ushort signDays)
        {
            ushort year = (ushort)(YYYYMMtoday / 100);
            ushort month = (ushort)(YYYYMMtoday % 100);
            for (int i = 0; i < rowDatas.Count; i++)
            {
                if (rowDatas[i].Year.Contains(year) && rowDatas[i].Month.Contains(month) && rowDatas[i].Days.Contains(signDays))
                {
                    return rowDatas[i].Rewardnum;
                }
            }
            return 0;
        }
        public int GetSignRewardParam1(uint YYYYMMtoday, ushort signDays)
        {
            ushort year = (ushort)(YYYYMMtoday / 100);
            ushort month = (ushort)(YYYYMMtoday % 100);
            for (int i = 0; i < rowDatas.Count; i++)
            {
                if (rowDatas[i].Year.Contains(year) && rowDatas[i].Month.Contains(month) && rowDatas[i].Days.Contains(signDays))
                {
                    return rowDatas[i].Param1;
                }
            }
            return 0;
        }
        public int GetSignRewardParam2(uint YYYYMMtoday, ushort signDays)
        {
            ushort year = (ushort)(YYYYMMtoday / 100);
            ushort month = (ushort)(YYYYMMtoday % 100);
            for (int i = 0; i < rowDatas.Count; i++)
            {
                if (rowDatas[i].Year.Contains(year) && rowDatas[i].Month.Contains(month) && rowDatas[i].Days.Contains(signDays))
                {
                    return rowDatas[i].Param2;
                }
            }
            return 0;
        }
    }
    /// <summary>
    /// Read-only holder for one parsed sign row; the properties hand out the stored lists
    /// themselves.
    /// </summary>
    public class SignRewardRowData
    {
        [SerializeField]
        List<ushort> year;
        [SerializeField]
        List<ushort> month;
        [SerializeField]
        List<ushort> days;
        [SerializeField]
        ushort rewardtype;
        [SerializeField]
        long rewardnum;
        [SerializeField]
        int param1;
        [SerializeField]
        int param2;
        public SignRewardRowData(List<ushort> _year, List<ushort> _month, List<ushort> _days, ushort _rewardtype, long _rewardnum, int _param1, int _param2)
        {
            year = _year;
            month = _month;
            days = _days;
            rewardtype = _rewardtype;
            rewardnum = _rewardnum;
            param1 = _param1;
            param2 = _param2;
        }
        public List<ushort> Year{get{return year;}}
        public List<ushort> Month { get { return month; } }
        public List<ushort> Days { get { return days; } }
        public ushort Rewardtype { get { return rewardtype; } }
        public long Rewardnum { get { return rewardnum; } }
        public int Param1 { get { return param1; } }
        public int Param2 { get { return param2; } }
    }
}
