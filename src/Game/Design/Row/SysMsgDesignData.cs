/*
 * Holds one system message row with Chinese and English text, read from the msg and msg_english
 * columns; a missing column leaves an empty string.
 */
using System;
using System.Collections.Generic;

namespace Game.Design.Row
{
    [Serializable]
    public class SysMsgDesignData : DesignData
    {
        public string msg;
        public string msg_english;

        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            this.msg = rowData.ContainsKey("msg") ? Convert.ToString(rowData["msg"]) : string.Empty;
            this.msg_english = rowData.ContainsKey("msg_english") ? Convert.ToString(rowData["msg_english"]) : string.Empty;
        }
    }
}
