/*
 * Loads game assets and downloads asset bundles and raw files through one scheduler, using a
 * downloaded bundle holder to map logical paths to bundle paths, dependency lists and versions.
 * Public request methods turn a path into a HandlingFileUnit keyed by its real address, merging
 * later requests into the same unit, and queue loads and file downloads in one list and bundle
 * downloads in a second list that is served only when the first is empty. DoNext moves units into
 * the running list up to a fixed cap and starts a coroutine per unit that waits on its FileLoader,
 * gives up when progress stalls, then fires the registered callbacks and releases the unit to pull
 * in more work. Nothing starts until the holder is present: LoadObjectRequst waits for it, and
 * other requests sit in the queues until the holder arrives and calls DoNext. When
 * GameRuntime.LoadFromAbd is off the holder is an empty instance and assets come from local files
 * or Resources.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TitanUtil;
using UnityEngine;
using Game.Common;
using Game.Conf;
using Game.Core.Common;
using Game.Core.Conf;
using Game.Design.Table;
using Game.Core.Design;
using Game.Core.Gui;
using Game.Play;

namespace Game.Core.Asset
{
    /// <summary>
    /// Singleton that owns the three work lists and the holder; all scheduling runs in its
    /// coroutines, so requests and callbacks happen on the Unity main thread.
    /// </summary>
    public class AssetsAgent : SingletonBase<AssetsAgent>
    {
        /// <summary>
        /// Pending units in DoLoad or DoFileDownload state. Dequeue drains this list before
        /// touching the bundle-download list, so asset loads overtake background bundle downloads.
        /// </summary>
        private List<HandlingFileUnit> _handlingFileUnitsQueue1;

        /// <summary>
        /// Pending units in DoAbdDownload state. A unit leaves this list early when a later load or
        /// file download for the same real address upgrades it in Enqueue.
        /// </summary>
        private List<HandlingFileUnit> _handlingFileUnitsQueue2;

        /// <summary>
        /// Units whose coroutine is running. DoNext adds to it up to
        /// AssetDefine.loadingFileLoadersMaxNum, and ReleaseUnitAndDoNext removes a unit once its
        /// callbacks have run.
        /// </summary>
        private List<HandlingFileUnit> _curHandlingFileUnits;

        /// <summary>
        /// Null until the first holder is assigned, which is exactly what Ready tests.
        /// </summary>
        private AssetBundleHolder _assetBundleHolder;

        /// <summary>
        /// Time.realtimeSinceStartup when the last holder fetch ended, in success or error; Update
        /// refetches once AssetDefine.assetbundleHolderUpdateTime seconds have passed since then.
        /// Clear resets it to zero, which makes the next refetch due at once.
        /// </summary>
        private float _holderLastUpdateTime;

        /// <summary>
        /// True while a holder download is in flight, so Update does not start a second one.
        /// </summary>
        private bool _holderLoading;
        /// <summary>
        /// Shared delay counter used to stagger success callbacks across all running units: each
        /// waiting callback adds 0.01 s before its wait and takes it off afterwards.
        /// </summary>
        private float _waitCbTime;
        #region 公共变量
        /// <summary>
        /// Ready does not mean the holder is the latest one: a refetch leaves the old holder in
        /// place until a new one is found.
        /// </summary>
        public bool Ready { get { return _assetBundleHolder != null; } }

        /// <summary>
        /// Counts only queued bundle downloads; one whose coroutine is already running has left
        /// this list, so this can be false while a download is still in progress.
        /// </summary>
        public bool IsDownLoadingAbd { get { return _handlingFileUnitsQueue2 != null && _handlingFileUnitsQueue2.Count > 0; } }
        #endregion
        /// <summary>
        /// Returns null before the holder exists. Builds "address/fileName" plus the extension
        /// TypeControl gives for the type, maps it through the holder, then prefixes the
        /// GetBundleVersionPath folder before looking up the info.
        /// </summary>
        public AssetBundleInfo GetAssetBundleInfo(string address, string fileName, System.Type type)
        {
            if (!Ready)
            {
                return null;
            }
            string fileaddress = string.Format("{0}/{1}{2}", address, fileName, TypeControl.TypeToFileExt(type));
            string abdaddress = _assetBundleHolder.GetMappingPath(fileaddress);
            // Example: with GetBundleVersionPath() = "en.android" and a mapped path "ui/a.abd",
            // the insert gives "en.androidui/a.abd"; its first "/" is at 12, not 10, so a "/" goes
            // in at 10, giving "en.android/ui/a.abd". A mapped path that already starts with "/"
            // becomes "en.android/ui/a.abd" with no second insert.
            abdaddress = abdaddress.Insert(0, GetBundleVersionPath());
            if (abdaddress.IndexOf("/") != GetBundleVersionPath().Length)
            {
                abdaddress = abdaddress.Insert(GetBundleVersionPath().Length, "/");
            }
            AssetBundleInfo info = _assetBundleHolder.GetAssetBundleInfo(abdaddress);
            return info;
        }

        /// <summary>
        /// Walks the dependency graph from the file's real address and enqueues every transitive
        /// dependency into the passed FileAddresses, which is changed in place and also returned.
        /// Empty addresses and addresses already present are dropped when met, so each address is
        /// enqueued at most once and a dependency cycle ends.
        /// </summary>
        private FileAddresses EnqueueDependencyFile(FileAddresses fileAdresses)
        {
            FileAddresses lFileAdresses = fileAdresses;

            List<string> dependency = _assetBundleHolder.GetDependencyFile(fileAdresses.RealAddress);
            while (dependency.Count > 0)
            {
                // The list acts as a FIFO queue: entries are taken from the front and newly found
                // dependencies appended at the back, so the walk is breadth-first.
                string address = dependency[0];
                dependency.RemoveAt(0);
                if (address.Equals(string.Empty) || lFileAdresses.Contains(address))
                {
                    dependency.Remove(address);
                }
                else
                {
                    lFileAdresses.EnqueueAddress(address); //入队依赖文件中第一项
                    // Dependencies of the dependency join the work list; the Contains check when
                    // each entry is later taken from the front is what keeps duplicates out.
                    List<string> dependencyofdependency = _assetBundleHolder.GetDependencyFile(address);
                    if (dependencyofdependency.Count > 0)
                    {
                        for (int i = 0; i < dependencyofdependency.Count; ++i)
                        {
                            if (lFileAdresses.Contains(dependencyofdependency[i]))
                            {
                                dependencyofdependency.RemoveAt(i);
                            }
                        }
                    }
                    dependency.AddRange(dependencyofdependency);
                }
            }
            return lFileAdresses;
        }

        /// <summary>
        /// Requests an asset and later calls cb with it or with an exception. ext, when not empty,
        /// replaces the type's default extension. In bundle mode the logical path is mapped through
        /// the holder, and an unmapped path is loaded from Resources under its logical path.
        /// Otherwise the path is read from the local folder under AssetBundlePath.LocalHost,
        /// falling back to Resources when the file is missing. A repeat of a pending request (same
        /// address, name, type and state) returns without registering cb.
        /// </summary>
        public void LoadObjectRequst(string address, string fileName, System.Type type, string ext, CbHandleFileComplete cb, params object[] args)
        {
            string realAddress = string.Empty;
            // Example: address "ui/panel", fileName "Main" and ext "" give "ui/panel/Main" plus
            // the type's extension; ext ".bytes" gives "ui/panel/Main.bytes".
            string abdaddress = ext.Equals(string.Empty) ? string.Format("{0}/{1}{2}", address, fileName, TypeControl.TypeToFileExt(type)) : string.Format("{0}/{1}{2}", address, fileName, ext);
            FileAddresses lFileAdresses = new FileAddresses();
            bool isFromRes = false;

            LoadFileState state = LoadFileState.DoLoad;
            if (GameRuntime.LoadFromAbd)
            {
                if (!Ready)
                {
                    // Without a holder the address cannot be mapped, so the whole request is
                    // retried from a coroutine once Ready is true; nothing is queued meanwhile.
                    StartCoroutine(WaitReadyAndLoadObject(address, fileName, type, ext, cb, args));
                    return;
                }
                realAddress = _assetBundleHolder.GetMappingPath(abdaddress);
                if (realAddress.Equals(string.Empty))
                {
                    realAddress = abdaddress;
                    isFromRes = true;
                }

                // A repeat is dropped here, so only the first caller's callback is registered and
                // called.
                if (IsFileHandling(realAddress, fileName, type, state) == true)
                {
                    return;
                }

                // With dependencies the unit's address set holds the file and every transitive
                // dependency, and the unit fetches each address before its callbacks run.
                List<string> dependency = _assetBundleHolder.GetDependencyFile(realAddress);
                if (dependency.Count > 0)//需要记载该文件的依赖文件
                {
                    FileAddresses depencyFileAdresses = new FileAddresses();
                    depencyFileAdresses.SetRealAddress(realAddress);
                    lFileAdresses = EnqueueDependencyFile(depencyFileAdresses);

                }
                else
                {
                    lFileAdresses.SetRealAddress(realAddress);
                }
            }
            else //window
            {
                realAddress = abdaddress;
                if (IsFileHandling(realAddress, fileName, type, state) == true)
                {
                    return;
                }
                // LocalHost plus the relative path is the on-disk location checked here and built
                // again by the loader coroutine.
                string oriPath = string.Format("{0}{1}", AssetBundlePath.LocalHost, realAddress);
                if (!System.IO.File.Exists(oriPath))
                {
                    isFromRes = true;

                }
                lFileAdresses.SetRealAddress(realAddress);
            }

            // Enqueue merges this request into any unit already holding the same real address.
            Enqueue(lFileAdresses, fileName, type, isFromRes, state, cb, args);
        }

        /// <summary>
        /// Polls once per frame; if the holder never arrives this coroutine runs until Clear stops
        /// all coroutines.
        /// </summary>
        private IEnumerator WaitReadyAndLoadObject(string address, string fileName, System.Type type, string ext, CbHandleFileComplete cb, object[] args)
        {
            while (!Ready)
            {
                yield return null;
            }
            LoadObjectRequst(address, fileName, type, ext, cb, args);
        }

        /// <summary>
        /// Queues bundle downloads for everything the design table lists for a scene: atlases,
        /// audio, panels and racecourse prefabs, in that order. args[0] must be a
        /// List&lt;string&gt;; for each entry its prefixed bundle path, or its logical path when
        /// unmapped, is appended. args[1], when present, is a List&lt;string&gt; that receives each
        /// entry's bundle version as text, one per entry in the same order. The same args go to
        /// every download callback. Returns the number of listed entries over all four groups.
        /// </summary>
        public int LoadNeededAbd(int sceneNum, CbHandleFileComplete cb, params object[] args)
        {
            int needHandledNum = 0;
            List<string> needAbd;
            // Without a second argument the versions are collected into a local list that is then
            // discarded.
            if (args.Length > 1 && args[1] != null)
            {
                needAbd = args[1] as List<string>;
            }
            else
            {
                needAbd = new List<string>();
            }

            //load atlas
            string[] needToLoadAtlas = SingletonBase<DesignTableManager>.Instance.GetDesignTable<LoadAssetDesignTable>().GetShouldLoadAtlas(sceneNum);
            if (needToLoadAtlas != null)
            {
                // The count covers every listed atlas, including ones whose request is merged into
                // a unit already pending.
                needHandledNum += needToLoadAtlas.Length;
                for (int i = 0; i < needToLoadAtlas.Length; i++)
                {
                    string str = string.Format("{0}/{1}{2}", GuiPathDefine.ATLASROOT, needToLoadAtlas[i], ".prefab");
                    string realAddress = string.Empty;

                    realAddress = _assetBundleHolder.GetMappingPath(str);
                    if (IsFileHandling(realAddress, needToLoadAtlas[i], TypeControl.Prefab, LoadFileState.DoLoad) == true)
                    {
                        cb(false, null, args);
                    }
                    DownloadObjectRequest(realAddress, cb, args);
                    if (realAddress != string.Empty)
                    {
                        // Same prefix step as in GetAssetBundleInfo, so the recorded path has the
                        // holder's key form, e.g. "en.android/ui/a.abd".
                        realAddress = realAddress.Insert(0, GetBundleVersionPath());
                        if (realAddress.IndexOf("/") != GetBundleVersionPath().Length)
                        {
                            realAddress = realAddress.Insert(GetBundleVersionPath().Length, "/");
                        }
                        (args[0] as List<string>).Add(realAddress);
                    }
                    else
                    {
                        (args[0] as List<string>).Add(str);
                        Log.Error("{0} isn't exists.", str);
                    }
                    string version = _assetBundleHolder.GetAssetBundleInfo(realAddress).Version.ToString();
                    needAbd.Add(version);
                }
            }
            //load audio
            string[] needToLoadAudio = SingletonBase<DesignTableManager>.Instance.GetDesignTable<LoadAssetDesignTable>().GetShouldLoadAudio(sceneNum);
            if (needToLoadAudio != null)
            {
                needHandledNum += needToLoadAudio.Length;
                for (int i = 0; i < needToLoadAudio.Length; i++)
                {
                    // Audio entries resolve to ".ogg" files under FilePath.AudioPath.
                    string str = string.Format("{0}/{1}{2}", FilePath.AudioPath, needToLoadAudio[i], ".ogg");
                    string realAddress = string.Empty;

                    realAddress = _assetBundleHolder.GetMappingPath(str);
                    if (IsFileHandling(realAddress, needToLoadAudio[i], TypeControl.Audio, LoadFileState.DoLoad) == true)
                    {
                        cb(false, null, args);
                    }
                    DownloadObjectRequest(realAddress, cb, args);
                    if (realAddress != string.Empty)
                    {
                        realAddress = realAddress.Insert(0, GetBundleVersionPath());
                        if (realAddress.IndexOf("/") != GetBundleVersionPath().Length)
                        {
                            realAddress = realAddress.Insert(GetBundleVersionPath().Length, "/");
                        }
                        (args[0] as List<string>).Add(realAddress);
                    }
                    else
                    {
                        (args[0] as List<string>).Add(str);
                    }
                    string version = _assetBundleHolder.GetAssetBundleInfo(realAddress).Version.ToString();
                    needAbd.Add(version);
                }
            }

            //load panel
            string[] needToLoadPanel = SingletonBase<DesignTableManager>.Instance.GetDesignTable<LoadAssetDesignTable>().GetShouldLoadPanel(sceneNum);
            if (needToLoadPanel != null)
            {
                needHandledNum += needToLoadPanel.Length;
                for (int i = 0; i < needToLoadPanel.Length; i++)
                {
                    // Panel entries resolve to prefabs under GuiPathDefine.PANELROOT.
                    string str = string.Format("{0}/{1}{2}", GuiPathDefine.PANELROOT, needToLoadPanel[i], ".prefab");
                    string realAddress = string.Empty;

                    realAddress = _assetBundleHolder.GetMappingPath(str);
                    if (IsFileHandling(realAddress, needToLoadPanel[i], TypeControl.Prefab, LoadFileState.DoLoad) == true)
                    {
                        cb(false, null, args);
                    }
                    DownloadObjectRequest(realAddress, cb, args);
                    if (realAddress != string.Empty)
                    {
                        realAddress = realAddress.Insert(0, GetBundleVersionPath());
                        if (realAddress.IndexOf("/") != GetBundleVersionPath().Length)
                        {
                            realAddress = realAddress.Insert(GetBundleVersionPath().Length, "/");
                        }
                        (args[0] as List<string>).Add(realAddress);
                    }
                    else
                    {
                        (args[0] as List<string>).Add(str);
                    }
                    string version = _assetBundleHolder.GetAssetBundleInfo(realAddress).Version.ToString();
                    needAbd.Add(version);
                }
            }

            //load racecourse
            string[] needToLoadRacecourse = SingletonBase<DesignTableManager>.Instance.GetDesignTable<LoadAssetDesignTable>().GetShouldLoadRacecourse(sceneNum);
            if (needToLoadRacecourse != null)
            {
                needHandledNum += needToLoadRacecourse.Length;
                for (int i = 0; i < needToLoadRacecourse.Length; i++)
                {
                    // Racecourse entries resolve to prefabs in the fixed "art/scene" folder.
                    string str = string.Format("{0}/{1}{2}", "art/scene", needToLoadRacecourse[i], ".prefab");
                    string realAddress = string.Empty;

                    realAddress = _assetBundleHolder.GetMappingPath(str);
                    if (IsFileHandling(realAddress, needToLoadRacecourse[i], TypeControl.Prefab, LoadFileState.DoLoad) == true)
                    {
                        cb(false, null, args);
                    }
                    DownloadObjectRequest(realAddress, cb, args);
                    if (realAddress != string.Empty)
                    {
                        realAddress = realAddress.Insert(0, GetBundleVersionPath());
                        if (realAddress.IndexOf("/") != GetBundleVersionPath().Length)
                        {
                            realAddress = realAddress.Insert(GetBundleVersionPath().Length, "/");
                        }
                        (args[0] as List<string>).Add(realAddress);
                    }
                    else
                    {
                        (args[0] as List<string>).Add(str);
                    }
                    string version = _assetBundleHolder.GetAssetBundleInfo(realAddress).Version.ToString();
                    needAbd.Add(version);
                }
            }

            return needHandledNum;
        }

        /// <summary>
        /// Queues a download of every bundle the holder has a version entry for, appending each
        /// stripped address to the List&lt;string&gt; in args[0]. Empty keys are skipped and not
        /// counted, so the return value is the number of non-empty keys.
        /// </summary>
        public int DownloadAllObjectAbd(CbHandleFileComplete cb, params object[] args)
        {
            int needHandledNum = _assetBundleHolder.AssetBundleVersionSerializeDic.Keys.Count;
            string[] allAbdDirectAddress = new string[needHandledNum];
            _assetBundleHolder.AssetBundleVersionSerializeDic.Keys.CopyTo(allAbdDirectAddress, 0);
            for (int i = 0; i < allAbdDirectAddress.Length; i++)
            {
                string address = allAbdDirectAddress[i];
                if (address.Equals(string.Empty))
                {
                    --needHandledNum;
                    continue;
                }
                string[] sp = address.Split(new string[] { "/" }, StringSplitOptions.None);
                // Keys carry the language.platform folder in front; the first path segment and its
                // slash are removed. Example: "en.android/ui/a.abd" splits with first segment
                // "en.android", and removing 11 characters from index 0 leaves "ui/a.abd".
                address = address.Remove(address.IndexOf(sp[0]), sp[0].Length + 1);
                (args[0] as List<string>).Add(address);
                DownloadObjectRequest(address, cb, args);
            }
            return needHandledNum;
        }

        /// <summary>
        /// Queues a bundle download for a real address. The address also serves as the file name
        /// registered on the unit and type is null, so in DoAbdDownload state the callback receives
        /// the AssetBundle from GetObjectFromFileLoader. Because Enqueue merges by address, a
        /// second request for a pending bundle only adds its callback to the existing unit.
        /// </summary>
        public void DownloadObjectRequest(string address, CbHandleFileComplete cb, params object[] args)
        {
            LoadFileState state = LoadFileState.DoAbdDownload;
            if (IsFileHandling(address, string.Empty, null, state) == true)
            {
                return;
            }
            FileAddresses lFileAdresses = new FileAddresses();
            lFileAdresses.SetRealAddress(address);
            Enqueue(lFileAdresses, address, null, false, state, cb, args);
        }

        /// <summary>
        /// Fetches a raw file over WWW from address with no holder mapping. The type picks the
        /// result: a texture for Texture or Texture2D, text for string, bytes for anything else.
        /// Requests made before the holder exists are queued but not started.
        /// </summary>
        public void DownloadFileRequest(string address, string fileName, System.Type type, CbHandleFileComplete cb, params object[] args)
        {
            LoadFileState state = LoadFileState.DoFileDownload;
            if (IsFileHandling(address, fileName, type, state) == true)
            {
                return;
            }
            FileAddresses lFileAdresses = new FileAddresses();
            lFileAdresses.SetRealAddress(address);
            Enqueue(lFileAdresses, fileName, type, false, state, cb, args);
        }

        /// <summary>
        /// Fetches the holder bundle from AssetBundlePath.AssetBundleHolderPath and completes in
        /// WaitLoadAssetBundleHolder. Without bundle mode it just builds an empty holder, reports
        /// success and starts queued work.
        /// </summary>
        public void DownLoadAssetBundleHolder(CbLoadHolderFinish cb)
        {
            if (!GameRuntime.LoadFromAbd)
            {
                InitAssetBundleHolder();
                if (cb != null)
                {
                    cb(true, null);
                }
                // Enqueue's own DoNext call returned early while there was no holder, so work
                // queued before this point is started here.
                DoNext();
                return;
            }
            FileLoader fileloader = new FileLoader();
            fileloader.LoadForceDownload(AssetBundlePath.AssetBundleHolderPath);
            // Set before the coroutine starts so Update sees the fetch from this frame on.
            _holderLoading = true;
            StartCoroutine(WaitLoadAssetBundleHolder(fileloader, cb));
        }

        /// <summary>
        /// In bundle mode this starts a fresh holder download instead of building anything, so
        /// calling it after a failed fetch retries the fetch, with OnLoadHolderFinish as the result
        /// callback. Otherwise an empty holder instance makes Ready true at once.
        /// </summary>
        public void InitAssetBundleHolder()
        {
            if (!GameRuntime.LoadFromAbd)
            {
                _assetBundleHolder = ScriptableObject.CreateInstance<AssetBundleHolder>();
            }
            else
            {
                SingletonBase<AssetsAgent>.Instance.DownLoadAssetBundleHolder(OnLoadHolderFinish);
            }
        }

        /// <summary>
        /// Result callback for holder fetches started by InitAssetBundleHolder; it takes no action,
        /// and the failure paths in WaitLoadAssetBundleHolder start the next fetch themselves.
        /// </summary>
        private void OnLoadHolderFinish(bool success, AssetException assetException)
        {

        }

        /// <summary>
        /// Resets the loader state and drops all queued and running work. The lists are cleared,
        /// then all coroutines stop, then the holder is re-fetched; callbacks of dropped
        /// requests are never called.
        /// </summary>
        public void Clear()
        {
            _holderLoading = false;
            _holderLastUpdateTime = 0;

            _curHandlingFileUnits.Clear();
            _handlingFileUnitsQueue1.Clear();
            _handlingFileUnitsQueue2.Clear();
            _waitCbTime = 0.0f;

            // A holder fetch in progress is stopped as well; with _holderLoading already reset,
            // Update can schedule refetches again.
            StopAllCoroutines();

            // The current holder is kept, so Ready stays true while the new fetch runs.
            InitAssetBundleHolder();
        }
        /// <summary>
        /// awake
        /// </summary>
        void Awake()
        {
            // The lists must exist before anything calls Enqueue, DoNext or Update, which all read
            // them without null checks.
            _handlingFileUnitsQueue1 = new List<HandlingFileUnit>();
            _handlingFileUnitsQueue2 = new List<HandlingFileUnit>();
            _curHandlingFileUnits = new List<HandlingFileUnit>();

            ConfigPatch lClientConfigPatch = SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance();
            // Bundle mode comes from the patch config. The patch host, as "IP:port", is set only
            // when bundle mode is on and a patch server is named; otherwise AssetBundlePath.Host
            // keeps its existing value.
            GameRuntime.LoadFromAbd = lClientConfigPatch.LoadAbdOnMobile;
            if (GameRuntime.LoadFromAbd && lClientConfigPatch != null && lClientConfigPatch.PatchSvr != string.Empty)
            {
                AssetBundlePath.Host = string.Format("{0}:{1}", lClientConfigPatch.PatchIP, lClientConfigPatch.PatchPort);
                Debug.Log(AssetBundlePath.Host);
            }

            InitAssetBundleHolder();
        }

        void Start()
        {
            
        }

        /// <summary>
        /// Refetches the holder periodically in bundle mode. Skips while no holder exists, since
        /// the first fetch comes from Awake, and while a fetch is in flight. Example: with an
        /// update time of 300 and a last fetch ending at 1000 s, the next fetch starts on the first
        /// frame after 1300 s.
        /// </summary>
        void Update()
        {
            if (!Ready)
            {
                return;
            }
            if (_holderLoading == true)
            {
                return;
            }
            if (GameRuntime.LoadFromAbd
                && (Time.realtimeSinceStartup - _holderLastUpdateTime > AssetDefine.assetbundleHolderUpdateTime))
            {
                DownLoadAssetBundleHolder(null);
            }
        }

        /// <summary>
        /// Finds or creates the unit for the real address, attaches this request's name, type and
        /// callback to it, then tries to start work. New units go to the bundle-download list in
        /// DoAbdDownload state and to the main list for loads and file downloads. A unit in
        /// download state that now gets a load or file-download request is switched to that state
        /// and moved to the main list, taking the new address set when its count differs. A unit
        /// already in load or file-download state keeps its state.
        /// </summary>
        void Enqueue(FileAddresses fileAdresses, string fileName, System.Type type, bool fromres, LoadFileState state, CbHandleFileComplete cb, object[] args)
        {
            
            HandlingFileUnit unit = GetHandlingFile(fileAdresses.RealAddress);
            if (unit == null)
            {
                unit = new HandlingFileUnit();
                HandlingFileInfo fileInfo = new HandlingFileInfo(fileAdresses, fromres);
                unit.SetHandlingFileIndo(fileInfo);
                unit.CurState = state;
                List<HandlingFileUnit> queue = null;
                if (unit.CurState == LoadFileState.DoAbdDownload)
                {
                    queue = _handlingFileUnitsQueue2;
                }
                else if (unit.CurState == LoadFileState.DoLoad || unit.CurState == LoadFileState.DoFileDownload)
                {
                    queue = _handlingFileUnitsQueue1;
                }
                if (queue != null)
                {
                    if (!queue.Contains(unit) && !_curHandlingFileUnits.Contains(unit))
                    {
                        queue.Add(unit);
                    }
                }

            }
            else if (unit.CurState == LoadFileState.DoAbdDownload)
            {
                if (state == LoadFileState.DoLoad || state == LoadFileState.DoFileDownload)
                {
                    unit.CurState = state;
                    _handlingFileUnitsQueue2.Remove(unit);
                    if (unit.CurHandlingFileInfo.FileAddresses.FileAddressesCount != fileAdresses.FileAddressesCount)
                    {
                        unit.CurHandlingFileInfo.FileAddresses = fileAdresses;
                    }
                    // A unit whose download is already running is not queued again; the running
                    // coroutine reads CurState when it delivers results, so it hands out results
                    // for the new state.
                    if (!_handlingFileUnitsQueue1.Contains(unit) && !_curHandlingFileUnits.Contains(unit))
                    {
                        _handlingFileUnitsQueue1.Add(unit);
                    }
                }
            }
            // Every request that reaches here adds a callback, even when the unit already existed;
            // exact repeats were filtered earlier by IsFileHandling in the callers.
            unit.CurHandlingFileInfo.AddLoadFile(fileName, type, cb, args);
            DoNext();
        }

        /// <summary>
        /// Takes the oldest unit from the main list, falling back to the bundle-download list;
        /// returns null when both are empty.
        /// </summary>
        HandlingFileUnit Dequeue()
        {
 
            HandlingFileUnit unit = null;
            if (_handlingFileUnitsQueue1.Count > 0)
            {
                unit = _handlingFileUnitsQueue1[0];
                _handlingFileUnitsQueue1.Remove(unit);
            }
            if(unit == null && _handlingFileUnitsQueue2.Count > 0){
                unit = _handlingFileUnitsQueue2[0];
                _handlingFileUnitsQueue2.Remove(unit);
            }
            
            return unit;
        }
        /// <summary>
        /// Starts queued units while the running list is below
        /// AssetDefine.loadingFileLoadersMaxNum. Does nothing before the holder is present; it is
        /// called again when the holder arrives, after each enqueue and whenever a unit is
        /// released, which is what drains the queues.
        /// </summary>
        void DoNext()
        {
            if (!Ready)
            {
                return;
            }
            if (_handlingFileUnitsQueue1.Count == 0 && _handlingFileUnitsQueue2.Count == 0)
            {
                return;
            }
            if (_curHandlingFileUnits.Count < AssetDefine.loadingFileLoadersMaxNum)
            {
                for (int i = 0; i < AssetDefine.loadingFileLoadersMaxNum - _curHandlingFileUnits.Count; ++i)
                {
                    HandlingFileUnit unit = Dequeue();
                    if (unit == null)
                    {
                        break;
                    }
                    _curHandlingFileUnits.Add(unit);
                    StartCoroutine(DoLoadOrDownloadObjectOrFile(unit));
                }
            }
        }

        /// <summary>
        /// A match needs the same address, the same state, an entry for the file name and an entry
        /// of exactly the same type; a null type matches only another null type.
        /// </summary>
        private bool IsFileHandlingFromList(List<HandlingFileUnit> units, string abdAddress, string fileName, System.Type type, LoadFileState state)
        {
            for (int i = 0; i < units.Count; ++i)
            {
                HandlingFileUnit tmpUnit = units[i];
                if (tmpUnit.CurHandlingFileInfo.Address == abdAddress && tmpUnit.CurState == state
                    && tmpUnit.CurHandlingFileInfo.FileName2LoadFile.ContainsKey(fileName))
                {
                    List<LoadFile> loadFiles = tmpUnit.CurHandlingFileInfo.FileName2LoadFile[fileName];
                    for (int lloadFileIndex = 0; lloadFileIndex < loadFiles.Count; ++lloadFileIndex)
                    {
                        if (loadFiles[lloadFileIndex].type == type)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Searches the running list, then the main list, then the download list, stopping at the
        /// first hit. Because state must match, a request for the same file in another state, such
        /// as a load after a download, is not treated as a repeat.
        /// </summary>
        private bool IsFileHandling(string abdAddress, string fileName, System.Type type, LoadFileState state)
        {
            bool result = false;
            result |= IsFileHandlingFromList(_curHandlingFileUnits, abdAddress, fileName, type, state);
            if (result)
            {
                return result;   
            }
            result |= IsFileHandlingFromList(_handlingFileUnitsQueue1, abdAddress, fileName, type, state);
            if (result)
            {
                return result;
            }
            result |= IsFileHandlingFromList(_handlingFileUnitsQueue2, abdAddress, fileName, type, state);
            if (result)
            {
                return result;
            }
            
            return result;
        }

        private HandlingFileUnit GetHandlingFileFromList(List<HandlingFileUnit> units, string abdAddress)
        {
            for (int i = 0; i < units.Count; ++i)
            {
                HandlingFileUnit tmpUnit = units[i];
                if (tmpUnit.CurHandlingFileInfo.Address == abdAddress)
                {
                    return tmpUnit;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the unit for a real address regardless of state, in the order running, main,
        /// download, so Enqueue reuses an existing unit instead of making a second one for the same
        /// address.
        /// </summary>
        private HandlingFileUnit GetHandlingFile(string abdAddress)
        {
            HandlingFileUnit curUnit = null;
            curUnit = GetHandlingFileFromList(_curHandlingFileUnits, abdAddress);
            if (curUnit != null)
            {
                return curUnit;
            }
            curUnit = GetHandlingFileFromList(_handlingFileUnitsQueue1, abdAddress);
            if (curUnit != null)
            {
                return curUnit;
            }
            curUnit = GetHandlingFileFromList(_handlingFileUnitsQueue2, abdAddress);
            return curUnit;
        }

        /// <summary>
        /// Frees the loader and the request data, removes the unit from the running list and fills
        /// the freed slot. Afterwards CurHandlingFileInfo is null, so the unit must not be used
        /// again.
        /// </summary>
        private void ReleaseUnitAndDoNext(HandlingFileUnit unit)
        {
            unit.ClearFileLoader();
            unit.CurHandlingFileInfo = null;
            _curHandlingFileUnits.Remove(unit);
            DoNext();
        }

        /// <summary>
        /// Waits for the holder download and fails when progress has not moved for
        /// AssetDefine.downloadFileMaxTime seconds; every change in progress restarts that timer.
        /// Example: with a limit of 10 s and progress stuck at 0.4 from 5 s on, the fetch fails on
        /// the first frame after 15 s. On failure InitAssetBundleHolder starts a new fetch and cb
        /// gets false with an exception, while any previous holder stays in use.
        /// </summary>
        private IEnumerator WaitLoadAssetBundleHolder(FileLoader fileloader, CbLoadHolderFinish cb)
        {
            float lProgress = 0.0f;
            float lWaitTime = Time.realtimeSinceStartup;
            while (!fileloader.isDone)
            {
                if (lProgress == fileloader.Progress && Time.realtimeSinceStartup - lWaitTime > AssetDefine.downloadFileMaxTime)
                {
                    AssetException lAssetException = new AssetException(17, fileloader.Path);
                    _holderLoading = false;
                    InitAssetBundleHolder();
                    if (cb != null)
                    {
                        cb(false, lAssetException);
                    }
                    yield break;
                }
                if (lProgress != fileloader.Progress)
                {
                    lWaitTime = Time.realtimeSinceStartup;
                }
                lProgress = fileloader.Progress;
                yield return null;
            }
            if (fileloader.error != null)
            {
                AssetException lAssetException = new AssetException(18, fileloader.Path);
                InitAssetBundleHolder();
                _holderLastUpdateTime = Time.realtimeSinceStartup;
                _holderLoading = false;
                if (cb != null)
                {
                    cb(false, lAssetException);
                }
            }
            else
            {
                // The first object whose exact type is AssetBundleHolder becomes the holder; a
                // subclass would not match.
                UnityEngine.Object[] obs = fileloader.assetBundle.LoadAll();
                for(int ii =0; ii< obs.Length; ii++)
                {
                    object obj = obs[ii];
                    if (obj.GetType() == typeof(AssetBundleHolder))
                    {
                        _assetBundleHolder = obj as AssetBundleHolder;
                        _holderLastUpdateTime = Time.realtimeSinceStartup;
                        _holderLoading = false;
                        Debug.Log(_assetBundleHolder.HolderVersion);
                        if (cb != null)
                        {
                            cb(true, null);
                        }
                        // Unload(false) releases the bundle but keeps the loaded holder object
                        // alive.
                        fileloader.Unload(false);
                        fileloader = null;
                        // Work queued while the holder was missing, or while a refetch ran, is
                        // started here.
                        DoNext();
                        yield break;
                    }
                }
                // The bundle loaded but held no holder object; handled like a load error.
                AssetException lAssetException = new AssetException(18, new object[0]);
                InitAssetBundleHolder();
                _holderLastUpdateTime = Time.realtimeSinceStartup;
                _holderLoading = false;
                if (cb != null)
                {
                    cb(false, lAssetException);
                }
            }
        }

        /// <summary>
        /// Maps the unit's state to a timeout exception carrying its address; a state outside the
        /// three handled ones yields null.
        /// </summary>
        private AssetException GetTimeOutException(HandlingFileUnit unit, LoadFileState state)
        {
            switch (state)
            {
                case LoadFileState.DoAbdDownload:
                    return new AssetException(9, new object[] { unit.CurHandlingFileInfo.Address });
                case LoadFileState.DoLoad:
                    return new AssetException(1, new object[] { unit.CurHandlingFileInfo.Address });
                case LoadFileState.DoFileDownload:
                    return new AssetException(6, new object[] { unit.CurHandlingFileInfo.Address });
                default:
                    return null;
            }
        }

        /// <summary>
        /// Maps the unit's state to an exception carrying the address and the loader's error text;
        /// other states yield null.
        /// </summary>
        private AssetException GetLoaderErrorException(HandlingFileUnit unit, LoadFileState state)
        {
            switch (state)
            {
                case LoadFileState.DoAbdDownload:
                    return new AssetException(16, new object[] { unit.CurHandlingFileInfo.Address, unit.CurFileLoader.error });
                case LoadFileState.DoLoad:
                    return new AssetException(2, new object[] { unit.CurHandlingFileInfo.Address, unit.CurFileLoader.error });
                case LoadFileState.DoFileDownload:
                    return new AssetException(7, new object[] { unit.CurHandlingFileInfo.Address, unit.CurFileLoader.error });
                default:
                    return null;
            }
        }

        /// <summary>
        /// Only missing results count as errors here: a null object in load or file-download state
        /// becomes an exception naming file, type and address, and bundle downloads never produce
        /// one.
        /// </summary>
        private AssetException GetObjectException(HandlingFileUnit unit, object obj, string fileName, LoadFile loadFile, LoadFileState state)
        {
            switch (state)
            {
                case LoadFileState.DoAbdDownload:
                    return null;
                case LoadFileState.DoLoad:
                    if (obj == null)
                    {
                        return new AssetException(5, new object[] { fileName, loadFile.type, unit.CurHandlingFileInfo.Address });
                    }
                    return null;
                case LoadFileState.DoFileDownload:
                    if (obj == null)
                    {
                        return new AssetException(8, new object[] { fileName, loadFile.type, unit.CurHandlingFileInfo.Address});
                    }
                    return null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds the result for one request by state: the AssetBundle itself for a bundle
        /// download, the named asset from the bundle for a load (by type when one is given, by name
        /// only when type is null), and texture, text or bytes for a file download.
        /// </summary>
        private object GetObjectFromFileLoader(FileLoader loader, LoadFileState state, string fileName, System.Type type)
        {
            switch (state)
            {
                case LoadFileState.DoAbdDownload:

                    return loader.assetBundle;

                case LoadFileState.DoLoad:
                    if (loader.assetBundle != null)
                    {
                        if (type == null)
                        {
                            return loader.assetBundle.Load(fileName);
                        }
                        else
                        {
                            return loader.assetBundle.Load(fileName, type);
                        }
                    }
                    return null;

                case LoadFileState.DoFileDownload:
                    // Texture and Texture2D are matched exactly; any other type besides string,
                    // null included, gets the raw bytes.
                    if (type == typeof(Texture) || type == typeof(Texture2D))
                    {
                        return loader.Texture;
                    }
                    if (type == typeof(string))
                    {
                        return loader.Text;
                    }
                    else
                    {
                        return loader.Bytes;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Drains every file-name entry on the unit and calls each registered callback once. Given
        /// an exception, every callback gets it with a null object; otherwise each result is taken
        /// from the loader for that entry's type. Entries with an empty file name get no callback.
        /// If a callback throws, the error is logged, the unit is released and the rest are
        /// skipped; otherwise the unit is released at the end.
        /// </summary>
        private IEnumerator DoLoadOrDownloadCallBack(HandlingFileUnit unit, AssetException exception)
        {
            KeyValuePair<string, List<LoadFile>> nameLoadFile = unit.CurHandlingFileInfo.DequeueFileName2LoadFiles();
            while (nameLoadFile.Key != null)
            {
                string fileName = nameLoadFile.Key;
                if (fileName.Equals(string.Empty))
                {

                    nameLoadFile = unit.CurHandlingFileInfo.DequeueFileName2LoadFiles();
                    continue;
                }
                List<LoadFile> loadFiles = nameLoadFile.Value;
                for (int i = 0; i < loadFiles.Count; ++i)
                {
                    LoadFile lLoadFile = loadFiles[i];
                    object obj = exception == null ? GetObjectFromFileLoader(unit.CurFileLoader, unit.CurState, fileName, lLoadFile.type) : null;
                    AssetException lException = exception == null ? GetObjectException(unit, obj, fileName, lLoadFile, unit.CurState) : exception;
                    if (lException != null)
                    {
                        try
                        {
                            lLoadFile.cb(null, lException, lLoadFile.args);
                        }
                        catch (System.Exception err)
                        {
                            Log.Error("{0}", err.ToString());
                            ReleaseUnitAndDoNext(unit);
                            yield break;
                        }
                    }
                    else
                    {
                        // Raises the shared delay counter before yielding the wait, and it is
                        // lowered again after the callback has run.
                        _waitCbTime += 0.01f;
                        yield return new WaitForSeconds(_waitCbTime);
                        try
                        {
                            lLoadFile.cb(obj, lException, lLoadFile.args);
                        }
                        catch (System.Exception err)
                        {
                            Log.Error("{0}", err.ToString());
                            _waitCbTime -= 0.01f;
                            ReleaseUnitAndDoNext(unit);
                            yield break;
                        }
                    }
                    _waitCbTime -= 0.01f;
                }
                nameLoadFile = unit.CurHandlingFileInfo.DequeueFileName2LoadFiles();
            }
            ReleaseUnitAndDoNext(unit);
            yield break;
        }

        /// <summary>
        /// Runs one unit; each call takes the next address from the unit's address set. Loads from
        /// local files or Resources are done right here per requested file and type, with a
        /// callback after each. Everything else gets one FileLoader: WWW for file downloads, the
        /// cached-bundle loader with the holder's version for bundles. While the address set
        /// reports more to load, the coroutine restarts itself for the next address, keeping the
        /// unit in the running list; after the last address the callback coroutine delivers the
        /// results.
        /// </summary>
        private IEnumerator DoLoadOrDownloadObjectOrFile(HandlingFileUnit unit)
        {
            string address = string.Empty;
            // The stall timer and the last progress value start fresh for each address.
            unit.WaitTime = Time.realtimeSinceStartup;
            address = unit.CurHandlingFileInfo.FileAddresses.DequeueAddress();
            unit.LastProgress = 0.0f;
            if (unit.CurState == LoadFileState.DoLoad)
            {
                // Resources loads keep the logical path and local-file loads prefix LocalHost;
                // bundle-mode loads of mapped files skip this block and fetch the bundle below.
                if (!GameRuntime.LoadFromAbd || unit.CurHandlingFileInfo.LoadFromRes)
                {
                    string oriPath = address;
                    if (!unit.CurHandlingFileInfo.LoadFromRes)
                    {
                        oriPath = string.Format("{0}{1}", AssetBundlePath.LocalHost, address);
                    }
                    
                    KeyValuePair<string, List<LoadFile>> fileName2LoadFiles = unit.CurHandlingFileInfo.DequeueFileName2LoadFiles();
                    while (fileName2LoadFiles.Key != null)
                    {
                        string fileName = fileName2LoadFiles.Key;
                        List<LoadFile> loadFiles = fileName2LoadFiles.Value;
                        if (fileName.Equals(string.Empty))
                        {
                            fileName2LoadFiles = unit.CurHandlingFileInfo.DequeueFileName2LoadFiles();
                            continue;
                        }
                        for (int i = 0; i < loadFiles.Count; ++i)
                        {

                            // A new loader per requested type, so one file asked for as two types
                            // is loaded twice; its error is read right away, with no wait for
                            // completion.
                            unit.SetNewFileLoader(oriPath, loadFiles[i].type, 0, HandlingFileUnit.LoadType.LoadAsset);
                            AssetException lAssetException = null;
                            if (unit.CurFileLoader.error != null)
                            {
                                // The error goes to this callback, then the unit is released and
                                // the coroutine ends.
                                lAssetException = new AssetException(2,
                                                                            unit.CurHandlingFileInfo.Address, unit.CurFileLoader.error);
                                try
                                {
                                    loadFiles[i].cb(null, lAssetException, loadFiles[i].args);
                                }
                                catch (System.Exception err)
                                {
                                    Log.Error("{0}", err.ToString());
                                    ReleaseUnitAndDoNext(unit);
                                    yield break;
                                }

                                ReleaseUnitAndDoNext(unit);
                                yield break;

                            }
                            UnityEngine.Object res = unit.CurFileLoader.GetObj();
                            if (res == null)
                            {
                                // A null result becomes its own exception naming the file and
                                // address, and the callback then receives null.
                                lAssetException = new AssetException(3, fileName, unit.CurHandlingFileInfo.Address);
                            }

                            // Example: three units reaching here together wait 0.01, 0.02 and 0.03
                            // s, since each adds 0.01 to the shared counter before yielding and
                            // removes it after its callback, spreading the callbacks over time.
                            _waitCbTime += 0.01f;
                            yield return new WaitForSeconds(_waitCbTime);
                            LoadFile lLoadFile = loadFiles[i];
                            try
                            {
                                lLoadFile.cb(lAssetException == null ? res : null, lAssetException, lLoadFile.args);
                            }
                            catch (System.Exception err)
                            {
                                Log.Error("{0}", err.ToString());
                                _waitCbTime -= 0.01f;
                                ReleaseUnitAndDoNext(unit);
                                yield break;
                            }
                            _waitCbTime -= 0.01f;
                        }
                        fileName2LoadFiles = unit.CurHandlingFileInfo.DequeueFileName2LoadFiles();
                    }
                    ReleaseUnitAndDoNext(unit);
                    yield break;
                }
            }

            {
                string oriPath = string.Empty;
                if (unit.CurState == LoadFileState.DoFileDownload)
                {
                    oriPath = address;
                    unit.SetNewFileLoader(oriPath, null, 0, HandlingFileUnit.LoadType.LoadWWW);
                }
                else
                {
                    // Same language.platform prefix step as in GetAssetBundleInfo, giving the key
                    // the holder's version table uses.
                    string abdAddress = address.Insert(0, GetBundleVersionPath());
                    if (abdAddress.IndexOf("/") != GetBundleVersionPath().Length)
                    {
                        abdAddress = abdAddress.Insert(GetBundleVersionPath().Length, "/");
                    }

                    AssetBundleInfo info = _assetBundleHolder.GetAssetBundleInfo(abdAddress);
                    oriPath = string.Format("{0}{1}", AssetBundlePath.Host, address);
                    // Bundles come from the remote host with the holder's version for that bundle;
                    // the holder must have an entry for the prefixed address, or info is null
                    // here.
                    unit.SetNewFileLoader(oriPath, null, info.Version, HandlingFileUnit.LoadType.LoadFromCache);
                }
            }
            IEnumerator coroutine = null;
            // Same stall rule as the holder fetch, with AssetDefine.loadingFileMaxTime as the
            // limit.
            while (!unit.CurFileLoader.isDone)
            {
                if (unit.LastProgress == unit.CurFileLoader.Progress && Time.realtimeSinceStartup - unit.WaitTime > AssetDefine.loadingFileMaxTime)
                {
                    coroutine = DoLoadOrDownloadCallBack(unit, GetTimeOutException(unit, unit.CurState));
                    // The callback coroutine is stepped from here, one step per frame, so this
                    // coroutine ends only after the callbacks have run and the unit has been
                    // released.
                    while (coroutine.MoveNext())
                    {
                        yield return null;
                    }
                    yield break;
                }
                if (unit.LastProgress != unit.CurFileLoader.Progress)
                {
                    unit.WaitTime = Time.realtimeSinceStartup;
                }
                unit.LastProgress = unit.CurFileLoader.Progress;
                yield return null;
            }

            if (unit.CurFileLoader.error != null)
            {
                coroutine = DoLoadOrDownloadCallBack(unit, GetLoaderErrorException(unit, unit.CurState));
                while (coroutine.MoveNext())
                {
                    yield return null;
                }
                yield break;
            }

            // More addresses remain: a fresh coroutine handles the next one and this one ends, and
            // the unit keeps its slot in the running list meanwhile.
            if (unit.CurHandlingFileInfo.FileAddresses.NeedLoadCount > 0)//需要load了,需要load依赖文件作为缓存
            {
                StartCoroutine(DoLoadOrDownloadObjectOrFile(unit));
                yield break;
            }
            coroutine = DoLoadOrDownloadCallBack(unit, null);
            while (coroutine.MoveNext())
            {
                yield return null;
            }
            yield break;
        }

        /// <summary>
        /// Builds the folder prefix used in holder keys: the player's language in lower case, a
        /// dot, then the lower-case platform name, which is always "android" here. Example: a
        /// Language value of En gives "en.android".
        /// </summary>
        public string GetBundleVersionPath()
        {
            string platformPath = string.Empty;
            platformPath = AssetBundlePathHead.Android.ToString().ToLower();
            string language = SingletonBase<Player>.Instance.PlayerSetting.Language.ToString().ToLower();
            return string.Format("{0}.{1}", language, platformPath);
        }

        /// <summary>
        /// Called once per registered request: obj is the result (asset, AssetBundle, texture, text
        /// or bytes) or null, assetException is null on success, and args are the caller's own
        /// arguments.
        /// </summary>
        public delegate void CbHandleFileComplete(object obj, AssetException assetException, object[] args);

        /// <summary>
        /// Holder fetch result; when success is false the exception describes the timeout or load
        /// error.
        /// </summary>
        public delegate void CbLoadHolderFinish(bool success, AssetException assetException);
    }
}
