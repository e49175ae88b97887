/*
 * Builds GUI asset folder paths from FilePath.GuiPath, formatting them again on every read. Each
 * path nests under ATLASROOT or GUISOURCEROOT; with GuiPath "ui", for example, ICONROOT is
 * "ui/atlas/single_atlas/icon". PANELROOT picks its folder from GameRuntime.LoadFromAbd.
 */
using Game.Core.Common;

namespace Game.Core.Gui
{
	public class GuiPathDefine
	{
        public static string ATLASROOT
        {
            get
            {
                return string.Format("{0}/atlas/single_atlas", FilePath.GuiPath);
            }
        }
        public static string BGROOT
        {
            get
            {
                return string.Format("{0}/bg", ATLASROOT);
            }
        }
        public static string CGROOT
        {
            get
            {
                return string.Format("{0}/cg", ATLASROOT);
            }
        }
        public static string ICONROOT
        {
            get
            {
                return string.Format("{0}/icon", ATLASROOT);
            }
        }
        public static string GUISOURCEROOT
        {
            get
            {
                return string.Format("{0}/gui_source", FilePath.GuiPath);
            }
        }
        public static string BGSOURCEROOT
        {
            get
            {
                return string.Format("{0}/background", GUISOURCEROOT);
            }
        }
        public static string ICONSOURCEROOT
        {
            get
            {
                return string.Format("{0}/icon", GUISOURCEROOT);
            }
        }

        public static string PANELROOT
        {
            get
            {
                // When LoadFromAbd is true, panels come from ngui_prefabs/process, otherwise from
                // ngui_prefabs/panels. The path is recomputed on each read, so it follows the flag
                // if the flag changes.
                if (GameRuntime.LoadFromAbd)
                {
                    return string.Format("{0}/ngui_prefabs/process", FilePath.GuiPath);
                }
                else
                {
                    return string.Format("{0}/ngui_prefabs/panels", FilePath.GuiPath);
                }
            }
        }
	}
}
