/*
 * Slot-machine tuning values and protocol codes: seat and pay-line limits, bet safety ratios,
 * frame and second timings, special events, states, and the action and request codes. Several
 * groups end in a MAX or NUM value one past their last code.
 */
using UnityEngine;

/// <summary>
/// 老虎機的定義
/// </summary>
class DefSlot
{
    // Seat
    public const int SLOTS_MAX_SEAT_NUM = 5;
    /// <summary>
    /// A negative seat ID lies outside every valid seat index, so it marks a player with no seat.
    /// </summary>
    public const int SLOTS_SEATID_NO_SEAT = -1; // 沒座位

    // 特別關 //
    public const int SLOTS_LINE_NUM_TO_PLAY_SPECIAL_SOUND = 5;

    // Pay Line //
    public const int SLOTS_MAX_PAY_LINE_NUM = 50;

    public const int SLOTS_PLAY_TIME_FOR_DEFAULT_BET = 300; //秒

    // Bet
    public const int SLOTS_BET_MIN_CHECK_MONEY_TOTALBET_RATIO = 200000;
    /// <summary>
    /// For example, a total bet of 1,000 needs a balance of at least 30,000 to meet this ratio.
    /// </summary>
    public const int SLOTS_SAFE_MONEY_TOTALBET_RATIO = 30; // [金額] / [總壓注] >= [30]

    // Bet event
    public const int SLOTS_BET_EVENT_PLAYBET = 300000; // 超過這個金額後，壓注事件發生在此
    /// <summary>
    /// The bet event has its own level floor and its own ratio, equal to the general ratio of 30,
    /// so either can change alone.
    /// </summary>
    public const int SLOTS_BET_EVENT_LIMIT_LEVEL = 70; // 玩家等級下限
    public const int SLOTS_BET_EVENT_SAFE_MONEY_TOTALBET_RATIO = 30; // [金額] / [總壓注] >= [30]

    // Jackpot
    public const int SLOTS_JACKPOT_UPDATE_TIME = 250; // 每250毫秒更新一次

    // Special Event
    public const int SLOTS_SPECIAL_EVENT_NONE = 0;
    public const int SLOTS_SPECIAL_EVENT_JACKPOT = 1;
    public const int SLOTS_SPECIAL_EVENT_MEGA_WIN = 2;
    public const int SLOTS_SPECIAL_EVENT_BIGWIN_SILVER = 3; // 銀幣
    public const int SLOTS_SPECIAL_EVENT_BIGWIN_COPPER = 4; // 銅幣

    // Frame
    public const int FRAME_DO_AUTO_SPIN_AFTER_WIN = 5;
    /// <summary>
    /// These delays count frames, while the two coin scroll limits below are in seconds.
    /// </summary>
    public const int FRAME_DO_AUTO_SPIN_AFTER_BONUS = 15;
    public const int FRAME_DO_AUTO_SPIN_AFTER_NO_WIN = 20;
    public const int COIN_SCROLL_SILVER_TIME = 15; // 跑15秒後整個跳過
    public const int COIN_SCROLL_COPPER_TIME = 7; // 跑7秒後整個跳過

    public const int FRAME_BIG_WIN_CONG_DELAY = 100; // Mega Win高興表演
    public const int FRAME_JACKPOT_CONG_DELAY = 15; // Jackpot高興表演

    // STATE //
    public const int STATE_NONE = 0;
    /// <summary>
    /// Each state is the previous plus one, giving STOP 1, BIG_WIN 2, JACKPOT 3, WIN 4, MEGA_WIN 5
    /// and MAX_STATE_NUM 6.
    /// </summary>
    public const int STATE_STOP = STATE_NONE + 1;
    public const int STATE_BIG_WIN = STATE_STOP + 1;
    public const int STATE_JACKPOT = STATE_BIG_WIN + 1;
    public const int STATE_WIN = STATE_JACKPOT + 1;
    public const int STATE_MEGA_WIN = STATE_WIN + 1;
    public const int MAX_STATE_NUM = STATE_MEGA_WIN + 1;

    // [ACTION] 不要影響順序 //
    public const int SLOTS_ACT_TYPE_NONE = 0;
    public const int SLOTS_ACT_TYPE_BUYIN_AND_SITDOWN = 1;
    public const int SLOTS_ACT_TYPE_JOIN_GAME = 2;
    public const int SLOTS_ACT_TYPE_STAND_UP = 3;
    public const int SLOTS_ACT_TYPE_FINISH_SPIN = 4;
    public const int SLOTS_ACT_TYPE_FINISH_FREE_SPIN = 5;
    public const int SLOTS_ACT_TYPE_ENTER_GAMBLE = 6;
    public const int SLOTS_ACT_TYPE_GAMBLE = 7;            //進入Gamble
    public const int SLOTS_ACT_TYPE_COLLECT_GAMBLE_BANK = 8; //結算Gamble
    public const int SLOTS_ACT_TYPE_REQUEST_NEXT_STATE = 9;
    public const int SLOTS_ACT_TYPE_BUY_PLAYBET = 10;
    public const int SLOTS_ACT_TYPE_STOP_SPIN = 11;
    public const int SLOTS_ACT_TYPE_FINISH_BONUS_GAME = 12;
    /// <summary>
    /// Equals the count of action codes 0 through 12, so adding an action means raising it.
    /// </summary>
    public const int SLOTS_MAX_ACTION_NUM = 13;

    // Request Type
    public const uint SLOTS_REQ_TYPE_NONE = 0;
    public const uint SLOTS_REQ_TYPE_PLAYER_SIT_DOWN = 1;
    public const uint SLOTS_REQ_TYPE_PLAYER_STAND_UP = 2;
    public const uint SLOTS_REQ_TYPE_BONUS_END = 3;
    public const uint SLOTS_REQ_TYPE_BUY_PLAYBET_RESPONSE = 4;
    public const uint SLOTS_REQ_TYPE_UPDATE_BUY_PLAYBET = 5;
    public const uint SLOTS_REQ_TYPE_STOP_SPIN = 6;
    /// <summary>
    /// Unsigned like the other request codes; 7 counts the codes 0 through 6.
    /// </summary>
    public const uint SLOTS_MAX_REQ_NUM = 7;

    // Slot Event.
    public const int SLOTS_EVENT_TYPE_NONE = 0;
    public const int SLOTS_EVENT_TYPE_LV_LIMIT = 3;

    // Table top label
    public const int TABLE_TOP_DELETE = -1;
    /// <summary>
    /// DELETE is -1, below the label values 0 to 2, so it cannot collide with a label.
    /// </summary>
    public const int TABLE_TOP_LABLE_ACTIVITIES = 0;
    public const int TABLE_TOP_LABLE_NEW = 1;
    public const int TABLE_TOP_LABLE_COMINGSOON = 2;
}
