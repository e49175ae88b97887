/*
 * Holds the audio volumes, display flags and an int-to-bool settings map in memory, and keeps the
 * language choice in PlayerPrefs. SaveSetting2Server sends the two volumes to the server as whole
 * percentages.
 */
using System;
using Game.Common;
using System.Collections.Generic;
using Game.Net.NetCmd;
using TcpNet;
using UnityEngine;

namespace Game.Play.Setting
{
	public class PlayerSetting
	{
		private const string KEY_LANGUAGE = "language";

		public PlayerSetting()
		{
			setting = new Dictionary<int, bool>();
			musicVolume = 1f;
			soundEffectVolume = 1f;
		}

		private float musicVolume;
		public float MusicVolume
		{
			get { return musicVolume; }
			set { musicVolume = value; }
		}

		private float soundEffectVolume;
        public float SoundEffectVolume
		{
			get { return soundEffectVolume; }
			set { soundEffectVolume = value; }
		}

		public bool ShouldShowSign { get; set; }
		public bool ShouldShowBulletin { get; set; }
		public bool ShouldShowPaymentGeneral { get; set; }
		public bool ShouldShowPaymentLucky { get; set; }

		private Dictionary<int, bool> setting = null;

		public Dictionary<int, bool> GetSetting()
		{
			return setting;
		}

		public BuildLanguage Language
		{
			get {
				// When no language is stored, the getter returns Taiwan.
				BuildLanguage language = (BuildLanguage)PlayerPrefs.GetInt(KEY_LANGUAGE, (int)BuildLanguage.Taiwan);
				return language;
			}
			set {
				// GetLanguageIndex returns 0 both when no language is stored and when the stored
				// value is 0. In that case the value is written without clearing the cache.
				if(GetLanguageIndex() == 0)
				{
					PlayerPrefs.SetInt(KEY_LANGUAGE, (int)value);
					return;
				}

				// Only a change to a different language writes the value and calls
				// Caching.CleanCache, which empties Unity's cache of downloaded asset bundles.
				// Setting the same language does nothing.
				if(Language != value)
				{
					PlayerPrefs.SetInt(KEY_LANGUAGE, (int)value);
					Caching.CleanCache();
				}
			}
		}
		
		public int GetLanguageIndex()
		{
			return PlayerPrefs.GetInt (KEY_LANGUAGE, 0);
		}

		public void SaveSetting2Server()
		{
			FlashRequestWithStr frws = new FlashRequestWithStr((uint)NetSendCmd.CMD_PLAYER_SETTING);
			// Volumes are scaled by 100, so 0.75 becomes 75. Convert.ToUInt16 rounds the result,
			// and throws OverflowException for a negative value or one above 655.35.
			frws.writeShort(System.Convert.ToUInt16(musicVolume*100));
			frws.writeShort(System.Convert.ToUInt16(soundEffectVolume*100));
			frws.writeShort((UInt16)0);
			Game.Core.Common.SingletonBase<Game.Core.TcpNet.NetAgent>.Instance.Send(frws.getPacketData());
		}
	}
}
