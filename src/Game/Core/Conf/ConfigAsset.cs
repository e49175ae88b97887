/*
 * Holds one config's asset location and its loaded asset data, and ties the loaded data to
 * reference counting in AssetsManager. Setting loaded data adds a reference, and Unload gives it
 * back and clears the data.
 */
using Game.Core.Asset;
using Game.Core.Common;
using TitanUtil;

namespace Game.Core.Conf {
	public sealed class ConfigAsset {
		private AssetUri _configToLoad;
		private AssetData _configLoaded;

		public ConfigAsset(string configName) {
			ConfigName = configName;
			_configToLoad = null;
			_configLoaded = null;
		}

		public string ConfigName {
			get;
			private set;
		}

		public void SetConfigToLoad(AssetUri configUri) {
			_configToLoad = configUri;
		}

		/// <summary>
		/// Replacing loaded data first releases the reference held on the previous data.
		/// </summary>
		public void SetConfigLoaded(AssetData configData) {
			if (IsConfigLoaded()) {
				UnloadConfig();
			}

			AssetsManager.Instance.IncreaseAssetRefCount(configData);
			_configLoaded = configData;
		}

		public AssetUri GetConfigToLoad() {
			return _configToLoad;
		}

		public AssetData GetConfigLoaded() {
			return _configLoaded;
		}

		public bool IsLoaded() {
			if (!IsConfigLoaded()) {
				return false;
			}

			return true;
		}

		public void Unload() {
			UnloadConfig();
		}

		/// <summary>
		/// The clone takes its own reference on the loaded data, so the original and the clone must
		/// each be unloaded.
		/// </summary>
		public ConfigAsset Clone() {
			ConfigAsset o = new ConfigAsset(ConfigName);
			if (_configToLoad != null) {
				o.SetConfigToLoad(_configToLoad);
			}
			if (_configLoaded != null) {
				o.SetConfigLoaded(_configLoaded);
			}

			return o;
		}

		private bool IsConfigLoaded() {
			return _configLoaded != null;
		}

		private void UnloadConfig() {
			if (!IsConfigLoaded()) {
				return;
			}

			AssetsManager.Instance.DecreaseAssetRefCount(_configLoaded);
			_configLoaded = null;
		}
	}
}
