/*
 * Reads horse stats and names from the horse_data sheet by horse id. It exposes each stat through
 * a numeric selector, a name chosen by language, and a star level summed from the five stats.
 */
using Game.Core.Common;
using Game.Design.Row;
using Game.Play;

using UnityEngine;

namespace Game.Design.Table
{
    public class HorseDataDesignTable : DesignTable<HorseDataDesignData>
    {
        public HorseDataDesignTable()
        {
            this.fileName = "horse_data";
        }

        public void ShowHorseDataMsg(int horseID)
        {
            HorseDataDesignData horseData = GetDesignData(horseID);
        }

        /// <summary>
        /// 通過馬匹ID 獲取 馬匹數值
        /// </summary>
        /// <param name="horseID"></param>
        /// <returns></returns>
        public int GetHorseDataValue(int horseID, int dataName)
        {
            HorseDataDesignData horseData = GetDesignData(horseID);
            // dataName selects the stat: 0 speed, 1 start_run, 2 sprint, 3 curve, 4 breakout; any
            // other value returns 0. The horse id must exist, since a null row would throw on the
            // field read.
            switch (dataName)
            {
                case 0:
                    {
                        return horseData.speed;
                    }
                case 1:
                    {
                        return horseData.start_run;
                    }
                case 2:
                    {
                        return horseData.sprint;
                    }
                case 3:
                    {
                        return horseData.curve;
                    }
                case 4:
                    {
                        return horseData.breakout;
                    }
                default: break;
            }

            return 0;
        }

        /// <summary>
        /// 通過馬匹ID 獲取 馬匹名稱
        /// </summary>
        /// <param name="horseID"></param>
        /// <returns></returns>
        public string GetHorseDataName(int horseID)
        {
            HorseDataDesignData horseData = GetDesignData(horseID);

            // Taiwan gets name_ch and every other language gets name_en.
            if (SingletonBase<Player>.Instance.PlayerSetting.Language == global::Game.Common.BuildLanguage.Taiwan)
                return horseData.name_ch;
            else
                return horseData.name_en;
        }

        /// <summary>
        /// 獲取馬匹星星等級
        /// </summary>
        public int GetHorseStarLevel(int horseID)
        {
            HorseDataDesignData horseData = GetDesignData(horseID);

            // The star level is the plain sum of the five stats; for example, 3 + 2 + 4 + 1 + 5
            // gives 15.
            int horseStar = horseData.speed + horseData.start_run + horseData.sprint + horseData.curve + horseData.breakout;

            return horseStar;
        }
    }
}
