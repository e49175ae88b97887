using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Conf
{
    /// <summary>
    /// Build mode and server addresses (conf/patch_config). PatchSvr and FrontendSvr name entries
    /// of Servers, which the indexer finds by name.
    /// </summary>
    public class ConfigPatch : ScriptableObject
    {
        [Serializable]
        public class Server
        {
            public string Name;
            public string Host;
            public int Port;
        }

        public APK_DEV_MODE ApkDevMode;
        public APK_MODE ApkMode;
        public string BundleVersion = string.Empty;
        public bool LoadAbdOnMobile;
        public string PatchHost = string.Empty;
        public string PatchSvr = string.Empty;
        public string PatchIP = string.Empty;
        public int PatchPort;
        public string FrontendSvr = string.Empty;
        public string FrontendIP = string.Empty;
        public int FrontendPort;
        public List<Server> Servers = new List<Server>();

        public Server this[string name]
        {
            get { return Servers.Find(s => s.Name == name); }
        }
    }
}
