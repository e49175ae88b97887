/*
 * Builds HTTP service URL templates from the patch config, each with {0} and {1} placeholders left
 * for a later string.Format. Either property returns an empty string when the config is null or
 * its frontend field is empty.
 */
using Game.Conf;
using Game.Core.Common;
using UnityEngine;

namespace Game.Web
{
    public static class WebDefine
    {
		//.配布パス
		public static string PatchPath
		{ 
			get {
                ConfigPatch config = SingletonBase<Core.Conf.ConfigManager>.Instance.GetConfigPatchInstance();
                if (config != null && config.FrontendIP != string.Empty)
                {
                    // The inner {0} and {1} are inserted as argument text, so this Format call
                    // leaves them intact.
                    return string.Format("{0}{1}:{2}{3}", "http://", config.FrontendIP, config.FrontendPort, "/entry/service.php?k={0}&p={1}");
                }
                else
                {
                    return string.Empty;
                }
			}
			private set{}
		}
		
		//.配布バージョンが上がった時に用意しておいてダウンロードを先に開始するAPIのURL
		public static string PreWebPath
		{
			get {
                ConfigPatch config = SingletonBase<Core.Conf.ConfigManager>.Instance.GetConfigPatchInstance();
                if (config != null && config.FrontendSvr != string.Empty)
                {
                    // Host and port come from indexing the config with FrontendSvr rather than
                    // from FrontendIP and FrontendPort.
                    return string.Format("{0}{1}:{2}{3}", "http://", config[config.FrontendSvr].Host, config[config.FrontendSvr].Port, "/entry/service.php?k={0}&p={1}");
                }
                else
                {
                    return string.Empty;
                }
            }
			private set{}
		}

    }
}
