using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Core.Asset;
using Game.Core.Common;
using Game.Core.Net;
using Game.Core.TcpNet;
using Game.Gui.Panel.Interface;

namespace Game.Core.Scene
{
	public abstract class SceneBase : MonoBehaviour
	{
		/// <summary>
		/// The scene type.
		/// </summary>
		[SerializeField]
		private SceneType _type = SceneType.Sub;

		/// <summary>
		/// The name of the main or sub scene.
		/// </summary>
		private String _sceneName;

		/// <summary>
		/// The loaded scene is done.
		/// </summary>
		private bool _done;

		/// <summary>
		/// The loaded scene is ready.
		/// </summary>
		private bool _ready;

		/// <summary>
		/// The sub scenes of the main scene.
		/// </summary>
		private List<SceneBase> _subScenes;

		/// <summary>
		/// The coroutine that switches the sub scene.
		/// </summary>
		private IEnumerator _switchSubSceneCoroutine;

		/// <summary>
		/// The current sub scene.
		/// </summary>
		protected SceneBase curSubScene;

		/// <summary>
		/// The scene parent.
		/// </summary>
		[SerializeField]
		private SceneBase _sceneParent;

		/// <summary>
		/// The net receiver.
		/// </summary>
		private NetReceiverBase _netRecvd;

		/// <summary>
		/// The name to sub scene index.
		/// </summary>
		private Dictionary<String, int> _name2SubSceneIdx;

		/// <summary>
		/// The type to sub scene index.
		/// </summary>
		private Dictionary<Type, int> _type2SubSceneIdx;

		/// <summary>
		/// The loading progress.
		/// </summary>
		private float _progress;

		protected abstract void OnSceneAwake();

		protected abstract void OnSceneStart();

		protected abstract void OnSceneUpdate();

		protected abstract void OnSceneEnabled();

		protected abstract void OnSceneDisabled();

		protected abstract void OnSceneDestroy();

		/// <summary>
		/// Gets the name of the main or sub scene.
		/// </summary>
		/// <value>The name of the main or sub scene.</value>
		public string SceneName
		{
			get
			{
				return _sceneName;
			}
			protected set
			{
				_sceneName = value;
			}
		}

		/// <summary>
		/// Gets the done.
		/// </summary>
		/// <value>The done.</value>
		public bool IsDone
		{
			get
			{
				// A scene that became ready and was then deactivated reports done even if _done
				// was never set, so a hidden sub scene never holds up a waiting caller.
				return _ready && !base.gameObject.activeInHierarchy || _done;
			}
			protected set
			{
				if (_done != value)
				{
					// Marking done is ignored while the object is inactive in the hierarchy;
					// clearing it is always allowed.
					if (value && !IsActive)
					{
						return;
					}
					_done = value;
					// Only a sub scene reports to Parent, and only on the false-to-true change,
					// because the outer check skips setting the same value again.
					if (_done && SceneType == SceneType.Sub)
					{
						Parent.SubSceneIsDone(SceneName);
					}
				}
			}
		}

		/// <summary>
		/// Gets the scene is ready.
		/// </summary>
		/// <value>The scene <c>is ready</c>.</value>
		public bool IsReady
		{
			get
			{
				return _ready;
			}
			protected set
			{
				_ready = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is preloadings.
		/// </summary>
		/// <value><c>true</c> if this instance is preloadings; otherwise, <c>false</c>.</value>
		public bool IsPreloading
		{
			get;
			protected set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is unloaded.
		/// </summary>
		/// <value><c>true</c> if this instance is unloaded; otherwise, <c>false</c>.</value>
		public bool IsUnloaded
		{
			get;
			protected set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is active.
		/// </summary>
		/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
		public bool IsActive
		{
			get
			{
				return base.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Gets the type of the scene.
		/// </summary>
		/// <value>The type of the scene.</value>
		public SceneType SceneType
		{
			get
			{
				return _type;
			}
			protected set
			{
				_type = value;
			}
		}

		/// <summary>
		/// Gets or sets the progress.
		/// If main scene is still loading other scene(sub scene,etc), the progress equals other scene's all progress.
		/// </summary>
		/// <value>The progress.</value>
		public float Progress
		{
			get
			{
				int count = 0;
				float progress = _progress;
				if (SceneType == SceneType.Main)
				{
					for (int idx = 0; idx < _subScenes.Count; idx++)
					{
						SceneBase subScene = _subScenes[idx];
						// Entries are taken from children whose type is not Main, so this filter
						// only matters if a scene's type is changed after Awake.
						if (subScene.SceneType != SceneType.Sub) continue;

						if (subScene.IsPreloading || subScene.IsActive)
						{
							progress += subScene.Progress;
							count++;
						}
					}
					return Mathf.Clamp(progress / (count + 1), 0f, 1f);
				}
				else
				{
					return progress;
				}
			}

			set
			{
				// Stored values are kept in [0, 1]; for a main scene the getter may still return a
				// blended value that differs from what was set.
				_progress = Mathf.Clamp(value, 0f, 1f);
			}
		}

		/// <summary>
		/// Gets the scene parent.
		/// </summary>
		/// <value>The scene parent.</value>
		protected SceneBase Parent
		{
			get
			{
				return _sceneParent;
			}
		}

		/// <summary>
		/// Gets or sets the net receiver.
		/// </summary>
		/// <value>
		/// The net receiver.
		/// </value>
		protected NetReceiverBase netReceiver
		{
			get
			{
				return _netRecvd;
			}
			set
			{
				_netRecvd = value;
				// Setting this also registers the receiver with NetAgent, so assign it through the
				// property rather than the field.
				NetAgent.Instance.SetCbNetReceiver(_netRecvd);
			}
		}

		/// <summary>
		/// Sets the scene active status.
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public void SetActive(bool active)
		{
			// activeInHierarchy can be false while activeSelf is true under an inactive parent;
			// then SetActive(true) changes nothing visible.
			if (base.gameObject.activeInHierarchy != active)
			{
				base.gameObject.SetActive(active);
			}
			else if (active && base.gameObject.activeInHierarchy)
			{
				// Already active, so Unity raises no OnEnable; calling it directly resets done and
				// progress and re-notifies the parent as a fresh enable would.
				OnEnable();
			}
		}

		/// <summary>
		/// When scene has been switched that call SceneSwitched, which calls OnSceneSwitched.
		/// If scene is main scene, then we unload unused assets; otherwise the parent is notified.
		/// </summary>
		public void SceneSwitched()
		{
			OnSceneSwitched();
			if (_type == SceneType.Main)
			{
				AssetsManager.Instance.UnloadUnusedAssets();
			}
			else
			{
				// Sub scenes require Parent to be set; a sub scene with no main ancestor throws
				// here.
				Parent.SubSceneSwitched(SceneName);
			}
		}

		/// <summary>
		/// Gets the sub scene.
		/// </summary>
		/// <returns>The sub scene.</returns>
		/// <param name="name">Name.</param>
		public SceneBase GetSubScene(string name)
		{
			if (_type != SceneType.Main)
			{
				return null;
			}
			// Lookup tables are filled in Start, so before Start every name or type lookup returns
			// null.
			if (!_name2SubSceneIdx.ContainsKey(name))
			{
				return null;
			}
			int idx = _name2SubSceneIdx[name];
			return GetSubScene(idx);
		}

		/// <summary>
		/// Gets the sub scene.
		/// </summary>
		/// <returns>The sub scene.</returns>
		/// <typeparam name="T">The 1st type parameter.</typeparam>
		public T GetSubScene<T>() where T : SceneBase
		{
			if (_type != SceneType.Main)
			{
				return null;
			}
			Type type2 = typeof(T);
			if (!_type2SubSceneIdx.ContainsKey(type2))
			{
				return null;
			}
			int idx = _type2SubSceneIdx[type2];
			return GetSubScene(idx) as T;
		}

		/// <summary>
		/// Gets the sub scene.
		/// </summary>
		/// <returns>The sub scene.</returns>
		/// <param name="idx">Index.</param>
		public SceneBase GetSubScene(int idx)
		{
			if (_type != SceneType.Main)
			{
				return null;
			}
			// Negative indexes are not checked and would throw.
			if (_subScenes.Count > idx)
			{
				return _subScenes[idx];
			}
			return null;
		}

		/// <summary>
		/// Preload scene .
		/// </summary>
		public void Preload()
		{
			IsPreloading = true;
			OnScenePreload();
		}

		/// <summary>
		/// Unload scene.
		/// </summary>
		public void Unload()
		{
			OnSceneUnload();
			IsUnloaded = true;
		}

		/// <summary>
		/// Subs the scene enabled.
		/// Note: this method can be called by sub scene.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		public void SubSceneEnabled(string subSceneName)
		{
			if (SceneType != SceneType.Main)
			{
				return;
			}
			OnSubSceneEnabled(subSceneName);
		}

		/// <summary>
		/// Subs the scene disabled.
		/// Note: this method can be called by sub scene.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		public void SubSceneDisabled(string subSceneName)
		{
			if (SceneType != SceneType.Main)
			{
				return;
			}
			OnSubSceneDisabled(subSceneName);
		}


		/// <summary>
		/// Subs the scene switched.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		public void SubSceneSwitched(string subSceneName)
		{
			if (SceneType != SceneType.Main)
			{
				return;
			}
			OnSubSceneSwitched(subSceneName);
		}

		/// <summary>
		/// Subs the scene is done.
		/// Note: this method can be called by sub scene.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		public void SubSceneIsDone(string subSceneName)
		{
			if (SceneType != SceneType.Main)
			{
				return;
			}
			OnSubSceneIsDone(subSceneName);
		}

		protected virtual void OnSceneUnload()
		{
		}

		protected virtual void OnScenePreload()
		{
		}

		protected virtual void OnSceneSwitched()
		{
		}

		protected virtual void OnSubSceneEnabled(string subSceneName)
		{
		}

		protected virtual void OnSubSceneDisabled(string subSceneName)
		{
		}

		protected virtual void OnSubSceneIsDone(string subSceneName)
		{
		}

		protected virtual void OnSubSceneSwitched(string subSceneName)
		{
		}

		/// <summary>
		/// Does the switch sub scene.
		/// </summary>
		/// <returns>The switch sub scene.</returns>
		/// <param name="subSceneName">Sub scene name.</param>
		protected virtual IEnumerator DoSwitchSubScene(string subSceneName, ILoadingBehavior loadingBehavior)
		{
			// Two paths: with no scene load in progress the given loading panel is driven here;
			// otherwise this waits on the SceneManager's own loading panel and progress.
			if (!SceneManager.Instance.isLoading)
			{
				SceneManager.Instance.SetColliderEnable(true);

				loadingBehavior.DoFlyIn();
				while (!loadingBehavior.IsFlyedIn())
				{
					yield return null;
				}

				SceneBase subScene = GetSubScene(subSceneName);
				// The previous sub scene is deactivated only after the panel has covered the
				// screen.
				ChangeCurSubScene(subSceneName);
				subScene.SetActive(true);

				while (!loadingBehavior.RunDone())
				{
					// Runs until the loading behaviour says it is done; sub scene progress is only
					// shown, it does not end the loop.
					loadingBehavior.UpdateProgressBar(subScene.Progress);
					yield return null;
				}

				loadingBehavior.DoFlyOut();
				while (!loadingBehavior.IsFlyedOut())
				{
					yield return null;
				}

				// Collider enabled at the start and disabled here, around the whole fly-in/out
				// sequence.
				SceneManager.Instance.SetColliderEnable(false);

				// SceneSwitched fires after the panel has left, so OnSceneSwitched sees the final
				// visible state.
				subScene.SceneSwitched();
			}
			else
			{
				while (SceneManager.Instance.LoadingPanelWaitFlyingIn())
				{
					yield return null;
				}

				SceneBase subScene = GetSubScene(subSceneName);
				ChangeCurSubScene(subSceneName);
				subScene.SetActive(true);

				while (SceneManager.Instance.isLoading)
				{
					yield return null;
				}

				while (SceneManager.Instance.LoadingPanelWaitFlyingOut())
				{
					yield return null;
				}

				subScene.SceneSwitched();
			}

		}

		/// <summary>
		/// Switchs the sub scene, optionally waiting until the current sub scene is closed.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		public void Switch2SubScene(string subSceneName, bool waitOtherSubScene)
		{
			if (SceneType != SceneType.Main)
			{
				Debug.LogWarning(string.Format("This scene({0}) type is not main.", subSceneName));
				return;
			}

			// Null is not caught by this check and reaches the later lookups.
			if (subSceneName == String.Empty)
			{
				return;
			}

			if (!curSubScene)
			{
				SwitchSubScene(subSceneName, false);
			}
			else if (waitOtherSubScene)
			{
				StartCoroutine(WaitTimeToSwitchSubScene(subSceneName));
			}
			else if (curSubScene.SceneName != subSceneName)
			{
				SwitchSubScene(subSceneName, false);
			}
			else
			{
				// Asking for the current sub scene again closes it, so this call toggles.
				CloseSubScene(curSubScene);
			}
		}

		private IEnumerator WaitTimeToSwitchSubScene(string subSceneName)
		{
			// Waits for the current sub scene to be closed by someone else, then one more frame so
			// disable callbacks finish.
			while (curSubScene)
			{
				yield return null;
			}
			yield return null;

			// curSubScene is normally null by now, so this switches directly; if another switch
			// ran in the extra frame, it waits again.
			Switch2SubScene(subSceneName, true);
		}

		/// <summary>
		/// Switchs the sub scene.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		public void Switch2SubScene(string subSceneName)
		{
			if (SceneType != SceneType.Main)
			{
				Debug.LogWarning(string.Format("This scene({0}) type is not main.", subSceneName));
				return;
			}

			if (subSceneName == String.Empty)
			{
				return;
			}

			// Same as the overload above without the option to wait for the open sub scene.
			if (!curSubScene)
			{
				SwitchSubScene(subSceneName, false);
			}
			else if (curSubScene.SceneName != subSceneName)
			{
				SwitchSubScene(subSceneName, false);
			}
			else
			{
				CloseSubScene(curSubScene);
			}
		}

		/// <summary>
		/// Switchs the sub scene.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		/// <param name="showLoading">If set to <c>true</c> show loading.</param>
		protected void SwitchSubScene(string subSceneName, bool showLoading)
		{
			if (SceneType != SceneType.Main)
			{
				Debug.LogWarning(string.Format("This scene({0}) type is not main.", subSceneName));
				return;
			}

			SceneBase subScene = GetSubScene(subSceneName);
			if (subScene == null)
			{
				Debug.LogWarning(string.Format("This main scene({0}) doesn't has sub scene({1}).", SceneName, subSceneName));
				return;
			}

			if (showLoading)
			{
				SwitchSubSceneAndShowLoading(subSceneName, SceneManager.Instance.LoadingPanel);
			}
			else
			{
				// Order matters: the old sub scene is deactivated before the new one is activated,
				// so the parent gets disable before enable.
				ChangeCurSubScene(subSceneName);
				subScene.SetActive(true);
				subScene.SceneSwitched();
			}
		}

		protected void SwitchSubSceneAndShowLoading(string subSceneName, ILoadingBehavior loadingBehavior)
		{
			_switchSubSceneCoroutine = DoSwitchSubScene(subSceneName, loadingBehavior);
			// The handle is stored but a second call starts another coroutine without stopping the
			// first.
			StartCoroutine(_switchSubSceneCoroutine);
		}

		/// <summary>
		/// Close the specified sub scene.
		/// </summary>
		/// <param name="subSceneName">Sub scene name.</param>
		protected void CloseSubScene(string subSceneName)
		{
			SceneBase subScene = GetSubScene(subSceneName);
			CloseSubScene(subScene);
		}

		/// <summary>
		/// Close the specified sub scene.
		/// </summary>
		/// <param name="subScene">Sub scene.</param>
		protected void CloseSubScene(SceneBase subScene)
		{
			if (subScene == null || !subScene.IsActive)
			{
				return;
			}

			// Closing a sub scene other than the current one leaves curSubScene unchanged.
			if (curSubScene == subScene)
			{
				curSubScene = null;
			}

			subScene.SetActive(false);
		}

		protected void ChangeCurSubScene(string subSceneName)
		{
			SceneBase subScene = GetSubScene(subSceneName);

			// An unknown name gives a null subScene; the current one is still deactivated and
			// curSubScene becomes null.
			if (curSubScene != null && curSubScene != subScene)
			{
				curSubScene.SetActive(false);
			}

			if (curSubScene != subScene)
			{
				curSubScene = subScene;
			}
		}

		private void Awake()
		{
			// init fields
			_progress = 0f;
			_sceneName = String.Empty;
			_subScenes = new List<SceneBase>();

			// The serialized type decides the role, so it must be set in the inspector before
			// Awake runs.
			if (SceneType == SceneType.Main)
			{
				_sceneName = Application.loadedLevelName;
				//when loaded main scene (callback SceneMgr)
				SceneManager.Instance.RegisterCurScene(this);
				_sceneParent = null;

				// Includes inactive children and this object itself; the Main filter drops this
				// object.
				SceneBase[] sbArray = gameObject.GetComponentsInChildren<SceneBase>(true);
				for (int idx = 0; idx < sbArray.Length; idx++)
				{
					if (sbArray[idx].SceneType != SceneType.Main)
					{
						_subScenes.Add(sbArray[idx]);
					}
				}

				_name2SubSceneIdx = new Dictionary<string, int>();
				_type2SubSceneIdx = new Dictionary<Type, int>();

				OnSceneAwake();
			}
			else
			{
				// A serialized parent wins; otherwise the nearest main ancestor is searched.
				if (_sceneParent == null)
				{
					FindAndSetParent();
				}
				OnSceneAwake();

				// Sub scene names come from OnSceneAwake; an empty name cannot be found by
				// GetSubScene(string).
				if (SceneName.Equals(String.Empty))
				{
					Debug.LogError("This sub scene need name.");
				}

				// Sub scenes start hidden and are shown only through a switch.
				SetActive(false);
			}
		}

		private void OnDestroy()
		{
			// During shutdown other singletons may already be gone, so cleanup is skipped.
			if (!GameRuntime.IsShuttingDown)
			{
				if (_name2SubSceneIdx != null)
				{
					_name2SubSceneIdx.Clear();
				}
				if (_type2SubSceneIdx != null)
				{
					_type2SubSceneIdx.Clear();
				}

				OnSceneDestroy();

				if (_netRecvd != null)
				{
					// The receiver is unregistered from NetAgent before it is destroyed.
					NetAgent.Instance.ClearNetReceiver(_netRecvd);
					_netRecvd.OnDestroy();
					_netRecvd = null;
				}
			}
		}

		private void Start()
		{
			IsReady = true;
			// For a sub scene _subScenes is empty and the dictionaries are null, so the loop body
			// never runs.
			for (int idx = 0; idx < _subScenes.Count; idx++)
			{
				SceneBase subScene = _subScenes[idx];

				// On duplicate names or types the first child in hierarchy order wins and later
				// ones cannot be reached by that key.
				if (subScene.SceneName != null && !_name2SubSceneIdx.ContainsKey(subScene.SceneName))
				{
					_name2SubSceneIdx.Add(subScene.SceneName, idx);
				}

				if (!_type2SubSceneIdx.ContainsKey(subScene.GetType()))
				{
					_type2SubSceneIdx.Add(subScene.GetType(), idx);
				}
			}

			//call virtual method
			OnSceneStart();
		}

		private void Update()
		{
			//call virtual method
			OnSceneUpdate();
		}

		private void OnEnable()
		{
			// Each enable restarts the scene: not done, not unloaded, progress zero.
			IsDone = false;
			IsUnloaded = false;
			Progress = 0f;

			// Sub scenes notify the parent before their own OnSceneEnabled runs.
			if (this.SceneType == SceneType.Sub)
			{
				Parent.SubSceneEnabled(SceneName);
			}

			//call virtual method
			OnSceneEnabled();
		}

		private void OnDisable()
		{
			if (this.SceneType == SceneType.Sub)
			{
				// The parent is notified even during shutdown; only the subclass callback is
				// skipped.
				Parent.SubSceneDisabled(SceneName);
			}

			if (!GameRuntime.IsShuttingDown)
			{
				//call virtual method
				OnSceneDisabled();
			}
		}

		private void FindAndSetParent()
		{
			// This gets the component itself, so a sub scene always falls through to the ancestor
			// walk.
			SceneBase sceneBase = GetComponent<SceneBase>();
			if (sceneBase == null || sceneBase.SceneType != SceneType.Main)
			{
				Transform parent = transform.parent;

				sceneBase = null;
				while (parent != null && sceneBase == null)
				{
					sceneBase = parent.gameObject.GetComponent<SceneBase>();
					// Intermediate sub scenes are skipped; the walk continues until a main scene
					// or the root.
					if (sceneBase != null && sceneBase.SceneType != SceneType.Main)
					{
						sceneBase = null;
					}

					parent = parent.parent;
				}
			}

			// With no main ancestor the parent stays null, and later Parent calls from this sub
			// scene will throw.
			if (sceneBase == null || sceneBase.SceneType != SceneType.Main)
			{
				return;
			}

			_sceneParent = sceneBase;
		}
	}
}
