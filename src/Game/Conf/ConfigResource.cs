using UnityEngine;
using Game.Common;

namespace Game.Conf
{
    /// <summary>
    /// Editor-only settings (editor_resource_config): the language the editor shows texts in.
    /// </summary>
    public class ConfigResource : ScriptableObject
    {
        public BuildLanguage Language = BuildLanguage.Taiwan;
    }
}
