/*
 * Defines the integer codes the client sends: NetSendCmd holds main commands from 1 to 55 and
 * NetSendSubCmd holds action sub-types from 0 to 74. Both have gaps, and no value repeats within
 * either. They are numbered apart from NetRecvdMainCmd and NetRecvdSubCmd, so names that share a
 * stem need not share a value; CMD_HEARTBEAT_REQ is 45, for example, while PRT_HEARTBEAT_REP is
 * 81.
 */
namespace Game.Net.NetCmd
{
  /// <summary>
  /// 網路Cmd定義表
  /// </summary>
  public static class NetSendCmd
  {
    /// <summary>
    /// FE特有，傳送FE的文字訊息對應其重定向功能，如果要製作開戶，試用密碼可以使用此cmd reference目前的solider server都有支援這個cmd
    /// </summary>
    public const int CMD_STRCMD = 1;

    /// <summary>
    /// 向client端查詢登入遊戲伺服器申請(與LS_req相同，一個player只會request一次，client確認成功需delay一段時間才能進入遊戲伺服器)
    /// </summary>
    public const int CMD_VALIDLOGIN_GAMESVR = 2;

    public const int CMD_VALIDLOGIN_GAMESVR_BY_EXTERNAL_ACC = 3;

    /// <summary>
    /// 登入
    /// </summary>
    public const int CMD_LOGIN = 4;


    public const int CMD_RELOGIN = 5;

    /// <summary>
    /// 編輯，發遊戲動作
    /// </summary>
    public const int CMD_ACTION = 6;

    /// <summary>
    /// 取遊戲室列表
    /// </summary>
    public const int CMD_REQUEST_GAMETABLELIST = 12;

    /// <summary>
    /// 修改暱稱
    /// </summary>
    public const int CMD_MODIFY_NICKNAME = 23;

    /// <summary>
    /// FB功能 取得Bind token
    /// </summary>
    public const int CMD_GET_BIND_TOKEN = 29;

    /// <summary>
    /// 每五秒發送一次 收到原指回應給webservice
    /// </summary>
    public const int CMD_NOT_DO_ANY_THING = 30;

    /// <summary>
    /// FB功能 好友分享 (積分/免費試玩室)
    /// </summary>
    public const int CMD_FRIEND_SHARE_GID = 31;

    /// <summary>
    /// NetRecvdSubCmd.REQ_TYPE_FITTING_ROOM shares this stem, with value 4.
    /// </summary>
    public const int CMD_FREE_FITTING_ROOM = 32;

    public const int CMD_FRIEND_SYNC_ADD = 38;

    public const int CMD_FRIEND_SHARE_ACCID = 39;

    /// <summary>
    /// The receive codes PRT_MDP_CREATE and PRT_MDP_FINISH are 71 and 72, not 41 and 42.
    /// </summary>
    public const int CMD_MDP_CREATE = 41;

    public const int CMD_MDP_FINISH = 42;

    public const int CMD_CHECK_PUSH_KEY = 44;

    public const int CMD_HEARTBEAT_REQ = 45;

    /// <summary>
    /// The friend action values 0 to 10 are listed in friendAction, a separate set from this main
    /// code.
    /// </summary>
    public const int CMD_FRIEND_ACTION = 46;

    public const int CMD_TEST_SENDSCORE = 47;

    /// <summary>
    /// By name, the gamble sends 48 and 49 line up with the receive codes 83 and 84.
    /// </summary>
    public const int CMD_PLAYER_GAMBLE = 48;

    public const int CMD_PLAYER_GAMBLE_EX = 49;

    /// <summary>
    /// NetRecvdSubCmd.REQ_TYPE_MAIL_RESPONSE is 38, and NetRecvdMainCmd.PRT_SEND_MAIL is 86.
    /// </summary>
    public const int CMD_MAIL_ACTION = 50;

    /// <summary>
    /// 發送更新賽馬池賠率
    /// </summary>
    public const int CMD_PLAYER_WHR_ADD_BET = 51;

    /// <summary>
    /// 發送更新Hor賠率
    /// </summary>
    public const int CMD_PLAYER_BRALENO_ADD_BET = 52;

    /// <summary>
    /// NetRecvdMainCmd.PRT_PLAYER_SETTING is 96.
    /// </summary>
    public const int CMD_PLAYER_SETTING = 53;

    public const int CMD_PLAYER_HHR_ADD_BET = 54;

    /// <summary>
    /// This is the highest main send code; the unlisted values between 6 and 55 have no constant
    /// here.
    /// </summary>
    public const int CMD_FREECOIN = 55;
  }

  /// <summary>
  /// 客戶端對伺服器的次級訊息
  /// </summary>
  public static class NetSendSubCmd
  {
    /// <summary>
    /// 不定義，用於硬體隔離訊息
    /// </summary>
    public const int ACT_TYPE_NONE = 0;

    /// <summary>
    /// NetRecvdSubCmd.REQ_TYPE_LEAVE_GAME_RESPONSE is 8, one below this value.
    /// </summary>
    public const int ACT_TYPE_TRY_LEAVE_GAME = 9;

    public const int ACT_TYPE_TRY_JOIN_GAME_BY_AREA = 15;

    public const int ACT_TYPE_RANKING_ACT_TYPE = 27;

    /// <summary>
    /// This value, 31, is the same number as NetSendCmd.CMD_FRIEND_SHARE_GID. The sets are
    /// distinct, so only the class name tells the two apart.
    /// </summary>
    public const int ACT_TYPE_PAYMENT = 31;

    /// <summary>
    /// 獲得公告訊息
    /// </summary>
    public const int ACT_TYPE_GET_BULLETIN = 42;

    /// <summary>
    /// 玩家是否在Menu中按Offline Bet按鈕
    /// 切換桌局會出現載入自動下注模式預設值
    /// </summary>
    public const int ACT_TYPE_AUTO_BET_ENABLE_CHANGE = 43;

    public const int ACT_TYPE_PLAYER_INFO_ASKSHOWPANEL = 44;

    public const int ACT_TYPE_PLAYER_INFO_CHANGEPHOTO = 45;

    /// <summary>
    /// 獲得充值項目(收到CMD_NOT_DO_ANY_THING)
    /// </summary>
    public const int ACT_TYPE_PLAYER_GET_TIMEREWARD_TIME = 46;


    public const int ACT_TYPE_PLAYER_GET_TIMEREWARD_MONEY = 47;

    public const int ACT_TYPE_TYR_TO_START_WHR_GAMBLE = 48;

    /// <summary>
    /// NetRecvdMainCmd.PRT_VIP_INFO is 104.
    /// </summary>
    public const int ACT_TYPE_GET_VIP_INFO = 49;

    public const int ACT_TYPE_TYR_TO_START_HHR_GAMBLE = 52;

    public const int ACT_TYPE_TYR_TO_START_HHR_RACING = 53;

    public const int ACT_TYPE_HHR_CHANGE_RACING_MODE = 54;

    public const int ACT_TYPE_PLAYER_QUEST = 56; //玩家任務

    public const int ACT_TYPE_APPRAISE_HAS_BEEN_GOTO_WEB = 60; //UJ專用 

    /// <summary>
    /// The PLH send sub-types run from 61 to 64, while NetRecvdSubCmd.REQ_TYPE_PLH_SHOW_PANEL is
    /// 42.
    /// </summary>
    public const int ACT_TYPE_PLH_SHOW_PANEL = 61;

    public const int ACT_TYPE_PLH_ASK_REWARD_RATE = 62;

    public const int ACT_TYPE_PLH_TRY_TO_GET_REWARD = 63;

    public const int ACT_TYPE_PLH_LOAD_PANEL = 64;

    public const int ACT_TYPE_PLAT_FORM_NUM = 65;

    public const int ACT_TYPE_START_TEACHING = 66;

    /// <summary>
    /// The teaching sub-types are 66 and 67, while NetRecvdSubCmd.REQ_TYPE_TEACHING_IS_DONE is 51.
    /// </summary>
    public const int ACT_TYPE_TEACHING_DONE = 67;

    /// <summary>
    /// 月收集箱 領取過期獎勵/登入神獸
    /// </summary>
    public const int ACT_TYPE_MONTHCAKE_ACTION = 68;

    public const int ACT_TYPE_ACTIVITY_ACTION = 69;

    public const int ACT_TYPE_ASK_BEST_FRIEND_GID = 70;

    /// <summary>
    /// NetRecvdMainCmd.PRT_OFFLINE_BET_DATAS is 115.
    /// </summary>
    public const int ACT_TYPE_ASK_OFFLINE_BET_DATAS = 71;

    public const int ACT_TYPE_CLOSE_OFFLINE_BET = 72;

    public const int ACT_TYPE_CHANGE_AUTO_BET_STATE = 73;

    /// <summary>
    /// This is the highest send sub-type; unlike NetRecvdSubCmd, no bound constant follows it.
    /// </summary>
    public const int ACT_TYPE_CHECK_PUSH_LANGUAGE = 74;
  }
}
