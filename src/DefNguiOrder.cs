/*
 * Depth values for panels and layers, one float each. The fields are public static and not
 * readonly, so they can be changed while the game runs.
 */
using UnityEngine;

/// <summary>
/// this class serve for NGUI GameObject's depth 
/// </summary>

internal class DefNguiOrder
{
    /// <summary>
    /// BASE and MESSAGE both hold 0, and some panels also share a value: TOP_BAR and
    /// TOURNAMENT_MENU at -500, and SLOT_MENU and MARIO_MENU at -570.
    /// </summary>
    public static float BASE = 0;
    public static float MESSAGE = 0;

	/// <summary>
	/// Panel depths run from -400 to -2000 and are not declared in sorted order, so compare the
	/// numbers rather than their place in the list.
	/// </summary>
	public static float SLOT_NEWS = -480;
	public static float TOP_BAR = -500;
	public static float SNS_BAR = -520;
	public static float TOURNAMENT_MENU = -500;
	public static float TOURNAMENT_INGAME = -640;
    public static float SLOT_MENU = -570;
    public static float MARIO_MENU = -570;
	public static float NINESQUARE_MENU = -400;
    public static float NINESQUARE_FEVERGET = -450;
    public static float HINT = -620;
    public static float DAY_REWARD = -1000; 
    public static float PLAYER_INFO = -1100;
    public static float IN_APP_PURCHASE = -1200;
    public static float GIFT = -1300; 
    public static float PAYTABLE = -1400;
    public static float GAMBLE = -1500;
    public static float ACTIVITY = -1600;
    public static float BONUS_GAME_INFO = -2000;

    /// <summary>
    /// LOAD_PAGE is the only positive value, and GM_TOOL at -4000 is the most negative.
    /// </summary>
    public static float LOAD_PAGE = 100;
    public static float WEB_VIEW = -100;

    public static float GM_TOOL= -4000;
}
