/*
 * Collects integer codes for game and table setup: why an enter-game request failed, area, game ID
 * and tempo values, table types, and names for the parts of a table list entry.
 */
namespace Game.Table.Define
{
    public static class EnterGameFailAck
    {
        public const int ENTER_BUSY = 1;
        public const int ERROR_GAME_AREA = 3;
        public const int IN_TABLE = 4;
        public const int LEVEL_NOT_ENOUGH = 2;
        public const int READYING = 5;
    }

    public static class GameAreaDefine
    {
        public const int HORSE_RACING = 1;
    }

    /// <summary>
    /// Horse racing's game ID is 9, while its area and tempo codes are 1, so a value from one of
    /// these classes cannot be passed where another is expected.
    /// </summary>
    public static class GameIDDefine
    {
        public const int HORSE_RACING = 9;
        public const int LOBBY = 0;
    }

    public static class GameTempoDefine
    {
        public const int HORSE_RACING = 1;
    }

    /// <summary>
    /// Members take implicit values 0 to 4 in declaration order, so inserting or reordering a
    /// member shifts every later value.
    /// </summary>
    public enum TableListComponent
    {
        Sprite_lock,
        Label_lv,
        Lable_Region,
        Sprite_Icon_Region,
        Sprite_Bg
    }

    /// <summary>
    /// LOBBY is 0, as in GameIDDefine. WORLD is 1, eight two-letter types take 2 to 9, MERRY is 10,
    /// and the WORLD variants run 11 to 13 in the order 50W, 100W, 300W.
    /// </summary>
    public static class TableTypeDefine
    {
        public const int CA = 6;
        public const int FR = 8;
        public const int HK = 3;
        public const int JP = 5;
        public const int KR = 4;
        public const int LOBBY = 0;
        public const int MERRY = 10;
        public const int TW = 2;
        public const int UK = 7;
        public const int US = 9;
        public const int WORLD = 1;
        public const int WORLD_100W = 12;
        public const int WORLD_300W = 13;
        public const int WORLD_50W = 11;
    }
}
