namespace Game.Core.Web
{
    /// <summary>
    /// Keys of the web front end's login replies; the acks are in Game.Web.WebAckDefine.
    /// </summary>
    public static class ServerWebInfo
    {
        public const string INFO_AUTHCODE = "authcode";
        public const string INFO_GCM_PROJECT_ID = "gcm";
        public const string INFO_LANGUAGE_LOCALE = "languagelocale";
        public const string INFO_PATCH_URL = "patch_url";
        public const string INFO_PWD = "pwd";
    }
}
