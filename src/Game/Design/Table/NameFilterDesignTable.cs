/*
 * Checks candidate names against forbidden words from the name_filter sheet. Init collects the
 * non-empty words, and CheckNameCanUse rejects any name that contains one of them.
 */
using Game.Design.Row;

using System;
using System.Collections.Generic;

using UnityEngine;


namespace Game.Design.Table
{
    public class NameFilterDesignTable : DesignTable<NameFilterDesignData>
    {
        List<string> _filtrationNameList = new List<string>();

        public NameFilterDesignTable()
        {
            this.fileName = "name_filter";
        }

        public void DebugShow()
        {
        }

        public void Init()
        {
            // Clearing first lets Init be called again without duplicating words.
            _filtrationNameList.Clear();

            int[] nameFilterIdList = GetAllID();
            foreach (int id in nameFilterIdList)
            {
                NameFilterDesignData nameFilterData = GetDesignData(id);
                string name = nameFilterData.nameFiltration;
                if (name != string.Empty)
                {
                    _filtrationNameList.Add(name);
                }
            }
        }

        public bool CheckNameCanUse(string name)
        {
            // A null name is rejected before any word is checked.
            if (name == null)
            {
                return false;
            }
            else
            {
                for (int i = 0; i <= _filtrationNameList.Count - 1; i++)
                {
                    string str = _filtrationNameList[i];
                    // Matching is a case-insensitive ordinal substring test, so the word "abc"
                    // rejects the name "xABCy". With no words loaded, every non-null name passes.
                    if (name.IndexOf(str, System.StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
