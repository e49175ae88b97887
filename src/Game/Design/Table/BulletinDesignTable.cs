/*
 * Reads a bulletin's type and description from the bulletin sheet, choosing the Chinese or English
 * text by the player's language setting.
 */
using Game.Core.Common;
using Game.Design.Row;
using Game.Play;

using UnityEngine;

namespace Game.Design.Table
{
    public class BulletinDesignTable : DesignTable<BulletinDesignData>
    {
        public BulletinDesignTable()
        {
            this.fileName = "bulletin";
        }

        public int GetBulletinType(int _id)
        {
            int bulletinType = GetDesignData(_id).type;

            return bulletinType;
        }

        public string GetBulletinDescribe(int _id)
        {
            // Only the Taiwan language gets the describe column; every other language, not just
            // English, gets describe_EN.
            if (SingletonBase<Player>.Instance.PlayerSetting.Language == global::Game.Common.BuildLanguage.Taiwan)
            {
                string bulletinDescribe = GetDesignData(_id).describe;

                return bulletinDescribe;
            }
            else
            {
                string bulletinDescribe = GetDesignData(_id).describe_EN;

                return bulletinDescribe;
            }
        }
    }
}
