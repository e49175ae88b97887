/*
 * Generic base for design tables stored as Unity ScriptableObject assets. In the editor,
 * PackDesignData turns parsed sheet rows into the serialized _designList, which is saved with the
 * asset. At play time, Awake moves that list into designMap keyed by row id and then empties the
 * list. Runtime lookups therefore go through designMap, while GetDesignDataInEditor searches the
 * list and works only outside play mode.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using TitanUtil;
using Game.Design.Row;

namespace Game.Design.Table
{
    public abstract class DesignTable<TDesignData> : ScriptableObject, IPackDesignTable, IDesignTableBase
        where TDesignData : DesignData, new()
    {
        /// <summary>
        /// Created only in Awake during play mode, so the map-based lookups need the asset to have
        /// been loaded in play mode first.
        /// </summary>
        protected Dictionary<int, TDesignData> designMap;
        [SerializeField]
        private List<TDesignData> _designList;
        [SerializeField]
        private int _gTime;
        protected string fileName = string.Empty;

        protected DesignTable() { }

        /// <summary>
        /// 用id取得designData
        /// </summary>
        public TDesignData GetDesignData(int id)
        {
            if (!designMap.ContainsKey(id))
            {
                // A missing id is logged with the asset name and yields null. Callers that read a
                // field straight from the result need the id to exist.
                Log.Warn("table '{0}' id {1} is missing", name, id);
                return null;
            }

            return designMap[id];
        }

        public DesignData GetBaseDesignData(int id)
        {
            if (!designMap.ContainsKey(id))
            {
                Log.Warn("table '{0}' id {1} is missing", name, id);
                return null;
            }

            return designMap[id];
        }

        public int[] GetAllID()
        {
            int[] idKeys = new int[designMap.Keys.Count];
            designMap.Keys.CopyTo(idKeys, 0);
            return idKeys;
        }

        public bool IsIDExist(int id)
        {
            return designMap.ContainsKey(id);
        }

        /// <summary>
        /// 刷新时间戳
        /// </summary>
        public int GetGenerateTime()
        {
            return this._gTime;
        }

        /// <summary>
        /// 設置時間戳
        /// </summary>
        public void SetGenerateTime(int time)
        {
            //只允許editor時執行
            if (Application.isPlaying)
                return;

            if (this._gTime.CompareTo(time) == 0)
                return;

            this._gTime = time;
        }

        public void PackDesignData(Dictionary<string, Dictionary<string, string>> jsonData)
        {
            this._designList = new List<TDesignData>();
            // The outer keys are ignored; each inner dictionary is one row. The list is rebuilt
            // from scratch on every call.
            foreach (string key in jsonData.Keys)
            {
                Dictionary<string, string> rowData = jsonData[key];
                var designData = new TDesignData();
                designData.ParseDesignData(rowData, this.fileName);
                this._designList.Add(designData);
            }
        }

        /// <summary>
        /// 用id取得designData in editor
        /// </summary>
        public TDesignData GetDesignDataInEditor(int id)
        {
            if (Application.isPlaying)
                return null;

            // Linear scan that returns the first matching row, so a duplicate id resolves to the
            // earlier row.
            for (int i = 0; i < this._designList.Count; i++)
            {
                TDesignData designData = this._designList[i];
                if (designData.id == id)
                    return designData;
            }
            return null;
        }

        private void Awake()
        {
            //只允許游戲runtime時執行
            if (Application.isPlaying)
            {
                this.designMap = new Dictionary<int, TDesignData>();
                this.ConvertDesign();
            }
        }

        private void ConvertDesign()
        {
            if (this._designList == null)
            {
                Log.Warn("table '{0}' data missing.", this.fileName);
                return;
            }
            for (int i = 0; i < this._designList.Count; i++)
            {
                TDesignData designData = this._designList[i];
                // Dictionary.Add throws ArgumentException when two rows share an id.
                this.designMap.Add(designData.id, designData);
            }
            // Emptying the list after the copy makes designMap the only runtime source of rows.
            this._designList.Clear();
        }
    }
}
