/// <summary>
/// Slot game packet codes, int values 0 to 15 without gaps. The nine-square codes at 14 and 15
/// share this number space with the general slot codes, so a switch on these values covers both in
/// one range. GAMEPRT_NINESQUARE_STOP_COLUMN is 14 here, while the matching command in
/// ProtocolSlotsSend is 6.
/// </summary>
public class ProtocolSlotsRecv
{
    public const int GAMEPRT_SLOTS_NONE = 0;
    public const int GAMEPRT_SLOTS_JOIN_GAME_RESPONSE = 1;
    public const int GAMEPRT_SLOTS_REQUIRE = 2;
    public const int GAMEPRT_SLOTS_MACHINE_SPIN = 3;
    public const int GAMEPRT_SLOTS_MACHINE_FREE_SPIN = 4;
    public const int GAMEPRT_SLOTS_MACHINE_BONUS_GAME = 5;
    public const int GAMEPRT_SLOTS_MACHINE_IDLE = 6;
    public const int GAMEPRT_SLOTS_MACHINE_GAMBLE_DECISION = 7;
    public const int GMAEPRT_SLOTS_MACHINE_ENTER_GAMBLE = 8;
    public const int GAMEPRT_SLOTS_MACHINE_GAMBLE = 9;
    public const int GAMEPRT_SLOTS_MACHINE_COLLECT_GAMBLE_BANK = 10;
    public const int GAMEPRT_SLOTS_MACHINE_FREE_SPIN_END = 11;
    public const int GAMEPRT_SLOTS_UPDATE_JACKPOT_COINS = 12;
    public const int GAMEPRT_SLOTS_MACHINE_BONUS_GAME_END = 13;
    public const int GAMEPRT_NINESQUARE_STOP_COLUMN = 14;
    public const int GAMEPRT_NINESQUARE_UPDATE_FEVER = 15;
}
