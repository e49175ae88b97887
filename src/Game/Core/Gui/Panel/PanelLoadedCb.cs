/*
 * Pairs a PanelLoaded callback with the arguments it receives back.
 */
namespace Game.Core.Gui.Panel
{
	internal class PanelLoadedCb
	{
		public PanelManager.PanelLoaded cb;

		public object[] args;
	}
}
