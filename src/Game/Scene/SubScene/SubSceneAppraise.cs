/*
 * Shows the "panel_appraise" panel under Anchor when the sub-scene is enabled and hides it when
 * disabled. The panel is loaded only on the first enable; after that it is only reactivated.
 */
using UnityEngine;

using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;


namespace Game.Scene.SubScene
{
    public class SubSceneAppraise : SceneBase
    {
        public Transform Anchor;
		
        protected override void OnSceneAwake()
        {
            SceneName = "appraise";
        }
		
        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }
		
        protected override void OnSceneEnabled()
        {
            // LoadPanelAndActive runs only while the panel does not exist, so a later enable
            // simply reactivates the panel that already exists.
            if (!PanelManager.Instance.PanelIsExist("panel_appraise"))
            {
                PanelManager.Instance.LoadPanelAndActive("panel_appraise", Anchor);
            }
            else
            {
                PanelManager.Instance.SetPanelActive("panel_appraise", true);
            }
        }
		
        protected override void OnSceneDisabled()
        {
            // The check avoids deactivating a panel that was never created.
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_appraise"))
            {
                PanelManager.Instance.SetPanelActive("panel_appraise", false);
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
