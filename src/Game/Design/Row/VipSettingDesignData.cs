/*
 * Holds one VIP level's fee and bonus settings as integer percentages, which VipSettingDesignTable
 * divides by 100 to get rates. Column names are lowercase, and the pay bonus comes from the bonus
 * column.
 */
using System;
using System.Collections.Generic;


namespace Game.Design.Row
{
    [Serializable]
    public class VipSettingDesignData : DesignData
    {
        /// <summary>
        /// 贈金收稅
        /// </summary>
        public int giftReceive;
        /// <summary>
        /// 贈金手續費
        /// </summary>
        public int giftSend;
        /// <summary>
        /// 簽到額外加贈百分比
        /// </summary>
        public int sign;
        /// <summary>
        /// 在線時長額外加贈百分比
        /// </summary>
        public int timeReward;
        /// <summary>
        /// 充值比例加贈
        /// </summary>
        public int payBonus;
        /// <summary>
        /// 經驗加成
        /// </summary>
        public int exp;

        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            // The id doubles as the VIP level that VipSettingDesignTable looks rows up by. A
            // missing id column gives 0, and two rows with the same id make the table's map
            // building throw.
            this.id = rowData.ContainsKey("id") ? Convert.ToInt32(rowData["id"]) : 0;
            this.giftReceive = rowData.ContainsKey("giftreceive") ? Convert.ToInt32(rowData["giftreceive"]) : 0;
            this.giftSend = rowData.ContainsKey("giftsend") ? Convert.ToInt32(rowData["giftsend"]) : 0;
            this.sign = rowData.ContainsKey("sign") ? Convert.ToInt32(rowData["sign"]) : 0;
            this.timeReward = rowData.ContainsKey("timereward") ? Convert.ToInt32(rowData["timereward"]) : 0;
            this.payBonus = rowData.ContainsKey("bonus") ? Convert.ToInt32(rowData["bonus"]) : 0;
            this.exp = rowData.ContainsKey("exp") ? Convert.ToInt32(rowData["exp"]) : 0;
        }
    }
}
