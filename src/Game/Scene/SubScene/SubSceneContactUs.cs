/*
 * Opens the contact-us web view through ReportManager, at most once per LinkInterval seconds taken
 * from ConfigPlatform. When the web view closes, or when an enable comes too soon, it switches the
 * current scene to the "contactUs" sub-scene.
 */
using UnityEngine;
using System.Collections;

using Game.Common;
using Game.Core;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Web;
using Game.Core.Util;
using Game.Scene;
using Game.Conf;
using Game.Device;
using Game.Gui.Panel;
using TitanUtil;
using Game.Play;



namespace Game.Scene.SubScene
{
	public class SubSceneContactUs : SceneBase
	{
        /// <summary>
        /// Holds the Time.time of the last opening and starts at zero, so the first enable opens
        /// the view once Time.time exceeds LinkInterval.
        /// </summary>
        private float _timer;
		
		protected override void OnSceneAwake()
		{
            SceneName = "contactUs";
		}
		
		protected override void OnSceneStart()
		{
		}

		protected override void OnSceneUpdate()
		{
		}
		
		protected override void OnSceneEnabled()
		{
            CheckIntervalTimer();
		}
		
		protected override void OnSceneDisabled()
		{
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

        void CheckIntervalTimer()
        {
            ConfigPlatform config_platform = SingletonBase<ConfigManager>.Instance.GetConfig<ConfigPlatform>();
            // For example, with LinkInterval 10 and a last opening at 100, an enable at 105 only
            // switches sub-scenes, while an enable at 111 opens the view and stores 111.
            if (UnityEngine.Time.time > _timer + config_platform.LinkInterval)
            {
                OpenContactUsWebView();
                _timer = UnityEngine.Time.time;
            }
            else
            {
                SceneManager.Instance.CurScene.Switch2SubScene("contactUs");
            }
        }

        void OpenContactUsWebView()
        {
            double u_time = ReportManager.getNowUTCTime();
            SingletonBase<ReportManager>.Instance.UjReportMP(new ArrayList() { 0, u_time, 5 });
            // The close callback is registered after the report call, and it switches the scene
            // when the web view is destroyed.
            SingletonBase<ReportManager>.Instance.onDestroyWebView = OnCloseWebView;
        }

        void OnCloseWebView()
        {
            SceneManager.Instance.CurScene.Switch2SubScene("contactUs");
        }
	}
}
