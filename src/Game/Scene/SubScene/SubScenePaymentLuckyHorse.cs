/*
 * Opens the lucky-horse payment panel once the server has answered. On enable, Progress is reset
 * and PLHState picks whether an open message or a load message is sent. A coroutine then shows the
 * loading indicator, waits for Progress to reach 1, loads the panel each frame until it exists,
 * and activates it. Disabling hides the panel and, if the coroutine is still running, stops it and
 * clears the indicator.
 */
using UnityEngine;
using System.Collections;
using TcpNet;

namespace Game.Scene.SubScene{
	public class SubScenePaymentLuckyHorse: Game.Core.Scene.SceneBase {
        public Transform Anchor;
        /// <summary>
        /// Non-null only while StartShowPanel is running. OnSceneDisabled uses it to tell whether
        /// the indicator still needs clearing.
        /// </summary>
        private Coroutine showPanelRoutine;
        protected override void OnSceneAwake() {
            this.SceneName = "payment_luck_horse";
        }

        protected override void OnSceneStart() {

        }

        protected override void OnSceneUpdate() {
        }

        protected override void OnSceneEnabled() {
            // Progress is reset here and is not set to 1 anywhere in this class. The coroutine
            // waits until something else sets it.
            Progress = 0;
            // State 1 sends the open message and state 2 the load message. Any other value returns
            // early, so no coroutine, indicator or panel appears.
            if (Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerPayment.PLHState == 1)
            {
                Game.Core.Common.SingletonBase<Game.Net.Gamble.GambleSendAgent>.Instance.SendOpenPLHMsg();
            }
            else if (Game.Core.Common.SingletonBase<Game.Play.Player>.Instance.PlayerPayment.PLHState == 2)
            {
                Game.Core.Common.SingletonBase<Game.Net.Gamble.GambleSendAgent>.Instance.SendLoadPLHMsg();
            }
            else
            {
                return;
            }
            showPanelRoutine = StartCoroutine(StartShowPanel());
        }

        protected override void OnSceneDisabled() {
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            if (menu.PanelIsExist("panel_payment_lucky_horse"))
            {
                menu.SetPanelActive("panel_payment_lucky_horse", false);
            }
            // Stopping the coroutine before it finishes would leave the loading indicator on, so
            // the indicator is turned off here as well.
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
            // Checks for exactly 1, so an intermediate Progress value keeps waiting.
            while (Progress != 1)
            {
                yield return null;
            }
            var menu = Game.Core.Common.SingletonBase<Game.Core.Gui.Panel.PanelManager>.Instance;
            while (!menu.PanelIsExist("panel_payment_lucky_horse"))
            {
                menu.LoadPanelAndActive("panel_payment_lucky_horse", Anchor);
                yield return null;
            }
            Game.Core.Common.SingletonBase<Game.Core.Scene.SceneManager>.Instance.ShowHorseLoading(Game.Core.Scene.LoadingType.normal, false);
            menu.SetPanelActive("panel_payment_lucky_horse", true);
            // Cleared on completion so that a later disable does not stop a finished routine or
            // hide the indicator again.
            showPanelRoutine = null;
        }

    }
}
