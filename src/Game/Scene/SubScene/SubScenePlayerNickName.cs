/*
 * Shows "panel_player_nickName" under Anchor on enable and hides it on disable. The panel is
 * loaded on the first enable and reactivated after that.
 */
using UnityEngine;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubScenePlayerNickName: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        protected override void OnSceneAwake() {
            this.SceneName = "player_nickname";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {

            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // The panel name is case-sensitive and must match the name used in OnSceneDisabled for
            // hiding to work.
            if ( !menu.PanelIsExist("panel_player_nickName") ) {
                menu.LoadPanelAndActive("panel_player_nickName", Anchor);
            }
            else {
                menu.SetPanelActive("panel_player_nickName", true);
            }
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if ( menu.PanelIsExist("panel_player_nickName") ) {
                menu.SetPanelActive("panel_player_nickName", false);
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
