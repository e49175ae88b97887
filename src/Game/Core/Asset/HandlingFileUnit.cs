/*
 * Holds the state of one file package being handled: its info, load progress, wait timer, state
 * and current FileLoader. Loaders are shared across all units through a static registry keyed by
 * path and version with a use count. Two units asking for the same path and version get the same
 * loader, and that loader is unloaded only when the last unit holding it calls ClearFileLoader.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Game.Core.Asset
{
    /// <summary>
    /// 封包处理容器
    /// </summary>
    
    sealed class HandlingFileUnit {

        /// <summary>
        /// Constructor
        /// </summary>
        public HandlingFileUnit() {}

        public FileLoader CurFileLoader {
            get { return _fileLoader; }
        }

        public HandlingFileInfo CurHandlingFileInfo {
            get { return _handlingFileInfo; }
            set {
                if (_handlingFileInfo != value) {
                    _handlingFileInfo = value;
                }
            }
        }

        public float LastProgress {
            get { return _progress; }
            set {
                if (_progress != value) {
                    _progress = value;
                }
            }
        }

        public float WaitTime {
            get { return _waitTime; }
            set { _waitTime = value; }
        }

        public LoadFileState CurState {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// 设置封包处理信息
        /// </summary>
        public void SetHandlingFileIndo(HandlingFileInfo info) {
            // Only the first info sticks and later calls are ignored, unlike the
            // CurHandlingFileInfo setter, which replaces it.
            if (_handlingFileInfo == null) {
                _handlingFileInfo = info;
            }
        }

        /// <summary>
        /// 设置封包
        /// </summary>
        public void SetNewFileLoader(string path, Type t, int version, LoadType lt) {

            // Example: path "a.unity3d" with version 3 gives key "a.unity3d_3". A second unit
            // asking for it reuses the existing loader instead of starting a new load.
            string key = string.Format("{0}_{1}", path, version);
            if (_dependencyLoaders.ContainsKey(key))
            {
                _fileLoader = _dependencyLoaders[key];
            } else {
                // 加载文件
                _fileLoader = new FileLoader();
                // 资源管理器加载
                if (lt == LoadType.LoadAsset) {
                    _fileLoader.LoadAsset(path, t);
                } else if (lt == LoadType.LoadWWW) {
                    _fileLoader.LoadWWW(path);
                } else {
                    _fileLoader.LoadFromCache(path, version);
                }
            }

            // The registry key is the same path-and-version key used for the lookup above, so a
            // later request for the same path and version finds this loader.
            SetStaticDependencyLoaderAndSelf(_fileLoader, key);
        }

        /// <summary>
        /// 释放文件加载器
        /// </summary>
        public void ClearFileLoader() {

            // Each key this unit registered lowers its shared count by one. At zero, the loader's
            // bundle is unloaded without destroying loaded objects, and the key leaves both
            // registries. A unit that registered one key twice holds two counts and releases both.
            if (_selfLoaders.Count > 0) {
                for (int i = 0; i < _selfLoaders.Count; ++i) {
                    string key = _selfLoaders[i];
                    _dependencyLoaderCount[key]--;
                    if (_dependencyLoaderCount[key] < 1) {
                        _dependencyLoaders[key].Unload(false);
                        _dependencyLoaders.Remove(key);
                        _dependencyLoaderCount.Remove(key);
                    }
                }
                _selfLoaders.Clear();
            }

            _fileLoader = null;
        }

        public enum LoadType {
            LoadAsset,
            LoadWWW,
            LoadFromCache
        }

        /// <summary>
        /// These are static, so the counts and loaders are shared by every unit and outlive any
        /// single one.
        /// </summary>
        private static Dictionary<string, int> _dependencyLoaderCount = new Dictionary<string, int>();
        private static Dictionary<string, FileLoader> _dependencyLoaders = new Dictionary<string, FileLoader>();
        /// <summary>
        /// Keeps the first loader stored under a name. Each call adds one use to the count and
        /// records the name so this unit can release it later.
        /// </summary>
        private void SetStaticDependencyLoaderAndSelf(FileLoader loader, string dependencyName) {
            if (!_dependencyLoaders.ContainsKey(dependencyName)) {
                _dependencyLoaders[dependencyName] = loader;
            }
            if (!_dependencyLoaderCount.ContainsKey(dependencyName)) {
                _dependencyLoaderCount[dependencyName] = 0;
            }
            _dependencyLoaderCount[dependencyName]++;
            _selfLoaders.Add(dependencyName);
        }

        // 封包数据
        private List<string> _selfLoaders = new List<string>();

        // 当前文件加载器
        private FileLoader _fileLoader;

        // 处理中的文件封包源信息
        private HandlingFileInfo _handlingFileInfo;

        // 上次加载进度
        private float _progress;

        // 计时器
        private float _waitTime;

        // 当前状态
        private LoadFileState _state;
    }
}
