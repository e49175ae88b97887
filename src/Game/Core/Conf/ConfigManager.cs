/*
 * Singleton that loads every config named by a public const string field of ConfigNameDefine,
 * except patch_config, as ScriptableObject assets. It requests all of them at once through
 * AssetsManager and collects them in a LoadingHandle. Only when every one has arrived does it
 * replace the published set, which is indexed by asset runtime type for GetConfig. The first load
 * error interrupts the batch, releases what was loaded and is stored in Error. The patch config is
 * loaded separately and synchronously through FileLoader, then cached.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Game.Conf;
using Game.Core.Asset;
using Game.Core.Common;
using TitanUtil;
using UnityEngine;

namespace Game.Core.Conf {
	public sealed class ConfigManager : SingletonBase<ConfigManager> {
		private string[] _configNames;
		/// <summary>
		/// Keyed by the loaded asset's runtime type; two configs of the same type leave only the
		/// last one stored.
		/// </summary>
		private Dictionary<Type, ConfigAsset> _configAssets;
		/// <summary>
		/// Non-null only while a batch is loading; IsLoading is derived from it.
		/// </summary>
		private LoadingHandle _handle;
		private ConfigPatch _configPatch;

		private delegate void CbLoading(ConfigException configException, params object[] args);

		public ConfigManager() {
		}

		public bool IsLoading {
			get {
				return _handle != null;
			}
		}

		public ExceptionBase Error {
			get;
			private set;
		}

		/// <summary>
		/// A call made while a batch is loading is ignored. The batch lives in its own handle, so
		/// the previously loaded configs stay usable until the new batch fully succeeds.
		/// </summary>
		public void LoadAllConfigs() {
			if (IsLoading) {
				return;
			}

			LoadingHandle handle = new LoadingHandle(CbLoadAllConfigs, null);
			handle.ConfigAssets = new Dictionary<string, ConfigAsset>();
			for (int i = 0; i < _configNames.Length; i++) {
				string configName = _configNames[i];
				if (handle.ConfigAssets.ContainsKey(configName)) {
					Log.Warn("Duplicate config name '{0} detected", configName);
					continue;
				}
				handle.ConfigAssets[configName] = new ConfigAsset(configName);
				handle.ConfigAssets[configName].SetConfigToLoad(ToConfigUri(configName));
			}
			_handle = handle;
			LoadAllConfigAssets(handle);
		}

		/// <summary>
		/// Valid only after a successful load that included type T; otherwise the dictionary lookup
		/// fails.
		/// </summary>
		public T GetConfig<T>() where T : ScriptableObject {
			AssetData assetData = _configAssets[typeof(T)].GetConfigLoaded();
			return (T)assetData.Asset;
		}

		/// <summary>
		/// Loads on the first call and caches the result. If the load fails, it logs and returns
		/// null, and the cache stays empty, so the next call tries again.
		/// </summary>
		public ConfigPatch GetConfigPatchInstance() {
			if (_configPatch == null) {
				FileLoader fl = new FileLoader();				
				string uri = string.Format("{0}/{1}", FilePath.ConfPath, "patch_config");
				fl.LoadAsset(uri, typeof(ConfigPatch));		
				_configPatch = fl.GetObj() as ConfigPatch;
				if (null == _configPatch) {
					Log.Error("Get configPath instance failure");
				}

				return _configPatch;				
			}else{
				return _configPatch;	
			}
		}

		/// <summary>
		/// Drops the cached patch config and loads it again right away.
		/// </summary>
		public void ReloadConfigPatch(){
			if (null != _configPatch) {
				_configPatch = null;			
			}
			GetConfigPatchInstance();
		}

		private void Awake() {
			_configNames = GetAllConfigNames();
			_configAssets = null;
			_handle = null;
			Error = null;
		}

		private void OnDestroy() {
			// During shutdown, the config references are not released.
			if (GameRuntime.IsShuttingDown) {
				// Only used to suppress the exception of AssetsManager.
				return;
			}

			UnloadAllConfigs();
			_configAssets = null;
		}

		private static AssetUri ToConfigUri(string configName) {
			string uriFormat = "{0}";
			// The URI points at the config directory, and the config name is passed separately as
			// the asset name.
			string uri = String.Format(uriFormat, FilePath.ConfPath);
			return new AssetUri(uri, configName, TypeControl.ScriptableObject);
		}

		/*
		 * All public const string fields are treated as config names.
		 */
		private string[] GetAllConfigNames() {
			// A field counts only when it is literal and not init-only, which matches a const
			// field; FlattenHierarchy also includes consts inherited from base types.
			List<string> configNames = new List<string>();
			BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
			FieldInfo[] fields =  typeof(ConfigNameDefine).GetFields(bindingFlags);
			foreach (FieldInfo field in fields) {
				if (field.IsLiteral && !field.IsInitOnly && field.FieldType == typeof(string)) {
					//剔除patch_config的导入
					if((string)field.GetValue(null) == "patch_config"){
						continue;
					}
					configNames.Add((string)field.GetValue(null));
				}
			}

			return configNames.ToArray();
		}

		private void CbLoadAllConfigs(ConfigException configException, params object[] args) {
			if (!IsLoading) {  // Unexpected behavior, shouldn't get to here.
				return;
			}

			// On success, the old set is released and then replaced by the new one; on failure,
			// the old set stays. Error is set either way, so a success clears an earlier error.
			if (configException == null) {
				UnloadAllConfigs();
				_configAssets = new Dictionary<Type, ConfigAsset>();
				foreach (ConfigAsset configAsset in _handle.ConfigAssets.Values) {
					AssetData assetData = configAsset.GetConfigLoaded();
					_configAssets[assetData.Asset.GetType()] = configAsset;
				}
			}
			_handle = null;
			Error = configException;
		}

		private void LoadAllConfigAssets(LoadingHandle handle) {
			foreach (KeyValuePair<string, ConfigAsset> i in handle.ConfigAssets) {
				// Each request carries the handle and the config name, so every callback knows its
				// batch and its entry.
				AssetsManager.Instance.GetObject(i.Value.GetConfigToLoad(), CbLoadAllConfigAssets, handle, i.Key);
			}
		}

		private void CbLoadAllConfigAssets(AssetData assetData, AssetException assetException, params object[] args) {
			LoadingHandle handle = (LoadingHandle)args[0];
			string configName = (string)args[1];

			// Only the first error reports to the callback. Callbacks for the same batch that
			// arrive later find it interrupted, unload its configs again and do not store their
			// asset.
			if (assetException != null && !handle.Interrupted) {
				handle.Interrupted = true;
				handle.Callback(new ConfigException(1, assetException.Message));
			} 

			if (handle.Interrupted) {
				foreach (ConfigAsset configAsset in handle.ConfigAssets.Values) {
					configAsset.Unload();
				}

				return;
			}

			// Completes only when the last config arrives. For example, with three configs, the
			// first two callbacks return at the IsLoaded check and the third calls Callback with
			// null.
			handle.ConfigAssets[configName].SetConfigLoaded(assetData);
			foreach (ConfigAsset configAsset in handle.ConfigAssets.Values) {
				if (!configAsset.IsLoaded()) {
					return;
				}
			}

			handle.Callback(null);
		}

		private void UnloadAllConfigs() {
			if (_configAssets != null) {
				foreach (ConfigAsset configAsset in _configAssets.Values) {
					configAsset.Unload();
				}
			}
		}

		private sealed class LoadingHandle {
			private CbLoading _cb;
			private object[] _cbArgs;

			public LoadingHandle(CbLoading cb, object[] cbArgs) {
				_cb = cb;
				_cbArgs = cbArgs;
				ConfigAssets = null;
				Interrupted = false;
			}

			public Dictionary<string, ConfigAsset> ConfigAssets {
				get;
				set;
			}

			public bool Interrupted {
				get;
				set;
			}

			/// <summary>
			/// If the user callback throws, every config in this batch is unloaded and the
			/// exception is logged.
			/// </summary>
			public void Callback(ConfigException configException) {
				if (_cb == null) {
					return;
				}

				try {
					_cb(configException, _cbArgs);
				} catch (Exception e) {
					if (ConfigAssets != null) {
						foreach (ConfigAsset configAsset in ConfigAssets.Values) {
							configAsset.Unload();
						}
					}
					Log.Error("Failed to invoke user callback: {0}", e.ToString());
				}
			}
		}
	}
}
