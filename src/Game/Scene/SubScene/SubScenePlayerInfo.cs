/*
 * Opens the player info panel after the server replies. Enabling resets Progress, asks the server
 * to show player info, and starts a coroutine that shows the loading indicator, waits for Progress
 * to equal 1, then loads the panel every 0.2 seconds until it exists. Disabling hides the panel
 * and, if the coroutine has not finished, stops it and clears the indicator.
 */
using UnityEngine;
using System.Collections;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubScenePlayerInfo: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        private Coroutine showPanelRoutine;
        protected override void OnSceneAwake() {
            this.SceneName = "player_info";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
        }
        
        protected override void OnSceneEnabled() {
            // Reset before the request so that a Progress of 1 left from an earlier visit does not
            // skip the wait.
            Progress = 0;
            Game.Core.Common.SingletonBase<Game.Net.Gamble.GambleSendAgent>.Instance.AskShowPlayerInfoPanel();
            showPanelRoutine = StartCoroutine(StartShowPanel());
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if (menu.PanelIsExist("panel_player_info"))
            {
                menu.SetPanelActive("panel_player_info", false);
            }
            // A non-null handle means the coroutine stopped mid-wait with the indicator still on,
            // so it is cleared here.
            if (showPanelRoutine != null)
            {
                StopCoroutine(showPanelRoutine);
                showPanelRoutine = null;
                Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading(Game.Core.Scene.LoadingType.normal, false);
            }
        }

        protected override void OnSceneDestroy () {
        }

        protected override void OnScenePreload() {
        }

        protected override void OnSceneSwitched () {
        }

        private IEnumerator StartShowPanel()
        {
            Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading(Game.Core.Scene.LoadingType.normal, true);
            while (Progress != 1)
            {
                yield return null;
            }
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            while (!menu.PanelIsExist("panel_player_info"))
            {
                menu.LoadPanelAndActive("panel_player_info", Anchor);
                // Retries every 0.2 seconds rather than every frame. Example: a panel that loads
                // after 0.5 s is found on the third check, at about 0.6 s.
                yield return new WaitForSeconds(0.2f);
            }
            Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading(Game.Core.Scene.LoadingType.normal, false);
            menu.SetPanelActive("panel_player_info", true);
            showPanelRoutine = null;
        }
	}
}
