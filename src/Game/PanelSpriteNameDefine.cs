/*
 * Holds sprite-name strings as constants, plus a few arrays indexed by number. Entries containing
 * {0} are patterns to fill with string.Format, and entries ending in an underscore are prefixes
 * that need a suffix appended. Because these are const, their values are compiled into every
 * assembly that references them, so changing one requires rebuilding those callers.
 */
namespace Game
{
    namespace Gui
    {
        namespace Panel
        {
            public static class PanelSpriteNameDefine
            {
                /// <summary>
                /// 頭註 01
                /// </summary>
                public const string HEAD_SPRITE_01 = "idhead_m1";

                /// <summary>
                /// 頭註 02
                /// </summary>
                public const string HEAD_SPRITE_02 = "idhead_m2";

                /// <summary>
                /// 頭註 03
                /// </summary>
                public const string HEAD_SPRITE_03 = "idhead_m3";

                /// <summary>
                /// 頭註 04
                /// </summary>
                public const string HEAD_SPRITE_04 = "idhead_w1";

                /// <summary>
                /// 頭註 05
                /// </summary>
                public const string HEAD_SPRITE_05 = "idhead_w2";

                /// <summary>
                /// 頭註 06
                /// </summary>
                public const string HEAD_SPRITE_06 = "idhead_w3";

                /// <summary>
                /// 日文數字(共用)
                /// </summary>
                public const string JP_NUM = "number_{0}";

                /// <summary>
                /// Like JP_NUM, this is a pattern whose {0} is replaced; for example,
                /// string.Format(SETTLE_HORSE_NUM, 3) gives ingamenumber_3.
                /// </summary>
                public const string SETTLE_HORSE_NUM = "ingamenumber_{0}";

                public const string SETTLE_MONEY = "money_{0}";

                /// <summary>
                /// There is no placeholder here: the name is a prefix, so appending 5 would form
                /// time_5. RACING_COUNTDOWN below follows the same rule.
                /// </summary>
                public const string CountDownNum = "time_";

                public const string SETTLE_BITITLE_01 = "title_1";

                public const string SETTLE_BITITLE_02 = "title_2";

                public const string SETTLE_BITITLE_03 = "title_3";

                public const string SETTLE_BITITLE_04 = "title_4";


                public const string RACING_GO = "go";

                public const string RACING_REPLAY = "replay";

                public const string RACING_COUNTDOWN = "countdown_";


                public const string MAIL_BUTTON_ACCEPT_AND_RETURN = "btnT_accept";

                public const string MAIL_BUTTON_ACCEPT = "btnT_yes";

                public const string MAIL_BUTTON_REFUSE = "btnT_no";

                //アイテムのもらえ?ボタンのスプライト名
                public const string MAIL_BUTTON_GET = "btnT_receive";

                public const string MAIL_BUTTON_CONFIRM = "btnT_confirmation";

                /// <summary>
                /// string.Format(VIP_LV_SPRITE, 2) yields btnT_vip2.
                /// </summary>
                public const string VIP_LV_SPRITE = "btnT_vip{0}";

                public const string VIP_ICON_SPRITE_P = "btn_Vip_p";

                public const string VIP_ICON_SPRITE_G = "btn_Vip_g";

                /// <summary>
                /// Indexes 0 and 1 hold empty strings, so the six head sprites sit at indexes 2 to
                /// 7. For example, index 2 gives HEAD_SPRITE_01 and index 7 gives HEAD_SPRITE_06.
                /// </summary>
                public static string[] HEAD_SPRITES = { string.Empty, string.Empty, HEAD_SPRITE_01, HEAD_SPRITE_02, HEAD_SPRITE_03, HEAD_SPRITE_04, HEAD_SPRITE_05, HEAD_SPRITE_06 };

                public const string LOBBY_BTN_01 = "btnbg_lobbybk";

                public const string LOBBY_BTN_02 = "btnbg_lobby";

                /// <summary>
                /// A two-entry array: index 0 is LOBBY_BTN_01 and index 1 is LOBBY_BTN_02, and any
                /// other index throws IndexOutOfRangeException.
                /// </summary>
                public static string[] LOBBY_BTN = { LOBBY_BTN_01, LOBBY_BTN_02 };

                public const string RANK_LIST_BG_ME = "bk";

                public const string RANK_LIST_BG_NOTME = "btn_scrollbar";

                public const string QUEST_ICON_MONEY = "icon_coin";

                public const string QUEST_ICON_FREE_HHR = "icon_TIRCKETfree";

                public const string QUEST_ICON_BONUS_HHR = "icon_TIRCKETbonus";

                public const string BTN_GET = "t_receive";

                public const string BTN_GETTED = "t_getreceived";

                public const string BTN_BG_GREEN = "btnbg_green";

                public const string BTN_BG_RED = "btnbg_red";

                public const string AWARD_BG_YELLOW = "btn_yellow";

                public const string AWARD_BG_WHITE = "bg_w";

                public const string APPRAISE_TITAL_FB = "t_fb_like";

                public const string APPRAISE_TITAL_5STAR = "t_app_rate";


                public const string APPRAISE_GOTOWEB_TYPE_FB = "adT_FB";

                public const string APPRAISE_GOTOWEB_TYPE_GOOGLEPLAY = "adT_Google-Play";


                public const string APPRAISE_GOTOWEB_TYPE_IOS = "adT_App-Store";




                public const string PLH_BUTTON_TYPE_START_TURN = "btn_start";

                public const string PLH_BUTTON_TYPE_PAYMENT = "btn_StoredValue";

                public const string PLH_BUTTON_TYPE_GET_REWARD = "btn_get";

                public const string TABLE_LOCK_NAME_NOMAL_LOCK = "btnT_listLOCK";

                public const string TABLE_LOCK_NAME_GOLD_LOCK = "btnT_listLOCK_money";

                /// <summary>
                /// A one-element array naming an atlas; unlike the const fields, it is a static
                /// field built at run time.
                /// </summary>
                public static string[] LanguageSplitAtlas = { "textAtlas" };
            }
        }
    }
}
