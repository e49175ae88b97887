/*
 * Answers questions about game tables by table type instead of row id. Initialize builds
 * tableType2IDMap from each row's tableType to its row id, and every getter uses that map to find
 * the row before reading one field. Initialize must run before any getter or TableTypeKeys,
 * because the map does not exist until then.
 */
using System.Collections.Generic;

using Game.Core.Common;
using Game.Design.Row;
using Game.Play;

using UnityEngine;

namespace Game.Design.Table
{
    public class TableListDesignTable : DesignTable<TableListDesignData>
    {
        private Dictionary<int, int> tableType2IDMap;

        public TableListDesignTable()
        {
            this.fileName = "hr_table";
        }

        #region 表格數據

        public void Initialize()
        {
            this.tableType2IDMap = new Dictionary<int, int>();
            foreach (int id in GetAllID())
            {
                // Dictionary.Add throws ArgumentException if two rows share a tableType, so each
                // type may appear on only one row. Calling Initialize again rebuilds the map.
                this.tableType2IDMap.Add(GetDesignData(id).tableType, id);
            }
        }

        /// <summary>
        /// Returns the key view of the map built by Initialize, one key per loaded table type.
        /// </summary>
        public Dictionary<int, int>.KeyCollection TableTypeKeys
        {
            get
            {
                return tableType2IDMap.Keys;
            }
        }

        /// <summary>
        /// The presence check and the row lookup both use the tableType map to find the
        /// row id. A miss returns 0.
        /// </summary>
        public int GetTabelGameID(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).gameID;
            return 0;
        }

        public int GetTablePlayArea(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).play_area;
            return 0;
        }

        public int GetTablePlayGroup(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).group;
            return 0;
        }

        public int GetTableArea(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).area;
            return 0;
        }

        public int GetTableTempo(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).tempo;
            return 0;
        }

        /// <summary>
        /// Returns the tableType argument itself when a row has it, and 0 otherwise, which can
        /// serve as a presence test.
        /// </summary>
        public int GetTableType(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).tableType;
            return 0;
        }

        public string GetTableName(int tableType)
        {
            // An unknown type returns an empty string rather than 0. Taiwan gets name, and every
            // other language gets name_EN.
            if (!this.tableType2IDMap.ContainsKey(tableType))
                return string.Empty;

            if (SingletonBase<Player>.Instance.PlayerSetting.Language == global::Game.Common.BuildLanguage.Taiwan)
                return GetDesignData(this.tableType2IDMap[tableType]).name;
            else
                return GetDesignData(this.tableType2IDMap[tableType]).name_EN;
        }

        public int GetTableLv(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).lv;
            return 0;
        }

        /// <summary>
        /// initOpen is 1 for open and 0 for closed; an unknown type also reads as 0, the same as a
        /// closed table.
        /// </summary>
        public int GetInitOpen(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).initOpen;
            return 0;
        }

        /// <summary>
        /// A miss returns 0, which looks the same as a configured minimum stake of 0.
        /// </summary>
        public int GetMinStake(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).minStake;
            return 0;
        }

        public int GetMaxStake(int tableType)
        {
            if (this.tableType2IDMap.ContainsKey(tableType))
                return GetDesignData(this.tableType2IDMap[tableType]).maxStake;
            return 0;
        }
        #endregion

    }
}
