/*
 * Sub scene teaching shows panel_teaching synchronously, with no coroutine or loading screen.
 * Enabling loads the panel under Anchor when PanelIsExist is false, and otherwise reactivates it.
 * Disabling hides it if present.
 */
using UnityEngine;
using Game.Core;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Core.Scene;
using Game.Core.Conf;
using Game.Core.Gui.Panel;

namespace Game.Scene.SubScene
{
    public class SubSceneTeaching : SceneBase
    {
        public Transform Anchor;
        protected override void OnSceneAwake()
        {
            SceneName = "teaching";
        }

        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }

        protected override void OnSceneEnabled()
        {
            // The existence check stops a later enable from loading a second panel and reuses the
            // instance that OnSceneDisabled hid.
            if (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_teaching"))
            {
                SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_teaching", Anchor);
            }
            else
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_teaching", true);
            }
            
        }

        protected override void OnSceneDisabled()
        {
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_teaching"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_teaching", false);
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
