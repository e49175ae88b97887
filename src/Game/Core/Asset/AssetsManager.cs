/*
 * Caches loaded bundle assets and downloaded files, hands them to callbacks, and tracks how many
 * users hold each one. A request first tries the cache. On a miss, its callback is queued under
 * the uri text and AssetsAgent is asked to load or download. When that finishes, the completion
 * handler stores the result and fires every queued callback together. Loaded assets are keyed by
 * uri text plus bundle version, and downloads by uri text alone. Reference counts move entries
 * between a used cache and an unused cache, and UnloadUnusedAssets drops unused entries older than
 * the configured lifetime.
 */
using System;
using System.Collections.Generic;
using Game.Core.Common;
using UnityEngine;
using TitanUtil;

namespace Game.Core.Asset
{
    /// <summary>
    /// 资源管理器
    /// </summary>
    
    public class AssetsManager : SingletonBase<AssetsManager> {
        
        /// <summary>
        /// One callback type serves both assets and downloads. For a failed asset load assetData is
        /// null, and args are the caller's extra arguments passed back unchanged.
        /// </summary>
        public delegate void CbGetObjectOrGetFile(AssetData assetData, AssetException assetException, object[] args);

        // 对于下载文件，存的是uri；对于资源目录下的资源，在uri后面加了assetbundle的version
        private Dictionary<string, AssetCacheData> _usedAssetsCache;
        /// <summary>
        /// Holds assets whose count fell to zero, stamped with the time they became unused. A later
        /// request can revive them, or UnloadUnusedAssets can drop them.
        /// </summary>
        private Dictionary<string, UnusedAsset> _unusedAssetsCache;
        /// <summary>
        /// Pending callbacks per request key. Every caller asking for the same uri before the
        /// request completes joins one list, and that list is removed after it fires.
        /// </summary>
        private Dictionary<string, GetObjectOrGetFileCbsAndArgs> _getObjOrGetFile2Cbs;
        /// <summary>
        /// Counts exist only for keys in the used cache. A cached key with no entry here reads as
        /// zero.
        /// </summary>
        private Dictionary<string, int> _assetRefCount;

        public AssetsManager() {}

        /// <summary>
        /// 下载文件
        /// 执行该函数之前，先检查需要下载的文件（例如：图片）是否已经下载过，否则重复点击图片将会加载进多个HandlingFileUnit,浪费资源
        /// </summary>
        /// <param name="assetUri">Asset uri.</param>
        /// <param name="cb">Cb.</param>
        /// <param name="args">Arguments.</param>
        public void GetDownloadFile(AssetUri assetUri, CbGetObjectOrGetFile cb, params object[] args) {

            // A cache hit delivers the file at once and stops here. An entry older than
            // assetbundleHolderUpdateTime counts as a miss, so the file is fetched again.
            if (!GetObjectFromCache(true, assetUri, cb, args)) {

                // Downloads key both the pending callbacks and the cache by the plain uri text, so
                // the completion handler finds them under that same key.
                string key = assetUri.ToString();
                if (!_getObjOrGetFile2Cbs.ContainsKey(key)) {
                    _getObjOrGetFile2Cbs[key] = new GetObjectOrGetFileCbsAndArgs();
                }
                _getObjOrGetFile2Cbs[key].Add(cb, args);

                // The uri travels as the request argument so CbDoDownloadFileFinish can rebuild
                // the key from it.
                SingletonBase<AssetsAgent>.Instance.DownloadFileRequest(assetUri.Address, assetUri.FileName, assetUri.FileType, CbDoDownloadFileFinish, new object[]{assetUri});
            }
        }

        /// <summary>
        /// 获得AssetBundle中资源(prefab, json, image, sound)
        /// 加载远程Json路径，请传入绝对路径，路径格式：http://{Host}/{AssetBundleFolder}/{VersionPath}/{FileName}
        /// 如需自己管理缓存的资源，请调用LoadResFromWWW-----***rootpath/xxx.unity3d***
        /// 加载本地Json路径，请传入相对路径，路径格式：{AssetBundleFolder}/{Path}/{FileName}。
        /// 如需自己管理缓存的资源，请调用LoadResFromLocal-----***Assets/Game/xxx.unity3d***
        /// 返回资源，如果加载失败则返回null
        /// </summary>
        /// <returns>The res.</returns>
        /// <param name="assetUri">Asset uri.</param>
        /// <param name="cbAssetComplate">Cb asset complate.</param>
        /// <param name="args">Arguments.</param>
        public void GetObject(AssetUri assetUri, CbGetObjectOrGetFile cb, params object[] args) {

            // On a miss, the asset is requested from AssetsAgent, and the callback fires later
            // from CbDoLoadObjFinish.
            if (!GetObjectFromCache(false, assetUri, cb, args)) {

                // Local
                LoadObject(assetUri, cb, args);
            }
        }

        public void IncreaseAssetRefCount(AssetData assetData)
        {
            IncreaseAssetRefCount(assetData.Uri);
        }

        /// <summary>
        /// Only keys present in the used cache can be counted. The first increase for a key starts
        /// its count at 1.
        /// </summary>
        public void IncreaseAssetRefCount(string assetUri)
        {
            if (!_usedAssetsCache.ContainsKey(assetUri))
            {
                Log.Warn("Increase asset({0}) ref count error, beacuse it is not in cache.", assetUri);
                return;
            }

            if (_assetRefCount.ContainsKey(assetUri))
            {
                ++_assetRefCount[assetUri];
            }
            else
            {
                _assetRefCount[assetUri] = 1;
            }
        }

        public void DecreaseAssetRefCount(AssetData assetData)
        {
            DecreaseAssetRefCount(assetData.Uri);
        }

        /// <summary>
        /// When the count reaches zero or below, the entry moves from the used cache to the unused
        /// cache with the current time, where it waits for reuse or unloading. Example: a count of
        /// 2 becomes 1 and the entry stays used; a count of 1 ends it.
        /// </summary>
        public void DecreaseAssetRefCount(string assetUri)
        {
            if (!_usedAssetsCache.ContainsKey(assetUri))
            {
                Log.Warn("Decrease asset({0}) ref count error, beacuse it is not in cache.", assetUri);
                return;
            }
            
            if (_assetRefCount.ContainsKey(assetUri))
            {
                int count = _assetRefCount[assetUri];
                count--;
                if (count <= 0)
                {
                    _assetRefCount.Remove(assetUri);
                    AssetCacheData acd = RemoveFromUsedAssetCache(assetUri);
                    _unusedAssetsCache[assetUri] = new UnusedAsset(acd);
                }
                else
                {
                    _assetRefCount[assetUri] = count;
                }
            }
            else
            {
                // A used entry with no recorded count is treated as released and moves to the
                // unused cache right away.
                Log.Error("The asset({0}) is not record ref count.", assetUri);
                AssetCacheData acd = RemoveFromUsedAssetCache(assetUri);
                _unusedAssetsCache[assetUri] = new UnusedAsset(acd);
            }
        }

        /// <summary>
        /// Assumes the key exists; callers check the used cache before calling.
        /// </summary>
        AssetCacheData RemoveFromUsedAssetCache(string assetUri)
        {
            AssetCacheData data = _usedAssetsCache[assetUri];
            _usedAssetsCache[assetUri] = null;
            _usedAssetsCache.Remove(assetUri);
            return data;
        }

        public void EnforceReleaseAsset(AssetData assetData)
        {
            EnforceReleaseAsset(assetData.Uri);
        }

        /// <summary>
        /// Unloads the asset's Unity data through ReleaseObj and drops the entry from whichever
        /// cache holds it. When ReleaseObj cannot unload that object type, the entry is put back
        /// and the cache is left as it was.
        /// </summary>
        public void EnforceReleaseAsset(string assetUri)
        {
            if (_usedAssetsCache.ContainsKey(assetUri))
            {
                AssetCacheData data = _usedAssetsCache[assetUri];
                _usedAssetsCache[assetUri] = null;
                if (ReleaseObj(data.Asset as UnityEngine.Object))
                {
                    _usedAssetsCache.Remove(assetUri);
                    if (_assetRefCount.ContainsKey(assetUri))
                    {
                        _assetRefCount.Remove(assetUri);
                    }
                }
                else
                {
                    // The object was not unloaded, so the entry is restored and its count stays
                    // untouched.
                    _usedAssetsCache[assetUri] = data;
                }
            }

            if (_unusedAssetsCache.ContainsKey(assetUri))
            {
                UnusedAsset data = _unusedAssetsCache[assetUri];
                _unusedAssetsCache[assetUri] = null;
                if (ReleaseObj(data.AssetCacheData.Asset as UnityEngine.Object))
                {
                    _unusedAssetsCache.Remove(assetUri);
                }
                else
                {
                    _unusedAssetsCache[assetUri] = data;
                }
            }
        }

        /// <summary>
        /// Gets the ref count of the asset.
        /// </summary>
        /// <param name="assetUri">Asset uri.</param>
        public int GetAssetRefCount(AssetData assetData)
        {
            return GetAssetRefCount(assetData.Uri);
        }

        /// <summary>
        /// Gets the ref count of the asset.
        /// </summary>
        /// <param name="assetUri">Asset uri.</param>
        public int GetAssetRefCount(string assetUri)
        {
            // Returns 0 both for keys missing from the used cache and for cached keys without a
            // count, so a zero does not tell these cases apart.
            if (!_usedAssetsCache.ContainsKey(assetUri))
            {
                return 0;
            }

            if (!_assetRefCount.ContainsKey(assetUri))
            {
                return 0;
            }
            return _assetRefCount[assetUri];
        }

        /// <summary>
        /// Removes unused entries whose time since becoming unused has reached unusedAssetLifeTime,
        /// then asks Unity to unload unreferenced assets and runs a garbage collection. While
        /// unusedAssetLifeTime keeps its zero default, every unused entry is removed.
        /// </summary>
        public void UnloadUnusedAssets() {

            // Keys are collected first because a Dictionary cannot be modified while it is being
            // enumerated.
            List<string> releaseAssetsKey = new List<string>();

            foreach (var kv in _unusedAssetsCache) {
                if (Time.realtimeSinceStartup - kv.Value.UnusedTime >= AssetDefine.unusedAssetLifeTime)
                {
                    releaseAssetsKey.Add(kv.Key);
                } 
            }

            for (int i = 0; i < releaseAssetsKey.Count; ++i)
            {
                _unusedAssetsCache[releaseAssetsKey[i]] = null;
                _unusedAssetsCache.Remove(releaseAssetsKey[i]);
            }

            // Dropping the entries first removes the manager's own references before Unity's
            // unload pass runs.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// Forgets all cached assets, counts and pending callbacks. The pending callbacks are
        /// dropped without ever being called.
        /// </summary>
        public void ClearAllAsset()
        {
            _usedAssetsCache.Clear();
            _unusedAssetsCache.Clear();

            _getObjOrGetFile2Cbs.Clear();
            _assetRefCount.Clear();
            // With the unused cache already empty, this only runs Unity's unload and the garbage
            // collection.
            UnloadUnusedAssets();
        }

        /// <summary>
        /// Every other method relies on these dictionaries, so they must exist before any request
        /// arrives.
        /// </summary>
        private void Awake() {

            _usedAssetsCache = new Dictionary<string, AssetCacheData>();
            _getObjOrGetFile2Cbs = new Dictionary<string, GetObjectOrGetFileCbsAndArgs>();
            _assetRefCount = new Dictionary<string, int>();
            _unusedAssetsCache = new Dictionary<string, UnusedAsset>();
        }

        private void Start() {
        }

        private void Update() {
        }

        private void OnDestroy() {
            // Empties the caches with no age check before Unity's unload, the same as
            // ClearAllAsset.
            _usedAssetsCache.Clear();
            _getObjOrGetFile2Cbs.Clear();
            _assetRefCount.Clear();
            _unusedAssetsCache.Clear();
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// Gets the object / get file from cache
        /// </summary>
        /// <returns><c>true</c>, if object from cache was gotten, <c>false</c> otherwise.</returns>
        /// <param name="isDownloadFile">If set to <c>true</c> is download file.</param>
        /// <param name="key">Key.</param>
        /// <param name="cb">Cb.</param>
        /// <param name="args">Arguments.</param>
        private bool GetObjectFromCache(bool isDownloadFile, AssetUri assetUri, CbGetObjectOrGetFile cb, object[] args) {
            // Builds the same key the matching completion handler stores under. For assets that is
            // uri text plus bundle version; for downloads it is the uri text alone. An unused
            // entry with that key is moved back to the used cache before the lookup, so a repeat
            // request revives it without reloading.
            string key = string.Empty;
            if (!isDownloadFile)
            {
                // Without bundle info the versioned key cannot be formed, so the request falls
                // through to a fresh load.
                AssetBundleInfo info = SingletonBase<AssetsAgent>.Instance.GetAssetBundleInfo(assetUri.Address, assetUri.FileName, assetUri.FileType);
                if (info == null) return false;
                key = string.Format("{0}_{1}", assetUri.ToString(), info.Version);
            }
            else
            {
                key = assetUri.ToString();
            }

            if (_unusedAssetsCache.ContainsKey(key))
            {
                UnusedAsset data = _unusedAssetsCache[key];
                _usedAssetsCache[key] = data.AssetCacheData;
                _unusedAssetsCache[key] = null;
                _unusedAssetsCache.Remove(key);
            }

            if (_usedAssetsCache.ContainsKey(key)) {
                // 下载资源超过时间后重新下载
                if (isDownloadFile && Time.realtimeSinceStartup - _usedAssetsCache[key].UseTime > AssetDefine.assetbundleHolderUpdateTime) {
                    // Age is counted from when the file was stored, because reading from the cache
                    // does not refresh UseTime. Example: with the 300-second setting, a file
                    // stored at time 100 is still served at 400 and is refetched after that.
                    return false;
                }
                ReturnObject(key, cb, null, args);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps the cached asset together with its key and calls back. An exception thrown by the
        /// callback is logged with the key instead of reaching the requester.
        /// </summary>
        private void ReturnObject(string key, CbGetObjectOrGetFile cb, AssetException assetException, object[] args) {
            try {
                AssetData asset = null;
                if (_usedAssetsCache.ContainsKey(key))
                {
                    asset = new AssetData(_usedAssetsCache[key].Asset, key);
                }
                
                cb(asset, assetException, args);
            } catch (Exception e) {
                Log.Error("{0} : {1}", e.ToString(), key);
            }
        }

        /// <summary>
        /// 加载目录下AssetBundle中的资源 (h本地prefab, json, image, sound)
        /// required error的种类和处理方式，错误日志，请见AssetsAgent.LoadFileFromLocal注释
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="name">Name.</param>
        /// <param name="type">Type.</param>
        /// <param name="cbAssetComplate">Cb asset complate.</param>
        /// <param name="args">Arguments.</param>
        private void LoadObject(AssetUri assetUri, CbGetObjectOrGetFile cb, object[] args)
        {
            // The callback is queued under the plain uri text, not the versioned key, because the
            // version is looked up again when the load finishes.
            string key = assetUri.ToString();
            if (!_getObjOrGetFile2Cbs.ContainsKey(key)) {
                _getObjOrGetFile2Cbs[key] = new GetObjectOrGetFileCbsAndArgs();
            }
            _getObjOrGetFile2Cbs[key].Add(cb, args);

            SingletonBase<AssetsAgent>.Instance.LoadObjectRequst(assetUri.Address, assetUri.FileName, assetUri.FileType, assetUri.FileExt, CbDoLoadObjFinish, new object[]{assetUri});
        }

        
        /// <summary>
        /// Unloads the Unity data behind the object. Returns true only for a GameObject carrying a
        /// UIAtlas, an AudioClip, or a Texture or Texture2D. Any other type, or null, returns false
        /// and stays loaded. For an atlas, only its material's textures are unloaded, not the
        /// GameObject.
        /// </summary>
        private bool ReleaseObj(UnityEngine.Object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (obj.GetType() == typeof(GameObject))
            {
                GameObject go = obj as GameObject;
                UIAtlas atlas = go.GetComponent<UIAtlas>();
                if (atlas != null)
                {
                    Resources.UnloadAsset(atlas.spriteMaterial.GetTexture("_MainTex"));
                    // The mask texture is unloaded only when the material reports an _AlphaMask
                    // tag; the fallback value marks that the tag is absent.
                    string tag = atlas.spriteMaterial.GetTag("_AlphaMask", true, "Nothing");
                    if (tag != "Nothing")
                    {
                        Resources.UnloadAsset(atlas.spriteMaterial.GetTexture("_AlphaMask"));
                    }
                    return true;
                }
            }
            else if (obj.GetType() == typeof(AudioClip))
            {
                Resources.UnloadAsset(obj);
                return true;
            }
            else if (obj.GetType() == typeof(Texture) || obj.GetType() == typeof(Texture2D))
            {
                Resources.UnloadAsset(obj);
                return true;
            }
            return false;
        }

        /// <summary>
        /// On success, the asset is cached under uri text plus the current bundle version, matching
        /// the key GetObjectFromCache builds. Pending callbacks sit under the plain uri text. They
        /// fire with the asset, or with null on failure, and are then removed, so the next request
        /// starts a new load.
        /// </summary>
        private void CbDoLoadObjFinish(object obj, AssetException assetException, object[] args)
        {
            AssetUri assetUri = args[0] as AssetUri;
            string key = assetUri.ToString();
            string key2 = string.Empty;

            if (obj != null) {
                AssetBundleInfo info = SingletonBase<AssetsAgent>.Instance.GetAssetBundleInfo(assetUri.Address, assetUri.FileName, assetUri.FileType);
                key2 = string.Format("{0}_{1}", assetUri.ToString(), info.Version);
                AssetCacheData acd = new AssetCacheData(obj, false);
                _usedAssetsCache[key2] = acd;
            }
            
            if (_getObjOrGetFile2Cbs.ContainsKey(key)) {

                AssetData assetData = !key2.Equals(string.Empty) && _usedAssetsCache.ContainsKey(key2) ? new AssetData(_usedAssetsCache[key2].Asset, key2) : null;

                _getObjOrGetFile2Cbs[key].Invoke(assetData, assetException);
                _getObjOrGetFile2Cbs.Remove(key);
            }
        }

        /// <summary>
        /// Stores a successful download under the plain uri text, and its UseTime is stamped
        /// through AssetCacheData. Callbacks always get an AssetData here, holding the cached entry
        /// for the key, or null if there is none.
        /// </summary>
        private void CbDoDownloadFileFinish(object asset, AssetException assetException, object[] args)
        {
            AssetUri assetUri = args[0] as AssetUri;
            string key = assetUri.ToString();
            
            // 添加资源引用
            if (asset != null) {
                AssetCacheData acd = new AssetCacheData(asset, true);
                _usedAssetsCache[key] = acd;
            }

            if (_getObjOrGetFile2Cbs.ContainsKey(key)) {

                AssetData assetData = new AssetData(_usedAssetsCache.ContainsKey(key) ? _usedAssetsCache[key].Asset : null, key);

                _getObjOrGetFile2Cbs[key].Invoke(assetData, assetException);
                _getObjOrGetFile2Cbs.Remove(key);
            }
        }
    }

    //-----------------------------------------------------------------
    class GetObjectOrGetFileCbsAndArgs
    {
        /// <summary>
        /// Parallel lists: the callback at index i is always called with the args at the same
        /// index.
        /// </summary>
        private List<AssetsManager.CbGetObjectOrGetFile> _cbs = new List<AssetsManager.CbGetObjectOrGetFile>();
        private List<object[]> _args = new List<object[]>();

        public void Add(AssetsManager.CbGetObjectOrGetFile cb, object[] arg)
        {
            _cbs.Add(cb);
            _args.Add(arg);
        }

        /// <summary>
        /// Calls every queued callback in the order it was added. An exception in one is logged and
        /// the rest still run.
        /// </summary>
        public void Invoke(AssetData assetData, AssetException assetException)
        {
            for (int i = 0; i < _cbs.Count; ++i)
            {
                try
                {
                    _cbs[i](assetData, assetException, _args[i]);
                }
                catch (Exception e)
                {
                    Log.Error("{0}", e.ToString());
                }
            }
        }
    }

    /// <summary>
    /// UseTime is stamped only for downloaded files and stays 0 for bundle assets. The age check in
    /// GetObjectFromCache applies only to downloads.
    /// </summary>
    class AssetCacheData
    {
        public AssetCacheData(object obj, bool isDownloadFile)
        {
            Asset = obj;
            if (isDownloadFile)
            {
                UseTime = Time.realtimeSinceStartup;
            }
        }

        public object Asset { get; private set; }
        public float UseTime { get; private set; }
    }

    /// <summary>
    /// UnusedTime marks when the entry left the used cache, and UnloadUnusedAssets measures the
    /// entry's age from it.
    /// </summary>
    class UnusedAsset
    {
        public UnusedAsset(AssetCacheData cacheData)
        {
            AssetCacheData = cacheData;
            UnusedTime = Time.realtimeSinceStartup;
        }

        public AssetCacheData AssetCacheData { get; private set; }
        public float UnusedTime { get; private set; }  
    }
}
