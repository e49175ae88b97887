/*
 * Constants for the tutorial: step numbers 1 to 10, the done flags the server sends, fixed money
 * amounts, the stake and the odds.
 */
using UnityEngine;

namespace Game.Play.Teaching
{
    public static class PlayerTeachingDefine
    {
        /// <summary>
        /// Maps a step number to a message index. Slot 0 is a blank placeholder, so step n reads
        /// TEACHING_MSG_INDEX[n]; for example, step 4 gives 178. The length of 11 covers steps 1 to
        /// 10 plus that slot, so adding a step means lengthening the array.
        /// </summary>
        public static int[] TEACHING_MSG_INDEX = new int[11]
        {
            0,                      //空白
            175, //STEP_1_SHOW_BRALENO_TABLE_BTN
            176, //STEP_2_SHOW_TW_BTN
            177, //STEP_3_GO_TO_TEACHING_SCENE_SHOW_HORSE_INFO
            178, //STEP_4_OPEN_HORSEINFO
            179, //STEP_5_CLOSE_HORSEINFO_SHOW_ALONE_BET
            180, //STEP_6_SHOW_DOUBLE_WIN_BET
            181, //STEP_7_ADD_BOUBLE_WIN_BET
            182, //STEP_8_SHOW_JP_AND_START
            183, //STEP_9_SHOW_WIN_MONEY
            184, //STEP_10_END_TEACHING 
        };


        /// <summary>
        /// The step numbers are consecutive from 1, which matches their positions in
        /// TEACHING_MSG_INDEX.
        /// </summary>
        public const int STEP_1_SHOW_BRALENO_TABLE_BTN = 1;
        public const int STEP_2_SHOW_TW_BTN = 2;
        public const int STEP_3_GO_TO_TEACHING_SCENE_SHOW_HORSE_INFO = 3;
        public const int STEP_4_OPEN_HORSEINFO = 4;
        public const int STEP_5_CLOSE_HORSEINFO_SHOW_ALONE_BET = 5;
        public const int STEP_6_SHOW_DOUBLE_WIN_BET = 6;
        public const int STEP_7_ADD_BOUBLE_WIN_BET = 7;
        public const int STEP_8_SHOW_JP_AND_START = 8;
        public const int STEP_9_SHOW_WIN_MONEY = 9;
        public const int STEP_10_END_TEACHING = 10;

        public const int TEACHING_IS_DONE_FALSE = 0;
        public const int TEACHING_IS_DONE_TRUE = 1;

        public const int TEACHING_WIN_MONEY = 200000;
        public const int TEACHING_JP_MONEY = 435789;
        public const int TEACHING_INIT_DATA_MONEY = 10000;

        public const int STAKE_VALUE = 5000;

        public const float ALONE_ODD = 11.8f;
        public const float DOUBLE_ODD = 28.2f;

    }
}
