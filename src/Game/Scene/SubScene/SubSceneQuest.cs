/*
 * Opens the quest panel and tells the server when it is opened and closed. Enabling starts a
 * coroutine that shows the loading indicator and loads the panel every 0.2 seconds until it
 * exists. It then sends the open quest action. Disabling stops an unfinished coroutine and clears
 * its indicator, sends the close action, and hides the panel.
 */
using UnityEngine;
using System.Collections;
using TcpNet;
using Game.Gui.Panel;

namespace Game.Scene.SubScene{
	public class SubSceneQuest: Game.Core.Scene.SceneBase {
		[SerializeField]
		private Transform _anchor = null;
		
		/// <summary>
		/// Non-null only while OpenQuest runs. Disable uses it to decide whether the indicator must
		/// be cleared.
		/// </summary>
		private Coroutine _openQuestRoutine = null;
        
		protected override void OnSceneAwake() {
		    this.SceneName = "quest";
		}
        
		protected override void OnSceneStart() {
            
		}
        
		protected override void OnSceneUpdate() {
		}
        
		protected override void OnSceneEnabled() {
			// The coroutine starts before the open action is sent, but panel loading does not wait
			// on the server reply.
			_openQuestRoutine = StartCoroutine(OpenQuest());
			Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerQuest.SendQuestAction(
                Game.Play.Quest.PlayerQuest.ACT_TYPE_OPEN, 0);
		}
        
		protected override void OnSceneDisabled() {
			if ( _openQuestRoutine != null ) {
				StopCoroutine(_openQuestRoutine);
				_openQuestRoutine = null;
				Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, false );
			}
			// Sent on every disable, including when the panel never finished loading.
			Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerQuest.SendQuestAction(
                Game.Play.Quest.PlayerQuest.ACT_TYPE_CLOSE, 0);
			
			var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			if ( menu.PanelIsExist("panel_quest") ) {
				menu.SetPanelActive("panel_quest", false);
			}
		}
        
		protected override void OnSceneDestroy () {
		}
        
		private IEnumerator OpenQuest() {
			Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, true );            
    
			var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
			while ( !menu.PanelIsExist("panel_quest") ) {
				menu.LoadPanelAndActive("panel_quest", _anchor);
				yield return new WaitForSeconds( 0.2f );
			}
			
			
            
			Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading( Game.Core.Scene.LoadingType.normal, false );
			menu.SetPanelActive("panel_quest", true);
			// Cleared so that a later disable neither stops a finished routine nor hides the
			// indicator a second time.
			_openQuestRoutine = null;
		}
	}
}
