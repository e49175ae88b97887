/*
 * Runs the account-naming step of login. When the sub-scene is enabled, it loads the
 * "panel_account_naming" panel once under the anchor, shows it, and subscribes to the panel's
 * start and return clicks. Three flags coordinate this: _initDone guards Init, _loading marks a
 * PreloadAssets coroutine in progress, and _initLoadDone records that the panel is loaded so later
 * enables only re-show it. A start click asks the panel to validate the entered account and
 * password. On failure it shows a message; on success it packs the input as JSON, formats it into
 * the web path and hands it to WebManager.LoginFromGID. Disabling stops loading, unsubscribes and
 * hides the panel, and destroying clears all state.
 */
using System;
using System.Collections;

using UnityEngine;

using Game.Common;
using Game.Core;
using Game.Core.Common;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.Util;
using Game.Core.Web;
using Game.Device;
using Game.Gui.Panel;
using Game.Login;
using TitanUtil;
using LitJson;



namespace Game.Scene.SubScene
{
    public sealed class SubSceneAccountNaming : SceneBase
    {
        #region Serialize Fields
        // 主面板的挂点。
        [SerializeField]
        private UIAnchor _panelAnchor;
        #endregion

        #region Private Fields
        // 起名界面。
        private PanelAccountNaming _panelAccountNaming;

        // 用于防止重复初始化的标记。
        private bool _initDone;

        // 是否正在加载资源。
        private bool _loading;

        // 资源是否加载完成。
        private bool _initLoadDone;

        #endregion

        #region Public Properties

        /// <summary>
        /// PreloadAssets parents the loaded panel under this anchor's transform, so the anchor must
        /// be set before the sub-scene is first enabled.
        /// </summary>
        public UIAnchor PanelAnchor
        {
            get { return _panelAnchor; }
            set { _panelAnchor = value; }
        }
        #endregion

        #region Private Methods
        // 初始化。
        private void Init()
        {
            // 防止重复初始化。
            if (_initDone)
            {
                return;
            }

            // This runs only on the first enable after construction or UnInit, so later enables
            // keep _initLoadDone and the panel is not loaded again.
            _loading = false;
            _initLoadDone = false;

            _initDone = true;
        }

        // 反初始化。
        private void UnInit()
        {
            if (_initDone)
            {
                // Listeners are removed before the panel reference is dropped, because
                // SetPanelEventListener does nothing once _panelAccountNaming is null.
                SetPanelEventListener(false);

                _panelAccountNaming = null;
                _initLoadDone = false;
                _initDone = false;
            }
            // _loading is cleared even when Init never ran, so a destroyed sub-scene never counts
            // as still loading.
            _loading = false;
        }

        // 初始化界面。
        private void InitPanelUI()
        {
            // 显示起名游戏界面。
            SingletonBase<PanelManager>.Instance.SetPanelActive("panel_account_naming", true);
        }

        // 处理返回大登陆的逻辑。
        private void HandledReturnMajorLoginProc()
        {
            // This only acts when the current scene is a SceneLogin, and the coroutine runs on
            // that scene, so StopAllCoroutines on this sub-scene does not halt it.
            SceneLogin scene = SceneManager.Instance.CurScene as SceneLogin;
            if (scene != null)
            {
                scene.StartCoroutine(scene.ReturnMajorLoginScene());
            }
        }

        /// <summary>
        /// Maps a WebLoginErrorCode value to a system message and shows it; a code outside the
        /// three cases keeps SysMsgID.Invalid. For example, HandledGameStartProc passes AccPwdError
        /// for an empty field, which shows AccOrPwdNull.
        /// </summary>
        public void ShowSysMsg(int ack)
        {
            SysMsgID sysMsgID = SysMsgID.Invalid;
            switch (ack)
            {
                case (int)WebLoginErrorCode.AccPwdError:
                    sysMsgID = SysMsgID.AccOrPwdNull;
                    break;
                case (int)WebLoginErrorCode.ServerError:
                    sysMsgID = SysMsgID.LoginGIDAccPwdError;
                    break;
                case (int)WebLoginErrorCode.Exception:
                    sysMsgID = SysMsgID.FacebookBindUsed;
                    break;
            }

            {
                // Runs when the message is dismissed: it registers the panel's start button again
                // and empties both entered fields, so the player fills the form from scratch.
                Action callback = delegate()
                {
                    if (_panelAccountNaming != null)
                    {
                        _panelAccountNaming.RegisterGameStartBtnEventListener();
                        if (!string.IsNullOrEmpty(_panelAccountNaming.NamingAcc))
                        {
                            _panelAccountNaming.NamingAcc = string.Empty;
                        }

                        if (!string.IsNullOrEmpty(_panelAccountNaming.NamingPwd))
                        {
                            _panelAccountNaming.NamingPwd = string.Empty;
                        }
                    }
                };
                SingletonBase<SceneManager>.Instance.ShowInfoMsg(sysMsgID, 0f, callback);
            }
        }

        /// <summary>
        /// Builds the login payload from the panel's current account and password under the keys
        /// "0" to "5", and needs _panelAccountNaming to be non-null. Key "5" is the MD5 of the
        /// account directly followed by the password; for example, account "abc" with password
        /// "123" hashes the string "abc123".
        /// </summary>
        private JsonData PackData()
        {
            string acc = _panelAccountNaming.NamingAcc;
            string pwd = _panelAccountNaming.NamingPwd;

            string sig = acc + pwd;

            string md5 = MD5Hash.Compute(sig);

            JsonData jd = new JsonData();
            jd["0"] = acc;
            jd["1"] = SingletonBase<WebManager>.Instance.GetRegionLanguage();
            jd["2"] = GameDevice.GetLoginDeviceType();
            jd["3"] = Game.Conf.ConfigVersion.Version;
            jd["4"] = pwd;
            jd["5"] = md5;

            return jd;
        }

        // 处理开始游戏的逻辑。
        private void HandledGameStartProc()
        {
            if (_panelAccountNaming != null)
            {
                // The panel validates its own input. Only Success leads to a request, and any
                // status not tested below does nothing.
                PanelAccountNaming.VerificationStatus vs = _panelAccountNaming.HandledGameStartProc();
                if (vs == PanelAccountNaming.VerificationStatus.AccOrPassNull)
                {
                    ShowSysMsg((int)WebLoginErrorCode.AccPwdError);
                    return;
                }

                if (vs == PanelAccountNaming.VerificationStatus.NameUsed)
                {
                    ShowSysMsg((int)WebLoginErrorCode.ServerError);
                    return;
                }

                if (vs == PanelAccountNaming.VerificationStatus.Success)
                {
                    //显示转圈界面。
                    SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);

                    //构造服务器返回验证。
                    JsonData jd = PackData();
                    string jdStr = jd.ToJson();


                    // WebPath is used as a format string, with {0} receiving LOGIN_TYPE_GID and
                    // {1} receiving the JSON text.
                    string urlString = string.Format(Game.Core.Common.SingletonBase<WebManager>.Instance.WebPath,LoginDefineSend.LOGIN_TYPE_GID, jdStr);

                    // LoginFromGID receives the URL first and the login type second, inside an
                    // untyped ArrayList.
                    ArrayList arrayList = new ArrayList();
                    arrayList.Add(urlString);
                    arrayList.Add(LoginDefineSend.LOGIN_TYPE_GID);

                    //自主注册，发送url。
                    SingletonBase<WebManager>.Instance.LoginFromGID(arrayList);
                }
            }
        }

        /// <summary>
        /// One handler serves both subscribed event types, and any other EventType is only logged.
        /// </summary>
        private void OnPanelAccountNamingBtnOnClick(PanelAccountNamingEvent e)
        {
            switch (e.EventType)
            {
                case PanelAccountNamingEventType.CLICK_GAME_START:
                    HandledGameStartProc();
                    break;
                case PanelAccountNamingEventType.CLICK_RETURN_MAJOR_LOGIN:
                    HandledReturnMajorLoginProc();
                    break;
                default:
                    Log.Error("unknown EventType({0})", e.EventType);
                    break;
            }
        }

        // 设置界面事件监听。
        private void SetPanelEventListener(bool listen)
        {
            // Picks AddListener or RemoveListener once and applies it to both event types, so
            // subscribing and unsubscribing always cover the same set. Before the panel is loaded
            // this does nothing.
            if (_panelAccountNaming != null)
            {
                Action<int, Action<PanelAccountNamingEvent>> action;

                if (!listen)
                {
                    action = _panelAccountNaming.Event.RemoveListener;
                }
                else
                {
                    action = _panelAccountNaming.Event.AddListener;
                }

                action(PanelAccountNamingEventType.CLICK_GAME_START, OnPanelAccountNamingBtnOnClick);
                action(PanelAccountNamingEventType.CLICK_RETURN_MAJOR_LOGIN, OnPanelAccountNamingBtnOnClick);
            }
        }
        #endregion

        // 资源加载完成后的处理。
        private void PreloadAssetsDone()
        {
            // Guards against a call before PreloadAssets has stored the panel; OnSceneEnabled
            // calls this directly only when _initLoadDone is already true.
            if (!_initLoadDone)
            {
                Log.Error("PreloadAssets is not done.");
                return;
            }


            InitPanelUI();
            SetPanelEventListener(true);

            // Ends the loading phase that PreloadAssets began. On the re-show path _loading is
            // already false, so this changes nothing there.
            _loading = false;
        }

        // 加载界面。
        private IEnumerator LoadPanel(string panelName, Transform parent)
        {
            // Polls the request once per frame until it is done. On an exception it logs and
            // stops, leaving _panelAccountNaming null, which PreloadAssets treats as a failed
            // load.
            LoadPanelRequest req = SingletonBase<PanelManager>.Instance.LoadPanel(panelName, parent);
            while (!req.IsDone)
            {
                yield return null;
            }

            if (req.PanelException != null)
            {
                Log.Error("{0}", req.PanelException.ToString());
                _loading = false;
                yield break;
            }

            {
                // The loaded panel must be a PanelAccountNaming, and SetParent links it back to
                // this sub-scene.
                _panelAccountNaming = req.Panel as PanelAccountNaming;
                _panelAccountNaming.SetParent(this);
            }
        }

        // 预加载界面资源。
        private IEnumerator PreloadAssets()
        {
            // Set before any yield, so an enable during the load sees _loading and does not start
            // a second PreloadAssets.
            _loading = true;

            CoroutineAggregator aggregator = new CoroutineAggregator();
            aggregator.AddCoroutine(LoadPanel("panel_account_naming", PanelAnchor.transform));
            
            // Steps the aggregator by hand, one frame per step, so the load runs inside this
            // coroutine and StopAllCoroutines in OnSceneDisabled halts it.
            IEnumerator iter = aggregator.ExecuteAll();
            while (iter.MoveNext())
            {
                yield return null;
            }

            // 加载失败。
            if (_panelAccountNaming == null)
            {
                // On failure _initLoadDone stays false, so the next enable tries the load again.
                _loading = false;
                yield break;
            }

            _initLoadDone = true;
            PreloadAssetsDone();
        }
        #region Override SceneBase

        protected override void OnSceneAwake()
        {
            SceneName = "account_naming";
        }

        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }

        protected override void OnSceneEnabled()
        {
            // If nothing is loaded yet, or a load failed, this starts PreloadAssets. If the panel
            // is already loaded, it only re-shows it and subscribes again. While a load is
            // running, it does nothing and lets that load finish.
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

        protected override void OnSceneDisabled()
        {
            if (_loading)
            {
                // A load cut short here leaves _initLoadDone false, so the next enable starts the
                // load over.
                StopAllCoroutines();
                _loading = false;
            }

            // 存在该界面就关闭它。
            if (_panelAccountNaming != null)
            {
                // PreloadAssetsDone subscribes on every enable, so unsubscribing on every disable
                // pairs each AddListener with a RemoveListener.
                SetPanelEventListener(false);
                _panelAccountNaming.SetActive(false);
            }
        }

        protected override void OnSceneDestroy()
        {
            // Clears the listeners, the panel reference and every flag, so a later Init starts
            // from scratch.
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
