/*
 * Singleton component that survives scene loads and holds process-wide static flags. Most flags
 * are fixed by their initializers and have no setters; other code can set the loaded-scene id, the
 * scene name and LoadFromAbd. IsShuttingDown becomes true when Unity reports that the application
 * is quitting, and it never goes back to false.
 */
using Game.Core.Asset;
using System;
using UnityEngine;

namespace Game.Core.Common
{
    public sealed class GameRuntime : SingletonBase<GameRuntime>
    {
        public GameRuntime()
        {
        }

        private static bool _isAutoReconnect = true;
        public static bool IsAutoReconnect
        {
            get { return _isAutoReconnect; }
        }

        private static bool _isTestAutoReconnect = true;
        public static bool IsTestAutoReconnect
        {
            get { return _isTestAutoReconnect; }
        }

        private static GameRuntimeMode _mode = GameRuntimeMode.Production;
        public static GameRuntimeMode Mode
        {
            get { return GameRuntime._mode; }
        }

        /// <summary>
        /// Read by CtrlBase.OnDestroy to skip teardown callbacks while the application quits.
        /// </summary>
        private static bool _shuttingDown = false;
        public static bool IsShuttingDown
        {
            get { return _shuttingDown; }
        }

        /// <summary>
        /// Guid.Empty until a caller sets it; the class never sets it itself.
        /// </summary>
        private static Guid _loadedSceneUid = Guid.Empty;
        public static Guid LoadedSceneUid
        {
            get { return _loadedSceneUid; }
            set { _loadedSceneUid = value; }
        }

        private static string _loadedSceneName = string.Empty;
        public static string LoadedSceneName
        {
            get { return _loadedSceneName; }
            set { _loadedSceneName = value; }
        }

        private static bool _loadFromAbd = false;
        public static bool LoadFromAbd
        {
            get
            {
                return _loadFromAbd;
            }
            set
            {
                if (_loadFromAbd != value)
                {
                    _loadFromAbd = value;
                }
            }
        }

        public static bool LoadAssetBundleFromPatchServer
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        public static bool DownloadSection
        {
            get { return true; }
        }

        #region Unity Event
        /// <summary>
        /// Keeps this component's GameObject alive across scene loads, so OnApplicationQuit still
        /// reaches it.
        /// </summary>
        private void Awake()
        {
            UnityEngine.Object.DontDestroyOnLoad(this);
        }

        private void OnApplicationQuit()
        {
            GameRuntime._shuttingDown = true;
        }
        #endregion
    }

}
