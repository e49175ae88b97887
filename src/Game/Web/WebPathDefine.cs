/*
 * Holds web path templates and fixed address strings for the game.
 */
namespace Game.Web
{
    public static class WebPathDefine
    {
        /// <summary>
        /// A composite format string with placeholders {0} and {1}. string.Format needs at least
        /// two arguments here or it throws FormatException, and the result is a relative path with
        /// no scheme or host.
        /// </summary>
        public const string ACCOUNTBINDER = "/entry/service.php?k={0}&p={1}";
        /// <summary>
        /// Each DOWNLOAD_ store constant carries the same string as its LINK_ counterpart.
        /// </summary>
        public const string DOWNLOAD_GOOGLEPLAY = "https://play.google.com/store/apps/details?id=com.telveza.realderby3D";
        public const string DOWNLOAD_IOS = "https://itunes.apple.com/tw/app/quan-min-sai-ma3d/id1067166082?mt=8";
        public const string DOWNLOAD_MYCARD = "http://download.example/webimage/mhr/mhr.apk";
        public const string FansWebsite = "https://portal.example/webgame/app/app.php?id=202";
        public const string GameRuleWebsite = "http://portal.example/service/OnlineGame_Agreement.aspx";
        public const string LINK_FACEBOOK = "https://www.facebook.com/realderby3d?";
        public const string LINK_GOOGLEPLAY = "https://play.google.com/store/apps/details?id=com.telveza.realderby3D";
        public const string LINK_IOS = "https://itunes.apple.com/tw/app/quan-min-sai-ma3d/id1067166082?mt=8";
        /// <summary>
        /// Only a scheme prefix with no host, so a caller has to append the rest to get a full
        /// address.
        /// </summary>
        public const string WEB_TITLE = "http://";
    }
}
