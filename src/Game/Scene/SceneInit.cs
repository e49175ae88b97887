/*
 * Starts the game: on start it initialises the Facebook wrapper and then switches to the prelogin
 * scene with loading shown. In develop builds, before switching, it creates three debug objects
 * from Resources through nested coroutine aggregators and configures the FPS counter. Each creator
 * waits on a bounded loop and logs a warning instead of instantiating when its prefab is null. The
 * logo coroutine and logoObj are not started from any of this scene's hooks.
 */
using Game.Core.Common;
using Game.Conf;
using Game.Core.Conf;
using Game.Core.Scene;
using Game.Core.Data;
using TitanUtil;

using System;
using System.Collections;

using UnityEngine;

namespace Game.Scene
{
	public sealed class SceneInit : SceneBase
	{
		/// <summary>
		/// Prefab instantiated only by ShowLogo.
		/// </summary>
		public GameObject logoObj;

		public SceneInit ()
		{

		}

		#region BaseScene
		protected override void OnSceneAwake ()
		{

		}

		protected override void OnSceneStart ()
		{

            // Facebook setup runs before the prelogin switch is started.
            FacebookCombo.init();

			// Started by name, so StopCoroutine with the same string can stop it.
			StartCoroutine ( "SwitchToPrelogin" );
		}

		protected override void OnSceneUpdate ()
		{

		}
		
		protected override void OnSceneEnabled ()
		{

		}

		protected override void OnSceneDisabled ()
		{

		}

		protected override void OnSceneDestroy ()
		{
			
		}

		protected override void OnScenePreload ()
		{
			
		}

		protected override void OnSceneSwitched ()
		{
			
		}
		#endregion

		IEnumerator ShowLogo ()
		{
			//show logo
            Instantiate(logoObj);

			// Holds for four seconds after the logo is created.
			yield return new WaitForSeconds ( 4f );

			SwitchToPrelogin ();
		}

		IEnumerator SwitchToPrelogin ()
		{
            ConfigPatch conf = SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance();

            // Debug objects are created only when the config patch is in develop mode.
            if (conf.ApkDevMode == APK_DEV_MODE.Develop)
            {
                //Debug objects
                CoroutineAggregator aggregator = new CoroutineAggregator();
                // The aggregator's enumerator is stepped by hand, one frame per step, so the scene
                // switch below waits until every debug creator has finished.
                aggregator.AddCoroutine(CreateDebugObjects(), 0);
                System.Collections.IEnumerator enumerator = aggregator.ExecuteAll();
                while (enumerator.MoveNext()) { yield return null; }
            }

		    bool bShowLoading = true;
			// Switches scenes with the loading display turned on.
			SingletonBase<SceneManager>.Instance.SwitchScene ( "prelogin", bShowLoading );

			yield break;
		}

		IEnumerator CreateDebugObjects()
		{
			// Groups the three creators in one aggregator; the 0 argument is passed through as
			// given.
			var aggregator = new CoroutineAggregator();

            //Create advanced fps counter
            aggregator.AddCoroutine(CreateFpsCounterObject(), 0);

            //Create console object
            aggregator.AddCoroutine(CreateTitanConsoleObject(), 0);

            //Create CUDLR object
            aggregator.AddCoroutine(CreateCUDLRServerObject(), 0);

			var enumerator = aggregator.ExecuteAll();

		    // Advances the aggregated creators one step per frame until none are left.
		    while (enumerator.MoveNext()) 
			    yield return null;

			yield break;
		}

        IEnumerator CreateFpsCounterObject()
        {
            // Resources.Load returns synchronously, so temp is already final when the wait loop
            // checks it.
            UnityEngine.Object temp = Resources.Load(string.Format("DebugObject/{0}", "Advanced FPS Counter"));

            short count = 0;
            // If temp is null, the loop waits ten 0.1-second steps (about one second), and count
            // then reaches 10. If temp is non-null, count stays 0 and the object is created.
            while (temp == null && count < 10)
            {
                yield return new WaitForSeconds(0.1f);
                count += 1;
            }
            // When count reaches 10, a warning is logged and nothing is instantiated.
            if (count >= 10)
            {
                Log.Warn("{0} create fail.", "Advanced FPS Counter");
                yield break;
            }

            Instantiate(temp);

            // Runs after Instantiate so that AFPSCounter.Instance refers to the object just
            // created.
            InitAdvancedFpsCounter();

            yield break;
        }

        IEnumerator CreateTitanConsoleObject()
        {
            // Loaded from the same DebugObject folder and bounded by the same ten-step wait as the
            // FPS counter.
            UnityEngine.Object temp = Resources.Load(string.Format("DebugObject/{0}", "TitanConsole"));

            short count = 0;
            while (temp == null && count < 10)
            {
                yield return new WaitForSeconds(0.1f);
                count += 1;
            }
            if (count >= 10)
            {
                Log.Warn("{0} create fail.", "TitanConsole");
                yield break;
            }

            Instantiate(temp);

            yield break;
        }

        IEnumerator CreateCUDLRServerObject()
        {
            // The same pattern applies: if the prefab is null, the coroutine waits about one
            // second, logs a warning, and creates nothing.
            UnityEngine.Object temp = Resources.Load(string.Format("DebugObject/{0}", "CUDLR Server"));

            short count = 0;
            while (temp == null && count < 10)
            {
                yield return new WaitForSeconds(0.1f);
                count += 1;
            }
            if (count >= 10)
            {
                Log.Warn("{0} create fail.", "CUDLR Server");
                yield break;
            }

            Instantiate(temp);

            yield break;
        }

        // init advanced fps counter
        void InitAdvancedFpsCounter()
        {
            // to keep between scenes
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.keepAlive = true;

            // Normal mode keeps the counter active and visible.
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.OperationMode = CodeStage.AdvancedFPSCounter.AFPSCounterOperationMode.Normal;

            // position offset, by default it's pretty small and at the screen edge so can require adjusting for different devices and screen size, etc.
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.AnchorsOffset = new Vector2(70f, 5f);

            // change labels anchors to accommodate text
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.fpsCounter.Anchor = CodeStage.AdvancedFPSCounter.Labels.LabelAnchor.UpperLeft;
            // The FPS label refreshes every 0.2 seconds, and its average and min/max values reset
            // on each new scene.
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.fpsCounter.UpdateInterval = 0.2f;
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.fpsCounter.resetAverageOnNewScene = true;
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.fpsCounter.resetMinMaxOnNewScene = true;
            // Memory goes in the upper right and device info in the lower left, so the three
            // labels do not overlap the upper-left FPS label.
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.memoryCounter.Anchor = CodeStage.AdvancedFPSCounter.Labels.LabelAnchor.UpperRight;
            CodeStage.AdvancedFPSCounter.AFPSCounter.Instance.deviceInfoCounter.Anchor = CodeStage.AdvancedFPSCounter.Labels.LabelAnchor.LowerLeft;

            ((Component)CodeStage.AdvancedFPSCounter.AFPSCounter.Instance).gameObject.layer = LayerMask.NameToLayer("System");
        }
	}
}
