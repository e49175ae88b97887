/*
 * Shared betting constants: stake amounts, time limits in seconds, horse counts, phase codes, tab
 * indices and resource-name formats, plus two static name tables indexed from 1.
 */
using UnityEngine;

namespace Game.Gamble
{
    public static class GambleDefine
    {
        /// <summary>
        /// Seven ascending thresholds for single bets, followed by seven for double bets.
        /// </summary>
        public const int STAR_ALONE_RANGE_1 = 7;
        public const int STAR_ALONE_RANGE_2 = 8;
        public const int STAR_ALONE_RANGE_3 = 9;
        public const int STAR_ALONE_RANGE_4 = 10;
        public const int STAR_ALONE_RANGE_5 = 12;
        public const int STAR_ALONE_RANGE_6 = 15;
        public const int STAR_ALONE_RANGE_7 = 18;
        public const int STAR_DOUBLE_RANGE_1 = 14;
        public const int STAR_DOUBLE_RANGE_2 = 16;
        public const int STAR_DOUBLE_RANGE_3 = 17;
        public const int STAR_DOUBLE_RANGE_4 = 19;
        public const int STAR_DOUBLE_RANGE_5 = 23;
        public const int STAR_DOUBLE_RANGE_6 = 29;
        public const int STAR_DOUBLE_RANGE_7 = 36;

        /// <summary>
        /// Six-character patterns, each level filling one more "1" from the right.
        /// </summary>
        public const string STAR_LEVEL_1 = "000000";
        public const string STAR_LEVEL_2 = "000001";
        public const string STAR_LEVEL_3 = "000011";
        public const string STAR_LEVEL_4 = "000111";
        public const string STAR_LEVEL_5 = "001111";
        public const string STAR_LEVEL_6 = "011111";
        public const string STAR_LEVEL_7 = "111111";

        /// <summary>
        /// Index 0 holds an empty string so that the entries line up with ids counted from 1.
        /// </summary>
        public static string[] GAMBLE_BG_NAME = new string[] { string.Empty, "bg_world", "Asia_TW", "Asia_HK", "Asia_KR", "Asia_JP", "Europe_CA", "Europe_UK", "Europe_FR", "Europe_US", "bg_world" };
        public static string[] ADD_NAME = new string[] { string.Empty, "W", "K", "K" };
        /// <summary>
        /// GambleBase.CheckCanBet enforces the same limit with a literal 10.
        /// </summary>
        public const int MAX_BET_QUNATITY = 10;
        public const int REWARD_TIME_GAP_MAX = 3;
        public const ulong RACINGMOD_PLACE = 100000000000000;
        public const int RANK_PLACE = 100000000;
        public const int ODD_ALONE_WIN_PLACE = 10000;
        public const int ODD_DOUBLE_WIN_PLACE = 1;
        public const int RANK_NUM_PLACE = 100000;

        public const int HISTORY_NUMBER = 7;
        public const int DAY_PLACE = 1000000;
        public const string SELF_ID_STRING = "用戶代碼：";
        public const string NICKNAME_STRING = "暱稱：";
        public const float CHANGE_BIT_CD_TIME = 0.5f;
        public const float SHOW_LEVELUP_DELAY_TIME = 1.3f;
        public const int REWARD_BASE = 1000;
        public const int REWARD_RATE = 500;
        
        /// <summary>
        /// Horses 1 to 6 form the keys that ClearOdds builds. GOD_HORSE_NUMBER is one past them, so
        /// its key never comes from ClearOdds.
        /// </summary>
        public const int MAX_HORSE_NUMBER = 6;
        public const int GOD_HORSE_NUMBER = 7;

        public const int GOD_HORSE_DIFFZ = 50;        
        public const int GOD_HORSE_FINAL_DIFFZ = 70;

        public const int JP_TURN_SHOW_CONDITION = 5;

        public const int FB_PHOTO_NUMBER = 1;
        public const int DEFAULT_PHOTO_NUMBER = 2;

        /// <summary>
        /// Color is a struct, so this is a static field rather than a const.
        /// </summary>
        public static Color COLOR_GRAY = new Color(0.5f, 0.5f, 0.5f, 1f);

        /// <summary>
        /// Values are in seconds. SetReciprocalEndTime adds WHR_RED_WAIT_TIME_MAX after betting
        /// ends, and GetNowRedWaitdTime picks one of these caps by game type.
        /// </summary>
        public const long BRALENO_RED_WAIT_TIME_MAX = 5L;
        public const long  WHR_RED_WAIT_TIME_MAX = 5L;

        public const int HORSE_ONE_GROUP_MAX = 20;

        public const int MIN_STAKE_RATE_ALLOW_PLAY = 15;

        public const int MAX_AUTO_BET_QUANTITY = 999;

        /// <summary>
        /// Round phase codes in order, 0 to 4.
        /// </summary>
        public const int WAIT_STATE = 0;
        public const int GAMBLE_STATE = 1;
        public const int WAIT_TEN_SEC_STATE = 2;
        public const int RACING_STATE = 3;
        public const int RESULT_STATE = 4;

        public const int TNE_THOUSAND = 10000;
        public const int ONE_THOUSAND = 1000;

        /// <summary>
        /// 每注的金額
        /// </summary>
        public const int STAKE_VALUE_5000 = 5000;
        /// <summary>
        /// GambleData maps the stakes 5000, 50000, 100000, 500000, 1000000 and 3000000 to levels 1
        /// to 6. The values 10000, 20000 and 30000 have no level.
        /// </summary>
        public const int STAKE_VALUE_10000 = 10000;
        public const int STAKE_VALUE_20000 = 20000;
        public const int STAKE_VALUE_30000 = 30000;
        public const int STAKE_VALUE_50000 = 50000;
        public const int STAKE_VALUE_100000 = 100000;
        public const int STAKE_VALUE_500000 = 500000;
        public const int STAKE_VALUE_1000000 = 1000000;
        public const int STAKE_VALUE_3000000 = 3000000;
        /// <summary>
        /// Format strings: STAKE_NAME takes two arguments and JP_NAME takes one.
        /// </summary>
        public const string STAKE_NAME = "UImoney{0}{1}";
        public const string JP_NAME = "jp_{0}k";

        public const int HORSE_LV_SIZE = 15;

        /// <summary>
        /// GambleData.autoBetEnableState starts as AUTO_BET_ENABLE_FALSE.
        /// </summary>
        public const int AUTO_BET_ENABLE_FALSE = 0;
        public const int AUTO_BET_ENABLE_TRUE = 1;

        /// <summary>
        /// GambleBase.CheckGambleStateTooLong compares this with whole elapsed seconds, so its
        /// leave request fires after 5 s.
        /// </summary>
        public const int WHR_GAMBLE_STATE_KICK_TIME_MIN = 5;

        public const int WHR_GAMBLE_RANKING_INDEX = 0;
        /// <summary>
        /// GambleBase.ChooseHorseInfoTab passes HORSE_INFO_INDEX as the tab index.
        /// </summary>
        public const int HORSE_INFO_INDEX = 1;

        public const long WHR_STOP_TOO_LONG_KICK_TIME = 30L;

    }
}
