/*
 * Tracks one asynchronous panel load. OnExecute hands a PanelBuilder the parent and panel name,
 * and the builder's callback first checks that the operation is still managed. Done then registers
 * the panel with PanelManager, applies the chosen after-load action, clears the loading entry and
 * runs every queued callback before completing the async operation. AfterPanelLoadedToDoState and
 * AddLoadedPanelCb only take effect if called before the build reaches Done.
 */
using System.Collections.Generic;
using Game.Core.Async;
using Game.Core.Common;
using TitanUtil;
using UnityEngine;

namespace Game.Core.Gui.Panel
{
	public sealed class LoadPanelRequest : AsyncOpBase
	{
		private PanelBase _panel;

		private PanelException _panelException;

		/// <summary>
		/// Callbacks queued by each caller that asked for this panel while it loaded; the list is
		/// created on the first add, and Done runs them once, in the order they were added.
		/// </summary>
		private List<PanelLoadedCb> _cbStructs;

		private AfterPanelLoaded _afterLoadedToDo;

		public PanelBase Panel
		{
			get
			{
				return _panel;
			}
		}

		public PanelException PanelException
		{
			get
			{
				// Built lazily from InternalError and then cached: internal error number 4 becomes
				// panel error 38, and any other becomes 39 carrying the internal error's text. An
				// exception already set by Done takes precedence.
				if (_panelException == null && InternalError != null)
				{
					switch (InternalError.No)
					{
					case 4:
						_panelException = new PanelException(38);
						break;
					default:
						_panelException = new PanelException(39, InternalError.ToString());
						break;
					}
				}
				return _panelException;
			}
		}

		public override ExceptionBase Error
		{
			get
			{
				return PanelException;
			}
		}

		public LoadPanelRequest(ulong id, float timeout)
			: base(id, timeout)
		{
			_panel = null;
			_panelException = null;
		}

		public void AfterPanelLoadedToDoState(int state)
		{
			_afterLoadedToDo = (AfterPanelLoaded)state;
		}

		public void AddLoadedPanelCb(PanelManager.PanelLoaded cb, object[] args)
		{
			if (_cbStructs == null)
			{
				_cbStructs = new List<PanelLoadedCb>();
			}
			PanelLoadedCb panelLoadedCb = new PanelLoadedCb();
			panelLoadedCb.cb = cb;
			panelLoadedCb.args = args;
			_cbStructs.Add(panelLoadedCb);
		}

		public void Done(PanelBase panel, Transform parent, string panelName, PanelException panelException)
		{
			_panel = panel;
			_panelException = panelException;
			PanelManager instance = SingletonBase<PanelManager>.Instance;
			// Parenting and registration happen only when a parent was given and the name is not
			// yet registered, so completing a request for an already-registered panel leaves its
			// placement alone.
			if (_panel != null && parent != null && instance.GetPanel(panelName) == null)
			{
				instance.SetInitPositionAfterSetParent(_panel.gameObject, parent.gameObject);
				instance.AddPanel(panelName, _panel);
			}
			if (_panel != null)
			{
				if (_afterLoadedToDo == AfterPanelLoaded.activePanel)
				{
					instance.SetPanelActive(panelName, true);
				}
				else if (_afterLoadedToDo == AfterPanelLoaded.switchPanel)
				{
					instance.SwitchPanel(panelName);
				}
				else if (_afterLoadedToDo == AfterPanelLoaded.dontDo)
				{
					_panel.gameObject.SetActive(false);
				}
			}
			// The loading entry is dropped before callbacks run, so a callback that asks for this
			// name again no longer finds it loading.
			instance.RemoveLoadingPanel(panelName);
			if (_cbStructs != null)
			{
				for (int i = 0; i < _cbStructs.Count; i++)
				{
					PanelLoadedCb panelLoadedCb = _cbStructs[i];
					if (panelLoadedCb.cb != null)
					{
						// Callbacks receive a null GameObject when the load produced no panel.
						panelLoadedCb.cb(panelName, (!(_panel != null)) ? null : _panel.gameObject, _panelException, panelLoadedCb.args);
					}
				}
			}
			// The base async operation completes last, after all panel bookkeeping and callbacks.
			Done(null);
		}

		protected override void OnExecute(params object[] args)
		{
			// args arrive as (builder, parent) from PanelManager.DoLoadPanel; the parent and name
			// come back to CbBuildPanelRequest as its args[0] and args[1].
			PanelBuilder panelBuilder = args[0] as PanelBuilder;
			panelBuilder.Build(CbBuildPanelRequest, args[1], panelBuilder.PanelName);
		}

		private void CbBuildPanelRequest(PanelCtrl panelCtrl, PanelException panelException, params object[] args)
		{
			// If the async manager no longer tracks this operation, the freshly built panel is
			// destroyed and there is no registration and no callback.
			if (!SingletonBase<AsyncOpManager>.Instance.HasManagedAsyncOp(Id))
			{
				if (panelCtrl != null)
				{
					panelCtrl.Destroy();
				}
				return;
			}
			// A failed build logs and finishes with the error, so the loading entry is removed and
			// callbacks learn of the failure.
			if (panelCtrl == null)
			{
				Log.Warn(panelException.Message);
				Done(null, args[0] as Transform, args[1] as string, panelException);
				return;
			}
			PanelBase component = panelCtrl.gameObject.GetComponent<PanelBase>();
			Transform parent = args[0] as Transform;
			string text = args[1] as string;
			// A built object without a PanelBase component fails with error 35 and the panel name.
			if (component == null)
			{
				panelException = new PanelException(35, text);
				Done(null, parent, text, panelException);
			}
			else
			{
				Done(component, parent, text, panelException);
			}
		}
	}
}
