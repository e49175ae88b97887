/*
 * Holds one row of the hr_table sheet describing a game table: its names, level, stake range and
 * grouping codes. Several fields come from columns with other names, such as place_name,
 * min_stake, play_group, type and open. TableListDesignTable indexes these rows by tableType
 * rather than by id.
 */
using System;
using System.Collections.Generic;

namespace Game.Design.Row
{
    [Serializable]
    public class TableListDesignData : DesignData
    {
        /// <summary>
        /// 桌台名称
        /// </summary>
        public string name;
        /// <summary>
        /// 英文名稱
        /// </summary>
        public string name_EN;
        /// <summary>
        /// 場館等級
        /// </summary>
        public int lv;
        /// <summary>
        /// 最低押注值
        /// </summary>
        public int minStake;
        /// <summary>
        /// 最高押注值
        /// </summary>
        public int maxStake;
        /// <summary>
        /// 遊戲組別
        /// </summary>
        public int group;
        /// <summary>
        /// 遊戲場別
        /// </summary>
        public int play_area;
        /// <summary>
        /// 遊戲ID
        /// </summary>
        public int gameID;
        /// <summary>
        /// 區域
        /// </summary>
        public int area;
        /// <summary>
        /// 節奏(1:10分 2:9分 3:8分)
        /// </summary>
        public int tempo;
        /// <summary>
        /// 遊戲桌台類型ID
        /// </summary>
        public int tableType;
        /// <summary>
        /// 是否初始化開放(1:開放 0:封閉)
        /// </summary>
        public int initOpen;

        /// <summary>
        /// Convert.ToInt32 throws FormatException on a non-numeric cell, so every numeric column
        /// that is present must hold an integer. Only a missing column falls back to its default.
        /// </summary>
        protected override void DetailParseDesignData(Dictionary<string, string> rowData, string fileName)
        {
            name = rowData.ContainsKey("place_name") ? Convert.ToString(rowData["place_name"]) : string.Empty;
            name_EN = rowData.ContainsKey("place_name_EN") ? Convert.ToString(rowData["place_name_EN"]) : string.Empty;
            lv = rowData.ContainsKey("lv") ? Convert.ToInt32(rowData["lv"]) : 0;
            minStake = rowData.ContainsKey("min_stake") ? Convert.ToInt32(rowData["min_stake"]) : 0;
            maxStake = rowData.ContainsKey("max_stake") ? Convert.ToInt32(rowData["max_stake"]) : 0;
            group = rowData.ContainsKey("play_group") ? Convert.ToInt32(rowData["play_group"]) : 0;
            play_area = rowData.ContainsKey("play_area") ? Convert.ToInt32(rowData["play_area"]) : 0;
            // Missing columns do not all default to 0: gameID falls back to 9, and area, tempo,
            // type and open fall back to 1. A row without an open column therefore starts with
            // initOpen set to 1.
            gameID = rowData.ContainsKey("gameID") ? Convert.ToInt32(rowData["gameID"]) : 9;
            area = rowData.ContainsKey("area") ? Convert.ToInt32(rowData["area"]) : 1;
            tempo = rowData.ContainsKey("tempo") ? Convert.ToInt32(rowData["tempo"]) : 1;
            tableType = rowData.ContainsKey("type") ? Convert.ToInt32(rowData["type"]) : 1;
            initOpen = rowData.ContainsKey("open") ? Convert.ToInt32(rowData["open"]) : 1;
        }
    }
}
