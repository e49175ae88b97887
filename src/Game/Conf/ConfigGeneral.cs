/*
 * A ScriptableObject asset that holds one integer setting for the target frame rate.
 */
using UnityEngine;

namespace Game.Conf
{
    public class ConfigGeneral : ScriptableObject
    {
        public int TargetFrameRate;
    }
}
