/*
 * Runs the startup sequence before login as one coroutine chain: PreloginProcedure starts each
 * step with StartCoroutine, waits for it, then checks the boolean flag that step sets on success.
 * A step that fails leaves its flag false, usually after showing a message whose callback quits
 * the app, and the chain stops there. The steps remove old singleton objects, check the network,
 * fetch patch and frontend addresses, pick a language, ask the server about maintenance and app
 * version, load design tables, the download panel and configs, then queue needed bundle downloads.
 * Download callbacks raise count against sum, OnSceneUpdate turns these into Progress, and the
 * chain waits for Progress to reach 1 before switching to the login scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Game.Account;
using Game.Common;
using Game.Conf;
using Game.Core.Async;
using Game.Core.Asset;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Core.Data;
using Game.Core.Design;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Core.TcpNet;
using Game.Core.Web;
using Game.Design.Table;
using Game.Device;
using Game.Gamble;
using Game.Gui.Panel;
using Game.Net;
using Game.Net.Gamble;
using Game.Play;
using LitJson;
using UnityEngine;
using TitanUtil;

namespace Game.Scene
{
    public sealed class ScenePrelogin : SceneBase
    {
        /// <summary>
        /// Request IDs fill the first placeholder of the web path format string, and a reply is
        /// accepted only when its replyID equals the matching reply constant, one above the
        /// request.
        /// </summary>
        internal const int PROTOCOL_REQ = 12; //字串解碼
        internal const int PROTOCOL_REP = 13;
        internal const int PROTOCOL_ASK_APP_REQ = 14; //檢查版本
        internal const int PROTOCOL_ASK_APP_REP = 15;
        internal const int PROTOCOL_ASK_PATCH_REQ = 16; //問patch host addr
        internal const int PROTOCOL_ASK_PATCH_REP = 17;

        /// <summary>
        /// Retry limit for the maintenance query: the counter is compared with &lt;= before it is
        /// incremented, so a query that keeps failing is sent 12 times (counter 0 through 11)
        /// before the scene gives up.
        /// </summary>
        internal const int ASK_MAINTENANCE_MAX_CNT = 10;

        /// <summary>
        /// Total bundle loads queued by DownloadNeededAbd, summed from the counts returned for
        /// groups 1 to 8.
        /// </summary>
        private int sum;
        /// <summary>
        /// Number of completed bundle loads, raised by the download callback; Progress is count
        /// divided by sum.
        /// </summary>
        private int count;

        /// <summary>
        /// Parent transform that the download panel is created under.
        /// </summary>
        [SerializeField]
        private Transform anchor;
        

        /// <summary>
        /// Set once the patch info request finishes, whether or not the reply was usable, and makes
        /// any later call return at once.
        /// </summary>
        private bool _isDownLoadPatchIfnoDone;


        /// <summary>
        /// Set true when the server reports maintenance or when the maintenance query runs out of
        /// retries; checked right after that query to choose the maintenance scene.
        /// </summary>
        private bool _isMaintenance;
        /// <summary>
        /// Each step flag starts false and is set true by its step only on success;
        /// PreloginProcedure stops at the first flag still false.
        /// </summary>
        private bool _checkNetworkReachableDone;       
        private bool _checkPathHostDone;
        private bool _destroySingletonsDone;
        private bool _asssetAgentRedayDone;
        private bool _loadDesignDataDone;
        private bool _loadPrePanelDone;
        private bool _loadConfigDone;
        private bool _checkWebPathDone;
        private bool _askMaintenanceDone;
        private bool _loadNeedABDone;
        private bool _loadProgressDone;
        private bool _checkAppDone;
        private bool _checkLanguageDone;



        /// <summary>
        /// Counts failed maintenance queries against ASK_MAINTENANCE_MAX_CNT.
        /// </summary>
        private int _askMaintenanceCnt;

        public ScenePrelogin()
        {
        }

        protected sealed override void OnSceneAwake()
        {
            // The scene stays disabled until the download panel is ready or maintenance is
            // detected, where PreloginProcedure enables it again.
            SceneManager.Instance.DisableScene();
        }

        protected sealed override void OnSceneStart()
        {
            // The whole startup sequence runs as this single coroutine.
            StartCoroutine(PreloginProcedure());
        }

        protected sealed override void OnSceneUpdate()
        {
            // Guards the division before any bundles are queued; for example sum 40 and count 10
            // give Progress 0.25, and count equal to sum gives exactly 1.
            if (sum == 0)
            {
                Progress = 0.0f;
            }
            else
            {
                Progress = (float)count / (float)sum;
            }
        }

        protected sealed override void OnSceneEnabled()
        {
        }

        protected sealed override void OnSceneDisabled()
        {
        }

        protected sealed override void OnSceneDestroy()
        {
        }

        protected sealed override void OnScenePreload()
        {
        }

        protected sealed override void OnSceneSwitched()
        {
        }


        /// <summary>
        /// Used as the dismiss callback of fatal messages, so closing such a message ends the app.
        /// </summary>
        private void ForcedClosedApp()
        {
            Application.Quit();
        }

        private void LinkDownloadApp()
        {
            ForcedClosedApp();

            var linkUrl = string.Empty;
            // Chooses the store or download link from the configured APK mode; an unknown mode is
            // logged and no link is opened.
            switch(ConfigManager.Instance.GetConfigPatchInstance().ApkMode)
            {
                case APK_MODE.GooglePlay:
                    linkUrl = "https://play.google.com/store/apps/details?id=APP_PACKAGE_ID";
                    break;
                case APK_MODE.MyCard:
                    linkUrl = "https://download.example/webimage/mhr/mhr.apk";
                    break;
                case APK_MODE.IOS:
                    linkUrl = "https://itunes.apple.com/tw/app/quan-min-sai-ma3d/idAPP_STORE_ID?mt=8";
                    break;
                default:
                    Log.Error("unknown apk mode({0})", ConfigManager.Instance.GetConfigPatchInstance().ApkMode);
                    break;
            }

            if (!string.IsNullOrEmpty(linkUrl))
            {
                Application.OpenURL(linkUrl);
            }
        }

        //check network enumerator, flag stays false when fail
        private IEnumerator CheckNetworkActiiveEnumerator()
        {
            // Only the reachability reported by the device is checked, not an actual server
            // connection; NotReachable shows the failure message and leaves the flag false.
            bool internetPossiblyAvailable;
            switch (Application.internetReachability)
            {
                  case NetworkReachability.ReachableViaLocalAreaNetwork:
                  case NetworkReachability.ReachableViaCarrierDataNetwork:
                      internetPossiblyAvailable = true;
                      break;
                  default:
                      internetPossiblyAvailable = false;
                      break;
            }

            if (!internetPossiblyAvailable)
            {
                var msg = InternalMsgDefine.Msg[(int)Loc.Loc_Prelogin][(int)PreloginMsg.CheckNetworkFail];
                SceneManager.Instance.ShowInternalMsg(msg, 0.0f, ForcedClosedApp);
                _checkNetworkReachableDone = false;
                yield break;
            }

            _checkNetworkReachableDone = true;
        }

        //Ask patch host;
        private IEnumerator DownLoadPatchInfo()
        {
            // Keeps the request to at most one per scene instance.
            if (_isDownLoadPatchIfnoDone)
            {
                yield break;
            }

            // Parameters are the login device type and bundle version as a JSON object with keys 0
            // and 1, placed in the second placeholder of the pre-login web path.
            var data = new LitJson.JsonData();
            data["0"] = GameDevice.GetLoginDeviceType();
            data["1"] = ConfigVersion.Version; //bundle版本
            var param = data.ToJson();
            
            string url = string.Format(WebManager.Instance.PreWebPath, PROTOCOL_ASK_PATCH_REQ, param);
            // Escaping is needed because the JSON braces and quotes are embedded in the URL.
            url = Uri.EscapeUriString(url);
            WWW www = new WWW(url); //Load Web query
            // Polls the request once per frame until it completes.
            while (!www.isDone)
            {
                yield return null;
            }

            // On a transport error, an unparsable reply or another reply ID the patch config keeps
            // its previous addresses, yet the step still counts as done below.
            if (string.IsNullOrEmpty(www.error))
            {
                string str = www.text;
                JSONObject jsonObj = JSONObject.Parse(str);
                var protocol = jsonObj == null ? 0 : (int)jsonObj.GetNumber("replyID");
                if (protocol == PROTOCOL_ASK_PATCH_REP)
                {
                    // Stores both the patch host and port and the frontend host and port from the
                    // reply in the patch config.
                    ConfigManager.Instance.GetConfigPatchInstance().PatchIP = jsonObj.GetString("host");
                    ConfigManager.Instance.GetConfigPatchInstance().PatchPort = (int)jsonObj.GetNumber("port");

                    ConfigManager.Instance.GetConfigPatchInstance().FrontendIP = jsonObj.GetString("frontend_host");
                    ConfigManager.Instance.GetConfigPatchInstance().FrontendPort = (int)jsonObj.GetNumber("frontend_port");
                }
            }

            _isDownLoadPatchIfnoDone = true;
        }

        //check patch host addr enumerator
        private IEnumerator CheckPatchHostEnumerator()
        {
            // Only checks that the patch host URL answers without error; the response body is not
            // read.
            var url = ConfigManager.Instance.GetConfigPatchInstance().PatchHost;

            var www = new WWW(url);
            while (!www.isDone)
            {
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                var msg = InternalMsgDefine.Msg[(int)Loc.Loc_Prelogin][(int)PreloginMsg.CheckPatchHostFail];
                SceneManager.Instance.ShowInternalMsg(msg, 0.0f, ForcedClosedApp);
                _checkPathHostDone = false;
                yield break;
            }

            _checkPathHostDone = true;
        }


        //destroy old singleton
        private IEnumerator DestroySingletons()
        {
            // Singleton types whose existing objects are removed before startup continues.
            Type[] typesToDestroy =
            {
                typeof(AsyncOpManager), typeof (ConfigManager),
                
                typeof (Player), typeof (DataContainerManager),
                typeof (ReportManager), typeof (DesignTableManager),
                typeof (PanelManager), typeof (AssetsManager),
                typeof (AssetsAgent), typeof (GambleSendAgent), 
                typeof (CommonSendAgent), typeof(GambleData),
                typeof(WebManager), typeof(NetAgent),


            };


            for (var i = 0; i < typesToDestroy.Length; ++i)
            {
                // Finds one live object of the type at a time; Destroy only takes effect at the
                // end of the frame, so the loop yields a frame before searching again, otherwise
                // it would keep finding the same object.
                var mo = FindObjectOfType(typesToDestroy[i]) as MonoBehaviour;
                while (mo != null)
                {
                    Destroy(mo.gameObject);

                    yield return null;

                    mo = FindObjectOfType(typesToDestroy[i]) as MonoBehaviour;
                }
            }

            _destroySingletonsDone = true;

            yield return new WaitForSeconds(0.1f);
        }

        //check asset agent ready enumerator
        private IEnumerator CheckAssetAgentReadyEnumerator()
        {
            // Waits with no timeout until the asset agent reports ready, so that later asset loads
            // can be issued.
            while (!AssetsAgent.Instance.Ready)
            {
                yield return null;
            }

            _asssetAgentRedayDone = true;
        }

        //preload design table enumerator
        private IEnumerator PreloadDesignTableEnumerator()
        {
            // Starts loading every design table and waits until the manager reports ready, because
            // InitDesignTable reads those tables.
            DesignTableManager.Instance.PreloadAllDesignTable();
            while (!DesignTableManager.Instance.Ready)
            {
                yield return null;
            }

            InitDesignTable();

            _loadDesignDataDone = true;
        }

        //load pre panel enumerator
        private IEnumerator LoadPanelEnumerator()
        {
            // Waits first for the panel to exist and then for its own ready flag, since GetPanel
            // is only called after PanelIsExist is true.
            PanelManager.Instance.LoadPanelAndActive("panel_download", anchor);

            while (!PanelManager.Instance.PanelIsExist("panel_download"))
            {
                yield return null;
            }


            // The panel is given this scene before it is polled for readiness.
            PanelManager.Instance.GetPanel<PanelDownload>("panel_download").SetScene(this);
            while (!PanelManager.Instance.GetPanel<PanelDownload>("panel_download").isReady)
            {
                yield return null;
            }

            // Resets Progress so the download panel starts from zero.
            Progress = 0;

            _loadPrePanelDone = true;
        }

        //load config enumerator
        private IEnumerator LoadConfigsEnumerator()
        {
            // Waits until loading ends, then treats any stored error as fatal.
            ConfigManager.Instance.LoadAllConfigs();
            while (ConfigManager.Instance.IsLoading)
            {
                yield return null;
            }
            if (ConfigManager.Instance.Error != null)
            {
                Log.Error("{0}", ConfigManager.Instance.Error.ToString());
                var waitTime = 0;
                Action cb = null;
                // Shows the fatal error message with the error number, no wait and no callback,
                // leaving the flag false so the procedure stops.
                SceneManager.Instance.ShowInfoMsg(SysMsgID.FatalErrorDetail, waitTime, cb, new object[] { ConfigManager.Instance.Error.No });
                yield break;
            }

            _loadConfigDone = true;
        }

        //check web path enuerator
        private IEnumerator CheckWebPathEnumerator()
        {
            // Waits with no timeout until WebPath holds a non-empty value.
            while (WebManager.Instance.WebPath == string.Empty)
            {
                yield return null;
            }

            _checkWebPathDone = true;
        }

        //ask server whether it is in maintenance
        private IEnumerator AskServerMaintenance()
        {
            // Skips the query once an answer or the retry limit has been reached; nested retries
            // also pass through this check.
            if (_askMaintenanceDone)
            {
                yield break;
            }
            
            var data = new JsonData();
            // Sends the player's language as parameter 0, which is why CheckLanguage must run
            // before this step.
            data["0"] = (int)SingletonBase<Player>.Instance.PlayerSetting.Language;
            var param = data.ToJson();

            
            string strWebPath = string.Format(WebManager.Instance.WebPath, PROTOCOL_REQ, param);
            strWebPath = Uri.EscapeUriString(strWebPath);
            WWW www = new WWW(strWebPath);
            while (!www.isDone)
            {
                yield return null;
            }

            if (!string.IsNullOrEmpty(www.error))
            {
                // Retries by running this coroutine again and waiting for it; with the counter at
                // 10 one more retry runs, at 11 maintenance is set with the download failure
                // message, so the procedure switches to the maintenance scene.
                if (_askMaintenanceCnt <= ASK_MAINTENANCE_MAX_CNT)
                {
                    _askMaintenanceCnt++;
                    yield return StartCoroutine(AskServerMaintenance());
                    yield break;
                }
                _isMaintenance = true;
                _askMaintenanceDone = true;
                SceneManager.Instance.SetMaintenacneMsg(InternalMsgDefine.Msg[(int)Loc.Loc_Prelogin][(int)PreloginMsg.DownLoadPatchInfoFail]);

                yield break;
            }

            string strText = www.text;
            JSONObject jsonObj = JSONObject.Parse(strText);
            int protocol = jsonObj == null ? 0 : (int)jsonObj.GetNumber("replyID");


            if (protocol == PROTOCOL_REP)
            {
                // An ack equal to 1 sets maintenance and any other value clears it; the reply's
                // msg is stored in both cases.
                _isMaintenance = (int)jsonObj.GetNumber("ack") == 1;
                SceneManager.Instance.SetMaintenacneMsg(jsonObj.GetString("msg"));
            }
                
            else
            {
                // An unexpected reply ID is only logged; maintenance stays false and the step
                // still completes.
                Log.Error("unknown protocol({0})", protocol);
            }
            _askMaintenanceDone = true;
        }

        //download need abd
        private IEnumerator DownloadNeededAbd()
        {
            // When loading from bundles, each of groups 1 to 8 queues its needed bundles and
            // returns how many it queued; completion is then tracked through CbDownloadNeededAbd
            // and Progress.
            if (GameRuntime.LoadFromAbd)
            {
                var strList = new List<string>();
                var versionList = new List<string>();

                // count is reset here but sum is only added to, so the totals of all eight groups
                // are combined.
                count = 0;
                for (int i = 1; i <= 8; ++i)
                {
                    sum += AssetsAgent.Instance.LoadNeededAbd(i, CbDownloadNeededAbd, strList, versionList);
                }
            }
            else
            {
                // Without bundle loading there is nothing to download, so after a 0.5 second pause
                // Progress is set to 1 directly.
                yield return new WaitForSeconds(0.5f);
                Progress = 1;
            }

            // Marks done as soon as the loads are queued; waiting for them happens in
            // LoadProgressEnumerator.
            _loadNeedABDone = true;
        }
        
        private IEnumerator LoadProgressEnumerator()
        {
            // The exact comparison with 1.0f works because Progress is count/sum, which is exactly
            // 1 when count equals sum.
            while (Progress != 1.0f)
            {
                yield return null;
            }

            // After a 0.2 second pause it also waits for the loading panel's fly-in and fly-out
            // animations to finish.
            yield return new WaitForSeconds(0.2f);
            while (SceneManager.Instance.LoadingPanelWaitFlyingIn() || SceneManager.Instance.LoadingPanelWaitFlyingOut())
            {
                yield return null;
            }

            _loadProgressDone = true;
        }

        private IEnumerator CheckAppVersion()
        {
            // Same parameters as the patch info query, sent with the app version request to the
            // main web path.
            var data = new JsonData();
            data["0"] = GameDevice.GetLoginDeviceType();
            data["1"] = ConfigVersion.Version; //bundle版本
            var param = data.ToJson();

            string url = string.Format(WebManager.Instance.WebPath, PROTOCOL_ASK_APP_REQ, param);
            url = Uri.EscapeUriString(url);
            WWW www = new WWW(url); //Load Web query
            while (!www.isDone)
            {
                yield return null;
            }

            if (string.IsNullOrEmpty(www.error))
            {
                string str = www.text;
                JSONObject jsonObj = JSONObject.Parse(str);
                var protocol = jsonObj == null ? 0 : (int)jsonObj.GetNumber("replyID");
                if (protocol == PROTOCOL_ASK_APP_REP)
                {
                    // Only an ack of 0 in a valid reply stops startup, with a message whose
                    // callback leads to the app download link; an error, an unparsable reply or
                    // another reply ID falls through and the check passes.
                    if ((int)jsonObj.GetNumber("ack") == 0)
                    {
                        _checkAppDone = false;
                        var msg = InternalMsgDefine.Msg[(int)Loc.Loc_Prelogin][(int)PreloginMsg.AppVersionFail];
                        SceneManager.Instance.ShowInternalMsg(msg, 0.0f, LinkDownloadApp);
                        yield break;
                    }
                    else
                    {
                        _checkAppDone = true;
                    }
                }
            }
            _checkAppDone = true;
        }

        private IEnumerator CheckLanguage()
        {
            // With a stored language index of 0 the language is taken from the device: Chinese
            // selects Taiwan, every other system language selects English.
            if (SingletonBase<Player>.Instance.PlayerSetting.GetLanguageIndex() == 0)
            {
                var tempSystemLanguage = Application.systemLanguage.ToString();
                Log.Warn("tempSystemLanguage({0})", tempSystemLanguage);
                if (Application.systemLanguage == SystemLanguage.Chinese)
                {
                    SingletonBase<Player>.Instance.PlayerSetting.Language = BuildLanguage.Taiwan;
                }
                else
                {
                    SingletonBase<Player>.Instance.PlayerSetting.Language = BuildLanguage.English;
                }
            }
            // The flag is set before the loop, so the loop never waits.
            _checkLanguageDone = true;

            while (!_checkLanguageDone)
            {
                yield return null;
            }
        }

        //load things
        private IEnumerator PreloginProcedure()
        {
            // Caps the disk space of the asset bundle cache at 314572800 bytes, 300 MiB.
            Caching.maximumAvailableDiskSpace = 314572800;
            yield return StartCoroutine(DestroySingletons());
            if (!_destroySingletonsDone)
            {
                yield break;
            }


            yield return StartCoroutine(CheckNetworkActiiveEnumerator());
            if (!_checkNetworkReachableDone)
            {
                yield break;
            }

            //先拿path host
            yield return StartCoroutine(DownLoadPatchInfo());
            if (!_isDownLoadPatchIfnoDone)
            {
                yield break;
            }

            // The language must be settled before the maintenance query, which sends it.
            yield return StartCoroutine(CheckLanguage());
            if (!_checkLanguageDone)
            {
                yield break;
            }

            //確認有讀檔功能
            yield return StartCoroutine(CheckAssetAgentReadyEnumerator());
            if (!_asssetAgentRedayDone)
            {
                yield break;
            }

            //先確認是否維護
            yield return StartCoroutine(AskServerMaintenance());
            if (!_askMaintenanceDone)
            {
                yield break;
            }
            // Maintenance ends startup here: the scene is enabled and switched to the maintenance
            // scene before any version check or download.
            if (_isMaintenance)
            {
                SceneManager.Instance.EnableScene();
                SceneManager.Instance.SwitchScene("maintenance", true);
                yield break;
            }

            //確認版號
            yield return StartCoroutine(CheckAppVersion());
            if (!_checkAppDone)
            {
                yield break;
            }

            // The patch host is checked only after the version check passes.
            yield return StartCoroutine(CheckPatchHostEnumerator());
            if (!_checkPathHostDone)
            {
                yield break;
            }

            yield return StartCoroutine(PreloadDesignTableEnumerator());
            if (!_loadDesignDataDone)
            {
                yield break;
            }

            yield return StartCoroutine(LoadPanelEnumerator());
            if (!_loadPrePanelDone)
            {
                yield break;
            }

            // The scene becomes visible once the download panel is ready, so config loading and
            // downloads show on it.
            SceneManager.Instance.EnableScene();

            yield return StartCoroutine(LoadConfigsEnumerator());
            if (!_loadConfigDone)
            {
                yield break;
            }


            yield return StartCoroutine(CheckWebPathEnumerator());
            if (!_checkWebPathDone)
            {
                yield break;
            }

            yield return StartCoroutine(DownloadNeededAbd());
            if (!_loadNeedABDone)
            {
                yield break;
            }

            yield return StartCoroutine(LoadProgressEnumerator());
            if (!_loadProgressDone)
            {
                yield break;
            }

            // Restores saved account data from PlayerPrefs, parsing an empty string when none is
            // stored.
            SingletonBase<DataContainerManager>.Instance.GetDataContainer<AccContainer>().parse(PlayerPrefs.GetString("acc_info",string.Empty));

            // The frame rate is applied only now, after configs have been loaded.
            Application.targetFrameRate = SingletonBase<ConfigManager>.Instance.GetConfig <ConfigGeneral>().TargetFrameRate;
            SceneManager.Instance.ActivePanelSysMsg();
            if (_isMaintenance)
            {
                SceneManager.Instance.SwitchScene("maintenance", true);
            }
            else
            {
                SceneManager.Instance.SwitchScene("login", true);
            }
        }

        //initial design table
        private void InitDesignTable()
        {
            // Runs the setup of each design table that needs it; called only after all tables
            // report loaded.
            DesignTableManager.Instance.GetDesignTable<SignDataDesignTable>().initData();
            DesignTableManager.Instance.GetDesignTable<LoadAssetDesignTable>().SplitLoadAssetData();
            DesignTableManager.Instance.GetDesignTable<TableListDesignTable>().Initialize();
            DesignTableManager.Instance.GetDesignTable<MailDescribeDesignTable>().InitData();
            DesignTableManager.Instance.GetDesignTable<NameAutoDesignTable>().Init(); //初始化自動命名功能
        }

        //cb to count finished abd

        private void CbDownloadAllAbd(object obj, AssetException assetException, object[] args)
        {
            PanelManager.Instance.GetPanel<PanelDownload>("panel_download").Detail = (args[0] as List<string>)[count];
            count++;
        }

        //cb to count finished abd
        private void CbDownloadNeededAbd(object obj, AssetException exception, object[] args)
        {
            // A failed load is logged and shows a message whose callback closes the app, since
            // Progress can no longer reach 1.
            if (exception != null)
            {
                Log.Error("{0}", exception.ToString());
                var msg = InternalMsgDefine.Msg[(int)Loc.Loc_Prelogin][(int)PreloginMsg.CheckNetworkFail];
                SceneManager.Instance.ShowInternalMsg(msg, 0.0f, ForcedClosedApp);
                return;
            }
            
            // The list passed as the first argument is indexed by count, so each success shows the
            // next entry and raises count toward sum.
            PanelManager.Instance.GetPanel<PanelDownload>("panel_download").Detail = (args[0] as List<string>)[count];
            count++;
        }
    }
}
