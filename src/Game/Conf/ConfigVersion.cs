using Game.Core.Common;
using Game.Core.Conf;

namespace Game.Conf
{
    /// <summary>
    /// The client's bundle version, as patch_config gives it.
    /// </summary>
    public static class ConfigVersion
    {
        public static string Version
        {
            get { return SingletonBase<ConfigManager>.Instance.GetConfigPatchInstance().BundleVersion; }
        }
    }
}
