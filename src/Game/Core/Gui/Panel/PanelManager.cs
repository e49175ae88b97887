/*
 * Registers loaded UI panels by name, starts their loads without duplicates, and keeps NGUI depth
 * order among the active panels of each layer. A load call checks the registry first, then
 * _loadingPanels, so concurrent requests for one name share a single LoadPanelRequest. Otherwise
 * it creates a managed async operation that builds the panel; that request's Done parents and
 * registers the panel, applies the switch, activate or hide action, and removes the loading entry.
 * topPanel holds the panel made current by SwitchPanel, and _layerActivePanels keeps per-layer
 * stacks whose last entry sits on top.
 */
using System;
using System.Collections.Generic;
using Game.Core.Async;
using Game.Core.Common;
using TitanUtil;
using UnityEngine;

namespace Game.Core.Gui.Panel
{
	//! PanelManager
	public class PanelManager : SingletonBase<PanelManager>
	{
		public delegate void PanelLoaded(string panelName, GameObject panelGo, PanelException exception, object[] args);

		private PanelBase topPanel;

		private Dictionary<string, PanelBase> _panels;

		/// <summary>
		/// In-flight loads by panel name; an entry lives from DoLoadPanel until the request's Done
		/// calls RemoveLoadingPanel.
		/// </summary>
		private Dictionary<string, LoadPanelRequest> _loadingPanels;

		/// <summary>
		/// Active panels per layer in stacking order; the last element is the one currently highest
		/// in depth.
		/// </summary>
		private Dictionary<int, List<PanelBase>> _layerActivePanels;

		public PanelBase TopPanel
		{
			get
			{
				return topPanel;
			}
		}

		/// <summary>
		/// Only unregisters the name; the panel's GameObject stays in the scene.
		/// </summary>
		public void RemovePanel(string panelName)
		{
			if (_panels.ContainsKey(panelName))
			{
				_panels[panelName] = null;
				_panels.Remove(panelName);
			}
		}

		public void SetPanelActive(string panelName, bool active)
		{
			if (!PanelIsExist(panelName))
			{
				Log.Warn("The panel({0}) was not loaded.", panelName);
				return;
			}
			PanelBase panelBase = _panels[panelName];
			panelBase.SetActive(active);
		}

		/// <summary>
		/// The previous current panel is hidden before the new one is shown and recorded; an
		/// unregistered name changes nothing.
		/// </summary>
		public void SwitchPanel(string panelName)
		{
			if (!PanelIsExist(panelName))
			{
				Log.Warn("The panel({0}) was not loaded.", panelName);
				return;
			}
			if (topPanel != null)
			{
				topPanel.SetActive(false);
				topPanel = null;
			}
			SetPanelActive(panelName, true);
			PanelBase panel = GetPanel(panelName);
			topPanel = panel;
		}

		/// <summary>
		/// Moves the panel to the end of its layer's stack. Removing it first keeps it from being
		/// measured against itself, and its depth is raised just enough to sit above the previous
		/// top.
		/// </summary>
		public void AddTopPanelWhenActive(PanelBase panel)
		{
			int layer = panel.gameObject.layer;
			if (!_layerActivePanels.ContainsKey(layer))
			{
				_layerActivePanels[layer] = new List<PanelBase>();
			}
			if (_layerActivePanels[layer].Contains(panel))
			{
				_layerActivePanels[layer].Remove(panel);
			}
			int depthShift = CalculateTopPanelDepthAdjustment(layer, panel);
			if (depthShift > 0)
			{
				NGUITools.AdjustDepth(panel.gameObject, depthShift);
			}
			_layerActivePanels[layer].Add(panel);
		}

		/// <summary>
		/// Drops the panel from its layer stack and clears topPanel if it was the current one; a
		/// layer never seen before is ignored.
		/// </summary>
		public void RemoveTopPanelWhenInactive(PanelBase panel)
		{
			int layer = panel.gameObject.layer;
			if (!_layerActivePanels.ContainsKey(layer))
			{
				return;
			}
			_layerActivePanels[layer].Remove(panel);
			if (topPanel != null && topPanel == panel)
			{
				topPanel = null;
			}
		}

		public T GetPanel<T>(string panelName) where T : PanelBase
		{
			return GetPanel(panelName) as T;
		}

		public PanelBase GetPanel(string panelName)
		{
			if (_panels.ContainsKey(panelName))
			{
				return _panels[panelName];
			}
			return null;
		}

		/// <summary>
		/// An existing registration under the same name is kept, and the new panel is ignored.
		/// </summary>
		public void AddPanel(string panelName, PanelBase panel)
		{
			if (_panels == null)
			{
				_panels = new Dictionary<string, PanelBase>();
			}
			if (!PanelIsExist(panelName))
			{
				_panels[panelName] = panel;
			}
		}

		/// <summary>
		/// Resets the local transform to identity under the new parent. If the layers differ, it
		/// copies the parent's layer to every descendant, inactive ones included;
		/// GetComponentsInChildren returns the root too, which is skipped because it was already
		/// set.
		/// </summary>
		public void SetInitPositionAfterSetParent(GameObject panelGo, GameObject parent)
		{
			panelGo.transform.parent = parent.transform;
			panelGo.transform.localPosition = Vector3.zero;
			panelGo.transform.localRotation = Quaternion.identity;
			panelGo.transform.localScale = Vector3.one;
			if (panelGo.layer != parent.layer)
			{
				panelGo.layer = parent.layer;
				Transform[] componentsInChildren = panelGo.GetComponentsInChildren<Transform>(true);
				foreach (Transform transform in componentsInChildren)
				{
					if (!(panelGo.transform == transform))
					{
						transform.gameObject.layer = parent.layer;
					}
				}
			}
		}

		public void RemoveLoadingPanel(string panelName)
		{
			_loadingPanels.Remove(panelName);
		}

		/// <summary>
		/// These three return the request so callers can wait on it; for a fresh load they differ
		/// only in the action Done takes: leave hidden, switch to it, or activate it.
		/// </summary>
		public LoadPanelRequest LoadPanel(string panelName, Transform parent)
		{
			return DoLoadPanel(panelName, parent, AfterPanelLoaded.dontDo);
		}

		public LoadPanelRequest LoadPanelAndSwitch(string panelName, Transform parent)
		{
			return DoLoadPanel(panelName, parent, AfterPanelLoaded.switchPanel);
		}

		public LoadPanelRequest LoadPanelAndActive(string panelName, Transform parent)
		{
			return DoLoadPanel(panelName, parent, AfterPanelLoaded.activePanel);
		}

		/// <summary>
		/// The callback overloads answer at once for a registered panel: LoadPanel leaves it as is,
		/// LoadPanelAndSwitch switches to it, and LoadPanelAndActive activates its GameObject
		/// before the callback.
		/// </summary>
		public void LoadPanel(string panelName, Transform parent, PanelLoaded cb, params object[] args)
		{
			if (PanelIsExist(panelName))
			{
				GameObject gameObject = GetPanel(panelName).gameObject;
				if (cb != null)
				{
					cb(panelName, gameObject, null, args);
				}
			}
			else
			{
				DoLoadPanel(panelName, parent, cb, AfterPanelLoaded.dontDo, args);
			}
		}

		public void LoadPanelAndSwitch(string panelName, Transform parent, PanelLoaded cb, params object[] args)
		{
			if (PanelIsExist(panelName))
			{
				GameObject gameObject = GetPanel(panelName).gameObject;
				SwitchPanel(panelName);
				if (cb != null)
				{
					cb(panelName, gameObject, null, args);
				}
				return;
			}
			LoadPanelRequest loadPanelRequest = null;
			// A load already in flight only gets this callback queued; its original after-load
			// action is kept, not changed to switch.
			if (PanelIsLoading(panelName))
			{
				loadPanelRequest = _loadingPanels[panelName];
				loadPanelRequest.AddLoadedPanelCb(cb, args);
			}
			else
			{
				DoLoadPanel(panelName, parent, cb, AfterPanelLoaded.switchPanel, args);
			}
		}

		public void LoadPanelAndActive(string panelName, Transform parent, PanelLoaded cb, params object[] args)
		{
			if (PanelIsExist(panelName))
			{
				GameObject gameObject = GetPanel(panelName).gameObject;
				gameObject.SetActive(true);
				if (cb != null)
				{
					cb(panelName, gameObject.gameObject, null, args);
				}
			}
			else
			{
				DoLoadPanel(panelName, parent, cb, AfterPanelLoaded.activePanel, args);
			}
		}

		public bool PanelIsExist(string panelName)
		{
			return GetPanel(panelName) != null;
		}

		public bool PanelIsLoading(string panelName)
		{
			return _loadingPanels != null && _loadingPanels.ContainsKey(panelName);
		}

		/// <summary>
		/// Destroys every registered panel and empties the registry and layer stacks; in-flight
		/// entries in _loadingPanels are left as they are.
		/// </summary>
		public void ClearAndDestroyAllPanel()
		{
			topPanel = null;
			if (_layerActivePanels != null)
			{
				_layerActivePanels.Clear();
			}
			if (_panels != null)
			{
				foreach (PanelBase value in _panels.Values)
				{
					UnityEngine.Object.Destroy(value.gameObject);
				}
				_panels.Clear();
			}
		}

		private void Awake()
		{
			topPanel = null;
			_panels = new Dictionary<string, PanelBase>();
			_loadingPanels = new Dictionary<string, LoadPanelRequest>();
			_layerActivePanels = new Dictionary<int, List<PanelBase>>();
		}

		private void OnDestroy()
		{
			if (_panels != null)
			{
				foreach (PanelBase value in _panels.Values)
				{
					if (value != null)
					{
						UnityEngine.Object.Destroy(value.gameObject);
					}
				}
			}
			topPanel = null;
			_loadingPanels.Clear();
			_loadingPanels = null;
			_layerActivePanels.Clear();
			_layerActivePanels = null;
		}

		/// <summary>
		/// Takes the highest depth among the UIPanel on the layer's current top entry and all its
		/// child UIPanels, inactive ones included. It compares that with only the new panel's own
		/// root UIPanel depth and returns the shift needed to exceed it. Example: a top root at
		/// depth 5 with a child at 7 gives a maximum of 7. A new panel at depth 3 returns 7 - 3 + 1
		/// = 5 and so reaches 8; at depth 7 it returns 1; at depth 10 it returns 0. An empty or
		/// unknown layer returns 0.
		/// </summary>
		private int CalculateTopPanelDepthAdjustment(int layer, PanelBase topPanel)
		{
			int maxDepth = 0;
			if (!_layerActivePanels.ContainsKey(layer) || _layerActivePanels[layer].Count == 0)
			{
				return maxDepth;
			}
			int topIndex = _layerActivePanels[layer].Count - 1;
			PanelBase panelBase = _layerActivePanels[layer][topIndex];
			UIPanel topUIPanel = panelBase.gameObject.GetComponent<UIPanel>();
			maxDepth = topUIPanel.depth;
			UIPanel[] componentsInChildren = panelBase.gameObject.GetComponentsInChildren<UIPanel>(true);
			foreach (UIPanel child in componentsInChildren)
			{
				if (child.depth > maxDepth)
				{
					maxDepth = child.depth;
				}
			}
			UIPanel newUIPanel = topPanel.gameObject.GetComponent<UIPanel>();
			return (maxDepth < newUIPanel.depth) ? 0 : (maxDepth - newUIPanel.depth + 1);
		}

		/// <summary>
		/// For a registered panel, a new request is created and finished at once with Done. An
		/// in-flight load returns the shared request and ignores state. Otherwise the request, with
		/// a timeout value of 120, is recorded as loading before Execute starts the build.
		/// </summary>
		private LoadPanelRequest DoLoadPanel(string panelName, Transform parent, AfterPanelLoaded state)
		{
			LoadPanelRequest loadPanelRequest = null;
			if (PanelIsExist(panelName))
			{
				loadPanelRequest = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<LoadPanelRequest>(120f);
				loadPanelRequest.Done(GetPanel(panelName), parent, panelName, null);
				return loadPanelRequest;
			}
			if (PanelIsLoading(panelName))
			{
				loadPanelRequest = _loadingPanels[panelName];
				return loadPanelRequest;
			}
			PanelBuilder panelBuilder = new PanelBuilder(panelName);
			loadPanelRequest = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<LoadPanelRequest>(120f);
			loadPanelRequest.AfterPanelLoadedToDoState((int)state);
			AddLoadingPanel(panelName, loadPanelRequest);
			loadPanelRequest.Execute(panelBuilder, parent);
			return loadPanelRequest;
		}

		/// <summary>
		/// When the name is loading, cb is queued on the shared request and nothing new starts. For
		/// a new load, the callback and action are set before the request is recorded as loading
		/// and executed.
		/// </summary>
		private void DoLoadPanel(string panelName, Transform parent, PanelLoaded cb, AfterPanelLoaded state, params object[] args)
		{
			LoadPanelRequest loadPanelRequest = null;
			if (PanelIsExist(panelName))
			{
				if (cb != null)
				{
					GameObject gameObject = GetPanel(panelName).gameObject;
					cb(panelName, gameObject, null, args);
				}
			}
			else if (PanelIsLoading(panelName))
			{
				loadPanelRequest = _loadingPanels[panelName];
				loadPanelRequest.AddLoadedPanelCb(cb, args);
				return;
			}
			PanelBuilder panelBuilder = new PanelBuilder(panelName);
			loadPanelRequest = SingletonBase<AsyncOpManager>.Instance.CreateManagedAsyncOp<LoadPanelRequest>(120f);
			loadPanelRequest.AddLoadedPanelCb(cb, args);
			loadPanelRequest.AfterPanelLoadedToDoState((int)state);
			AddLoadingPanel(panelName, loadPanelRequest);
			loadPanelRequest.Execute(panelBuilder, parent);
		}

		/// <summary>
		/// The first request recorded for a name wins; a later add for the same name is ignored.
		/// </summary>
		private void AddLoadingPanel(string panelName, LoadPanelRequest req)
		{
			if (_loadingPanels == null)
			{
				_loadingPanels = new Dictionary<string, LoadPanelRequest>();
			}
			if (!_loadingPanels.ContainsKey(panelName))
			{
				_loadingPanels.Add(panelName, req);
			}
		}
	}
}
