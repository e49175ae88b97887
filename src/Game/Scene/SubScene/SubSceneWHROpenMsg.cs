/*
 * Sub scene whr_open_msg shows panel_whr_open_msg synchronously when enabled and hides it when
 * disabled, with no coroutine or loading screen. On enable it loads the panel under Anchor the
 * first time and reactivates the existing instance afterwards. On disable it hides the panel only
 * if PanelIsExist reports it.
 */
using UnityEngine;
using Game.Core;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Core.Scene;
using Game.Core.Gui.Panel;

namespace Game.Scene.SubScene
{
    public class SubSceneWHROpenMsg : SceneBase
    {
        public Transform Anchor;
        protected override void OnSceneAwake()
        {
            SceneName = "whr_open_msg";
        }

        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }

        protected override void OnSceneEnabled()
        {
            // This is the same load-or-reactivate pattern as the teaching sub scene; only the
            // panel name differs.
            if (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_whr_open_msg"))
            {
                SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_whr_open_msg", Anchor);
            }
            else
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_whr_open_msg", true);
            }
            
        }

        protected override void OnSceneDisabled()
        {
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_whr_open_msg"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_whr_open_msg", false);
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
