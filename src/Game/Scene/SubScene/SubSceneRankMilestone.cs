/*
 * Shows the rank milestone panel only after any loading indicator has gone away. On enable, a
 * named coroutine checks the scene manager once per second and, once the indicator is hidden,
 * loads or reactivates the panel. Disabling stops that coroutine and hides the panel.
 */
using UnityEngine;
using System.Collections;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubSceneRankMilestone: Game.Core.Scene.SceneBase {
		[SerializeField]
		private Transform _anchor = null;
		protected override void OnSceneAwake() {
		    this.SceneName = "rank_milestone";
		}
        
		protected override void OnSceneStart() {
            
		}
        
		protected override void OnSceneUpdate() {
		}
        
		protected override void OnSceneEnabled() {
			TryOpenPanel();
		}
        
		protected override void OnSceneDisabled() {
			// Stops by name, matching StartCoroutine("Waiting") in TryOpenPanel. Renaming the
			// method breaks both calls.
			StopCoroutine("Waiting");
			var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			if ( menu.PanelIsExist("panel_rankmilestone") ) {
				menu.SetPanelActive("panel_rankmilestone", false);
			}
		}
        
		protected override void OnSceneDestroy () {
		}
        
		void TryOpenPanel(){
			StartCoroutine("Waiting");
		}
        
		IEnumerator Waiting(){
			// Polled once per second. Example: if the indicator clears at 0.3 s, the panel opens
			// at about 1.0 s. If no indicator is showing, the panel opens on the first pass.
			while(Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.IsShowHorseLoading() == true){
				yield return new WaitForSeconds(1.0f);
			}
            
			var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			if ( !menu.PanelIsExist("panel_rankmilestone") ) {
				menu.LoadPanelAndActive("panel_rankmilestone", _anchor);
			}
			else {
				menu.SetPanelActive("panel_rankmilestone", true);
			}
		}
	}
}
