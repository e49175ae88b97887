/// <summary>
/// Packet type codes named PRT_, as int constants. The values run without gaps from PRT_NONE at 0
/// to PRT_LOGIN_EXTRA_INFO at 74, skip 75 and 76, then go on from PRT_ST_EVENT_DATA at 77 to
/// PRT_TOURNAMENT_INFO at 82, and no two names share a value. The numbering is separate from
/// ProtocolSend: PRT_SAY is 19 while CMD_SAY is 7, and PRT_MDP_CREATE is 71 while CMD_MDP_CREATE is
/// 41. PRT_UNUSED_37 keeps 37 taken, so the codes after it keep their values. A new code must not
/// reuse a value, or two packet kinds would compare equal.
/// </summary>
public class ProtocolRecv
{
    public const int PRT_NONE = 0;
    public const int PRT_PLAYER = 1;
    public const int PRT_SELF = 2;
    public const int PRT_DESTROY = 3;
    public const int PRT_CHAR = 4;
    public const int PRT_OBJECT = 5;
    public const int PRT_CHANGEGAMETABLE = 6;
    public const int PRT_NOTE = 7;
    public const int PRT_MESSAGEBOX = 8;
    public const int PRT_SERVER_TIME = 9;
    public const int PRT_UPDATE_GAMETABLELIST = 10;
    public const int PRT_ENTER_PLAY_AREA = 11;
    public const int PRT_UPDATE_PLAY_AREA_INFO = 12;
    public const int PRT_REG_GAME = 13;
    public const int PRT_UPDATE_PLAYERLIST = 14;
    public const int PRT_SEARCH_PLAYERLIST = 15;
    public const int PRT_REQUEST_PLAYERINFO = 16;
    public const int PRT_PLAY_HOTKEY = 17;
    public const int PRT_REQUIRE = 18;
    public const int PRT_SAY = 19;
    public const int PRT_UPDATE_DATA = 20;
    public const int PRT_OPEN_HITPARADE = 21;
    public const int PRT_HITPARADEDATA = 22;
    public const int PRT_BROADCAST = 23;
    public const int PRT_GAME_CTRL_HEAD = 24;
    public const int PRT_FRIEND_SHARE = 25;
    public const int PRT_FRIEND_ONLINE_LIST = 26;
    public const int PRT_FRIEND_ONLINE_UPDATE = 27;
    public const int PRT_FRIEND_GAME_INVITE = 28;
    public const int PRT_UPDATE_ALL_ITEM = 29;
    public const int PRT_UPDATE_ITEM = 30;
    public const int PRT_SHOP_ITEM_INFO = 31;
    public const int PRT_OPEN_BUY_IN = 32;
    public const int PRT_BUY_IN_RESULT = 33;
    public const int PRT_GIFT_HEAD = 34;
    public const int PRT_PAYMENT = 35;
    public const int PRT_JACKPOT_INFO = 36;
    public const int PRT_UNUSED_37 = 37;
    public const int PRT_SLOTS_EVENT_LV_LIMIT = 38;
    public const int PRT_GET_BIND_TOKEN = 39;
    public const int PRT_COMPETITION_EVENT = 40;
    public const int PRT_SYSTEM_SAY = 41;
    public const int PRT_ACHIEVEMENT_DATA = 42;
    public const int PRT_FRIEND_SHARE_FAILED = 43;
    public const int PRT_GAMETABLE_PREVIEW_DATA = 44;
    public const int PRT_DAY_REWARD_RESULT = 45;
    public const int PRT_GET_DAY_REWARD = 46;
    public const int PRT_TIME_REWARD_REMAIN_TIME = 47;
    public const int PRT_GET_TIME_REWARD = 48;
    public const int PRT_PLAYER_EX_FLAGS_DATA = 49;
    public const int PRT_NOT_DO_ANY_THING = 50;
    public const int PRT_DISPLAY_SHARE_REWARD = 51;
    public const int PRT_GM_GRIDDATA = 52;
    public const int PRT_GET_COINS_TO_WIN_BACK = 53;
    public const int PRT_FURNITURE = 54;
    public const int PRT_UPDATE_FURNITURE = 55;
    public const int PRT_UPDATE_NEWS = 56;
    public const int PRT_GM_DEBUG_INFO = 57;
    public const int PRT_ANNOUNCE = 58;
    public const int PRT_RANK_LADDER = 59;
    public const int PRT_RANK_PERSONAL = 60;
    public const int PRT_FRIEND_ROSTER = 61;
    public const int PRT_FRIEND_SYNC = 62;
    public const int PRT_SETTIN_SOUND_MUSIC = 63;
    public const int PRT_RANK_PLAYER_INFO = 64;
    public const int PRT_RANK_SELF_INFO = 65;
    public const int PRT_RANK_OVERTAKE = 66;
    public const int PRT_PROMOEVENT_ACCU_INFO = 67;
    public const int PRT_VIP_LEVEL_UP = 68;
    public const int PRT_PROMOEVENT_ACCU_INC_ACCU = 69;
    public const int PRT_SHARES_DATA = 70;
    public const int PRT_MDP_CREATE = 71;
    public const int PRT_MDP_FINISH = 72;
    public const int PRT_MDAP = 73;
    public const int PRT_LOGIN_EXTRA_INFO = 74;
    public const int PRT_ST_EVENT_DATA = 77;
    public const int PRT_VIP_LIMITED_TIME_SALE_DATA = 78;
    public const int PRT_LOTTERY_TICKET_INFO = 79;
    public const int PRT_TOURNAMENT_RANK = 80;
    public const int PRT_TOURNAMENT_SELF = 81;
    public const int PRT_TOURNAMENT_INFO = 82;
}
