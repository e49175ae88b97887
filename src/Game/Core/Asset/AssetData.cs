namespace Game.Core.Asset
{
    /// <summary>
    /// A loaded asset and the cache key (uri) it is counted under in AssetsManager.
    /// </summary>
    public class AssetData
    {
        public AssetData(object asset, string uri)
        {
            Asset = asset as UnityEngine.Object;
            Uri = uri;
        }

        public UnityEngine.Object Asset { get; private set; }
        public string Uri { get; private set; }
    }
}
