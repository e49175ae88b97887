/*
 * Turns VIP settings rows into rates by dividing the stored integer percentage by 100. Level 0 is
 * handled without a table lookup.
 */
using System;

using Game.Design.Row;

using UnityEngine;

namespace Game.Design.Table
{
    public class VipSettingDesignTable : DesignTable<VipSettingDesignData>
    {
        public VipSettingDesignTable()
        {
            this.fileName = "vip_setting";
        }

        public int GetMaxVipLevel()
        {
            // Counts the rows rather than reading the largest id, so ten rows give 10 whatever
            // their ids are.
            return GetAllID().Length;
        }

        public float GetGiftReceiveRate(int vipLevel)
        {
            // Level 0 never reads the table and returns 1. Any other level must have a row, or the
            // null result throws on the field read.
            if (vipLevel == 0)
            {
                return 1f;
            }
            float result = Convert.ToSingle(GetDesignData(vipLevel).giftReceive);
            // A stored giftReceive of 95 gives 0.95, and 150 gives 1.5.
            result /= 100f;
            return result;

        }

        public float GetGiftSendRate(int vipLevel)
        {
            if (vipLevel == 0)
            {
                return 1f;
            }
            float result = Convert.ToSingle(GetDesignData(vipLevel).giftSend);
            result /= 100f;
            return result;
        }

        public float GetSignRate(int vipLevel)
        {
            if(vipLevel == 0)
            {
                // Unlike the other rates, level 0 gives 0 for the sign bonus instead of 1.
                return 0f;
            }
            float result = Convert.ToSingle(GetDesignData(vipLevel).sign);
            result /= 100f;
            return result;
        }

        public float GetTimeRewardRate(int vipLevel)
        {
            if (vipLevel == 0)
            {
                return 1f;
            }
            float result = Convert.ToSingle(GetDesignData(vipLevel).timeReward);
            result /= 100f;
            return result;

        }

        public float GetPayBonusRate(int vipLevel)
        {
            if (vipLevel == 0)
            {
                return 1f;
            }
            float result = Convert.ToSingle(GetDesignData(vipLevel).payBonus);
            result /= 100f;
            return result;
        }

        public float GetExpRate(int vipLevel)
        {
            if(vipLevel == 0)
            {
                return 1f;
            }
            float result = Convert.ToSingle(GetDesignData(vipLevel).exp);
            result /= 100f;
            return result;

        }
    }
}
