/*
 * Shows the "panel_game_explain" panel under Anchor on enable and hides it on disable. The panel
 * is loaded only the first time and reactivated afterwards.
 */
using UnityEngine;

using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;


namespace Game.Scene.SubScene
{
    public class SubSceneGameExplain : SceneBase
    {
        public Transform Anchor;
		
        protected override void OnSceneAwake()
        {
            SceneName = "game_explain";
        }
		
        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }
		
        protected override void OnSceneEnabled()
        {
            // LoadPanelAndActive is used only while the panel is absent; on later enables the
            // panel that already exists is simply reactivated.
            if (!PanelManager.Instance.PanelIsExist("panel_game_explain"))
            {
                PanelManager.Instance.LoadPanelAndActive("panel_game_explain", Anchor);
            }
            else
            {
                PanelManager.Instance.SetPanelActive("panel_game_explain", true);
            }
        }
		
        protected override void OnSceneDisabled()
        {
            // Deactivates only a panel that exists, so disabling before the first load is a no-op.
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_game_explain"))
            {
                PanelManager.Instance.SetPanelActive("panel_game_explain", false);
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
