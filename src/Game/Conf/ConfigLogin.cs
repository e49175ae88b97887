using UnityEngine;

namespace Game.Conf
{
    /// <summary>
    /// login_config, loaded with the other configs; nothing reads a field of it yet.
    /// </summary>
    public class ConfigLogin : ScriptableObject
    {
    }
}
