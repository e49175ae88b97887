/*
 * Wraps one load of a file, either through Unity's WWW (plain download, forced download or
 * versioned cache) or through Resources for local assets, and exposes its state and content. After
 * a WWW load finishes, named assets can be loaded asynchronously from its asset bundle, each
 * tracked by name and type. TypeControl maps the asset types used here to file extensions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Core.Asset
{

    /// <summary>
    /// 资源加载器
    /// </summary>
    
    public class FileLoader {

        /// <summary>
        /// Constructor
        /// </summary>
        public FileLoader() {
            _wwwLoader = null;
            _asset = null;

            _assetBundleRequests = new Dictionary<string, AssetBundleRequest>();
        }

        public string Path {
            get { return _path; }
        }

        /// <summary>
        /// 判断加载过程是否结束
        /// </summary>
        /// <value><c>true</c> if this instance is done; otherwise, <c>false</c>.</value>
        public bool isDone {
            get {
                // With no WWW in use, such as after LoadAsset or before any load, the loader
                // counts as done at once, because Resources loads synchronously.
                if (_wwwLoader != null) {
                    return _wwwLoader.isDone;
                }
                return true;
            }
        }

        /// <summary>
        /// 获取错误
        /// </summary>
        /// <value>The error.</value>
        public string error {
            get {
                // A WWW error takes priority. Without a WWW, a null local asset yields a
                // not-loaded message, so this is non-null both for a failed LoadAsset and for a
                // loader that was never started.
                if (_wwwLoader != null) {
                    return _wwwLoader.error;
                }

                if (GetObj() == null) {
                    return string.Format("{0} not load.", _path);
                }

                return null;
            }
        }

        /// <summary>
        /// 获取资源包
        /// </summary>
        /// <value>The asset bundle.</value>
        public AssetBundle assetBundle {
            get {
                // Reads straight from the WWW, so it must only be used after a WWW-based load.
                return _wwwLoader.assetBundle;
            }
        }

        /// <summary>
        /// 获取文本内容
        /// </summary>
        /// <value>The text.</value>
        public string Text {
            get {
            
                // Stays null unless a WWW load finished without error.
                string text = null;

                // 下载文件成功
                if (_wwwLoader != null && null == _wwwLoader.error 
                    && _wwwLoader.isDone) {
                    text = _wwwLoader.text;
                }

                return text;
            }
        }

        /// <summary>
        /// 获取二进制内容
        /// </summary>
        /// <value>The bytes.</value>
        public byte[] Bytes {
            get {

                // Falls back to an empty array rather than null when the download has not
                // succeeded.
                byte[] bytes = new byte[0];

                // 下载文件成功
                if (_wwwLoader != null && null == _wwwLoader.error 
                    && _wwwLoader.isDone) {
                    bytes = _wwwLoader.bytes;
                }

                return bytes;
            }
        }

        /// <summary>
        /// 获取图片
        /// </summary>
        /// <value>The texture.</value>
        public Texture2D Texture {
            get { 
                Texture2D texture = null;

                // 下载文件成功
                if (_wwwLoader != null && null == _wwwLoader.error 
                    && _wwwLoader.isDone) {
                    texture = _wwwLoader.texture;
                }

                return texture;
            }
        }

        /// <summary>
        /// 获取加载进度
        /// </summary>
        /// <value>The progress.</value>
        public float Progress {
            get { 

                // 最小0 最大1
                float progress = 0f;

                // Local loads have no WWW, so they report 0 throughout.
                if (_wwwLoader != null) {
                    progress = _wwwLoader.progress;
                }

                return progress;
            }
        }

        /// <summary>
        /// 获取资源
        /// </summary>
        /// <returns>The file.</returns>
        /// <param name="name">Name.</param>
        /// <param name="type">Type.</param>
        public UnityEngine.Object GetFile(string name, Type type) {
            // Requests are keyed by name plus the type's text, so the same name under two types is
            // tracked separately. Returns null if LoadFile was never called for that pair.
            string key = string.Format("{0}_{1}", name, type);
            return _assetBundleRequests.ContainsKey(key) ? _assetBundleRequests[key].asset : null;
        }

        /// <summary>
        /// 加载资源是否完成
        /// </summary>
        /// <returns><c>true</c> if this instance is load file done the specified name type; otherwise, <c>false</c>.</returns>
        /// <param name="name">Name.</param>
        /// <param name="type">Type.</param>
        public bool LoadFileDone(string name, Type type) {
            string key = string.Format("{0}_{1}", name, type);
            return _assetBundleRequests.ContainsKey(key) ? _assetBundleRequests[key].isDone : false;
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="type">Type.</param>
        public void LoadFile(string name, Type type) {
            string key = string.Format("{0}_{1}", name, type);
            // A second call for the same name and type keeps the request already running.
            if (_assetBundleRequests.ContainsKey(key)) {
                return;
            }

            // Needs a finished WWW load that holds an asset bundle.
            _assetBundleRequests[key] = assetBundle.LoadAsync(name, type);
        }

        /// <summary>
        /// 从缓存加载
        /// </summary>
        public void LoadFromCache(string path, int version) {

            // Appending the version as a query gives each version its own URL, and the version is
            // also passed to Unity's cache lookup.
            _path = string.Format("{0}?v={1}", path, version);
            _wwwLoader = WWW.LoadFromCacheOrDownload(_path, version);
        }

        /// <summary>
        /// WWW加载
        /// </summary>
        public void LoadWWW(string path) {
            _path = path;
            _wwwLoader = new WWW(_path);
        }

        /// <summary>
        /// 强制下载文件
        /// </summary>
        /// <param name="path">Path.</param>
        public void LoadForceDownload(string path) {
            // Appends the value from ReportManager.getNowUTCTime as a query, so the URL differs
            // from earlier requests whenever that value changes.
            _path = string.Format("{0}?v={1}", path, ReportManager.getNowUTCTime());
            LoadWWW(_path);
        }

        /// <summary>
        /// 获取资源加载对象
        /// </summary>
        public UnityEngine.Object GetObj() {
            return _asset;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() {
            if (_wwwLoader != null) {
                _wwwLoader.Dispose();
                _wwwLoader = null;
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Unload(bool UnloadAllLoadedObjects) {
            // Unloads the bundle first, passing the flag on to decide whether objects already
            // loaded from it are destroyed too. It then disposes the WWW and forgets the local
            // asset.
            if (_wwwLoader != null) {

                if (_wwwLoader.assetBundle != null) {
                    _wwwLoader.assetBundle.Unload(UnloadAllLoadedObjects);
                }

                _wwwLoader.Dispose();
                _wwwLoader = null;
            }

            if (_asset != null) {
                _asset = null;
            }
        }

        /// <summary>
        /// 本地加载
        /// </summary>
        public void LoadAsset(string path, Type type) {
            _path = path;

            // Paths without "Assets" go through Resources.Load, which takes no extension, so
            // everything from the first dot on is cut: "ui/icon.png" becomes "ui/icon". Paths
            // containing "Assets" are loaded as project asset paths.
            if (!path.Contains("Assets")) {
                char[] splitChars = {'.'};
                path = path.Split(splitChars)[0];
                _asset = Resources.Load(path, type);
            } else {
                _asset = Resources.LoadAssetAtPath(path, type);
            }
        }

        private WWW _wwwLoader;
        private Dictionary<string, AssetBundleRequest> _assetBundleRequests;
        private UnityEngine.Object _asset;
        private string _path;
    }

    public class TypeControl {
        public TypeControl() {}
        
        public static Type Prefab = typeof(GameObject);
        public static Type Mat = typeof(Material);
        public static Type Texture = typeof(Texture);
        public static Type Texture2D = typeof(Texture2D);
        public static Type ScriptableObject = typeof(ScriptableObject);
        public static Type TextAsset = typeof(TextAsset);
        public static Type Audio = typeof(AudioClip);
        public static Type Text = typeof(string);
        public static Type AnimatorController = typeof(RuntimeAnimatorController);
        public static Type AnimatorClip = typeof(AnimationClip);

        /// <summary>
        /// Returns null for any type not listed. Texture and Texture2D both map to ".png".
        /// </summary>
        public static string TypeToFileExt(Type type) {
            if (type == Prefab) {
                return ".prefab";
            } else if (type == Mat) {
                return ".mat";
            } else if (type == Texture) {
                return ".png";
            } else if (type == Texture2D) {
                return ".png";
            } else if (type == ScriptableObject) {
                return ".asset";
            } else if (type == TextAsset) {
                return ".json";
            } else if (type == Audio) {
                return ".ogg";
            } else if (type == Text) {
                return ".txt";
            } else if (type == AnimatorController) {
                return ".controller";
            } else if (type == AnimatorClip) {
                return ".anim";
            }
            return null;
        }
    }
}
