/*
 * Holds the string keys that identify panels, and the names of button objects inside those panels.
 * PanelNameDefine values are mostly lower snake case with a panel_ prefix. Still, a constant's
 * name does not always match its value, and a few values keep capitals. The C# string == operator
 * compares ordinally and is case-sensitive, so each key must be used exactly as written.
 */
using UnityEngine;

namespace Game.Gui.Panel
{
    public static class PanelNameDefine
    {
        //開啟檔案需要的字串 設計表柱列順序不可改變 需要改都要修改
        public const string PANEL_DOWNLOAD = "panel_download";
        public const string PANEL_LOGIN = "panel_login";
        public const string PANEL_SETTLE = "panel_settle";
        public const string PANEL_RACING = "panel_racing";
        public const string PANEL_BROADCAST_BOARD = "panel_broadcast_board";
        public const string PANEL_OPTION_BAR = "panel_option_bar";
        public const string PANEL_MAIL = "panel_mail";
        public const string PANEL_FRIEND = "panel_friend";
        /// <summary>
        /// Although the constant is named OPTION, its value is panel_setting, so search by the
        /// value when tracing this panel.
        /// </summary>
        public const string PANEL_OPTION = "panel_setting";
        public const string PANEL_SIGN = "panel_sign";
        public const string PANEL_QUEST = "panel_quest";
        public const string PANEL_RANKING = "panel_ranking";
        public const string PANEL_BULLETIN = "panel_bulletin";
        public const string PANEL_PAYMENT = "panel_payment";
        public const string PANEL_LOBBY = "panel_lobby";
        public const string PANEL_TABLE_LIST = "panel_table_list";
        public const string PANEL_PLAYERINFO = "panel_player_info";
        public const string PANEL_LEVELUP = "panel_level_up";
        public const string PANEL_BET = "panel_bet";
        public const string PANEL_GMCTRL = "panel_gm_ctrl";
        public const string PANEL_LOADING = "panel_loading";
        public const string PANEL_VIP = "panel_vip";
        public const string PANEL_LEAVE = "panel_leave";
        public const string PANEL_SYS_MSG = "panel_sys_msg";
        public const string PANEL_HHRBET = "panel_hhr_bet";
        /// <summary>
        /// This value keeps a capital N in nickName, so a lowercase lookup of the key will miss.
        /// </summary>
        public const string PANEL_PLAYER_NICKNAME = "panel_player_nickName";
        public const string PANEL_APPRAISE = "panel_appraise";
        public const string PANEL_PAYMENT_LUCKY_HORSE = "panel_payment_lucky_horse";
        public const string PANEL_TEACHING = "panel_teaching";
        public const string PANEL_ACTIVITY = "panel_activity";
        public const string PANEL_ACCONT_NAMING = "panel_account_naming";
        public const string PANEL_ACCONT_RECORD = "panel_account_record";
        public const string PANEL_MAINTENANCE = "panel_maintenance";
        /// <summary>
        /// The value is panel_rankup, with no underscore between rank and up.
        /// </summary>
        public const string PANEL_RANK_UP = "panel_rankup";
        public const string PANEL_GAME_EXPLAIN = "panel_game_explain";
        /// <summary>
        /// Unlike most panel keys, this value capitalises Preferential and Payment.
        /// </summary>
        public const string PANEL_PREFERENTIAL_PAYMENT = "panel_Preferential_Payment";
        public const string PANEL_RANK_MILESTONE = "panel_rankmilestone";
        public const string PANEL_WHR_OPEN_MSG = "panel_whr_open_msg";
        public const string PANEL_RANK_TOP = "panel_rank_top";
        public const string PANEL_MONTH_CARD = "panel_month_card";
        public const string PANEL_RANK_ST = "panel_rank_st";
        public const string PANEL_OFFLINE_BET = "panel_offline_bet";
        public const string PANEL_OB_EXPLAIN = "panel_ob_explain";
    }

    #region Panel物件名稱
    /// <summary>
    /// Button object names, grouped by panel. Every value starts with Btn_, and the numeric suffix
    /// on a constant's name counts the entries within its group.
    /// </summary>
    public static class PanelObjectNameDefine
    {
        public const string FRIEND_TOP_BTN_01 = "Btn_Left_MyFriends";
        public const string FRIEND_TOP_BTN_02 = "Btn_Left_Gift";
        public const string FRIEND_TOP_BTN_03 = "Btn_Left_Friendadd";

        /// <summary>
        /// Gift buttons of the friend panel: 01 is the send button and 02 is the ask button.
        /// </summary>
        public const string FRIEND_GIFTBTN_01 = "Btn_SendGift";
        public const string FRIEND_GIFTBTN_02 = "Btn_AskGift";

        public const string BULLETIN_SUBTITLE_01 = "Btn_PostGame";
        public const string BULLETIN_SUBTITLE_02 = "Btn_PostEvent";

        /// <summary>
        /// Rank top buttons: 01 is friend, 02 is world and 03 is daily, going by their object
        /// names.
        /// </summary>
        public const string RANK_TOP_BTN_01 = "Btn_FriendRank";
        public const string RANK_TOP_BTN_02 = "Btn_WorldRank";
        public const string RANK_TOP_BTN_03 = "Btn_DailyRank";
    }
    #endregion
}
