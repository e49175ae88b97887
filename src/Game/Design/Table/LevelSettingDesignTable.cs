/*
 * Reads per-level limits and rewards from the level_setting sheet, where each row's id is the
 * player level. Every getter looks up GetDesignData(lv) and reads one field, except the level-up
 * reward.
 */
using Game.Design.Row;
using UnityEngine;

namespace Game.Design.Table
{
    public class LevelSettingDesignTable : DesignTable<LevelSettingDesignData>
    {
        public LevelSettingDesignTable()
        {
            this.fileName = "level_setting";
        }

        /// <summary>
        /// Debug輸出
        /// </summary>
        private void DebugShow()
        {
            for (int i = 1; i <= 10; i++)
            {
                LevelSettingDesignData levelSettingDesignData = GetDesignData(i);
            }
        }

        /// <summary>
        /// Returns the row's own id, which matches lv whenever the row exists.
        /// </summary>
        public int GetID(int lv)
        {
            LevelSettingDesignData levelSettingDesignData = GetDesignData(lv);
            int pkId = levelSettingDesignData.id;
            return pkId;
        }

        /// <summary>
        /// Like the other getters, this needs a row for the level. A missing level makes
        /// GetDesignData return null, and the field read then throws.
        /// </summary>
        public int GetAloneBetMax(int lv)
        {
            LevelSettingDesignData levelSettingDesignData = GetDesignData(lv);
            int aloneBetMax = levelSettingDesignData.aloneBetMax;
            return aloneBetMax;
        }

        public int GetWorldBetMax(int lv)
        {
            LevelSettingDesignData levelSettingDesignData = GetDesignData(lv);
            int wroldBetMax = levelSettingDesignData.wroldBetMax;
            return wroldBetMax;
        }

        public int GethappyBetValue(int lv)
        {
            LevelSettingDesignData levelSettingDesignData = GetDesignData(lv);
            int happyBetMax = levelSettingDesignData.happyBetMax;
            return happyBetMax;
        }

        public int GetGiftFreeBet(int lv)
        {
            LevelSettingDesignData levelSettingDesignData = GetDesignData(lv);
            int giftFreeBet = levelSettingDesignData.giftFreeBet;
            return giftFreeBet;
        }

        public int GetNeedExp(int lv)
        {
            LevelSettingDesignData levelSettingDesignData = GetDesignData(lv);
            int needExp = levelSettingDesignData.needExp;
            return needExp;
        }

        public int GetLevelUpReward(int lv)
        {
            // Reads the row one below the given level: lv 5 returns rewardMoney from row 4, and lv
            // 1 needs a row with id 0.
            LevelSettingDesignData levelSettingDesignData = GetDesignData(lv - 1);
            int rewardMoney = levelSettingDesignData.rewardMoney;
            return rewardMoney;
        }
    }
}
