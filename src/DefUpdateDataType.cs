/// <summary>
/// Player data update codes, uint 1 to 9, with 0 unassigned. MAX_UPDATE_DATA_NUM is 10, one past
/// the highest code, so a table of that length can be indexed by code directly.
/// </summary>
internal class DefUpdateDataType
{
    public const uint UPDATE_DATA_MONEY = 1u;
    public const uint UPDATE_DATA_POINTS = 2u;
    public const uint UPDATE_DATA_POINTSBONUS = 3u;
    public const uint UPDATE_DATA_CHIPS = 4u;
    public const uint UPDATE_DATA_FINISH_ACHIEVEMENT = 5u;
    public const uint UPDATE_DATA_MAIN_EXP = 6u;
    public const uint UPDATE_DATA_CROWN = 7u;
    public const uint UPDATE_DATA_ACHIEVEMENT_POINT = 8u;
    public const uint UPDATE_DATA_SHOW_ACHI_BUBBLE = 9u;
    public const uint MAX_UPDATE_DATA_NUM = 10u;
}
