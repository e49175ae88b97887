/*
 * Shows the rank panel ("panel_rank_st") behind a loading indicator. On enable, a coroutine turns
 * the indicator on and retries loading each frame until the panel exists. It then turns the
 * indicator off and activates the panel. Disabling hides the panel but does not stop the
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneRankSt: Game.Core.Scene.SceneBase {
		[SerializeField]
		private Transform _anchor = null;
		protected override void OnSceneAwake() {
		    this.SceneName = "rank_st";
		}
        
		protected override void OnSceneStart() {
            
		}
        
		protected override void OnSceneUpdate() {
		}
        
		protected override void OnSceneEnabled() {
			StartCoroutine( StartShowPanel() );
		}
        
		protected override void OnSceneDisabled() {
			var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			if ( menu.PanelIsExist("panel_rank_st") ) {
				menu.SetPanelActive("panel_rank_st", false);
			}
		}
        
		protected override void OnSceneDestroy () {
		}
        
		protected override void OnScenePreload() {
		}
        
		IEnumerator StartShowPanel() {
			// The indicator is on for the whole load. It is cleared only below, after the panel is
			// found.
			Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, true );
            
			
			var menu =Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			// Each pass requests the load and waits one frame, so a panel that takes three frames
			// to load triggers three load calls.
			while (!menu.PanelIsExist("panel_rank_st")) {
				menu.LoadPanelAndActive("panel_rank_st", _anchor);
				yield return null;
			}
			
			Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, false );
			menu.SetPanelActive("panel_rank_st", true);
		}

		protected override void OnSceneSwitched () {
		}
	}
}
