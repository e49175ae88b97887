/*
 * Holds static asset-loading settings and builds the remote and local asset bundle paths. The
 * remote address combines a host set through the Host setter with the bundle version path that
 * AssetsAgent reports.
 */
using Game.Core.Common;

namespace Game.Core.Asset
{
    /// <summary>
    /// 资源管理配置
    /// </summary>
    
    public struct AssetDefine {
        // 未使用资源存在时间
        public static float unusedAssetLifeTime;
        // 并行下载数
        public static int loadingFileLoadersMaxNum = 1; 
        // 加载文件最大时间
        public static float loadingFileMaxTime = 30f;
        // 刷新assetbundleholder时间
        public static float assetbundleHolderUpdateTime = 300f;
        // 下载文件最大时间
        public static float downloadFileMaxTime = 30f;
    }

    /// <summary>
    /// asset bundle路径
    /// </summary>
    public struct AssetBundlePath {

        // 远程asset bundle host
        private static string _host;
        public static string Host {
            get {
                // Each read rebuilds the URL, so a change in the bundle version path shows up
                // without setting the host again.
                return string.Format("http://{0}/mhr_beta/assetbundle/{1}/", _host, SingletonBase<AssetsAgent>.Instance.GetBundleVersionPath());
            } set {
                _host = value;
            }
        }

        // 本地Host相对文件路径
        public static string LocalHost {
            get {
                return "Assets/Game/";
            }
        }

        // holder 路径
        public static string AssetBundleHolderPath {
            get
            {
                // Built on Host, so it carries the same host and version path, then appends the
                // holder file name and extension.
                return string.Format("{0}holder/assetbundleHolder{1}", Host, ".unity3d");
            }
        }
    }
}
