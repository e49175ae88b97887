/*
 * A serializable record that carries one integer version for an asset bundle.
 */
using System;

namespace Game.Core.Asset
{
    [Serializable]
    public class AssetBundleInfo
    {
        public int Version;
    }
}
