/*
 * Shows "panel_option_bar" under Anchor on enable and hides it on disable. The panel is loaded on
 * the first enable and reactivated on later ones.
 */
using UnityEngine;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneOptionBar: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        protected override void OnSceneAwake() {
            this.SceneName = "optionBar";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {

            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // A missing panel is loaded and activated in one call. An existing panel is only set
            // active again.
            if ( !menu.PanelIsExist("panel_option_bar") ) {
                menu.LoadPanelAndActive("panel_option_bar", Anchor);
            }
            else {
                menu.SetPanelActive("panel_option_bar", true);
            }
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if ( menu.PanelIsExist("panel_option_bar") ) {
                menu.SetPanelActive("panel_option_bar", false);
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
