/*
 * Shows the "panel_level_up" panel under Anchor when enabled and hides it when disabled. The panel
 * is loaded only if it does not exist yet.
 */
using UnityEngine;

using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;

namespace Game.Scene.SubScene
{
   public class SubSceneLevelUp : SceneBase
	{
        public Transform Anchor;

        protected override void OnSceneAwake()
        {
            SceneName = "levelUp";
        }

        protected override void OnSceneStart()
		{
		}

		protected override void OnSceneUpdate()
		{
		}
		
		protected override void OnSceneEnabled()
		{
            // The panel is loaded and activated when absent; otherwise it is only reactivated.
            if (!PanelManager.Instance.PanelIsExist("panel_level_up"))
            {

                PanelManager.Instance.LoadPanelAndActive("panel_level_up", Anchor);
            }
            else
            {
                PanelManager.Instance.SetPanelActive("panel_level_up", true);
            }

		}
		
		protected override void OnSceneDisabled()
		{
            // Skips deactivation when the panel was never created.
            if (PanelManager.Instance.PanelIsExist("panel_level_up"))
            {
                PanelManager.Instance.SetPanelActive("panel_level_up", false);
            }
		}
		
		protected override void OnSceneDestroy()
		{
		}
		
		protected override void OnScenePreload()
		{
		}
        
		protected override void OnSceneSwitched()
		{
		}
	}
}
