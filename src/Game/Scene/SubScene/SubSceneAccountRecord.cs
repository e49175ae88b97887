/*
 * Runs the account-record step of login, which reads a GID account and password from the
 * "panel_account_record" panel. On enable it loads that panel once under the anchor and shows it.
 * It also hides the major login group and the loading spinner, then subscribes to game-start,
 * return and take-photo clicks. Game start and take photo both ask the panel for a screenshot
 * first. The resulting path goes either to HandledGameStartProc, which saves the image and sends
 * the GID login request, or to RegisterScreenshotBtnEventListener, which saves the image and shows
 * a confirmation. The _initDone, _loading and _initLoadDone flags decide whether enabling loads
 * the panel or only re-shows it.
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
using Game.Device;
using Game.Gui.Panel;
using Game.Login;
using Game.Core.Web;
using TitanUtil;
using LitJson;


namespace Game.Scene.SubScene
{
    public sealed class SubSceneAccountRecord : SceneBase
    {
        #region Serialize Fields
        // 主面板的挂点。
        [SerializeField]
        private UIAnchor _panelAnchor;
        #endregion

        #region Private Fields
        // 账户记录界面。
        private PanelAccountRecord _panelAccountRecord;

        // 用于防止重复初始化的标记。
        private bool _initDone;

        // 是否正在加载资源。
        private bool _loading;

        // 资源是否加载完成。
        private bool _initLoadDone;

        // GID。
        private string _gid;
        // 密码。
        private string _pwd;
        #endregion

        #region Public Properties

        /// <summary>
        /// The loaded panel is parented under this anchor's transform, so the anchor must be
        /// assigned before the first enable.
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

            // These resets happen only on the first enable after construction or UnInit, so a
            // loaded panel is kept across disable and enable.
            _loading = false;
            _initLoadDone = false;

            _initDone = true;
        }

        // 反初始化。
        private void UnInit()
        {
            if (_initDone)
            {
                // Listeners must be removed while _panelAccountRecord is still set, because
                // SetPanelEventListener skips everything once it is null.
                SetPanelEventListener(false);

                _panelAccountRecord = null;
                _initLoadDone = false;
                _initDone = false;
            }
            // Cleared unconditionally, so a destroyed sub-scene never counts as loading.
            _loading = false;
        }

        // 初始化界面。
        private void InitPanelUI()
        {
            // 关闭大登陆界面。
            PanelLogin panel = SingletonBase<PanelManager>.Instance.GetPanel<PanelLogin>("panel_login");
            // The login panel may not exist; when it does, only its major login group is hidden
            // before this panel is shown.
            if (panel != null)
            {
                panel.GroupMajorLgoin.SetActive(false);
            }
            
            // 关闭锁屏转圈界面。
            SceneManager.Instance.ShowHorseLoading(LoadingType.normal, false);

            // 显示账户记录界面。
            SingletonBase<PanelManager>.Instance.SetPanelActive("panel_account_record", true);
        }

        // 处理返回大登陆的逻辑。
        private void HandledReturnMajorLoginProc()
        {
            // Only a SceneLogin can handle the return, and the coroutine runs on that scene rather
            // than on this sub-scene.
            SceneLogin scene = SceneManager.Instance.CurScene as SceneLogin;
            if (scene != null)
            {
                scene.StartCoroutine(scene.ReturnMajorLoginScene());
            }
        }

        // 构造服务器返回数据。
        private JsonData PackData()
        {
            // Requires _panelAccountRecord to be non-null. Key "5" is the MD5 of the account
            // directly followed by the password, so account "g1" with password "p2" hashes the
            // string "g1p2".
            string acc = _panelAccountRecord.LoginAccGID;
            string pwd = _panelAccountRecord.LoginPwdGID;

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
        private void HandledGameStartProc(string path)
        {
            // Receives the screenshot path from the panel and saves the image to the Android
            // gallery before the login request is built.
            EtceteraAndroid.saveImageToGallery(path, "My image from Unity");

            //构造服务器返回验证。
            JsonData jd = PackData();
            string jdStr = jd.ToJson();


            // WebPath is a format string, with {0} receiving LOGIN_TYPE_GID and {1} receiving the
            // JSON payload.
            string urlString = string.Format(Game.Core.Common.SingletonBase<WebManager>.Instance.WebPath, LoginDefineSend.LOGIN_TYPE_GID, jdStr);

            // LoginFromGID takes the URL and then the login type, packed in this order in an
            // ArrayList.
            ArrayList arrayList = new ArrayList();
            arrayList.Add(urlString);
            arrayList.Add(LoginDefineSend.LOGIN_TYPE_GID);

            //显示转圈界面
            SingletonBase<SceneManager>.Instance.ShowHorseLoading(LoadingType.normal, true);

            // The spinner is shown just before the request is sent.
            SingletonBase<WebManager>.Instance.LoginFromGID(arrayList);
        }

        // 处理屏幕截图的逻辑。
        private IEnumerator HandledScreenshot(Action<string> completionHandler)
        {
            // 等待渲染器完成。
            yield return new WaitForSeconds(1.0f);

            // 屏幕截图。
            if (_panelAccountRecord != null)
            {
                _panelAccountRecord.OnScreenshotBtnOnClick(completionHandler);
            }
        }

        /// <summary>
        /// Game start and take photo both go through the panel's screenshot step; they differ only
        /// in the callback that receives the saved path.
        /// </summary>
        private void OnPanelAccountRecordBtnOnClick(PanelAccountRecordEvent e)
        {
            switch (e.EventType)
            {
                case PanelAccountRecordEventType.CLICK_GAME_START:
                    if (_panelAccountRecord != null)
                    {
                        _panelAccountRecord.OnScreenshotBtnOnClick(new Action<string>(HandledGameStartProc)); 
                    }
                    break;
                case PanelAccountRecordEventType.CLICK_RETURN_MAJOR_LOGIN:
                    HandledReturnMajorLoginProc();
                    break;
                case PanelAccountRecordEventType.CLICK_TAKE_PHOTO:
                    if (_panelAccountRecord != null)
                    {
                        // The callback saves the image and shows a message; dismissing that
                        // message re-enables the screenshot button.
                        _panelAccountRecord.OnScreenshotBtnOnClick(new Action<string>(RegisterScreenshotBtnEventListener));
                    }
                    break;
                default:
                    Log.Error("unknown event type({0})", e.EventType);
                    break;
            }
        }

        private void RegisterScreenshotBtnEventListener(string path)
        {
             Action callback =  delegate ()
             {
                 if (_panelAccountRecord != null)
                 {
                     _panelAccountRecord.RegisterScreenshotBtnEventListener();
                 }
             };
            // Saves the image first, then shows ScreenshotMsg, whose dismissal runs the callback
            // above.
            EtceteraAndroid.saveImageToGallery(path, "My image from Unity");
            SingletonBase<SceneManager>.Instance.ShowInfoMsg(SysMsgID.ScreenshotMsg, 0f, callback);
        }
         
        

        // 设置界面事件监听。
        private void SetPanelEventListener(bool listen)
        {
            // Applies the same add or remove action to all three event types, so subscribe and
            // unsubscribe always stay in step. Before the panel loads this does nothing.
            if (_panelAccountRecord != null)
            {
                Action<int, Action<PanelAccountRecordEvent>> action;

                if (!listen)
                {
                    action = _panelAccountRecord.Event.RemoveListener;
                }
                else
                {
                    action = _panelAccountRecord.Event.AddListener;
                }

                action(PanelAccountRecordEventType.CLICK_GAME_START, OnPanelAccountRecordBtnOnClick);
                action(PanelAccountRecordEventType.CLICK_RETURN_MAJOR_LOGIN, OnPanelAccountRecordBtnOnClick);
                action(PanelAccountRecordEventType.CLICK_TAKE_PHOTO, OnPanelAccountRecordBtnOnClick);
            }
        }
        #endregion

        // 资源加载完成后的处理。
        private void PreloadAssetsDone()
        {
            // This is reached directly from OnSceneEnabled only after a successful load, and from
            // PreloadAssets right after _initLoadDone is set.
            if (!_initLoadDone)
            {
                Log.Error("PreloadAssets is not done.");
                return;
            }


            InitPanelUI();
            SetPanelEventListener(true);

            _loading = false;
        }

        // 加载界面。
        private IEnumerator LoadPanel(string panelName, Transform parent)
        {
            // Waits one frame at a time for the request. An exception is logged and leaves
            // _panelAccountRecord null, which PreloadAssets reads as failure.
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
                // The loaded panel must be a PanelAccountRecord, and SetParent points it back at
                // this sub-scene.
                _panelAccountRecord = req.Panel as PanelAccountRecord;
                _panelAccountRecord.SetParent(this);
            }
        }

        // 预加载界面资源。
        private IEnumerator PreloadAssets()
        {
            // Marks the load as in progress before the first yield, so a repeated enable does not
            // start a second load.
            _loading = true;

            CoroutineAggregator aggregator = new CoroutineAggregator();
            aggregator.AddCoroutine(LoadPanel("panel_account_record", PanelAnchor.transform));
            
            // Drives the aggregator inside this coroutine, so StopAllCoroutines in OnSceneDisabled
            // also stops the load.
            IEnumerator iter = aggregator.ExecuteAll();
            while (iter.MoveNext())
            {
                yield return null;
            }

            // 加载失败。
            if (_panelAccountRecord == null)
            {
                // A failed load leaves _initLoadDone false, so the next enable retries.
                _loading = false;
                yield break;
            }

            _initLoadDone = true;
            PreloadAssetsDone();
        }
        #region Override SceneBase

        protected override void OnSceneAwake()
        {
            SceneName = "account_recrod";
        }

        protected override void OnSceneStart()
        {
        }

        protected override void OnSceneUpdate()
        {
        }

        protected override void OnSceneEnabled()
        {
            // If no load is running, this either starts the first load or re-shows an already
            // loaded panel.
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
                // A load stopped here leaves _initLoadDone false, so the next enable begins it
                // again.
                StopAllCoroutines();
                _loading = false;
            }

            // 存在该界面就关闭它。
            if (_panelAccountRecord != null)
            {
                // Each enable subscribes, so each disable unsubscribes before hiding the panel.
                SetPanelEventListener(false);
                _panelAccountRecord.SetActive(false);
            }
        }

        protected override void OnSceneDestroy()
        {
            // Removes the listeners and resets every field, so a later enable loads the panel
            // afresh.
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
