/// <summary>
/// VIP limits and list entry codes. The entries run from 1 to 10, VIP_LIST_START equals
/// VIP_LIST_PAY at 1, VIP_LIST_TOTAL is 10, and VIP_LIST_END holds 8, the value of VIP_LIST_EXP.
/// MAX_VIP_AMOUNT is an int, while the rest are uint.
/// </summary>
internal class DefVIP
{
    public const int MAX_VIP_AMOUNT = 10;
    public const uint VIP_LIST_START = 1u;
    public const uint VIP_LIST_PAY = 1u;
    public const uint VIP_LIST_FREECHIPS = 2u;
    public const uint VIP_LIST_AUTOSPIN = 3u;
    public const uint VIP_LIST_DAYREWARD = 4u;
    public const uint VIP_LIST_GIFT = 5u;
    public const uint VIP_LIST_TIMEREWARD = 6u;
    public const uint VIP_LIST_WINBACK = 7u;
    public const uint VIP_LIST_EXP = 8u;
    public const uint VIP_LIST_FREESPIN = 9u;
    public const uint VIP_LIST_JACKPOT = 10u;
    public const uint VIP_LIST_END = 8u;
    public const uint VIP_LIST_TOTAL = 10u;
    public const uint MAX_AUTO_SPIN_TIMES = 10u;
}
