/*
 * Global constants and flags: input timing, a special-character set, a reward interval, asset name
 * formats, feature switches and the version string. VERSION_TO_INT packs the three-part version
 * into one integer, and OUTSIDE_PATH picks a service URL template by ENVIRONMENT. ENVIRONMENT is
 * never assigned in this class, so it holds its default of 0.
 */
using System;

public class GameConfig
{
    public const float NGUI_EVENT_TIME = 0.2f;
    public const float NGUI_ON_DRAG_EVENT_TIME = 0.5f;
    public const string SpecialChar = "!\"#$%&'()*+,-./:;<=>?@[\\]^_`{}~";
    /// <summary>
    /// 14400 seconds is 4 hours.
    /// </summary>
    public const int TIME_REWARD_INTERVAL_SEC = 14400;
    public const int LOBBY_THEME = 1;
    public const string PATCH_DATA_NAME = "plate{0}.asset";
    public const string PATCH_BONUSGAME_DATA_NAME = "_plate{0}";
    public const int AREA_IN_SLOT = 1;
    public const int TEMPO_IN_SLOT = 2;

    public static readonly int ENVIRONMENT;
    public static bool DEBUG;
    public static bool ROLL_MODE;
    public static bool SPEED_DRAG_MODE;
    public static bool VIRTUAL_IAP_LIST;

    public static readonly string VERSION = "1.1.19";
    public static readonly int OPEN_TARGET = 2;
    public static readonly bool GM = true;
    public static readonly bool MULTI_LANG_LOAD_BONUSGAME = true;
    public static readonly bool TOURNAMENT_LOBBY = true;
    public static readonly bool USE_NEW_GIFT_SYSTEM = true;
    public static bool FACEBOOK_PUBLISH = true;

    public static int VERSION_TO_INT
    {
        get
        {
            char[] separator = new char[] { '.' };
            string[] parts = VERSION.Split(separator);
            if (parts.Length != 3)
            {
                // A version without exactly three parts falls back to 10000, the value 1.0.0 would
                // give.
                return 10000;
            }
            // 1.1.19 gives 1*10000 + 1*100 + 19 = 10119. The packing stays unambiguous only while
            // the second and third parts are below 100.
            return Convert.ToInt32(parts[0]) * 10000 + Convert.ToInt32(parts[1]) * 100 + Convert.ToInt32(parts[2]) * 1;
        }
    }

    public static string OUTSIDE_PATH
    {
        get
        {
            // 0 and any unlisted value share the first template; 1 and 2 each have their own.
            switch (ENVIRONMENT)
            {
                case 0:
                    return "http://192.168.199.111/fc/accbinder/account_binder_app/entry/service.php?k={0}&p={1}";
                case 1:
                    return "https://test.server.example/accbinder/account_binder_app/entry/service.php?k={0}&p={1}";
                case 2:
                    return "https://live.server.example/account_binder_app/entry/service.php?k={0}&p={1}";
                default:
                    return "http://192.168.199.111/fc/accbinder/account_binder_app/entry/service.php?k={0}&p={1}";
            }
        }
    }
}
