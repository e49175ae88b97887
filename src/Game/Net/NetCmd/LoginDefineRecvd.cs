/*
 * Defines the integer codes the client receives: NetRecvdMainCmd holds main commands and
 * NetRecvdSubCmd holds sub-types, with no value repeated in either class. Main codes are sparse,
 * from 2 to 118, so an array indexed by them would need 119 slots, most of them empty. Sub-types
 * run from 0 to 66, and only 23 and 27 are unassigned. MAX_REQUIRE_NUM (67) sits one above the
 * highest, so an array of that length gives every sub-type a slot. These numbers are separate from
 * those in NetSendCmd and NetSendSubCmd, so names that share a stem need not share a value.
 */
namespace Game.Net.NetCmd
{
  /// <summary>
  /// 網路主要指令
  /// </summary>
  public static class NetRecvdMainCmd
  {
    /// <summary>
    /// [team_client] 個人數據, 資料內容解析,第一個參數為128
    /// 並將data，轉換為PlayerData.cs中的PlayerVo和PlayerChar
    /// PlayerVo屬於玩家在GameService取得的資料，譬如玩家的存放在server中的資料、遊戲遊玩的行為紀錄、玩家單局的結果。
    /// PlayerChar屬於一個玩家在登入之後，創建玩家該場的資料，在該場中玩家的各項資料。和PlayerVo中的內容有些不同，所以另外創造一個結構來區分玩家在遊戲中的狀態。
    /// </summary>
    public const int PRT_SELF = 2;

    /// <summary>
    /// [team_client] 轉桌
    /// </summary>
    public const int PRT_CHANGEGAMETABLE = 6;

    /// <summary>
    /// 即時廣播
    /// </summary>
    public const int PRT_NOTE = 7;

    /// <summary>
    /// 伺服端現在時間
    /// </summary>
    public const int PRT_SERVER_TIME = 9;

    /// <summary>
    /// Shares its stem with NetSendCmd.CMD_REQUEST_GAMETABLELIST, which is 12, not 10.
    /// </summary>
    public const int PRT_UPDATE_GAMETABLELIST = 10;

    public const int PRT_ENTER_GAME_TABLE_TYPE = 11;

    /// <summary>
    /// 玩家移動路徑訊息來源監聽
    /// </summary>
    public const int PRT_REQUIRE = 18;

    /// <summary>
    ///更新玩家資料	
    /// </summary>
    public const int PRT_UPDATE_DATA = 20;

    /// <summary>
    /// The send codes with a friend-share stem, CMD_FRIEND_SHARE_GID and CMD_FRIEND_SHARE_ACCID,
    /// are 31 and 39.
    /// </summary>
    public const int PRT_FRIEND_SHARE = 25;

    public const int PRT_GIFT_HEAD = 34;

    public const int PRT_PAYMENT = 35;

    /// <summary>
    /// The send code NetSendCmd.CMD_GET_BIND_TOKEN is 29, while this receive code is 39.
    /// </summary>
    public const int PRT_GET_BIND_TOKEN = 39;

    /// <summary>
    /// Shares the friend-share stem with PRT_FRIEND_SHARE (25), but it is a distinct code, 43.
    /// </summary>
    public const int PRT_GET_FRIEND_SHARE_FAIL = 43;

    public const int PRT_TIME_REWARD_REMAIN_TIME = 47;

    /// <summary>
    /// (獲得1~3之間的位置 加註:photo_no/encode)
    /// 透過識別碼與索引號碼來取得路徑裡面的特定值。
    /// photo_no->玩家頭像圖示
    /// encode->玩家頭像圖示的Encode
    /// </summary>
    public const int PRT_PLAYER_EX_FLAGS_DATA = 49;

    /// <summary>
    /// (沒作用code要90)
    /// </summary>
    public const int PRT_NOT_DO_ANY_THING = 50;

    /// <summary>
    /// friendAction.FRIEND_ACTION_GET_FRIENDROSTER carries the same roster stem with value 5, in a
    /// separate set.
    /// </summary>
    public const int PRT_FRIEND_ROSTER = 61;

    /// <summary>
    ///(接收玩家排名訊息 filed:first_gid,gmae_id,gkey,photo_no,photo_encode,isFriend,vip,rank,coins,nick_name,race,pre_gid,next_gid)
    /// first_gid:頭目GID,
    /// game_id:遊戲區Id,
    /// gkey:GID,
    /// photo_no:頭像編號,
    /// photo_encode,
    /// isFriend:是否好友,
    /// vip:VIP等級,
    /// rank:玩家等級,
    /// coins:顯示的金額,
    /// nick_name:玩家暱稱,
    /// race:城市名稱,
    /// pre_gid:上一個的桌,
    /// next_gid:下一個的桌
    /// </summary>
    public const int PRT_RANK_INFO = 63;

    public const int PRT_RANK_OVERTAKE = 66;

    /// <summary>
    /// PRT_MDP_CREATE and PRT_MDP_FINISH are 71 and 72, while the send codes with these stems are
    /// 41 and 42.
    /// </summary>
    public const int PRT_MDP_CREATE = 71;

    public const int PRT_MDP_FINISH = 72;

    public const int PRT_LOGIN_EXTRA_INFO = 74;

    /// <summary>
    /// (接收玩家的檢視目前是否登入中，有沒有連線也是這個cmd code)
    /// </summary>
    public const int PRT_HEARTBEAT_REP = 81;

    /// <summary>
    /// (只作用排行榜)
    /// </summary>
    public const int PRT_SEND_FRIENDLIST_RANK = 82;

    /// <summary>
    /// (拿到機率圖表 和馬的資料 Pack_PlayerGamble)
    /// </summary>
    public const int PRT_PLAYER_GAMBLE = 83;

    /// <summary>
    /// The gamble codes 83, 84 and 85 are consecutive; the send codes CMD_PLAYER_GAMBLE and
    /// CMD_PLAYER_GAMBLE_EX are 48 and 49.
    /// </summary>
    public const int PRT_PLAYER_GAMBLE_EX = 84;

    public const int PRT_PLAYER_GAMBLE_ODDS = 85;

    public const int PRT_SEND_MAIL = 86;

    /// <summary>
    /// (獲得簽到表面數據)
    /// </summary>
    public const int PRT_SIGN_INFO = 87;

    /// <summary>
    /// (獲得小頭獎的前八名)
    /// </summary>
    public const int PRT_PLAYER_GAMBLE_JP_RANK = 88;

    public const int PRT_PLAYER_GAMBLE_JP_MONEY = 89;

    /// <summary>
    /// (連贏代表。更新玩家贏得局數)
    /// </summary>
    public const int PRT_PLAYER_RANK_HISTORY = 90;

    public const int PRT_UPDATE_PLAYER_MONEY = 91;

    /// <summary>
    /// The send sub-type with this stem, ACT_TYPE_PLAYER_INFO_ASKSHOWPANEL, is 44.
    /// </summary>
    public const int PRT_PLAYER_INFO_PANEL = 92;

    public const int PRT_RECMD_FRIEND = 93;

    /// <summary>
    /// (獲得跑馬燈的資訊 )
    /// </summary>
    public const int PRT_GAMBLE_HORSEID = 94;

    /// <summary>
    /// (獲得 剩餘時間)
    /// </summary>
    public const int PRT_NOW_GAMBLE_LAST_TIME = 95;

    /// <summary>
    /// NetSendCmd.CMD_PLAYER_SETTING is 53, not 96.
    /// </summary>
    public const int PRT_PLAYER_SETTING = 96;

    /// <summary>
    /// (獲得自動下注的目前內容)
    /// </summary>
    public const int PRT_AUTO_BET_DATA = 97;

    /// <summary>
    /// The racing process and racing end codes are consecutive, 98 then 99.
    /// </summary>
    public const int PRT_RACING_PROCESS_DATAS = 98;

    public const int PRT_RACING_END_DATAS = 99;

    /// <summary>
    /// (最小Hor跑馬燈的部分)
    /// </summary>
    public const int PRT_WHR_HORSE_INFO_SESSION_TEXT = 100;

    /// <summary>
    /// (最小Hor 頭獎獎金)
    /// </summary>
    public const int PRT_WHR_JP_MONEY = 101;

    /// <summary>
    /// (總獎金)
    /// </summary>
    public const int PRT_WILL_WIN_MONEY = 102;

    /// <summary>
    /// (下注結束，收到Server的回復)
    /// </summary>
    public const int PRT_WHR_CALL_BACK_BET_DATA = 103;

    /// <summary>
    /// The send sub-type NetSendSubCmd.ACT_TYPE_GET_VIP_INFO is 49.
    /// </summary>
    public const int PRT_VIP_INFO = 104;

    /// <summary>
    /// (玩家任務列表)
    /// </summary>
    public const int PRT_PLAYER_QUEST = 105;

    /// <summary>
    /// (大獎贏錢用，會有TOP左上角跑出畫面)
    /// </summary>
    public const int PRT_PLAYER_AWARD_SHOW_MSG = 106;

    /// <summary>
    /// (玩家活動)
    /// </summary>
    public const int PRT_PLAYER_ACTIVITY = 107;

    /// <summary>
    /// (玩家活動)
    /// </summary>
    public const int PRT_PLAYER_ACTIVITY_EX = 108;

    /// <summary>
    /// (前五大好友)
    /// </summary>
    public const int PRT_BEST_FRIEND_GID = 110;

    /// <summary>
    /// PRT_RANK_OVERTAKE (66) is a separate, lower code with a similar stem.
    /// </summary>
    public const int PRT_MYRANK_OVERTAKE = 111;

    /// <summary>
    /// Related stems are friendAction.FRIEND_ACTION_ADD_TEACHER, which is 9, and
    /// NetRecvdSubCmd.REQ_TYPE_ADD_TEACHER_OK, which is 58.
    /// </summary>
    public const int PRT_TEACHER_GID = 112;

    public const int PRT_RANKST_DATA = 113;

    /// <summary>
    /// (最小馬開始時間)
    /// </summary>
    public const int PRT_WHR_OPEN_TIME = 114;

    /// <summary>
    /// The send sub-type NetSendSubCmd.ACT_TYPE_ASK_OFFLINE_BET_DATAS is 71.
    /// </summary>
    public const int PRT_OFFLINE_BET_DATAS = 115;

    /// <summary>
    /// The OB codes 116 and 117 follow PRT_OFFLINE_BET_DATAS at 115.
    /// </summary>
    public const int PRT_OB_RACING_RESULT = 116;

    public const int PRT_OB_LV_EXP_CHANGE = 117;

    /// <summary>
    /// This is the highest main code, and 109 is the only gap between 81 and 118.
    /// </summary>
    public const int PRT_DUMMY_AWARD_MSG = 118;
  }

  /// <summary>
  /// 網路次要指令
  /// </summary>
  public static class NetRecvdSubCmd
  {
    /// <summary>
    /// Zero is the default value of an int, so an unset sub-type field reads as REQ_TYPE_NONE.
    /// </summary>
    public const int REQ_TYPE_NONE = 0;

    public const int REQ_TYPE_OPEN_HITPARADE = 1;

    public const int REQ_TYPE_EMOTION = 2;

    public const int REQ_TYPE_NEED_NICKNAME = 3;

    public const int REQ_TYPE_FITTING_ROOM = 4;

    /// <summary>
    /// Uses the same value, 5, as LoginAction.ENTER_LOBBY_PROC in Game.Login.
    /// </summary>
    public const int REQ_TYPE_ENTER_PROC = 5; //弄到進入大廳

    public const int REQ_TYPE_IS_SOCIAL_READY = 6;

    public const int REQ_TYPE_LEVEL_UP = 7;

    /// <summary>
    /// The send sub-type ACT_TYPE_TRY_LEAVE_GAME is 9.
    /// </summary>
    public const int REQ_TYPE_LEAVE_GAME_RESPONSE = 8;

    public const int REQ_TYPE_OPEN_GIFT_CENTER = 9;

    public const int REQ_TYPE_OPEN_GM_CONTROLLER = 10;

    public const int REQ_TYPE_GET_HOME = 11;

    public const int REQ_TYPE_FURNITURE_UID = 12;

    public const int REQ_TYPE_LOGIN_ACK = 13;

    public const int REQ_TYPE_PAYEVENT_FIRST_PAY = 14;

    public const int REQ_TYPE_PAYEVENT_ACCUMULATE = 15;

    public const int REQ_TYPE_PAYEVENT_BONUS = 16;

    /// <summary>
    /// (開歡樂暢銷馬報)
    /// </summary>
    public const int REQ_TYPE_PAYEVENT_LUCKY_PAY = 17;

    public const int REQ_TYPE_STARTUP_PAYEVENT = 18;

    public const int REQ_TYPE_UPDATE_PLAYER_RANK = 19;

    public const int REQ_TYPE_PROMOEVENT_ACCU = 20;

    /// <summary>
    /// Heartbeat also uses NetSendCmd.CMD_HEARTBEAT_REQ (45) and NetRecvdMainCmd.PRT_HEARTBEAT_REP
    /// (81), each in its own number space.
    /// </summary>
    public const int REQ_TYPE_PING_CLIENT = 21; //回應HeartBeatReq

    public const int REQ_TYPE_ST_EVENT_RESULT = 22;

    /// <summary>
    /// 23 is unassigned, so an array of length MAX_REQUIRE_NUM keeps an unused slot there.
    /// </summary>
    public const int REQ_TYPE_TIMEREWARD = 24;

    public const int REQ_TYPE_RACING_REMAIN = 25;

    /// <summary>
    /// 收到自己個人的跑馬燈
    /// </summary>
    public const int REQ_TYPE_BULLETIN = 26;

    /// <summary>
    /// 27 is unassigned, the second and last gap in these sub-types.
    /// </summary>
    public const int REQ_TYPE_PHOTO_NUMBER = 28;

    public const int REQ_TYPE_PLAYER_STATE = 29;

    public const int REQ_TYPE_BET_STATE = 30;

    /// <summary>
    /// The send sub-type ACT_TYPE_AUTO_BET_ENABLE_CHANGE is 43.
    /// </summary>
    public const int REQ_TYPE_AUTO_BET_ENABLE_STATE = 31;

    public const int REQ_TYPE_BET_DATA = 32;

    public const int REQ_TYPE_OPTION_NEWS = 33;

    public const int REQ_TYPE_RANK_REWARD_ACK = 34;

    public const int REQ_TYPE_HHR_LAST_BET_QUANTITY = 35;

    public const int REQ_TYPE_HHR_START_RACING = 36;

    public const int REQ_TYPE_HHR_SHOW_CAN_NOT_START_MSG = 37;

    public const int REQ_TYPE_MAIL_RESPONSE = 38;

    public const int REQ_TYPE_HHR_CONSOLATION_PRIZE = 39;

    /// <summary>
    /// UJ 開評價Panel
    /// </summary>
    public const int REQ_TYPE_SHOW_APPRAISE_PANEL = 40;

    public const int REQ_TYPE_NICKNAME_IS_CAN_USE = 41;

    /// <summary>
    /// The send sub-type ACT_TYPE_PLH_SHOW_PANEL is 61; the other PLH sub-types here run from 44 to
    /// 48.
    /// </summary>
    public const int REQ_TYPE_PLH_SHOW_PANEL = 42;

    public const int REQ_TYPE_FRIEND_ACK = 43;

    public const int REQ_TYPE_PLH_STATE = 44;

    public const int REQ_TYPE_PLH_LAST_TIME = 45;

    public const int REQ_TYPE_PLH_PAYMENT_VALUE = 46;

    public const int REQ_TYPE_PLH_SHOW_REWARD_RATE = 47;

    public const int REQ_TYPE_PLH_CAN_GET_REWARD = 48;

    public const int REQ_TYPE_HHR_SHOW_EXPLAN = 49;

    public const int REQ_TYPE_HHR_IS_SHOW_RED_PROMET = 50;

    /// <summary>
    /// The send sub-type ACT_TYPE_TEACHING_DONE is 67.
    /// </summary>
    public const int REQ_TYPE_TEACHING_IS_DONE = 51;

    /// <summary>
    /// QUEST 面板
    /// </summary>
    public const int REQ_TYPE_QUEST_REWARD_RESPONSE = 52;

    /// <summary>
    /// The send sub-type ACT_TYPE_MONTHCAKE_ACTION is 68.
    /// </summary>
    public const int REQ_TYPE_MONTHCAKE_INFO = 53;

    public const int REQ_TYPE_GET_MONTH_ACK = 54;

    public const int REQ_TYPE_APPRENTICE_QUANTITY = 55;

    /// <summary>
    /// 活動通知
    /// </summary>
    public const int REQ_TYPE_ACTIVITY_NOTIFY = 56;

    public const int REQ_TYPE_TIME_REWARD_CLOSE = 57;

    public const int REQ_TYPE_ADD_TEACHER_OK = 58;

    public const int REQ_TYPE_CLIENT_SYS_MSG = 59;

    public const int REQ_TYPE_SERVER_WILL_CLOSE_CAN_NOT_BET = 60;

    /// <summary>
    /// NetRecvdMainCmd.PRT_ENTER_GAME_TABLE_TYPE is 11, which belongs to a different set from this
    /// value.
    /// </summary>
    public const int REQ_TYPE_ENTER_TABLE_ACK = 61;

    public const int REQ_TYPE_SERVER_CLOSE_KICK = 62;

    /// <summary>
    /// 最小Hor 開始時間
    /// </summary>
    public const int REQ_TYPE_WHR_START_AND_END_TIME = 63;

    public const int REQ_TYPE_KICK_TO_LOGIN = 64;

    /// <summary>
    /// if type == 0 沒有到每日預設自動下注局數
    /// == 1 有達到可以T預設自動下注局數
    /// </summary>
    public const int REQ_TYPE_AUTOBET_STATE = 65;

    /// <summary>
    /// This is the highest real sub-type, and MAX_REQUIRE_NUM is one above it. A sub-type added at
    /// 67 would therefore equal that bound unless the bound is raised.
    /// </summary>
    public const int REQ_TYPE_DAILY_GIFT_AMOUNT = 66;

    /// <summary>
    /// 此常數只作為最大值使用
    /// </summary>
    public const int MAX_REQUIRE_NUM = 67;
  }
}
