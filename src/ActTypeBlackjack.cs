/// <summary>
/// Integer codes for blackjack actions in two groups: table actions like sitting down, betting and
/// re-choosing insurance, numbered 0 to 10, and in-hand moves for the server, numbered 1 to 7. The
/// groups reuse numbers, so 1 means both sitting down and hitting, and a code is meaningful only
/// with the group its context uses.
/// </summary>
class ActTypeBlackjack
{
    public const int BJ_ACT_TYPE_NONE = 0;
    public const int BJ_ACT_TYPE_TRY_SITDOWN = 1;           // 坐下
    public const int BJ_ACT_TYPE_TRY_STANDUP = 2;           // 起身
    public const int BJ_ACT_TYPE_BET = 3;                   // 下注
    public const int BJ_ACT_TYPE_BET_ANYPAIR = 4;           // 下對子
    public const int BJ_ACT_TYPE_RESPONSE = 5;              // 結果資訊
    public const int BJ_ACT_TYPE_INFO = 6;                  // 坐下結果資訊
    public const int BJ_ACT_TYPE_CLEAR_ALL_BET = 7;         // 清空所有注碼
    public const int BJ_ACT_TYPE_READY_TO_DEAL = 8;         // 準備進發牌
    public const int BJ_ACT_TYPE_RE_INSURE = 9;             // 重新選擇保險
    public const int BJ_ACT_TYPE_RE_INSURE_ALL = 10;        // 全部重新選擇保險

    //動作型態 For Server端
    public const int BJ_ACT_TYPE_HIT = 1;           //要牌
    public const int BJ_ACT_TYPE_STAND = 2;         //停牌
    public const int BJ_ACT_TYPE_SPLIT = 3;         //分牌
    public const int BJ_ACT_TYPE_DOUBLE = 4;        //雙倍
    public const int BJ_ACT_TYPE_SURRENDER = 5;     //投降
    public const int BJ_ACT_TYPE_INSURE = 6;        //保險
    public const int BJ_ACT_TYPE_NO_INSURE = 7;     //不保險

}
