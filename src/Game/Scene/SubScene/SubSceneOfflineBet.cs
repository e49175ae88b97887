/*
 * Shows "panel_offline_bet" under Anchor while the sub-scene is enabled and hides it on disable.
 * It is loaded on the first enable and simply reactivated afterwards.
 */
using UnityEngine;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneOfflineBet: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        protected override void OnSceneAwake() {
            this.SceneName = "offline_bet";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {

            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // Load-and-activate is used for the first visit. Later visits take the branch that
            // only sets the existing panel active.
            if ( !menu.PanelIsExist("panel_offline_bet") ) {
                menu.LoadPanelAndActive("panel_offline_bet", Anchor);
            }
            else {
                menu.SetPanelActive("panel_offline_bet", true);
            }
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // Hides the panel only if it exists, so disabling the scene before the panel loaded is
            // harmless.
            if ( menu.PanelIsExist("panel_offline_bet") ) {
                menu.SetPanelActive("panel_offline_bet", false);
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
