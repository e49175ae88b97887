/// <summary>
/// Process id constants as uint, with gaps between the values from 5 to 31.
/// </summary>
internal class DefProcID
{
    public const uint PROC_MAIN_LOBBY = 5u;
    public const uint PROC_LOBBY_SLOTS = 10u;
    public const uint PROC_GAME_SLOTS = 15u;
    public const uint PROC_TEACH_SLOTS = 23u;
    public const uint PROC_SIMPLE_NEWCHAR = 31u;
}
