/*
 * Shows the "panel_leave" panel under the serialized _anchor when enabled and hides it when
 * disabled. The panel is loaded once and reactivated on later enables.
 */
using UnityEngine;

using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;


namespace Game.Scene.SubScene
{
    public class SubSceneLeave : SceneBase
    {
        [SerializeField]
        private Transform _anchor;
		
        protected override void OnSceneAwake()
        {
            SceneName = "leave";
        }
		
        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }
		
        protected override void OnSceneEnabled()
        {

            // The first enable loads and activates the panel, and every later enable only
            // reactivates the panel that already exists.
            if (!PanelManager.Instance.PanelIsExist("panel_leave"))
            {
                PanelManager.Instance.LoadPanelAndActive("panel_leave", _anchor);
            }
            else
            {
                PanelManager.Instance.SetPanelActive("panel_leave", true);
            }
        }
		
        protected override void OnSceneDisabled()
        {
            // The existence check makes a disable before any load do nothing.
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_leave"))
            {
                PanelManager.Instance.SetPanelActive("panel_leave", false);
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
