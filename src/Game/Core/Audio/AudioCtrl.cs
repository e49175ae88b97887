using UnityEngine;

namespace Game.Core.Audio
{
    /// <summary>
    /// Holds the object that sounds are played on; it is made on first use and kept across scenes.
    /// </summary>
    public static class AudioCtrl
    {
        private static GameObject _listener;

        public static GameObject GetListener()
        {
            if (_listener == null)
            {
                _listener = new GameObject("AudioListener");
                Object.DontDestroyOnLoad(_listener);
            }
            return _listener;
        }
    }
}
