/*
 * Keeps the player's audio settings in Unity PlayerPrefs. Each volume getter reads the stored
 * float and returns 1 when it is unset, and each setter writes the value at once.
 */
using UnityEngine;

namespace Game.Core.Common
{

    public static class ClientPrefs
    {
        /// <summary>
        /// Held only in memory for the session; unlike the volumes, it is not written to
        /// PlayerPrefs.
        /// </summary>
        public static string PushNotificationIds = string.Empty;

        private const string _VOLUME_BGM = "VolumeSettingBgm";
        public static float VolumeBgm
        {
            get { return PlayerPrefs.GetFloat(_VOLUME_BGM, 1f); }
            set { PlayerPrefs.SetFloat(_VOLUME_BGM, value); }
        }

        private const string _VOLUME_SFX = "VolumeSettingSfx";
        public static float VolumeSfx
        {
            get { return PlayerPrefs.GetFloat(_VOLUME_SFX, 1f); }
            set { PlayerPrefs.SetFloat(_VOLUME_SFX, value); }
        }

        private const string _VOLUME_VOICE = "VolumeSettingVoice";
        public static float VolumeVoice
        {
            get { return PlayerPrefs.GetFloat(_VOLUME_VOICE, 1f); }
            set { PlayerPrefs.SetFloat(_VOLUME_VOICE, value); }
        }
    }

}
