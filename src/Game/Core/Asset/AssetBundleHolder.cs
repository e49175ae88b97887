using System.Collections.Generic;
using UnityEngine;
using Game.Core.Common;

namespace Game.Core.Asset
{
    /// <summary>
    /// Index of the asset bundles: which bundle holds a file, what a bundle depends on, and each
    /// bundle's version. A file or bundle it does not list maps to no bundle, no dependency and
    /// version 0.
    /// </summary>
    public class AssetBundleHolder : ScriptableObject
    {
        public int HolderVersion;
        [SerializeField]
        private SerializableDicOfStringString _mappingPathDic = new SerializableDicOfStringString();
        [SerializeField]
        private SerializableDicOfStringStringList _dependencyDic = new SerializableDicOfStringStringList();
        [SerializeField]
        private SerializableDicOfStringAssetBundleInfo _assetBundleVersionSerializeDic = new SerializableDicOfStringAssetBundleInfo();

        public SerializableDicOfStringAssetBundleInfo AssetBundleVersionSerializeDic
        {
            get { return _assetBundleVersionSerializeDic; }
        }

        public string GetMappingPath(string fileAddress)
        {
            return _mappingPathDic.ContainsKey(fileAddress) ? _mappingPathDic[fileAddress] : string.Empty;
        }

        /// <summary>
        /// Returns a new list each time, since callers use it as a work queue.
        /// </summary>
        public List<string> GetDependencyFile(string abdAddress)
        {
            return _dependencyDic.ContainsKey(abdAddress) ? new List<string>(_dependencyDic[abdAddress].List) : new List<string>();
        }

        public AssetBundleInfo GetAssetBundleInfo(string abdAddress)
        {
            return _assetBundleVersionSerializeDic.ContainsKey(abdAddress) ? _assetBundleVersionSerializeDic[abdAddress] : new AssetBundleInfo();
        }
    }
}
