using Game.Core.Event;

namespace Game.Gui.Panel
{
    #region EventType
    #region PanelLobby
    /// <summary>
    /// Integer codes carried by lobby click events; values 12 to 31 and 33 to 47 are unused, so
    /// CLICK_BRALENO_BUTTON and CLICK_RECONNECT_BUTTON sit apart from the contiguous 0 to 11 block.
    /// </summary>
    public static class PanelLobbyEventType
    {
        public const int CLICK_NULL                = 0;   //點到空的
        public const int CLICK_WHR_BUTTON          = 1;   //點了 WHR button  Asian
        public const int CLICK_TW_BUTTON           = 2;   //點了 台北 button  Asian
        public const int CLICK_HK_BUTTON           = 3;   //點了 香港 button  Asian
        public const int CLICK_KR_BUTTON           = 4;   //點了 韓國 button  Asian
        public const int CLICK_JP_BUTTON           = 5;   //點了 日本 button  Asian
        public const int CLICK_CA_BUTTON           = 6;   //點了 加拿大 button  Europ
        public const int CLICK_UK_BUTTON           = 7;   //點了 英格蘭 button Europ
        public const int CLICK_FR_BUTTON           = 8;   //點了 法國 button    Europ
        public const int CLICK_US_BUTTON           = 9;   //點了 美國 button    Europ
        public const int CLICK_MERRY_BUTTON        = 10;  //點了 聖誕節 button    Europ

        public const int CLICK_NO_MONEY            = 11;  //錢不夠

        public const int CLICK_BRALENO_BUTTON          = 32;  //點到pHR button

        public const int CLICK_RECONNECT_BUTTON    = 48;  //點了"接續reconnect"按鈕

        /// <summary>
        /// Indexed by event code 0 to 11; a 0 entry marks a code that is not treated as a button,
        /// which here covers both CLICK_NULL and CLICK_WHR_BUTTON. Codes 32 and 48 fall outside the
        /// array, so indexing with them throws.
        /// </summary>
        public static readonly int[] CLICK_BUTTON = 
            new int[] { //CLICK_NULL ~ CLICK_NO_MONEY
                        0                         , 0, //0表示不是按鈕
                        PanelLobbyEventType.CLICK_TW_BUTTON,
                        PanelLobbyEventType.CLICK_HK_BUTTON,
                        PanelLobbyEventType.CLICK_KR_BUTTON,
                        PanelLobbyEventType.CLICK_JP_BUTTON,
                        PanelLobbyEventType.CLICK_CA_BUTTON,
                        PanelLobbyEventType.CLICK_UK_BUTTON,
                        PanelLobbyEventType.CLICK_FR_BUTTON,
                        PanelLobbyEventType.CLICK_US_BUTTON,
                        PanelLobbyEventType.CLICK_MERRY_BUTTON,
                        PanelLobbyEventType.CLICK_NO_MONEY};
    }
    #endregion


    #endregion

    /// <summary>
    /// Lobby event with an optional payload; Value stays null when the parameterless constructor is
    /// used.
    /// </summary>
    public sealed class PanelLobbyEvent : Core.Event.EventBase
    {
        public PanelLobbyEvent()
            : base()
        {

        }

        public PanelLobbyEvent(object value)
            : base()
        {
            _value = value;
        }

        private object _value;

        public object  Value
        {
	        get { return _value;}
        }
    }
}
