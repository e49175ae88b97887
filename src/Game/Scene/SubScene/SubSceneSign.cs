/*
 * Sub scene sign shows panel_sign behind the loading screen and hides it on disable. OpenPanelSign
 * repeats LoadPanelAndActive until PanelIsExist reports the panel, then hides loading and
 * activates the panel.
 */
using Game.Core.Scene;
using Game.Core.Gui.Panel;
using UnityEngine;
using Game.Core.Common;
using System.Collections;
using Game.Play;

namespace Game.Scene.SubScene
{
    public class SubSceneSign : SceneBase
    {
        [SerializeField]
        Transform anchor;

        protected override void OnSceneAwake()
        {
            SceneName = "sign";
        }

        protected override void OnSceneStart()
        {
            
        }

        protected override void OnSceneUpdate()
        {

        }

        protected override void OnSceneEnabled()
        {
            StartCoroutine(OpenPanelSign());
        }

        protected override void OnSceneDisabled()
        {
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_sign"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_sign", false);
                // ShouldShowSign is cleared only when the panel exists, so disabling before it
                // loaded leaves the flag unchanged.
                SingletonBase<Player>.Instance.PlayerSetting.ShouldShowSign = false;
            }
        }

        protected override void OnSceneDestroy()
        {
            
        }

        #region Coroutine
        IEnumerator OpenPanelSign()
        {
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);
            while (!SingletonBase<PanelManager>.Instance.PanelIsExist("panel_sign"))
            {
                SingletonBase<PanelManager>.Instance.LoadPanelAndActive("panel_sign", anchor);
                // yield return null waits one frame, so these retries run faster than the
                // 0.2-second retries in the other sub scenes.
                yield return null;
            }
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, false);
            SingletonBase<PanelManager>.Instance.SetPanelActive("panel_sign", true);
        }

        #endregion
    }
}
