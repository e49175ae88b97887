namespace Game.Gui.Panel
{
    /// <summary>
    /// 事件類型
    /// </summary>
    public static class PanelLoginEventType
    {
        /// <summary>
        /// 點選fb 登入按鈕
        /// </summary>
        public const int CLICK_FB_LOGIN_BUTTON = 1;

        /// <summary>
        /// 點選 Frontend 登入按鈕
        /// </summary>
        public const int CLICK_FRONTEND_REGISTER_BUTTON = 2;

        /// <summary>
        /// 點選 Input 登入按鈕
        /// </summary>
        public const int CLICK_INPUT_LOGIN_BUTTON = 3;

        /// <summary>
        /// 點選 內部測試登入按鈕
        /// </summary>
        public const int CLICK_INTERNAL_LOGIN_BUTTON = 4;

        /// <summary>
        /// 切換為亞洲站登入按鈕
        /// </summary>
        public const int CLICK_SWITCH_ASIAN_BUTTON = 5;

        /// <summary>
        /// 切換為歐洲站登入按鈕
        /// </summary>
        public const int CLICK_SWITCH_EUROPE_BUTTON = 6;

        /// <summary>
        /// 點擊清除按鈕
        /// </summary>
        public const int CLICK_CLEAR_BUTTON = 7;

        /// <summary>
        /// fans網站按鈕
        /// </summary>
        public const int CLICK_FANS_WEBSITE_BUTTON = 8;

        /// <summary>
        /// 遊戲規則按鈕
        /// </summary>
        public const int CLICK_GAME_RULE_BUTTON = 9;
    }
}
