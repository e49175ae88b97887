/*
 * Looks up achievement names and descriptions by achievement id in the achieve sheet.
 */
using Game.Design.Row;

using UnityEngine;

namespace Game.Design.Table
{
    public class AchievementDesignTable : DesignTable<AchievementDesignData>
    {
        public AchievementDesignTable()
        {
            this.fileName = "achieve";
        }

        /// <summary>
        /// 通過成就ID獲取成就名
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public string GetAchievementName(int _id)
        {
            // The id must exist: GetDesignData returns null for a missing id, and reading names
            // from that null would throw a NullReferenceException.
            string achievementName = GetDesignData(_id).names;

            return achievementName;
        }

        /// <summary>
        /// 通過成就ID獲取成就描述
        /// </summary>
        /// <param name="_id"></param>
        /// <returns></returns>
        public string GetAchievementDescribe(int _id)
        {
            string achievementDescribe = GetDesignData(_id).describe;

            return achievementDescribe;
        }
    }
}
