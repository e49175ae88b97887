/*
 * Shows "panel_month_card" under Anchor when the sub-scene is enabled and hides it when disabled.
 * The panel is loaded on first use and only reactivated after that.
 */
using UnityEngine;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneMonthCard: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        protected override void OnSceneAwake() {
            this.SceneName = "month_Card";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // A panel that is not yet known to the manager is loaded and activated. One that
            // already exists is just switched back on.
            if ( !menu.PanelIsExist("panel_month_card") ) {
                menu.LoadPanelAndActive("panel_month_card", Anchor);
            }
            else {
                menu.SetPanelActive("panel_month_card", true);
            }
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // Checked first so that disabling before the panel has ever loaded does nothing.
            if ( menu.PanelIsExist("panel_month_card") ) {
                menu.SetPanelActive("panel_month_card", false);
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
