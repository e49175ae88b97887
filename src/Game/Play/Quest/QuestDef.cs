/*
 * Gives every quest an integer ID: the D_ names take each value from 1 to 20 and the W_ names take
 * 21 to 23, and no two names share a value.
 */
namespace Game.Play.Quest
{
    public static class QuestDef
    {
        /// <summary>
        /// The four HHR_FREE IDs do not rise with their suffix (1200 is 15, 2400 is 16, 1800 is 17,
        /// 0600 is 18), so code must not derive an ID from the time in the name.
        /// </summary>
        public const int QUEST_D_HHR_FREE_0600 = 0x12;
        public const int QUEST_D_HHR_FREE_1200 = 15;
        public const int QUEST_D_HHR_FREE_1800 = 0x11;
        public const int QUEST_D_HHR_FREE_2400 = 0x10;
        public const int QUEST_D_HHR_PLAY_1 = 6;
        public const int QUEST_D_BRALENO_CA_5 = 11;
        public const int QUEST_D_BRALENO_EN_5 = 13;
        public const int QUEST_D_BRALENO_FR_5 = 12;
        public const int QUEST_D_BRALENO_HK_5 = 8;
        public const int QUEST_D_BRALENO_JP_5 = 10;
        public const int QUEST_D_BRALENO_KR_5 = 9;
        public const int QUEST_D_BRALENO_PLAY_10 = 1;
        public const int QUEST_D_BRALENO_QUINELLA_5 = 3;
        public const int QUEST_D_BRALENO_TW_5 = 7;
        public const int QUEST_D_BRALENO_US_5 = 14;
        public const int QUEST_D_BRALENO_WIN_10 = 2;
        public const int QUEST_D_POST_FB_2 = 0x13;
        public const int QUEST_D_POST_LINE_2 = 20;
        public const int QUEST_D_WHR_PLAY_10 = 4;
        public const int QUEST_D_WHR_VICTORY_10 = 5;
        public const int QUEST_W_FIRST_PAY_1 = 0x17;
        public const int QUEST_W_GET_FOUR_1 = 0x16;
        public const int QUEST_W_GET_JP_1 = 0x15;
    }
}
