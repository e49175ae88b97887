/*
 * Shows "panel_Preferential_Payment" under Anchor while the sub-scene is enabled and hides it on
 * disable. It is loaded on first use and reactivated on later enables.
 */
using UnityEngine;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubScenePreferentialPayment: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        protected override void OnSceneAwake() {
            this.SceneName = "preferential_payment";
        }

        protected override void OnSceneStart() {
        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // Loading is requested only once, with no retry or loading indicator, unlike the
            // coroutine-based sub-scenes.
            if ( !menu.PanelIsExist("panel_Preferential_Payment") ) {
                menu.LoadPanelAndActive("panel_Preferential_Payment", Anchor);
            }
            else {
                menu.SetPanelActive("panel_Preferential_Payment", true);
            }
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if ( menu.PanelIsExist("panel_Preferential_Payment") ) {
                menu.SetPanelActive("panel_Preferential_Payment", false);
            }
        }

        protected override void OnSceneDestroy () {
        }

        protected override void OnScenePreload() {
        }

        protected override void OnSceneSwitched () {
        }
	}
}
