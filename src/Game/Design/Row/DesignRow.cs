/*
 * Turns one design-table row, given as a map from column name to text, into a typed record.
 * ParseDesignData in the abstract base reads the id column first. It stops with a logged error
 * when the id is 0; otherwise it calls the subclass's DetailParseDesignData, which copies that
 * type's columns into its fields. Every subclass field falls back to a default when its column is
 * absent, so a row needs only id beyond the columns it uses.
 */
using System;
using System.Collections.Generic;

namespace Game.Design.Row
{
	[Serializable]
	public abstract class DesignData
	{
		/// <summary>
		/// Row id. ParseDesignData rejects 0, which leaves the rest of the record at its defaults.
		/// </summary>
		public int id;
        public void ParseDesignData(Dictionary<string, string> rowData, string fileName)
		{
            // Indexes "id" directly. A row without that column throws KeyNotFoundException, a
            // non-numeric value throws FormatException, and a null value converts to 0.
            id = System.Convert.ToInt32(rowData["id"]);

			// A zero id is logged with the file name, and the subclass parser is skipped.
			if (id == 0)
			{
				TitanUtil.Log.Error("Setting Error: The file = {0} has designID = 0", fileName);
				return;
			}
			
			DetailParseDesignData(rowData, fileName);
		}

        /// <summary>
        /// Each record type implements this to fill its fields from the same row. It runs only
        /// after the id has been accepted.
        /// </summary>
        protected abstract void DetailParseDesignData(Dictionary<string, string> rowData, string fileName);
	}

    [Serializable]
    public class AchievementDesignData : DesignData
    {
        public string names;
        public string describe;

        /// <summary>
        /// Maps the "name" column to names. A missing text column becomes the string "0", not an
        /// empty string. Example: a row with id "5" and name "Gold" gives names = "Gold" and
        /// describe = "0".
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            // Each subclass re-reads id from the column ParseDesignData already parsed, so the
            // value stays the same.
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            names = (rowData.ContainsKey("name")) ? System.Convert.ToString(rowData["name"]) : "0";
            describe = (rowData.ContainsKey("describe")) ? System.Convert.ToString(rowData["describe"]) : "0";
        }
    }

    [Serializable]
    public class BulletinDesignData : DesignData
    {
        public int type;
        public string describe;
        public string describe_EN;

        /// <summary>
        /// Text columns default to "0" when missing. describe_EN is read from the column of the
        /// same name, alongside describe.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            type = (rowData.ContainsKey("type")) ? System.Convert.ToInt32(rowData["type"]) : 0;
            describe = (rowData.ContainsKey("describe")) ? System.Convert.ToString(rowData["describe"]) : "0";
            describe_EN = (rowData.ContainsKey("describe_EN")) ? System.Convert.ToString(rowData["describe_EN"]) : "0";
        }
    }

    [Serializable]
    public class HorseDataDesignData : DesignData
    {
        public int group;
        public int speed;
        public int start_run;
        public int sprint;
        public int curve;
        public int breakout;
        public string name_ch;
        public string name_en;

        /// <summary>
        /// Numeric stats default to 0 and both names default to an empty string when their columns
        /// are missing. A stat that is present but not numeric throws FormatException from
        /// Convert.ToInt32.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            group = (rowData.ContainsKey("group")) ? System.Convert.ToInt32(rowData["group"]) : 0;
            speed = (rowData.ContainsKey("speed")) ? System.Convert.ToInt32(rowData["speed"]) : 0;
            start_run = (rowData.ContainsKey("start_run")) ? System.Convert.ToInt32(rowData["start_run"]) : 0;
            sprint = (rowData.ContainsKey("sprint")) ? System.Convert.ToInt32(rowData["sprint"]) : 0;
            curve = (rowData.ContainsKey("curve")) ? System.Convert.ToInt32(rowData["curve"]) : 0;
            breakout = (rowData.ContainsKey("breakout")) ? System.Convert.ToInt32(rowData["breakout"]) : 0;
            name_ch = (rowData.ContainsKey("name_ch")) ? System.Convert.ToString(rowData["name_ch"]) : string.Empty;
            name_en = (rowData.ContainsKey("name_en")) ? System.Convert.ToString(rowData["name_en"]) : string.Empty;
        }
    }

    [Serializable]
    public class HorseTestDesignData : DesignData
    {
        public int group;
        public int speed;
        public int stability;
        public int sprint;
        public int durable;
        public int potential;

        /// <summary>
        /// Reads group and five integer stats, each 0 when its column is absent.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            group = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            group = (rowData.ContainsKey("group")) ? System.Convert.ToInt32(rowData["group"]) : 0;
            speed = (rowData.ContainsKey("speed")) ? System.Convert.ToInt32(rowData["speed"]) : 0;
            stability = (rowData.ContainsKey("stability")) ? System.Convert.ToInt32(rowData["stability"]) : 0;
            sprint = (rowData.ContainsKey("sprint")) ? System.Convert.ToInt32(rowData["sprint"]) : 0;
            durable = (rowData.ContainsKey("durable")) ? System.Convert.ToInt32(rowData["durable"]) : 0;
            potential = (rowData.ContainsKey("potential")) ? System.Convert.ToInt32(rowData["potential"]) : 0;
        }
	}

    [Serializable]
    public class LevelSettingDesignData : DesignData
    {
        public int lv;
        public int aloneBetMax;
        public int wroldBetMax;
        public int happyBetMax;
        public int giftFreeBet;
        public int needExp;
        public int rewardMoney;

        /// <summary>
        /// Field names differ from column names. For example, alone_bet_state_max fills aloneBetMax
        /// and hhr_gift_free_bet fills giftFreeBet, so renaming a column means changing its key
        /// string here.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            lv = (rowData.ContainsKey("lv")) ? System.Convert.ToInt32(rowData["lv"]) : 0;
            aloneBetMax = (rowData.ContainsKey("alone_bet_state_max")) ? System.Convert.ToInt32(rowData["alone_bet_state_max"]) : 0;
            wroldBetMax = (rowData.ContainsKey("world_bet_state_max")) ? System.Convert.ToInt32(rowData["world_bet_state_max"]) : 0;
            happyBetMax = (rowData.ContainsKey("happy_bet_state_max")) ? System.Convert.ToInt32(rowData["happy_bet_state_max"]) : 0;
            giftFreeBet = (rowData.ContainsKey("hhr_gift_free_bet")) ? System.Convert.ToInt32(rowData["hhr_gift_free_bet"]) : 0;
            needExp = (rowData.ContainsKey("need_exp")) ? System.Convert.ToInt32(rowData["need_exp"]) : 0;
            rewardMoney = (rowData.ContainsKey("reward_money")) ? System.Convert.ToInt32(rowData["reward_money"]) : 0;
        }
    }

    [Serializable]
    public class LoadAssetDesignData : DesignData
    {
        public string _names;
        public string _group;
        public int _type;

        /// <summary>
        /// Keeps group as text, defaulting to "0", unlike the integer group of the horse rows. type
        /// is numeric and defaults to 0.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            _names = (rowData.ContainsKey("name")) ? System.Convert.ToString(rowData["name"]) : "0";
            _group = (rowData.ContainsKey("group")) ? System.Convert.ToString(rowData["group"]) : "0";
            _type = (rowData.ContainsKey("type")) ? System.Convert.ToInt32(rowData["type"]) : 0;
        }
    }

    [Serializable]
    public class MailDescribeDesignData : DesignData
    {
        public int destype;
        public string describe;
        public string describe_EN;

        /// <summary>
        /// The description text comes from the describeString and describeString_EN columns, not
        /// from describe.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            destype = (rowData.ContainsKey("destype")) ? System.Convert.ToInt32(rowData["destype"]) : 0;
            describe = (rowData.ContainsKey("describeString")) ? System.Convert.ToString(rowData["describeString"]) : "0";
            describe_EN = (rowData.ContainsKey("describeString_EN")) ? System.Convert.ToString(rowData["describeString_EN"]) : "0";
        }
    }

    [Serializable]
    public class NameAutoDesignData : DesignData
    {
        public int type;
        public string arg1;
        public string arg2;
        public string arg3;

        /// <summary>
        /// The three arg columns are stored as raw strings without conversion and default to empty.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            type = (rowData.ContainsKey("type")) ? System.Convert.ToInt32(rowData["type"]) : 0;
            arg1 = (rowData.ContainsKey("arg1")) ? rowData["arg1"] : string.Empty;
            arg2 = (rowData.ContainsKey("arg2")) ? rowData["arg2"] : string.Empty;
            arg3 = (rowData.ContainsKey("arg3")) ? rowData["arg3"] : string.Empty;
        }
    }

    [Serializable]
    public class NameFilterDesignData : DesignData
    {
        public string nameFiltration;

        /// <summary>
        /// Each row holds one entry, read from the name column and empty when that column is
        /// absent.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            nameFiltration = (rowData.ContainsKey("name")) ? rowData["name"] : string.Empty;
        }
    }

    [Serializable]
    public class PacketDesignData : DesignData
    {
        public string packetName;
        public string packetName_EN;

        /// <summary>
        /// Both name columns default to "0" when missing.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            packetName = (rowData.ContainsKey("name")) ? System.Convert.ToString(rowData["name"]) : "0";
            packetName_EN = (rowData.ContainsKey("name_EN")) ? System.Convert.ToString(rowData["name_EN"]) : "0";
        }
    }

    [Serializable]
    public class PayItemDesignData : DesignData
    {
        public string payItemName;
        public int payItemPrice;
        public int payItemType;
        public int payItemNum;
        public int payItemBonus;
        public int payItemNumWithBonus;
        public int payItemParam1;
        public int payItemParam2;
        public int payItemParam3;

        /// <summary>
        /// Column keys are lower-case forms such as itemprice and numwithbonus. Each numeric field
        /// defaults to 0 and the name defaults to "0".
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            payItemName = (rowData.ContainsKey("itemname")) ? System.Convert.ToString(rowData["itemname"]) : "0";
            payItemPrice = (rowData.ContainsKey("itemprice")) ? System.Convert.ToInt32(rowData["itemprice"]) : 0;
            payItemType = (rowData.ContainsKey("itemtype")) ? System.Convert.ToInt32(rowData["itemtype"]) : 0;
            payItemNum = (rowData.ContainsKey("itemnum")) ? System.Convert.ToInt32(rowData["itemnum"]) : 0;
            payItemBonus = (rowData.ContainsKey("itembonus")) ? System.Convert.ToInt32(rowData["itembonus"]) : 0;
            payItemNumWithBonus = (rowData.ContainsKey("numwithbonus")) ? System.Convert.ToInt32(rowData["numwithbonus"]) : 0;
            payItemParam1 = (rowData.ContainsKey("param1")) ? System.Convert.ToInt32(rowData["param1"]) : 0;
            payItemParam2 = (rowData.ContainsKey("param2")) ? System.Convert.ToInt32(rowData["param2"]) : 0;
            payItemParam3 = (rowData.ContainsKey("param3")) ? System.Convert.ToInt32(rowData["param3"]) : 0;
        }
    }

    [Serializable]
    public class QuestDesignData : DesignData
    {
        public string questName;
        public string questName_EN;
        public string questDescribe;

        /// <summary>
        /// Text columns default to "0". questDescribe has no English counterpart in this record.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            id = (rowData.ContainsKey("id")) ? System.Convert.ToInt32(rowData["id"]) : 0;
            questName = (rowData.ContainsKey("name")) ? System.Convert.ToString(rowData["name"]) : "0";
            questName_EN = (rowData.ContainsKey("name_EN")) ? System.Convert.ToString(rowData["name_EN"]) : "0";
            questDescribe = (rowData.ContainsKey("describe")) ? System.Convert.ToString(rowData["describe"]) : "0";
        }
    }
}
