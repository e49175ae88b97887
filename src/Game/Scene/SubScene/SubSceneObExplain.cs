/*
 * Shows "panel_ob_explain" under Anchor while the sub-scene is enabled and hides it on disable.
 * The panel is loaded the first time and reactivated on later visits.
 */
using UnityEngine;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneObExplain: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        protected override void OnSceneAwake() {
            this.SceneName = "ob_Explain";
        }

        protected override void OnSceneStart() {
        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {

            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // Loading is requested only once here, with no retry. If loading has not finished, the
            // panel shows whenever LoadPanelAndActive completes.
            if ( !menu.PanelIsExist("panel_ob_explain") ) {
                menu.LoadPanelAndActive("panel_ob_explain", Anchor);
            }
            else {
                menu.SetPanelActive("panel_ob_explain", true);
            }
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // The existence check keeps a disable that comes before any load from touching a
            // missing panel.
            if ( menu.PanelIsExist("panel_ob_explain") ) {
                menu.SetPanelActive("panel_ob_explain", false);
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
