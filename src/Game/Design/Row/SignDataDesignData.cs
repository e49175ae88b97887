/*
 * Holds one row of the sign table, filled from a dictionary that maps column names to cell text.
 * The year, month and days columns stay as text so that SignDataDesignTable.initData can later
 * split them on commas into numeric lists.
 */
using System;
using System.Collections.Generic;


namespace Game.Design.Row
{
    [Serializable]
    public class SignDataDesignData : DesignData
    {
        public string year;
        public string month;
        public string days;
        public int rewardtype;
        public int rewardnum;
        public int param1;
        public int param2;

        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            this.id = rowData.ContainsKey("id") ? Convert.ToInt32(rowData["id"]) : 0;
            // A missing date column defaults to "0". initData parses that as the single value 0,
            // so such a row can only match year, month or day 0.
            this.year = rowData.ContainsKey("year") ? Convert.ToString(rowData["year"]) : "0";
            this.month = rowData.ContainsKey("month") ? Convert.ToString(rowData["month"]) : "0";
            this.days = rowData.ContainsKey("days") ? Convert.ToString(rowData["days"]) : "0";
            this.rewardtype = rowData.ContainsKey("rewardtype") ? Convert.ToInt32(rowData["rewardtype"]) : 0;
            this.rewardnum = rowData.ContainsKey("rewardnum") ? Convert.ToInt32(rowData["rewardnum"]) : 0;
            this.param1 = rowData.ContainsKey("param1") ? Convert.ToInt32(rowData["param1"]) : 0;
            this.param2 = rowData.ContainsKey("param2") ? Convert.ToInt32(rowData["param2"]) : 0;
        }
    }
}
