/*
 * Plays the gamble screen's sound effects and music, and loads their clips at runtime when
 * GameRuntime.LoadFromAbd is set. Awake either sets the static isReady at once or sends one asset
 * request per name in GAMBLE_AUDIO. Those requests' callbacks fill clipName2Clip, while InitAudio
 * waits until every name has an entry, copies the clips into the public fields and then sets
 * isReady. Start creates the two looping child sources that the music and ten-second methods use,
 * so those calls need Start to have run. Effects play as one-shots at the sound-effect volume and
 * music plays at the music volume.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Game.Core.Asset;
using Game.Core.Audio;
using Game.Core.Common;
using Game.Core.Design;
using Game.Core.Event;
using Game.Core.Scene;
using Game.Core.Net;
using Game.Core.Util;
using Game.Play;
using Game.Gamble;
using Game.Design.Table;
using Game.Design.Row;
using Game.Common;
using AudioType = Game.Core.Audio.AudioType;

namespace Game.Gamble
{
	public class GambleSound : MonoBehaviour 
	{
		public const string AUDIO_001 = "ready1";
		public const string AUDIO_002 = "GambleMusic";
		public const string AUDIO_003 = "tenSecondMusic";
		public const string AUDIO_004 = "ready2";
		public const string AUDIO_005 = "tenRepeat";
		public const string AUDIO_006 = "final";
		public const string AUDIO_007 = "addBet";
		public const string AUDIO_008 = "changePage1";
		public const string AUDIO_009 = "changePage2";
		public const string AUDIO_010 = "nomalButton";

		/// <summary>
		/// These hold the same strings as AUDIO_002 and AUDIO_003, and InitAudio looks the music
		/// clips up by these two names rather than by position.
		/// </summary>
		public const string GAMBLE_MUSIC = "GambleMusic";
		public const string RED_TEN_SEC_MUSIC = "tenSecondMusic";
		public AudioClip gambleStartSound;
		public AudioClip gambleStartMusic;
		public AudioClip tenSecMusic;
		public AudioClip readytenSound01;
		public AudioClip readytenSoundLoop;
		public AudioClip lastSowodds;
		public AudioClip addBet;
		public AudioClip openHorseInfo01;
		public AudioClip openHorseInfo02;
		public AudioClip nomalButtonSound;
		
		private AudioSource _musicAudio;
		private AudioSource _tenSecSoundAudio;
		/// <summary>
		/// Static, so it is shared by every instance; the shown code only ever sets it to true.
		/// </summary>
		public static bool isReady{ get; private set;}


		/// <summary>
		/// Maps each requested clip name to its loaded clip, or to null when loading failed, so
		/// InitAudio can tell when every name has been answered.
		/// </summary>
		private Dictionary<string, AudioClip> clipName2Clip = new Dictionary<string, AudioClip>();
		/// <summary>
		/// Order matters: InitAudio assigns entries 0 to 7 to the effect fields by position, so
		/// inserting or reordering names changes which clip each field receives.
		/// </summary>
		public static string[] GAMBLE_AUDIO = {AUDIO_001 , AUDIO_004, AUDIO_005, AUDIO_006, AUDIO_007, AUDIO_008, AUDIO_009, AUDIO_010, GAMBLE_MUSIC, RED_TEN_SEC_MUSIC };

		
		/// <summary>
		/// Read from the player settings on every call, so a changed setting applies to the next
		/// sound played.
		/// </summary>
		private float _soundEffectVolume {
			get {
				return SingletonBase<Player>.Instance.PlayerSetting.SoundEffectVolume;
			}
		}
		
		
		private float _musicVolume {
			get {
				return SingletonBase<Player>.Instance.PlayerSetting.MusicVolume;
			}
		}



		// Use this for initialization
		void Awake () 
		{
			// Without asset-bundle loading, no clips are fetched and the playback methods that
			// check LoadFromAbd do nothing.
			if(!GameRuntime.LoadFromAbd)
			{
				isReady = true;
				return;
			}
			else
			{
				LoadAudio();
				// LoadAudio only starts the requests; InitAudio polls every frame until all of
				// their callbacks have arrived.
				StartCoroutine(InitAudio());
			}
		}

		// Use this for initialization
		void Start () 
		{
			// Created in Start, after Awake, so StopGambleMusic, ChangeMusicVolume and the music
			// methods fail if they are called before this runs.
			_musicAudio = CrateAudioObj( "MusicAudio",true);
			_tenSecSoundAudio = CrateAudioObj( "WhiteTenSecAudio",true);
		}


		private AudioSource CrateAudioObj(string ObjName,bool isloop)
		{
			// Parented under this object so the source moves and is destroyed along with it.
			GameObject audioObj = new GameObject();
			audioObj.name = ObjName; 
			audioObj.transform.parent = transform;
			audioObj.AddComponent<AudioSource>();
			audioObj.audio.loop = isloop;
			return audioObj.audio;
		}
		
		/// <summary>
		/// 開始下注的音樂
		/// </summary>
		public void StartGambleMusic()
		{
			SetMusicAndPlay(_musicAudio, gambleStartMusic);
		}
		
		public void StartGambleSound()
		{
			if( GameRuntime.LoadFromAbd && gambleStartSound != null)
				AudioSource.PlayClipAtPoint(gambleStartSound, Vector3.zero, _soundEffectVolume);
		}
		
		public void SetReadyTenSound()
		{
			if( GameRuntime.LoadFromAbd)
			{
				if(readytenSound01 != null)
					AudioSource.PlayClipAtPoint(readytenSound01, Vector3.zero, _soundEffectVolume);
				// The looping clip plays on the dedicated source, and the coroutine below stops it
				// 10 seconds later.
				_tenSecSoundAudio.audio.clip = readytenSoundLoop;
				_tenSecSoundAudio.audio.Play();
				_tenSecSoundAudio.audio.volume = _soundEffectVolume;
				StartCoroutine( WaitTimeStopAudio(_tenSecSoundAudio, 10f));
			}
		}
		
		public void StopGambleMusic()
		{
			// Unlike the play methods, this does not check LoadFromAbd.
			_musicAudio.Stop();
			_tenSecSoundAudio.Stop();
		}
		
		private IEnumerator WaitTimeStopAudio(AudioSource audioObj, float waitTime)
		{
			yield return new WaitForSeconds(waitTime);
			audioObj.Stop();
		}
		
		public void StartRedTenSecMusic()
		{
			SetMusicAndPlay(_musicAudio, tenSecMusic);
		}
		
		public void SetlastSowoddsSound()
		{
			if( GameRuntime.LoadFromAbd)
				StartCoroutine(SetlastSowoddsSound2());
		}
		private IEnumerator SetlastSowoddsSound2()
		{
			// Waits half a second before the one-shot plays.
			yield return new WaitForSeconds(.5f);
			if(lastSowodds != null)
				AudioSource.PlayClipAtPoint(lastSowodds, Vector3.zero, _soundEffectVolume);
		}
		
		public void PlayAddBetSound()
		{
			if( GameRuntime.LoadFromAbd && addBet != null)
				AudioSource.PlayClipAtPoint(addBet, Vector3.zero, _soundEffectVolume);
		}
		
		public void PlayOpenHorseInfoSound(int num)
		{
			if( GameRuntime.LoadFromAbd)
			{
				// 0 selects the first clip and 1 the second; any other value plays nothing.
				switch(num)
				{
					case 0:
						if(openHorseInfo01 != null)
							AudioSource.PlayClipAtPoint(openHorseInfo01, Vector3.zero, _soundEffectVolume);
						break;
					case 1:
						if(openHorseInfo02 != null)
							AudioSource.PlayClipAtPoint(openHorseInfo02, Vector3.zero, _soundEffectVolume);
						break;
				}
			}
			
		}
		
		public void ClickNomalButton()
		{
			if( GameRuntime.LoadFromAbd && nomalButtonSound != null)
				AudioSource.PlayClipAtPoint(nomalButtonSound, Vector3.zero, _soundEffectVolume);
		}
		
		/// <summary>
		/// 設定並撥放目標音樂
		/// </summary>
		private void SetMusicAndPlay(AudioSource audio, AudioClip theclip)
		{
			// Volume is applied after Play from the music setting, replacing any value set earlier
			// through ChangeMusicVolume.
			if( GameRuntime.LoadFromAbd)
			{
				audio.clip = theclip;
				audio.Play();
				audio.volume = _musicVolume;
			}
		}
		
		public void ChangeMusicVolume(float vol)
		{
			// Affects only the music source, not the ten-second source, and does not change the
			// stored player setting.
			_musicAudio.audio.volume = vol;
		}
		
		private void LoadAudio()
		{
			AudioAsset audioAsset = new AudioAsset(AudioType.All);
			
			
			// Every clip shares the one AudioAsset, which is passed to the callback together with
			// the clip name as args[0] and args[1].
			for (int i = 0; i < GAMBLE_AUDIO.Length; ++i)
			{
				string assetDirectory = string.Format("{0}", FilePath.AudioPath);
				AssetUri assetUri = new AssetUri(assetDirectory, GAMBLE_AUDIO[i], TypeControl.Audio);
				audioAsset.AddClipToLoad(GAMBLE_AUDIO[i], assetUri);
				SingletonBase<AssetsManager>.Instance.GetObject(assetUri, CbLoadAudioFinish, new object[]
				                                                          {
					GAMBLE_AUDIO[i], audioAsset
				});
			}
		}
		
		private IEnumerator InitAudio()
		{
			int i = 0;
			while(i < GAMBLE_AUDIO.Length)
			{
				// A failed load still adds its name with a null clip, so failures do not stall the
				// wait; if a callback never arrives, isReady stays false.
				while(!clipName2Clip.ContainsKey(GAMBLE_AUDIO[i]))
					yield return null;
				
				i++;
			}
			
			
			// Indexes 0 to 7 follow the order of GAMBLE_AUDIO, for example index 2 is "tenRepeat",
			// which becomes the ten-second loop clip.
			gambleStartSound = clipName2Clip[GAMBLE_AUDIO[0]];
			readytenSound01 = clipName2Clip[GAMBLE_AUDIO[1]];
			readytenSoundLoop = clipName2Clip[GAMBLE_AUDIO[2]];
			lastSowodds = clipName2Clip[GAMBLE_AUDIO[3]];
			addBet = clipName2Clip[GAMBLE_AUDIO[4]];
			openHorseInfo01 = clipName2Clip[GAMBLE_AUDIO[5]];
			openHorseInfo02 = clipName2Clip[GAMBLE_AUDIO[6]];
			nomalButtonSound = clipName2Clip[GAMBLE_AUDIO[7]];
			gambleStartMusic = clipName2Clip[GAMBLE_MUSIC];
			tenSecMusic = clipName2Clip[RED_TEN_SEC_MUSIC];
			
			isReady = true;
		}
		
		
		/// <summary>
		/// The first result for a name wins, and later duplicates are ignored. On an exception
		/// the name is stored with a null clip, which playback skips.
		/// </summary>
		private void CbLoadAudioFinish(AssetData assetData, AssetException exception, params object[] args)
		{
			if(exception != null)
			{
				Debug.LogWarning(string.Format("{0}", exception.Message));
				string failedID = args[0] as string;
				if(failedID != null && !clipName2Clip.ContainsKey(failedID))
					clipName2Clip.Add(failedID, null);
				return;
			}
			// The argument order matches the object array built in LoadAudio.
			string instantiateID = args[0] as string;
			AudioAsset audioAsset = args[1] as AudioAsset;
			audioAsset.AddClipLoaded(instantiateID, assetData);
			if(!clipName2Clip.ContainsKey(instantiateID))
				clipName2Clip.Add(instantiateID, assetData.Asset as AudioClip);
		}
	}
}
