/*
 * Shows the "panel_activity" panel behind the loading spinner. StartShowPanel asks for a load
 * every frame until the panel exists, activates it, and then waits until Progress is exactly 1.0
 * before hiding the spinner. ShowPanelWhenWaitTooLong forces Progress to 1.0 after five seconds,
 * which caps that wait. On disable the panel is hidden, and if StartShowPanel is still running it
 * is stopped and the spinner is closed.
 */
using UnityEngine;

using System.Collections;

using Game.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Play;


namespace Game.Scene.SubScene
{
	public class SubSceneActivity : SceneBase
	{
        public Transform Anchor;
        /// <summary>
        /// Holds the StartShowPanel coroutine while it runs and is set to null when it finishes, so
        /// OnSceneDisabled knows whether to stop it and hide the spinner.
        /// </summary>
        private Coroutine showPanelCoroutine;
		
		protected override void OnSceneAwake()
		{
			SceneName = "activity";
		}
		
		protected override void OnSceneStart()
		{
		}

		protected override void OnSceneUpdate()
		{
		}
		
		protected override void OnSceneEnabled()
		{
            // Progress is reset before the coroutines start, so StartShowPanel waits for a fresh
            // value on every enable.
            Progress = 0;
            showPanelCoroutine = StartCoroutine(StartShowPanel());
            StartCoroutine(ShowPanelWhenWaitTooLong());
		}
		
		protected override void OnSceneDisabled()
		{
            if (SingletonBase<PanelManager>.Instance.PanelIsExist("panel_activity"))
            {
                SingletonBase<PanelManager>.Instance.SetPanelActive("panel_activity", false);
            }

            if (showPanelCoroutine != null)
            {
                StopCoroutine(showPanelCoroutine);
                showPanelCoroutine = null;
                SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
            }
		}
		
		protected override void OnSceneDestroy()
		{
		}
		
		protected override void OnScenePreload()
		{
		}

		protected override void OnSceneSwitched()
		{
		}
        IEnumerator StartShowPanel()
        {
            SceneManager.Instance.ShowHorseLoading(LoadingType.normal, true);

            if (PanelManager.Instance.PanelIsExist("panel_activity"))
            {
                PanelManager.Instance.SetPanelActive("panel_activity", true);
            }

            // LoadPanel is called again on each frame until PanelIsExist reports the panel.
            while (!PanelManager.Instance.PanelIsExist("panel_activity"))
            {
                PanelManager.Instance.LoadPanel("panel_activity", Anchor);
                yield return null;
            }

            PanelManager.Instance.SetPanelActive("panel_activity", true);

            // This wait ends once Progress is 1.0, at the latest when ShowPanelWhenWaitTooLong
            // sets it five seconds after enable.
            while (Progress != 1.0f)
            {
                yield return null;
            }
            
            SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);
            PanelManager.Instance.SetPanelActive("panel_activity",true);
            showPanelCoroutine = null;


        }
        
        IEnumerator ShowPanelWhenWaitTooLong()
        {
            yield return new WaitForSeconds(5.0f);
            if (Progress != 1.0f)
                Progress = 1.0f;
        }
	}
}
