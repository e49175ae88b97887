/*
 * Names scenes by string and gives scene status integer codes. Main-scene and sub-scene names
 * share one class and one string space, so a lookup keyed only on the text cannot tell them apart
 * where both use the same value.
 */
namespace Game.Scene
{
    /// <summary>
    /// Nine MAIN_SCENE_ names, thirty-two SUB_SCENE_ names and two SUC_SCENE_ names sit side by
    /// side here. Values do not follow a single rule from the name: MAINTAIN maps to "maintenance",
    /// and case style varies, as in "contactUs" and "month_Card". Since C# string equality is
    /// ordinal and case-sensitive, comparisons must use the exact text.
    /// </summary>
    public static class SceneNameDefine
    {
        public const string MAIN_SCENE_GAMBLE = "gamble";
        public const string MAIN_SCENE_HHRGAMBLE = "happy_horse_racing_gamble";
        public const string MAIN_SCENE_INIT = "init";
        public const string MAIN_SCENE_LOBBY = "lobby";
        public const string MAIN_SCENE_LOGIN = "login";
        public const string MAIN_SCENE_MAINTAIN = "maintenance";
        public const string MAIN_SCENE_PRELOGIN = "prelogin";
        public const string MAIN_SCENE_RACING = "racing";
        public const string MAIN_SCENE_TEACHING = "teaching";
        public const string SUB_SCENE_ACTIVITY = "activity";
        public const string SUB_SCENE_APPRAISE = "appraise";
        public const string SUB_SCENE_BULLETIN = "bulletin";
        public const string SUB_SCENE_CONTACT_US = "contactUs";
        public const string SUB_SCENE_DOWNLOAD = "download";
        public const string SUB_SCENE_FRIEND = "friend";
        public const string SUB_SCENE_GAME_EXPLAIN = "game_explain";
        public const string SUB_SCENE_LEAVE = "leave";
        public const string SUB_SCENE_LEVELUP = "levelUp";
        public const string SUB_SCENE_LOADING = "loading";
        public const string SUB_SCENE_MAIL = "mail";
        public const string SUB_SCENE_MONTH_CARD = "month_Card";
        public const string SUB_SCENE_OB_EXPLAIN = "ob_Explain";
        public const string SUB_SCENE_OFFLINE_BET = "offline_bet";
        public const string SUB_SCENE_OPTION = "option";
        public const string SUB_SCENE_OPTIONBAR = "optionBar";
        public const string SUB_SCENE_PAYMENT = "payment";
        public const string SUB_SCENE_PAYMENT_LUCKY_HORSE = "payment_luck_horse";
        public const string SUB_SCENE_PLAYER_NICKNAME = "player_nickname";
        public const string SUB_SCENE_PLAYERINFO = "player_info";
        public const string SUB_SCENE_PREFERENTIAL_PAYMENT = "preferential_payment";
        public const string SUB_SCENE_QUEST = "quest";
        public const string SUB_SCENE_RANK_MILESTONE = "rank_milestone";
        public const string SUB_SCENE_RANK_ST = "rank_st";
        public const string SUB_SCENE_RANK_TOP = "rank_top";
        public const string SUB_SCENE_RANK_UP = "rank_up";
        public const string SUB_SCENE_RANKING = "ranking";
        public const string SUB_SCENE_SETTLE = "settle";
        public const string SUB_SCENE_SIGN = "sign";
        /// <summary>
        /// Same text as MAIN_SCENE_TEACHING, so the two constants compare equal as strings.
        /// </summary>
        public const string SUB_SCENE_TEACHING = "teaching";
        public const string SUB_SCENE_VIP = "vip";
        public const string SUB_SCENE_WHR_OPEN_MSG = "whr_open_msg";
        /// <summary>
        /// These two start with SUC_ rather than SUB_, so a search by the SUB_SCENE_ prefix misses
        /// them.
        /// </summary>
        public const string SUC_SCENE_ACCOUNT_NAMING = "account_naming";
        public const string SUC_SCENE_ACCOUNT_RECORD = "account_recrod";
    }

    /// <summary>
    /// Codes start at 1, so no status is 0. They also differ from TableTypeDefine, where LOBBY is 0
    /// and MERRY is 10, so the two sets cannot stand in for each other.
    /// </summary>
    public static class SceneStatusDefine
    {
        public const int SCENE_GAME = 2;
        public const int SCENE_LOBBY = 1;
        public const int SCENE_MERRY = 3;
    }
}
