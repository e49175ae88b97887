/// <summary>
/// Mario game command codes, numbered 0 to 11 with 0 as no command. MAX_GAMECMD_NUM_SMALLMARIO is
/// 12, the number of codes. The class declares an empty public constructor, so creating an instance
/// sets up nothing.
/// </summary>
public class ProtocolMarioSend
{
    public const int GAMECMD_MARIO_NONE = 0;
    public const int GAMECMD_MARIO_REQ_INIT_INFO = 1;
    public const int GAMECMD_MARIO_TRY_SIT_DOWN = 2;
    public const int GAMECMD_MARIO_TRY_STAND_UP = 3;
    public const int GAMECMD_MARIO_ON_SPIN = 4;
    public const int GAMECMD_MARIO_ON_SPIN_END = 5;
    public const int GAMECMD_MARIO_ON_GAMBLE_OPEN = 6;
    public const int GAMECMD_MARIO_ON_GAMBLE_SELECT = 7;
    public const int GAMECMD_MARIO_ON_GAMBLE_GET = 8;
    public const int GAMECMD_MARIO_ON_GAMBLE_END = 9;
    public const int GAMECMD_MARIO_ON_BIG_WIN_END = 10;
    public const int GAMECMD_MARIO_BUY_BET = 11;
    public const int MAX_GAMECMD_NUM_SMALLMARIO = 12;

    public ProtocolMarioSend()
    {
    }
}
