/*
 * A ScriptableObject asset that holds one string billing setting, empty by default.
 */
using UnityEngine;

namespace Game.Conf
{
    public class ConfigBilling : ScriptableObject
    {
        public string GoogleIABRsa = string.Empty;
    }
}
