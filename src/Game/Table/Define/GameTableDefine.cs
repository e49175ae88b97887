/*
 * Constants for the table list: shifts and masks for fields packed into one int, the level label
 * format, a panel position, and sprite names for region flags and lobby backgrounds. Region
 * indices 0 and 1 map to empty names.
 */
using UnityEngine;

namespace Game.Table.Define
{
    /// <summary>
    /// 定义一些和桌子相关的静态数据, 主要是桌子面板相关的
    /// </summary>
    public static class GameTableDefine
    {
        /// <summary>
        /// Each mask covers the bits its shift names: area 0xF000 is 4 bits at shift 12, tempo
        /// 0x0F00 is 4 bits at shift 8, and type 0xFF is the low 8 bits.
        /// </summary>
        public const int GAME_ID_SHIFT = 16;
        public const int GAME_AREA_SHIFT = 12;
        public const int GAME_TEMPO_SHIFT = 8;
        public const int GAME_AREA_MASK = 0xF000;
        public const int GAME_TEMPO_MASK = 0x0F00;
        public const int GAME_TYPE_MASK = 0xFF;

        public const string LV_STR = "LV {0}";

        public static readonly Vector3 PANEL_TABLE_LIST_POS = new Vector3(500, 0, 0);
        // 各个地区旗帜图片命名
        public static readonly string[] RegionSpriteName =
        {
            "",
            "",
            "flag_tw",
            "flag_hk",
            "flag_kr",
            "flag_jp",
            "flag_canada",
            "flag_uk",
            "flag_france",
            "flag_usa"

        };

        // 各个地区背景图片命名
        public static readonly string[] BgSpriteName = 
        {
            "btnbg_lobbybk",
            "btnbg_lobby"
        };
    }
}
