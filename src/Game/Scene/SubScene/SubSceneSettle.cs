/*
 * Sub scene settle shows panel_settle one second after it is enabled and hides it when disabled.
 * OnSceneAwake caches the PanelManager singleton in _panelMgr, so every other hook depends on
 * Awake having run. ShowPanelSettle first hides panel_broadcast_board, then reactivates the
 * existing settle panel or loads and activates it under anchor.
 */
using UnityEngine;
using System.Collections;
using Game.Core;
using Game.Core.Common;
using Game.Core.TcpNet;
using Game.Core.Scene;
using Game.Core.Conf;
using Game.Play;
using Game.Core.Gui.Panel;

namespace Game.Scene.SubScene
{
    public class SubSceneSettle : SceneBase
    {
        PanelManager _panelMgr = null;

        public Transform anchor;
        protected override void OnSceneAwake()
        {
            SceneName = "settle";
            _panelMgr = SingletonBase<PanelManager>.Instance;
        }

        protected override void OnSceneStart()
        {

        }

        protected override void OnSceneUpdate()
        {

        }

        protected override void OnSceneEnabled()
        {
            StartCoroutine(ShowPanelSettle());
        }

        protected override void OnSceneDisabled()
        {
            if (_panelMgr.PanelIsExist("panel_settle"))
            {
                _panelMgr.SetPanelActive("panel_settle", false);
            }
        }

        protected override void OnSceneDestroy()
        {

        }

        private IEnumerator ShowPanelSettle()
        {
            yield return new WaitForSeconds(1f);
            // The broadcast board is hidden without the PanelIsExist check used for panel_settle.
            _panelMgr.SetPanelActive("panel_broadcast_board", false);

            if (_panelMgr.PanelIsExist("panel_settle"))
            {
                _panelMgr.SetPanelActive("panel_settle", true);
            }
            else
            {
                _panelMgr.LoadPanelAndActive("panel_settle", anchor);
            }
        }

    }
}
