/*
 * Persistent singleton that switches scenes behind a loading panel, shows system message dialogs
 * and small effects, and blocks screen clicks with a box collider while these are up. A scene
 * switch runs as one coroutine: fly the loading panel in, start or reuse an async level load, feed
 * combined progress to the panel, then fly out and notify the registered scene. The switch, the
 * loading panel and the progress getters share three pieces of state: _asyncOperation,
 * _enableScene and the loading panel's own flags. _enableScene is set either from outside through
 * EnableScene or by the load loop once progress reaches 1. PreSwitchScene can start a load early
 * with activation held back, and the next switch then reuses that load.
 */
using System;
using System.Collections;
using Game.Common;
using Game.Core.Common;
using Game.Core.Extension;
using Game.Core.Gui.Panel;
using Game.Core.Pause;
using Game.Core.TcpNet;
using Game.Gui.Panel;
using UnityEngine;

namespace Game.Core.Scene
{
    /// <summary>
    /// Scene manager.
    /// </summary>
    public class SceneManager : SingletonBase<SceneManager>
    {
        /// <summary>
        /// Pause manager.
        /// </summary>
        private PauseManager _pauseMgr;
        /// <summary>
        /// Panel system loading.
        /// </summary>
        [SerializeField]
        private PanelSystemLoading _panelLoading;
        /// <summary>
        /// Panel horse loading.
        /// </summary>
        [SerializeField]
        private PanelLoading _panelHorseLoading;

        /// <summary>
        /// Panel system msg.
        /// </summary>
        [SerializeField]
        private PanelSysMsg _panelSysMsg;

        /// <summary>
        /// Panel system msg.
        /// </summary>
        [SerializeField]
        private PanelSysMsg _SysMsg;

        /// <summary>
        /// Panel language.
        /// </summary>
        [SerializeField]
        private PanelLanguage _panelLanguage;

        /// <summary>
        /// Block clicking when Loading.
        /// </summary>
        [SerializeField]
        private BoxCollider _boxcollier;

        /// <summary>
        /// Floating text label that ShowEffectLabel moves, fades and replays.
        /// </summary>
        [SerializeField]
        private UILabel _effectLabel;

        /// <summary>
        /// Coin particle system that is moved to the requested position and replayed on each coin
        /// effect call.
        /// </summary>
        [SerializeField]
        private ParticleSystem _coinEffect;

        /// <summary>
        /// Toggled on or off before each coin effect, depending on which coin method is called.
        /// </summary>
        [SerializeField]
        private GameObject _windZone;

        /// <summary>
        /// Async operation.
        /// </summary>
        public AsyncOperation _asyncOperation = null;

        /// <summary>
        /// Current scene.
        /// </summary>
        private SceneBase _curScene = null;

        /// <summary>
        /// The switch scene coroutine.
        /// </summary>
        private IEnumerator _switchSceneCoroutine = null;

        /// <summary>
        /// The enable scene.
        /// </summary>
        private bool _enableScene = false;

        /// <summary>
        /// The progress.
        /// </summary>
        private float _progress = 0.0f;

        /// <summary>
        /// The loadtime.
        /// </summary>
        private float _loadtime = 0.0f;

        /// <summary>
        /// Text kept only for GetMaintenanceMsg. It starts empty and is replaced on each
        /// SetMaintenacneMsg call.
        /// </summary>
        private string _maintenaneMsg = string.Empty;

        public SceneManager()
        {
            _maintenaneMsg = string.Empty;

            // The pause manager is created in the constructor, so PauseMgr returns it even before
            // Awake runs.
            _pauseMgr = new PauseManager();
        }

        /// <summary>
        /// Gets the pause manager.
        /// </summary>
        /// <value>The pause manager.</value>
        public PauseManager PauseMgr
        {
            get
            {
                return _pauseMgr;
            }
            // The setter does nothing, so the manager created in the constructor can never be
            // replaced.
            private set
            { }
        }

        public void SetMaintenacneMsg(string msg)
        {
            _maintenaneMsg = string.Format(msg);
        }

        public string GetMaintenanceMsg()
        {
            return _maintenaneMsg;
        }
        /// <summary>
        /// Gets the current scene.
        /// </summary>
        /// <value>The current scene.</value>
        public SceneBase CurScene
        {
            get
            {
                return _curScene;
            }
        }

        /// <summary>
        /// Gets the load scene progress.
        /// </summary>
        /// <value>The load scene progress.</value>
        public float LoadSceneProgress
        {
            get
            {
                // Outside a load the bar reads full, so a caller polling between switches sees 1.
                if (!isLoading)
                {
                    _progress = 1.0f;
                    return _progress;
                }

                if (_enableScene)
                {
                    _progress = 1.0f;
                    return _progress;
                }

                // The level load fills the first half of the bar and the registered scene's own
                // Progress fills the second half. For example, a load progress of 0.8 and a scene
                // Progress of 0.5 give 0.4 + 0.25 = 0.65. Without a scene the value stops at 0.5.
                _progress = _asyncOperation.progress * 0.5f;
                if (CurScene != null)
                {
                    // The clamp keeps the result between the load half and 1, so the scene part
                    // can never pull the bar below the load part or above full.
                    _progress = Mathf.Clamp(
                        _progress + CurScene.Progress * 0.5f,
                        _progress,
                        1.0f);
                }

                return _progress;
            }
        }

        /// <summary>
        /// Is loading or not.
        /// </summary>
        /// <value><c>true</c> if this instance is loading; otherwise, <c>false</c>.</value>
        public bool isLoading
        {
            get
            {
                // Loading lasts until three things hold: the level load has finished or there is
                // none, the scene is enabled, and the loading panel's run is done.
                return (_asyncOperation != null && !_asyncOperation.isDone) ||
                        !_enableScene ||
                        !_panelLoading.RunDone();
            }
        }

        /// <summary>
        /// Gets the loading panel.
        /// </summary>
        /// <value>The loading panel.</value>
        public PanelSystemLoading LoadingPanel
        {
            get
            {
                return _panelLoading;
            }
        }

        /// <summary>
        /// Regist current scene.
        /// </summary>
        /// <param name="sceneScript">Scene script.</param>
        public void RegisterCurScene(SceneBase sceneScript)
        {
            _curScene = sceneScript;
        }

        public void ShowHorseLoading(LoadingType _loadingType, bool _active = false)
        {
            // A hide request only takes effect when it names the type currently on the panel. For
            // example, if the panel shows type A, calling with B and false returns here and A
            // stays visible, while calling with A and false hides it. A show request always goes
            // through and switches the type.
            if (_panelHorseLoading.LoadType != _loadingType &&
                !_active)
            {
                return;
            }

            if (_panelHorseLoading.IsActive != _active)
            {
                _panelHorseLoading.SetActive(_active);
            }
            _panelHorseLoading.LoadType = _loadingType;
        }

		public bool IsShowHorseLoading()
		{
			return _panelHorseLoading.isActiveAndEnabled;
		}

        /// <summary>
        /// Show the loading.
        /// </summary>
        public void ShowLoading()
        {
            SetColliderEnable(true);

            // Clearing _enableScene makes isLoading true again, so the load loop and
            // LoadingPanelShow wait for a fresh EnableScene. The second collider call leaves the
            // collider enabled.
            if (_enableScene)
            {
                _enableScene = false;
                SetColliderEnable(!_enableScene);
            }

            if (!_panelLoading.IsActive)
            {
                _panelLoading.DoFlyIn();
            }

            // Both message panels are hidden so that no dialog stays above the loading screen.
            if (_panelSysMsg.IsActive)
            {
                _panelSysMsg.SetActive(false);
            }

            if (_SysMsg.IsActive)
            {
                _SysMsg.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the loading and do action.
        /// </summary>
        public void ShowLoadingAndDoAction()
        {
            ShowLoading();
            // The caller must later call EnableScene, because LoadingPanelShow only flies the
            // panel out after _enableScene is set.
            StartCoroutine(LoadingPanelShow());
        }

        /// <summary>
        /// Loadings the panel wait flying in.
        /// </summary>
        /// <returns><c>true</c>, if panel wait flying in was loadinged, <c>false</c> otherwise.</returns>
        public bool LoadingPanelWaitFlyingIn()
        {
            // True while the panel reports WaitFly and has not yet flown in.
            // LoadingPanelWaitFlyingOut below makes the same check for flying out.
            return _panelLoading.WaitFly() && !_panelLoading.IsFlyedIn();
        }

        /// <summary>
        /// Loadings the panel wait flying out.
        /// </summary>
        /// <returns><c>true</c>, if panel wait flying out was loadinged, <c>false</c> otherwise.</returns>
        public bool LoadingPanelWaitFlyingOut()
        {
            return _panelLoading.WaitFly() && !_panelLoading.IsFlyedOut();
        }

        /// <summary>
        /// Updates the loading progress.
        /// </summary>
        /// <param name="value">Value.</param>
        public void UpdateLoadingProgress(float value)
        {
            if (_panelLoading.IsActive)
            {
                _panelLoading.UpdateProgressBar(value);
            }
        }

        /// <summary>
        /// Switchs the scene.
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        public void SwitchScene(string sceneName)
        {
            SwitchScene(sceneName, true);
        }

        /// <summary>
        /// Switchs the scene.
        /// </summary>
        /// <param name="sceneName">Scene name.</param>
        /// <param name="showLoading">If set to <c>true</c> show loading.</param>
        public void SwitchScene(string sceneName, bool showLoading)
        {
            // If the loading panel is busy, the switch is retried later instead of running now.
            if (_panelLoading.isLoading)
            {
                StartCoroutine(WaitLoadingDoneSwitchScene(sceneName, showLoading));
                return;
            }

            if (showLoading)
            {
                ShowLoading();
            }

            // Only one switch coroutine runs at a time, so an earlier one is stopped. Stopping it
            // does not clear _asyncOperation, so the next DoSwitchScene reuses any load that is
            // still pending.
            if (_switchSceneCoroutine != null)
            {
                StopCoroutine(_switchSceneCoroutine);
            }

            _switchSceneCoroutine = DoSwitchScene(sceneName, showLoading);
            StartCoroutine(_switchSceneCoroutine);
        }

        private IEnumerator WaitLoadingDoneSwitchScene(string sceneName, bool showLoading)
        {
            // The panel's loading flag is polled once per frame. After it clears, a half-second
            // pause passes and then SwitchScene is called again, which re-checks the flag.
            while (_panelLoading.isLoading)
            {
                yield return null;
            }

            yield return new WaitForSeconds(0.5f);

            SwitchScene(sceneName, showLoading);
        }

        /// <summary>
        /// Enables the scene.
        /// </summary>
        public void EnableScene()
        {
            // Lets a pending load finish. isLoading, LoadingPanelShow and the path without a
            // loading panel in DoSwitchScene all wait for this flag.
            _enableScene = true;
        }

        public void DisableScene()
        {
            _enableScene = false;
        }

        /// <summary>
        /// Sets the rander setting and light map.
        /// </summary>
        /// <param name="config">Config.</param>
        public void SetRanderSettingAndLightMap(SceneRenderSettingConfig config)
        {
            RenderSettings.fog = config.Fog;
            RenderSettings.fogColor = config.FogColor;
            RenderSettings.fogMode = config.FogMode;
            RenderSettings.fogDensity = config.FogDensity;
            RenderSettings.fogStartDistance = config.FogStartDistance;
            RenderSettings.fogEndDistance = config.FogEndDistance;

            // With an empty texture array only the fog is updated and the current lightmaps stay
            // in place. Otherwise the whole lightmap array is replaced.
            if (config.Textures.Length > 0)
            {
                LightmapSettings.lightmapsMode = config.Mode;
                LightmapData[] lightMaps = new LightmapData[config.Textures.Length];
                // Entries are copied in config order, so each entry keeps its index in the new
                // lightmap array.
                for (int i = 0; i < config.Textures.Length; ++i)
                {
                    LightmapTexture lightmapTexture = config.Textures[i];
                    LightmapData lightmapData = new LightmapData();
                    lightmapData.lightmapFar = lightmapTexture.Far;
                    lightmapData.lightmapNear = lightmapTexture.Near;

                    lightMaps[i] = lightmapData;
                }

                LightmapSettings.lightmaps = lightMaps;
            }
        }

        public bool SysMsgIsInShowing()
        {
            // True until the main message panel reports IsDone.
            return !_panelSysMsg.IsDone;
        }

        private void ShowMsg(QueryData data)
        {
            // Input is blocked while the dialog is up. The finish callback below releases it.
            SetColliderEnable(true);

            // A finish callback is installed only if the panel has none, so one that is already
            // there is kept.
            if (_panelSysMsg.onFinished == null)
            {
                _panelSysMsg.onFinished = new PanelSysMsg.onFinish(() =>
                    {
                        SetColliderEnable(false);
                    });
            }

            _panelSysMsg.ShowMsg(data);
        }

        /// <summary>
        /// Same as ShowMsg, but it uses the second message panel, which is left alone when other
        /// dialogs are shown.
        /// </summary>
        private void ShowNoLoadPanelMsg(QueryData data)
        {
            SetColliderEnable(true);

            if (_SysMsg.onFinished == null)
            {
                _SysMsg.onFinished = new PanelSysMsg.onFinish(() =>
                    {
                        SetColliderEnable(false);
                    });
            }

            _SysMsg.ShowMsg(data);
        }
        public void ShowNoticeMsg(SysMsgID contentID, float time, Action confirmCb, Action cancelCb, params object[] contentArgs)
        {
            StartCoroutine(ShowNoticeMsgCoroutine(contentID, time, confirmCb, cancelCb, contentArgs));
        }

        private IEnumerator ShowNoticeMsgCoroutine(SysMsgID contentID, float time, Action confirmCb, Action cancelCb, params object[] contentArgs)
        {
            // The wait runs before the dialog is built. Closing the dialog counts as cancel and
            // calls cancelCb.
            yield return new WaitForSeconds(time);

            QueryData data = new QueryData();
            data.SetContent(contentID, contentArgs);
            data.SetLeftBtn(SysMsgID.PanelSysBtnConfirm, confirmCb);
            data.SetRightBtn(SysMsgID.PanelSysBtnCancel, cancelCb);
            data.SetCloseCb(cancelCb);

            ShowMsg(data);
        }

        public void ShowInfoMsgWithoutBtn(SysMsgID contentID, float time, Action cb = null, params object[] contentArgs)
        {
            QueryData data = new QueryData();

            // Unlike the other helpers, this shows the dialog at once. The time value is passed to
            // the dialog as a delay and is not waited on here, and no delay is set when time is
            // zero and there is no callback.
            if (time != 0.0f || cb != null)
            {
                data.SetDelay(time, cb);
            }

            data.SetContent(contentID, contentArgs);

            ShowMsg(data);
        }

        public void ShowInfoMsg(SysMsgID contentID, float time = 0.0f, Action cb = null, params object[] contentArgs)
        {
            StartCoroutine(ShowInfoMsgCoroutine(contentID, time, cb, contentArgs));
        }

        private IEnumerator ShowInfoMsgCoroutine(SysMsgID contentID, float time, Action cb, params object[] contentArgs)
        {
            yield return new WaitForSeconds(time);

            QueryData data = new QueryData();
            data.SetContent(contentID, contentArgs);
            // Confirm and close both call the same cb, so cb may run through either path.
            data.SetMiddleBtn(SysMsgID.PanelSysBtnConfirm, cb);
            data.SetCloseCb(cb);

            ShowMsg(data);
        }

        public void ShowInternalMsg(string msg, float time, Action cb)
        {
            StartCoroutine(ShowInfoMsgCoroutine(msg, time, cb));
        }

        private IEnumerator ShowInfoMsgCoroutine(string msg, float time, Action cb)
        {
            yield return new WaitForSeconds(time);

            // This takes a raw string instead of a message ID and shows it on the second message
            // panel.
            QueryData data = new QueryData();
            data.SetMiddleBtn(cb);
            data.SetCloseCb(cb);
            data.msgString = msg;

            ShowNoLoadPanelMsg(data);
        }

        /// <summary>
        /// Closes the system message.
        /// </summary>
        public void CloseSysMsg()
        {
            if (_panelSysMsg == null)
            {
                return;
            }

            _panelSysMsg.CloseSysMsg();

            // Input is released only if neither the loading panel nor the other message panel is
            // still active.
            bool existPanelOpen = IsOtherPanelActive(_panelSysMsg);
            if (!existPanelOpen)
            {
                SetColliderEnable(false);
            }
        }

        /// <summary>
        /// Cb handler click button.
        /// </summary>
        public delegate void CbHandlerClickBtn(params object[] args);

        public delegate void CbLoadSceneComplete(object[] args);

        public void ShowCbSysMsgWithParam(SysMsgID contentID, object contentArg, float closeTime, CbHandlerClickBtn cb, params object[] args)
        {
            QueryData data = new QueryData();
            // The dialog closes on its own only when closeTime is positive.
            if (closeTime > 0)
            {
                data.SetDelay(closeTime, null);
            }

            data.SetContent(contentID, contentArg);
            // The args are captured here and passed to cb when the middle button is pressed.
            data.SetMiddleBtn(SysMsgID.Get, () =>
                {
                    cb(args);
                    return;
                });

            ShowMsg(data);
        }

        public void ShowEffectLabel(string str, Vector3 pos)
        {
            _effectLabel.text = str;
            // The tween below starts from the label's local position, read after this world
            // position is set.
            _effectLabel.transform.position = pos;

            // The tweens are fetched or added on the label, so repeated calls reuse them and
            // ResetToBeginning restarts the effect. The label rises 100 units over 2 seconds while
            // its alpha tweens.
            TweenAlpha _alpha = _effectLabel.gameObject.GetAddComponent<TweenAlpha>();
            TweenPosition _position = _effectLabel.gameObject.GetAddComponent<TweenPosition>();

            _position.from = _effectLabel.transform.localPosition;
            _position.to = _position.from + new Vector3(0, 100, 0);

            _alpha.duration = 2.0f;
            _position.duration = 2.0f;

            _alpha.ResetToBeginning();
            _position.ResetToBeginning();

            _alpha.PlayForward();
            _position.PlayForward();
        }

        public void ShowCoinEffect(Vector3 pos)
        {
            _windZone.SetActive(true);
            _coinEffect.transform.position = pos;
            _coinEffect.Play();
        }

        public void ShowCoinEffectWithoutWind(Vector3 pos)
        {
            _windZone.SetActive(false);
            _coinEffect.transform.position = pos;
            _coinEffect.Play();
        }

        public void ShowSwitchLanguage(PanelLanguage.parseChoose cb)
        {
            _panelLanguage.gameObject.SetActive(true);

            // Each call replaces the previous confirm callback.
            _panelLanguage.onBtnConfirmClick = cb;
        }

        /// <summary>
        /// 阻挡点击的开关
        /// </summary>
        /// <param name="enable"></param>
        public void SetColliderEnable(bool enable)
        {
            // There is no call counting: the most recent call decides whether clicks are blocked,
            // whichever dialog or load made it.
            _boxcollier.enabled = enable;
        }

        #region Mono events

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            // The object survives level loads, which the switch coroutines need because they run
            // across the scene change.
            DontDestroyOnLoad(gameObject);

            _curScene = null;
            _asyncOperation = null;
            _progress = 0;
            _enableScene = false;
            _switchSceneCoroutine = null;

            // A sleep timeout of -1 is Unity's NeverSleep value, so the screen does not dim while
            // the game runs.
            Screen.sleepTimeout = -1;
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        private void Start()
        {
            if (this.gameObject.GetComponent<UIRoot>() == null)
            {
                CreateUIRoot();
            }

            // Every panel starts hidden and the click blocker starts disabled.
            if (_panelLoading != null)
            {
                _panelLoading.SetActive(false);
            }

            if (_panelSysMsg != null)
            {
                _panelSysMsg.SetActive(false);
            }

            if (_SysMsg != null)
            {
                _SysMsg.SetActive(false);
            }

            if (_boxcollier == null)
            {
                Debug.LogWarning("Don't have box collider.");
            }
            else
            {
                SetColliderEnable(false);
            }
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        private void OnDestroy()
        {
            // Stops any switch, loading panel or message delay coroutine that is still running.
            StopAllCoroutines();
        }

        /// <summary>
        /// Creates the U I root.
        /// </summary>
        private void CreateUIRoot()
        {
        }

        /// <summary>
        /// Determines whether other panel except Input is active.
        /// </summary>
        /// <returns><c>true</c> if other panel except Input is active; otherwise, <c>false</c>.</returns>
        /// <param name="panel">Panel.</param>
        private bool IsOtherPanelActive(PanelBase panel)
        {
            // ORs the IsActive flags of the three panels, leaving out the one passed in. For
            // example, passing _panelSysMsg checks the loading panel and _SysMsg.
            bool isActive = false;

            if (panel != _panelLoading)
            {
                isActive |= _panelLoading.IsActive;
            }

            if (panel != _panelSysMsg)
            {
                isActive |= _panelSysMsg.IsActive;
            }

            if (panel != _SysMsg)
            {
                isActive |= _SysMsg.IsActive;
            }

            return isActive;
        }

        /// <summary>
        /// Loadings the panel show.
        /// </summary>
        /// <returns>The panel show.</returns>
        private IEnumerator LoadingPanelShow()
        {
            // Waits in order: fly-in finished, then the panel's run, then scene enabled. During
            // the run the bar is forced to full once the scene is enabled.
            while (!_panelLoading.IsFlyedIn())
            {
                yield return null;
            }

            while (!_panelLoading.RunDone())
            {
                if (_enableScene)
                {
                    UpdateLoadingProgress(1.0f);
                }

                yield return null;
            }

            while (!_enableScene)
            {
                yield return null;
            }

            _panelLoading.DoFlyOut();
            while (!_panelLoading.IsFlyedOut())
            {
                yield return null;
            }

            // Input is released only after the panel has fully flown out.
            SetColliderEnable(false);
        }

        /// <summary>
        /// Switchs the scene.
        /// </summary>
        /// <returns>The switch scene.</returns>
        /// <param name="sceneName">Scene name.</param>
        private IEnumerator DoSwitchScene(string sceneName, bool showLoading)
        {
            // The start time is stored here. It becomes the elapsed load time when the panel flies
            // out.
            _loadtime = Time.time;

            if (showLoading)
            {
                // The load starts only after the loading panel covers the screen.
                while (!_panelLoading.IsFlyedIn())
                {
                    yield return null;
                }
            }

            // A load already started by PreSwitchScene is reused. In that case sceneName does not
            // choose the level and is only recorded in GameRuntime.
            if (_asyncOperation == null)
            {
                _asyncOperation = Application.LoadLevelAsync(sceneName);
            }

            if (_asyncOperation == null)
            {
                Debug.LogError(string.Format("Load scene ({0}) error.", sceneName));
                yield break;
            }

            // Turning activation on lets a load that was held back by PreSwitchScene finish.
            _asyncOperation.allowSceneActivation = true;
            // Each switch gets a new identifier, so code that compares it can tell one load from
            // the next even when the same scene is loaded again.
            GameRuntime.LoadedSceneUid = Guid.NewGuid();
            GameRuntime.LoadedSceneName = sceneName;

            if (showLoading)
            {
                while (isLoading)
                {
                    // Once progress reaches 1 the loop enables the scene itself, so this path does
                    // not need an outside EnableScene call. The loop then runs until the load is
                    // done and the panel's run ends.
                    float progress = _enableScene ? 1.0f : LoadSceneProgress;
                    UpdateLoadingProgress(progress);

                    if (progress == 1.0f && !_enableScene)
                    {
                        _enableScene = true;
                    }

                    yield return null;
                }
            }
            else
            {
                // Without the loading panel only the level load itself is awaited.
                while (!_asyncOperation.isDone)
                {
                    yield return null;
                }
            }

            UpdateLoadingProgress(1.0f);
            // Waits until the panel's isAdding flag clears before flying out.
            while (_panelLoading.isAdding)
            {
                yield return null;
            }

            if (showLoading)
            {
                _panelLoading.DoFlyOut();
                _loadtime = Time.time - _loadtime;
                Debug.Log("loading time = " + _loadtime);

                while (!_panelLoading.IsFlyedOut())
                {
                    yield return null;
                }
            }
            else
            {
                // Without the loading panel, the switch is not finished until EnableScene is
                // called from outside.
                while (!_enableScene)
                {
                    yield return null;
                }
            }

            // The load is cleared so that the next switch or pre-switch starts a fresh one.
            _asyncOperation = null;

            // Notifies whatever scene has been registered through RegisterCurScene by this point.
            if (_curScene != null)
            {
                _curScene.SceneSwitched();
            }

            SetColliderEnable(false);
        }

        public void PreSwitchScene(string sceneName)
        {
            StartCoroutine(DoPreSwitchScene(sceneName));
        }

        private IEnumerator DoPreSwitchScene(string sceneName)
        {
            _asyncOperation = Application.LoadLevelAsync(sceneName);

            Debug.Log("PreSwitch:" + sceneName);
            if (_asyncOperation == null)
            {
                Debug.LogError(string.Format("Load scene ({0}) error.", sceneName));
                yield break;
            }
            // With activation held back, the level does not activate and the wait below does not
            // end until a later DoSwitchScene sets allowSceneActivation to true.
            _asyncOperation.allowSceneActivation = false;
            yield return _asyncOperation;
        }

        void completionHandler(string error, object result)
        {
            if (error != null)
            {
                Debug.LogError(error);
            }
            else
            {
                // On success the result object is passed to the logging helper instead of being
                // handled.
                Prime31.Utils.logObject(result);
            }
        }

        #region old pause logic
        private void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // Pausing and resuming the app are forwarded to the pause manager's background and
                // foreground handlers.
                _pauseMgr.HandledAllBackendHandler();
            }
            else
            {
                _pauseMgr.HandledAllForegroundHandler();
            }
        }

        #endregion

        private void OnApplicationQuit()
        {
            // Disconnects the network agent on quit, but only if its singleton instance exists.
            if (SingletonBase<NetAgent>.Instance)
            {
                SingletonBase<NetAgent>.Instance.Disconnect(true);
            }
        }

        #endregion

        public void ActivePanelSysMsg()
        {
            // Shows the main message panel without giving it any content.
            if (!_panelSysMsg.IsActive)
            {
                _panelSysMsg.SetActive(true);
            }
        }
    }
}
