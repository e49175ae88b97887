/*
 * Holds the panel name strings, one field per panel or menu, grouped by screen: login, slots,
 * Mario, nine-square, lobby, tournament and shared popups. The fields are public static and
 * neither const nor readonly, so any code can reassign them while the game runs.
 */
using UnityEngine;

/// <summary>
/// this class holds the names of the NGUI panels
/// </summary>

internal class DefNguiNameID
{
    public static string LOGIN_MENU = "panel_login_menu";

    /// <summary>
    /// The slot, Mario and nine-square groups each pair a main menu panel with an other-menu panel,
    /// and their strings follow the pattern panel_&lt;game&gt;_menu and
    /// panel_&lt;game&gt;_other_menu.
    /// </summary>
    public static string PAYTABLE = "panel_slot_paytable";   
    public static string SLOT_MENU = "panel_slot_menu"; 
    public static string SLOT_OTHER_MENU = "panel_slot_other_menu"; 
	public static string DAY_REWARD = "panel_day_reward";
	public static string TOP_BAR = "panel_top_bar";

    public static string PLAYER_INFO = "panel_player_info";

    public static string MARIO_MENU = "panel_mario_menu";
    public static string MARIO_OTHER_MENU = "panel_mario_other_menu";

    /// <summary>
    /// Some strings, such as the nine-square, in-app purchase, tournament and bonus game names, mix
    /// upper and lower case, while most others are all lower case. Their exact spelling must be
    /// kept.
    /// </summary>
    public static string NINESQUARE_MENU = "panel_nineSquare_menu";
    public static string NINESQUARE_OTHER_MENU = "panel_nineSquare_other_menu";
    public static string NINESQUARE_FEVERGET = "panel_nineSquare_feverGet";

    /// <summary>
    /// The field name VIP_INFO and its string panel_vip do not match word for word, so a search for
    /// the string will not find the field by name.
    /// </summary>
    public static string VIP_INFO = "panel_vip";

    public static string IN_APP_PURCHASE = "panel_InAppPurchase";

    public static string GAMBLE = "panel_slot_gamble"; 

    public static string LOBBY_MENU = "panel_lobby_menu";

    public static string SELECT_TABLE = "panel_select_table";

	public static string SNS_BAR = "panel_sns_bar";

    public static string GIFT = "panel_gift";

    public static string NEWS = "panel_news";

    public static string HINT = "panel_hint";

    public static string ACTIVITY = "panel_activity";

	public static string TOURNAMENT_LOBBY = "panel_tournament_menu";
	public static string TOURNAMENT_INGAME = "panel_tournament_inGame";

	public static string LOADING_BAR = "panel_loading_bar";

    public static string BONUSGAME_INFO = "panel_bonusGame_info";
}
