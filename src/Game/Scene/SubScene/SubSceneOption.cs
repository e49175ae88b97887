/*
 * Shows the settings panel ("panel_setting") behind a loading indicator. On enable, a coroutine
 * turns the indicator on, retries loading the panel each frame until it exists, then turns the
 * indicator off and activates the panel. Disabling hides the panel if it exists.
 */
using UnityEngine;
using System.Collections;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneOption: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        
        protected override void OnSceneAwake() {
            this.SceneName = "option";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {   
            StartCoroutine(StartShowPanel());
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if ( menu.PanelIsExist("panel_setting") ) {
                menu.SetPanelActive("panel_setting", false);
            }
        }

        protected override void OnSceneDestroy () {
        }

        protected override void OnScenePreload() {
        }
        
        private IEnumerator StartShowPanel() {
            // The indicator goes on before the first load request, so the user sees loading for at
            // least one frame even if the panel already exists.
            Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, true );
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            while ( !menu.PanelIsExist("panel_setting") ) {
                menu.LoadPanelAndActive("panel_setting", Anchor);
                yield return null;
            }
            // Cleared only after the panel exists. If the panel never loads, the indicator stays
            // on.
            Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, false );
            menu.SetPanelActive("panel_setting", true);
        }

        protected override void OnSceneSwitched () {
        }
	}
}
