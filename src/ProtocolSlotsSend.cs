/// <summary>
/// Slot game command codes 0 to 6. The nine-square stop command shares this range at 6.
/// </summary>
public class ProtocolSlotsSend
{
    public const int GAMECMD_SLOTS_NONE = 0;
    public const int GAMECMD_SLOTS_ACTION = 1;
    public const int GAMECMD_SLOTS_SPIN = 2;
    public const int GAMECMD_SLOTS_BONUS_GAME_COLLECT = 3;
    public const int GAMECMD_SLOTS_BONUS_GAME_LEAVE = 4;
    public const int GAMECMD_SLOTS_BONUS_GAME_INFO = 5;
    public const int GAMECMD_NINESQUARE_STOP_COLUMN = 6;
}
