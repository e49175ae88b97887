/*
 * Groups asset names from the load_asset sheet by asset kind and load group, so callers can ask
 * which atlases, panels, audio clips, design tables or racecourses belong to a group.
 * SplitLoadAssetData walks every row once and fills five group-to-name-list maps, one per kind,
 * and the GetShouldLoad methods read those maps. SplitLoadAssetData must run after the table's
 * runtime map is built and before any GetShouldLoad call; otherwise those calls return null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Game.Design.Row;

namespace Game.Design.Table
{
    public class LoadAssetDesignTable : DesignTable<LoadAssetDesignData>
    {
        /// <summary>
        /// Values of a row's _type column that choose which map its name goes into; any other value
        /// is only logged.
        /// </summary>
        private const int ATLAS = 1;
        private const int PANEL = 2;
        private const int AUDIO = 3;
        private const int DESIGN = 4;
        private const int RACECOURSE = 5;

        /// <summary>
        /// Each map goes from a group id to the asset names in that group, in the order rows come
        /// back from GetAllID.
        /// </summary>
        private Dictionary<int, List<string>> group2PanelListDic = new Dictionary<int, List<string>>();
        private Dictionary<int, List<string>> group2AtlasListDic = new Dictionary<int, List<string>>();
        private Dictionary<int, List<string>> group2AudioListDic = new Dictionary<int, List<string>>();
        private Dictionary<int, List<string>> group2DesignListDic = new Dictionary<int, List<string>>();
        private Dictionary<int, List<string>> group2RacecourseListDic = new Dictionary<int, List<string>>();

        public LoadAssetDesignTable()
        {
            this.fileName = "load_asset";
        }

        public void SplitLoadAssetData()
        {
            // The maps are never cleared here, so a second call appends every name again and the
            // lists end up with duplicates.
            int[] loadIdList = GetAllID();
            foreach (int id in loadIdList)
            {
                LoadAssetDesignData loadAssetData = GetDesignData(id);
                // A row can belong to several groups, written comma-separated. For example, _group
                // "1,3" with _type 2 appends _names to the panel lists of groups 1 and 3. Every
                // piece must parse as an integer, so an empty piece, as in "1,,3", makes
                // Convert.ToInt32 throw FormatException.
                string[] groupIdList = loadAssetData._group.Split(',');
                List<int> intGroupIdList = new List<int>();
                for (int i = 0; i < groupIdList.Length; i++)
                {
                    intGroupIdList.Add( Convert.ToInt32( groupIdList[i] ) );
                }
                // The switch only picks the target map; all five branches add the row's name to
                // each of its groups in the same way.
                switch (loadAssetData._type)
                {
                    case ATLAS:
                        for (int i = 0; i < intGroupIdList.Count; i++)
                        {
                            // The list for a group is created the first time that group is seen,
                            // and then the name is appended.
                            if (!group2AtlasListDic.ContainsKey(intGroupIdList[i]))
                            {
                                List<string> assetList = new List<string>();
                                group2AtlasListDic.Add(intGroupIdList[i], assetList);
                            }

                            group2AtlasListDic[ intGroupIdList[i] ].Add(loadAssetData._names);
                        }
                        break;
                    case PANEL:
                        for (int i = 0; i < intGroupIdList.Count; i++)
                        {
                            if (!group2PanelListDic.ContainsKey(intGroupIdList[i]))
                            {
                                List<string> assetList = new List<string>();
                                group2PanelListDic.Add(intGroupIdList[i], assetList);
                            }

                            group2PanelListDic[ intGroupIdList[i] ].Add(loadAssetData._names);
                        }
                        break;
                    case AUDIO:
                        for (int i = 0; i < intGroupIdList.Count; i++)
                        {
                            if (!group2AudioListDic.ContainsKey(intGroupIdList[i]))
                            {
                                List<string> assetList = new List<string>();
                                group2AudioListDic.Add(intGroupIdList[i], assetList);
                            }

                            group2AudioListDic[ intGroupIdList[i] ].Add(loadAssetData._names);
                        }
                        break;
                    case DESIGN :
                        for (int i = 0; i < intGroupIdList.Count; i++)
                        {
                            if (!group2DesignListDic.ContainsKey(intGroupIdList[i]))
                            {
                                List<string> assetList = new List<string>();
                                group2DesignListDic.Add(intGroupIdList[i], assetList);
                            }

                            group2DesignListDic[ intGroupIdList[i] ].Add(loadAssetData._names);
                        }
                        break;
                    case RACECOURSE :
                        for (int i = 0; i < intGroupIdList.Count; i++)
                        {
                            if (!group2RacecourseListDic.ContainsKey(intGroupIdList[i]))
                            {
                                List<string> assetList = new List<string>();
                                group2RacecourseListDic.Add(intGroupIdList[i], assetList);
                            }

                            group2RacecourseListDic[intGroupIdList[i]].Add(loadAssetData._names);
                        }
                        break;
                    default:
                        // Rows with an unknown type are logged and skipped, not stored in any map.
                        Debug.Log(string.Format("Unknow assetType({0})", loadAssetData._type));
                        break;
                }
            }

        }

        /// <summary>
        /// Returns a new array copied from the group's list, so changing the array does not touch
        /// the map. A group with no design entries gives null, not an empty array.
        /// </summary>
        public string[] GetShouldLoadDesigns(int _group)
        {
            if (group2DesignListDic.ContainsKey(_group))
                return group2DesignListDic[_group].ToArray();
            else
                return null;
        }

        public string[] GetShouldLoadAtlas(int _group)
        {
            if (group2AtlasListDic.ContainsKey(_group))
                return group2AtlasListDic[_group].ToArray();
            else
                return null;
        }

        public string[] GetShouldLoadPanel(int _group)
        {
            if (group2PanelListDic.ContainsKey(_group))
                return group2PanelListDic[_group].ToArray();
            else
                return null;
        }

        public string[] GetShouldLoadAudio(int _group)
        {
            if (group2AudioListDic.ContainsKey(_group))
                return group2AudioListDic[_group].ToArray();
            else
                return null;
        }

        /// <summary>
        /// Same contract as the other GetShouldLoad methods: an unknown group gives null.
        /// </summary>
        public string[] GetShouldLoadRacecourse(int _group)
        {
            if (group2RacecourseListDic.ContainsKey(_group))
                return group2RacecourseListDic[_group].ToArray();
            else
                return null;
        }
    }
}
