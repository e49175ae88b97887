/*
 * Names the PlayerPrefs keys for the Facebook token and UID, the front-end auth code, account
 * info, two panel-shown days and the language.
 */
namespace Game.Play.Define
{
    public static class PlayerPrefsDefine
    {
        public const string FB_TOKEN = "fbToken";
        public const string FB_UID = "fbUid";
        public const string FRONTEND_AUTHCODE = "frontend_authcode";
        public const string ACC_INF = "acc_info";
        public const string SHOW_WHR_PANEL_DAY = "show_whr_panel_day";
        public const string SHOW_WHR_RANKING_DAY = "show_whr_ranking_day";
        public const string LANGUAGE = "language";

        /// <summary>
        /// Lists all seven keys so they can be handled together. A new key constant added above is
        /// left out of this list unless it is added here too.
        /// </summary>
        public static readonly string[] PlayerPrefsKey =
        {
            FB_TOKEN,
            FB_UID,
            FRONTEND_AUTHCODE,
            ACC_INF,
            SHOW_WHR_PANEL_DAY,
            SHOW_WHR_RANKING_DAY,
            LANGUAGE
        };
    }
}
