namespace Game.Scene
{
    /// <summary>
    /// Messages shown before the design tables are loaded, by Loc section and message id.
    /// </summary>
    public static class InternalMsgDefine
    {
        public static readonly string[][] Msg =
        {
            // Loc_Prelogin
            new string[]
            {
                "No network connection. Please check your network and start the game again.",
                "The update server cannot be reached. Please try again later.",
                "The server is under maintenance. Please try again later.",
                "A new version is available. Please download the latest version.",
            },
        };
    }
}
