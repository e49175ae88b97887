/*
 * Shows the maintenance panel: the first enable loads it through a coroutine, activates it and
 * listens for its single button, which opens an external page, while later enables only reactivate
 * it. The flags _initDone, _loading and _initLoadDone work as in the login scene, so a disable
 * during a load stops it, and a destroy or a failed load makes the next enable load again.
 */
using TitanUtil;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Gui.Panel;
using UnityEngine;
using System;
using System.Collections;

namespace Game.Scene
{
	public sealed class SceneMaintenance : SceneBase
	{
		#region UnityEditor 
		
		public UIAnchor PanelAnchor
		{
			get 
			{
				return _panelAnchor;
			}
			set
			{
				_panelAnchor  = value;
			}
		}
		
		[SerializeField]
		private UIAnchor _panelAnchor;
		
		#endregion
		
		#region UI Binding
		
		private PanelMaintenance _panelMaintenance;
		
		#endregion
		
		private bool _initDone;
		
		private bool _loading;
		
		private bool _initLoadDone;
		
		private void Init()
		{
			if (_initDone)
			{
				return;
			}
			_loading = false;
			_initLoadDone = false;
			_initDone = true;
		}
		
		/// <summary>
		/// Clears the panel and the load flags so a later enable reloads; listeners are removed
		/// only in OnSceneDisabled, not here.
		/// </summary>
		private void UnInit()
		{
			if (_initDone)
			{
				_panelMaintenance = null;
				_initLoadDone = false;
				_initDone = false;
			}
			_loading = false;
		}
		
		private void InitPanelUI()
		{
			SingletonBase<PanelManager>.Instance.SetPanelActive("panel_maintenance", true);
		}
		
		/// <summary>
		/// Only event 1 is wired; the cast lets both branches of the conditional share one delegate
		/// type.
		/// </summary>
		private void SetPanelEventListener(bool listen)
		{
			if (null != _panelMaintenance)
			{
				var action = listen ? (Action<int, Action<PanelMaintenanceEvent>>)(_panelMaintenance.Event.AddListener): _panelMaintenance.Event.RemoveListener;
				action(1, OnBtnClick);
			}
		}
		
		private void PreloadAssetsDone()
		{
			if (!_initLoadDone)
			{
				Log.Error("PreloadAssets is not done.");
				return;
			}
			
			InitPanelUI();
			SetPanelEventListener(true);
			
			_loading = false;
		}
		
		private IEnumerator LoadPanel(string panelName, Transform parent)
		{
			LoadPanelRequest req = SingletonBase<PanelManager>.Instance.LoadPanel(panelName, parent);
			while (!req.IsDone)
			{
				yield return null;
			}
			
			if (null != req.PanelException)
			{
				Log.Error("{0}", req.PanelException.ToString());
				_loading = false;
				yield break;
			}
			
			_panelMaintenance = req.Panel as PanelMaintenance;
			_panelMaintenance.SetParent(this);
		}
		
		/// <summary>
		/// If LoadPanel failed, _panelMaintenance stays null and the method exits without marking
		/// the load done or calling EnableScene, so the next enable tries the load again.
		/// </summary>
		private IEnumerator PreloadAssets()
		{
			_loading = true;
			
			CoroutineAggregator aggregator = new CoroutineAggregator();
			
			aggregator.AddCoroutine(LoadPanel("panel_maintenance", this.PanelAnchor.transform), 0);
			
			IEnumerator aggregatorEnum = aggregator.ExecuteAll();
			while (aggregatorEnum.MoveNext())
			{
				yield return null;
			}
			
			if (null == _panelMaintenance)
			{
				_loading = false;
				yield break;
			}
			
			_initLoadDone = true;
			PreloadAssetsDone();
			
			SingletonBase<SceneManager>.Instance.EnableScene();
			yield break;
		}
		
		/// <summary>
		/// Unlike the login scene, Escape closes any open sub-scene, and the leave sub-scene opens
		/// only when no sub-scene is open.
		/// </summary>
		private void Switch2SubSceneLeave()
		{
			if (!curSubScene)
			{
				SwitchSubScene("leave", false);
			}
			else
			{
				CloseSubScene(curSubScene);
			}
		}

		private void HandledLinkFansWebsite()
		{
			Application.OpenURL("https://fans.example/webgame/app/app.php?id=202");
		}
		
		private void OnBtnClick(PanelMaintenanceEvent e)
		{
			switch (e.EventType)
			{
				case 1:
					HandledLinkFansWebsite();
					break;
				
				default:
					Log.Error("unknown event type({0})", e.EventType);
					break;
			}
		}
		
		#region SceneBase Override 
		
		protected override void OnSceneAwake()
		{
			SceneName = "maintenance";
		}
		
		protected override void OnSceneStart()
		{
			
		}
		
		protected override void OnSceneUpdate()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				Switch2SubSceneLeave();
			}
		}
		
		/// <summary>
		/// A load that is already running is not restarted; after a successful load, later enables
		/// only reactivate the panel and its listener.
		/// </summary>
		protected override void OnSceneEnabled()
		{
			Init();
			
			if (!_loading)
			{
				if (!_initLoadDone)
				{
					StartCoroutine(PreloadAssets());
				}
				else
				{
					PreloadAssetsDone();
				}
			}
		}
		
		/// <summary>
		/// Stopping the coroutines halts the panel load before _initLoadDone is set, so the next
		/// enable starts the load again.
		/// </summary>
		protected override void OnSceneDisabled()
		{
			if (_loading)
			{
				StopAllCoroutines();
				_loading = false;
			}
			
			if (null != _panelMaintenance)
			{
				SetPanelEventListener(false);
				_panelMaintenance.SetActive(false);
			}
		}
		
		protected override void OnSceneDestroy()
		{
			UnInit();
		}
		
		protected override void OnScenePreload()
		{
		}
		
		protected override void OnSceneSwitched()
		{
		}
		
		#endregion
	}
}
