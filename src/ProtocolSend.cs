/// <summary>
/// Command codes named CMD_, as int constants numbered without gaps from CMD_NOTHING at 0 to
/// CMD_MDP_FINISH at 42, each value used once. CMD_UNUSED_31 holds 31, so the codes after it keep
/// their numbers. Some paired commands sit next to each other, such as CMD_REG_GAME and
/// CMD_UNREG_GAME at 10 and 11, or CMD_MDP_CREATE and CMD_MDP_FINISH at 41 and 42.
/// CMD_FRIEND_SYNC_ADD at 38 and CMD_FRIEND_SYNC_DEL at 40, however, have CMD_FRIEND_SHARE_ACCID
/// between them. A new command must take a free value.
/// </summary>
public class ProtocolSend
{
    public const int CMD_NOTHING = 0;
    public const int CMD_STRCMD = 1;
    public const int CMD_VALIDLOGIN_GAMESVR = 2;
    public const int CMD_VALIDLOGIN_GAMESVR_BY_EXTERNAL_ACC = 3;
    public const int CMD_LOGIN = 4;
    public const int CMD_RELOGIN = 5;
    public const int CMD_ACTION = 6;
    public const int CMD_SAY = 7;
    public const int CMD_SENDLOOP = 8;
    public const int CMD_LOGOUT = 9;
    public const int CMD_REG_GAME = 10;
    public const int CMD_UNREG_GAME = 11;
    public const int CMD_REQUEST_GAMETABLELIST = 12;
    public const int CMD_JOIN_GAME = 13;
    public const int CMD_REQUEST_PLAYERLIST = 14;
    public const int CMD_PLAY_HOTKEY = 15;
    public const int CMD_SAVE_SYSTEMSETTING = 16;
    public const int CMD_BROADCAST = 17;
    public const int CMD_GAME_CTRL_HEAD = 18;
    public const int CMD_FRIEND_SHARE_WEBUID = 19;
    public const int CMD_SOCIAL_READY = 20;
    public const int CMD_FRIEND_GAME_JOIN = 21;
    public const int CMD_FRIEND_GAME_INVITE = 22;
    public const int CMD_STRING_ACTION = 23;
    public const int CMD_BUY_IN = 24;
    public const int CMD_PD_SAVE_BUY = 25;
    public const int CMD_GIFT_HEAD = 26;
    public const int CMD_DBG_SOCIAL = 27;
    public const int CMD_JACKPOT_INFO = 28;
    public const int CMD_GET_BIND_TOKEN = 29;
    public const int CMD_NOT_DO_ANY_THING = 30;
    public const int CMD_UNUSED_31 = 31;
    public const int CMD_FREE_FITTING_ROOM = 32;
    public const int CMD_CHANGE_LOC_LANGUAGE = 33;
    public const int CMD_SAVE_FURNITURE = 34;
    public const int CMD_CHANGE_FURNITURE = 35;
    public const int CMD_HOME_LAYOUT = 36;
    public const int CMD_RANK_TYPE = 37;
    public const int CMD_FRIEND_SYNC_ADD = 38;
    public const int CMD_FRIEND_SHARE_ACCID = 39;
    public const int CMD_FRIEND_SYNC_DEL = 40;
    public const int CMD_MDP_CREATE = 41;
    public const int CMD_MDP_FINISH = 42;
}
