/*
 * Relative folder names for asset categories, each returned as a fixed string with no leading or
 * trailing slash. AudioPath is the only one with two segments.
 */
namespace Game.Core.Common
{
    public class FilePath
    {
        public static string ArtPath
        {
            get { return "art"; }
        }

        public static string AudioPath
        {
            get { return "audio/new"; }
        }

        public static string ConfPath
        {
            get { return "conf"; }
        }

        public static string DataPath
        {
            get { return "data"; }
        }

        public static string DesignPath
        {
            get { return "design"; }
        }

        public static string GuiPath
        {
            get { return "ngui"; }
        }
    }
}
