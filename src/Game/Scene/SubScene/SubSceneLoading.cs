/*
 * Keeps a loading panel visible while this sub-scene is enabled. On enable, a coroutine asks the
 * shared panel manager to load and activate "panel_loading" once per frame until the panel exists,
 * then copies the inspector-set loadingType into it. Disabling only hides the panel, so a later
 * enable reuses it.
 */
using UnityEngine;
using System.Collections;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneLoading: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        
        /// <summary>
        /// Passed to the coroutine by value when the scene is enabled, so changing it later only
        /// takes effect on the next enable.
        /// </summary>
        public Game.Core.Scene.LoadingType loadingType;
        
        protected override void OnSceneAwake() {
            this.SceneName = "loading";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
            
        }

        protected override void OnSceneEnabled() {
            StartCoroutine(LoadPanelAndSetType( loadingType ));
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if( menu.PanelIsExist("panel_loading") ) {
                menu.SetPanelActive("panel_loading", false);
            }
        }

        protected override void OnSceneDestroy () {
        }
        
        private IEnumerator LoadPanelAndSetType( Game.Core.Scene.LoadingType _loadingType  ) {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            // Loading may finish on a later frame, so the load is retried once per frame until the
            // panel exists.
            while ( !menu.PanelIsExist("panel_loading") ) {
                menu.LoadPanelAndActive("panel_loading", Anchor);
                yield return null;
            }
            // Only reached once the panel exists, so GetPanel is never called for a panel that has
            // not loaded.
            var pLoading = menu.GetPanel<Game.Gui.Panel.PanelLoading>("panel_loading");
            pLoading.LoadType =  _loadingType;
        }

        protected override void OnScenePreload() {
        }

        protected override void OnSceneSwitched () {
        }
	}
}
