/*
 * Loads, holds and plays race commentary, sound effects and music. On Awake, if assets come from
 * bundles and the player's language matches the subclass, LoadAudio requests every name from
 * GetRacingAudio. CbLoadAudioFinish files each result, clip or null, in clipName2Clip. InitAudio
 * waits for every name, copies the clips into the public arrays and sets the static isReady. Each
 * cue passes its clips in speaking order to a coroutine that plays them back-to-back at the
 * player's volume. Subclasses change the name list and how each cue is put together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Core;
using Game.Core.Data;
using Game.Core.Audio;
using Game.Core.Asset;
using Game.Core.Common;
using Game.Common;
using Game.Play;
using AudioType = Game.Core.Audio.AudioType;

/// <summary>
/// Abstract, so a scene uses RacingSoundTaiwan or RacingSoundEnglish; each loads audio only when
/// the player's language matches its own.
/// </summary>
public abstract class RacingSoundBase : MonoBehaviour 
{
	//廣播訊息
	public const string startSound_Broadcast_01 = "start_1"; //槍聲響起 , 比賽正式開始
	public const string startSound_Broadcast_02 = "start_2"; //比賽開始 , 馬匹出閘啦~
	/// <summary>
	/// Each constant is both a file name looked up under FilePath.AudioPath and a clipName2Clip
	/// key, so renaming one changes which file loads.
	/// </summary>
	public const string horseNumberSound_01 = "one2";
	public const string horseNumberSound_02 = "two2";
	public const string horseNumberSound_03 = "three3";
	public const string horseNumberSound_04 = "four2";
	public const string horseNumberSound_05 = "five2";
	public const string horseNumberSound_06 = "six2";
	//讀馬號
	public const string horseNumberSound_nomal_01 = "one1";
	public const string horseNumberSound_nomal_02 = "two1";
	public const string horseNumberSound_nomal_03 = "three1";
	public const string horseNumberSound_nomal_04 = "four1";
	public const string horseNumberSound_nomal_05 = "five1";
	public const string horseNumberSound_nomal_06 = "six1";
	//比賽初期 領先的馬
	public const string sound1_01 = "process1_1"; //號馬這匹神駿!!
	public const string sound1_02 = "process1_2"; //以驚人的爆發力暫居第一!!
	//比賽中期之前 賠率高的馬
	public const string sound2_01 = "process2_1"; //賠率最高 //在這場比賽中
	public const string sound2_02 = "process2_2"; //人氣最高 //在這場比賽中
	public const string sound2_03 = "process2_3"; //情勢越演越烈
	//比賽中期 還要贏的馬
	public const string sound3_01 = "process3_1"; //神馬這匹野馬!! //奔馳於一馬當先
	public const string sound3_02 = "process3_2"; //，遭受其他馬越來越大的威脅
	public const string sound3_03 = "process3_3_1"; //只要跟不上他的節奏慢慢差距就會被拉近 如果馬號相同得sound 要兩個唸號碼
	//接近終點的比賽過半了
	public const string sound4_01 = "process4_1"; //來到這個賽道的尾聲
	public const string sound4_02 = "process4_2"; //作最後的衝刺
	//比賽最後 獲勝或落敗
	public const string sound5_01 = "process5_1_2"; //還能守住不敗的傳說嗎
	public const string sound5_02 = "process5_2"; //要透過這場比賽功成名就
	//比賽結束
	public const string sound6_01 = "process6_1_1"; //恭喜
	public const string sound6_02 = "process6_1_2"; //獲得冠軍
	public const string sound6_04 = "process6-2"; //贏得比賽的勝利
	//意外好結果
	public const string sound1_GodHorse_01 = "process1_3"; //神馬這匹神駿!!
	//比賽結果其他狀態
	public const string sound6_GodAndDouble_01 = "process6-3"; //神馬這匹神駿成功撫慰搏鬥的馬
	public const string sound6_GodAndDouble_02 = "process6-4"; //這場比賽真是千鈞一髮的結局
	//最後天空盤
	public const string sound_End_01 = "process7"; //現在來看一下 的重播畫面
	//倒數音效   賽前音效
	public const string reciprocalSound_01 = "startFiveSec";
	//砲聲
	public const string gunSound_01 = "gun";
	public const string doubleSound_01 = "double";
	//歡呼叫聲
	public const string cheerSound_01 = "cheers";
	//快門
	public const string ShutterSound_01 = "Shutter";
	//小號得到冠軍好結果
	public const string smallWin_01 = "smallWin";
	//沒得到賞金
	public const string noWin_01 = "noWin";
	//噴鈔
	public const string sprayMoneySound_01 = "spray_money";
	//背景音樂  開始音樂  比賽音樂
	public const string music_7s = "horseRacing7s";
	public const string music_22s = "horseRacing22s";
	//倍加搏命
	public const string doubleOddMod = "start_3";
	public const string HighestOddWinner = "process6-5";
	public const string LowestOddWinner = "process6-6";

	public float delaytime = 1.0f;
	public float shortDelaytime = 0.9f;
	/// <summary>
	/// InitAudio writes fixed indices into these arrays, so each size must cover those indices; for
	/// example horseNumberSound needs indices 0 to 5 for horses 1 to 6.
	/// </summary>
	public AudioClip[] music = new AudioClip[2];
	public AudioClip[] startSound_Broadcast = new AudioClip[2];
	public AudioClip[] horseNumberSound = new AudioClip[6];
	/// <summary>
	/// A second clip per horse number; the base winner and odds cues use this set, and the other
	/// cues use horseNumberSound.
	/// </summary>
	public AudioClip[] horseNumberSound_nomal = new AudioClip[6];
	public AudioClip[] sound1 = new AudioClip[2];
	public AudioClip[] sound2 = new AudioClip[3];
	public AudioClip[] sound3_1 = new AudioClip[2];
	public AudioClip[] sound3_2 = new AudioClip[2];
	public AudioClip[] sound4 = new AudioClip[2];
	public AudioClip[] sound5_1 = new AudioClip[1];
	public AudioClip[] sound5_2 = new AudioClip[1];
	public AudioClip[] sound6_1 = new AudioClip[2];
	public AudioClip[] sound6_2 = new AudioClip[2];
	public AudioClip[] sound1_GodHorse = new AudioClip[1];
	public AudioClip[] sound6_GodAndDouble = new AudioClip[2];
	public AudioClip[] sound_End = new AudioClip[1];

	public AudioClip reciprocalSound;
	public AudioClip gunSound;
	public AudioClip doubleSound;
	public AudioClip cheerSound;
	public AudioClip ShutterSound;
	public AudioClip smallWin;
	public AudioClip noWin;
	public AudioClip sprayMoneySound;
	
	public AudioClip doubleOddModSound;
	public AudioClip sound6_6_LowestOddWinner;
	public AudioClip sound6_5_HighestOddWinner;

	/// <summary>
	/// Filled by load callbacks; a name whose load failed holds a null clip.
	/// </summary>
	protected Dictionary<string, AudioClip> clipName2Clip = new Dictionary<string, AudioClip>();

	/// <summary>
	/// Read at each play, so a settings change applies from the next clip.
	/// </summary>
	private float _soundEffectVolume
	{
		get
		{
			return SingletonBase<Player>.Instance.PlayerSetting.SoundEffectVolume;
		}
	}
	private float _musicVolume
	{
		get
		{
			return SingletonBase<Player>.Instance.PlayerSetting.MusicVolume;
		}
	}

	/// <summary>
	/// isReady is static, so each instance's Awake resets it. Only an instance whose language
	/// matches sets it true again. With bundles off, play calls return early, so no loading is
	/// needed.
	/// </summary>
	protected void Awake()
	{
		//if load from source do not need to do this
		if(GameRuntime.LoadFromAbd == false)
		{
			isReady = true;
			return;
		}
		isReady = false;
		DoLoadAndInitAudio();
	}

	/// <summary>
	/// LoadAudio must start the requests before InitAudio waits on them. For other languages
	/// nothing loads and isReady stays false.
	/// </summary>
	protected virtual void DoLoadAndInitAudio()
	{
		//Only For TW res
		if(SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
		{
			LoadAudio();
			StartCoroutine(InitAudio());
		}
	}

	public void PlayStartShotMusic()
	{
		// InitAudio fills music[0] from the 7 s track and music[1] from the 22 s track.
		PlayMusic(music[0]);
	}

	public void MusicStart()
	{
		PlayMusic(music[1]);
	}

	protected void PlayMusic (AudioClip audioMusic) 
	{
		if(!GameRuntime.LoadFromAbd) return;

		if (audioMusic == null)
			return;

		// PlayClipAtPoint plays once through a temporary source at the world origin, so music is
		// not looped or stopped here.
		AudioSource.PlayClipAtPoint(audioMusic, Vector3.zero, _musicVolume);
	}
	
	/// <summary>
	/// params lets a cue pass its clips in speaking order; they are queued, not mixed.
	/// </summary>
	protected void PlaySound(params AudioClip[] SoundAudios)
	{
		if(!GameRuntime.LoadFromAbd) return;

		StartCoroutine(WaitTimePlaySound(SoundAudios));
	}

	/// <summary>
	/// Each clip waits its own length before the next starts. With a 0.8 s number clip, the phrase
	/// starts at 0.8 s. A null clip is skipped with no wait.
	/// </summary>
	protected IEnumerator WaitTimePlaySound(params AudioClip[] SoundAudios)
	{
		foreach (AudioClip audio in SoundAudios)
		{
			if (audio != null)
			{
				AudioSource.PlayClipAtPoint(audio, Vector3.zero, _soundEffectVolume);
				yield return new WaitForSeconds(audio.length);
			}
		}
	}

	//allrounder start broadcast
	public void StarSound(int ranNumber)
	{
		// ranNumber 0 or 1 picks one of the two opening broadcasts.
		PlaySound(startSound_Broadcast[ranNumber]);
	}

	//Rounder 1 leading horse 
	public virtual void firstSound_1(int horseNumber)
	{
		// Horse numbers run 1 to 6; horse 4 reads horseNumberSound[3], then sound1[0]. Any number
		// outside 1 to 6 throws IndexOutOfRangeException.
		PlaySound(horseNumberSound[horseNumber - 1], sound1[0]);
	}

	//Rounder 1 leading horse 
	public void firstSound_2(int horseNumber)
	{
		PlaySound(horseNumberSound[horseNumber - 1], sound1[1]);
	}

	public void firstSound_GodHorse()
	{
		PlaySound(sound1_GodHorse[0]);
	}

	public void firstSound_DoubleOddModSound()
	{
		PlaySound(doubleOddModSound);
	}

	//Rounder 2  作倍率最大
	public virtual void SecondSound(int ranNumber, int firstOddsNumber)
	{
		// ranNumber 0 to 2 picks the sound2 phrase, which plays before the horse number.
		PlaySound(sound2[ranNumber], horseNumberSound[firstOddsNumber - 1]);
	}

	//Rounder 2  作倍率最大
	public void SecondSound(int ranNumber) 
	{
		PlaySound(sound2[ranNumber]);
	}

	//Rounder 3.比1  我的馬要競爭第一
	public virtual void Sound3_1_1(int myfollowHorseNumber)
	{
		PlaySound(sound3_1[0], horseNumberSound[myfollowHorseNumber - 1], sound3_1[1]);
	}
	
	//Rounder 3.比2  兩匹馬二選一     第一順位跟第二順位
	public void Sound3_2_1(int firstHorseNumber, int SecondHorseNumber)
	{
		// The first horse's number, then sound3_2[0].
		PlaySound(horseNumberSound[firstHorseNumber - 1], sound3_2[0]);
	}

	//Rounder 4    最後五百馬衝刺
	public virtual void Sound4(int ranNumber)
	{
		PlaySound(sound4[ranNumber]);
	}

	//Rounder 5.比1  我的馬麥想贏
	public virtual void Sound5_1_1(int firstHorseNumber)
	{
		PlaySound(horseNumberSound[firstHorseNumber - 1], sound5_1[0]);
	}
	
	//Rounder 5.比1  我的馬麥想  關注註冊馬
	public virtual void Sound5_2_1(int myfollowHorseNumber)
	{
		PlaySound(horseNumberSound[myfollowHorseNumber - 1], sound5_2[0]);
	}

	//Rounder 6.比1  我的馬麥贏      第一順位
	public virtual void Sound6_1_1(int firstHorseNumber)
	{
		// The number from the second set sits between the opening and closing halves of the
		// phrase.
		PlaySound(sound6_1[0], horseNumberSound_nomal[firstHorseNumber - 1], sound6_1[1]);
	}

	//Rounder 6.比1  我的馬麥贏      第二順位
	public virtual void Sound6_2_1(int firstHorseNumber)
	{
		// sound6_2[0] is the same clip as sound6_1[0] (both come from sound6_01), so only the
		// closing phrase differs from Sound6_1_1.
		PlaySound(sound6_2[0], horseNumberSound_nomal[firstHorseNumber - 1], sound6_2[1]);
	}
	
	//Rounder 6.比2   贏得馬號神馬
	public void Sound6_GodHorse()
	{
		PlaySound(sound6_GodAndDouble[0]);
	}
	
	//Rounder 6.比2   贏得雙連線
	public void Sound6_DoubleLine()
	{
		PlaySound(sound6_GodAndDouble[1]);
	}

	//倍加搏命結果最高倍獎勵
	public virtual void HighestOddSound(int firstHorseNumber)
	{
		PlaySound(horseNumberSound_nomal[firstHorseNumber - 1], sound6_5_HighestOddWinner);
	}

	//倍加搏命結果最低倍獎勵
	public virtual void LowestOddWinSound(int firstHorseNumber)
	{
		PlaySound(horseNumberSound_nomal[firstHorseNumber - 1], sound6_6_LowestOddWinner);
	}
	
	
	//Rounder 7    撥天空盤  雙神馬
	public void Sound_End()
	{
		PlaySound(sound_End[0]);
	}
	
	//Rounder reciprocal   倒數5秒
	public void PlayReciprocalSound()
	{
		PlaySound(reciprocalSound);
	}

	//Start endayShot   槍聲
	public void PlaygunSound()
	{
		PlaySound(gunSound);
	}

	//Start endayShot   double
	public void PlaydoubleSound()
	{
		PlaySound(doubleSound);
	}
	
	//Rounder 6 要進入最終回   歡呼聲
	public void PlaycheerSound()
	{	
		if(!GameRuntime.LoadFromAbd) return;

		// Plays at once at half the effect volume instead of through the queue, so it can overlap
		// running commentary.
		AudioSource.PlayClipAtPoint(cheerSound, Vector3.zero, _soundEffectVolume * 0.5f);
	}
	
	//Rounder 7 快門
	public void PlayShutterSound()
	{		
		PlaySound(ShutterSound);
	}

	//Rounder 7 小號得到冠軍
	public void PlaySmallWinSound()
	{		
		PlaySound(smallWin);
	}

	//Rounder 7 
	public void PlaynoWinSound()
	{		
		PlaySound(noWin);
	}

	//Rounder 7 噴鈔聲
	public void PlaysprayMoneySoundSound()
	{		
		PlaySound(sprayMoneySound);
	}

	/// <summary>
	/// Static, so one flag is shared by every instance of every subclass.
	/// </summary>
	public static bool isReady { get; private set; }

	/// <summary>
	/// Every name here must finish loading, or fail, before InitAudio continues; a name without a
	/// matching file gets a null clip.
	/// </summary>
	protected string[] RacingAudio = 
	{
		startSound_Broadcast_01,
		startSound_Broadcast_02,
		horseNumberSound_01,
		horseNumberSound_02,
		horseNumberSound_03,
		horseNumberSound_04,
		horseNumberSound_05,
		horseNumberSound_06,
		horseNumberSound_nomal_01,
		horseNumberSound_nomal_02,
		horseNumberSound_nomal_03,
		horseNumberSound_nomal_04,
		horseNumberSound_nomal_05,
		horseNumberSound_nomal_06,
		sound1_01 ,sound1_02 ,
		sound2_01, sound2_02,sound2_03 ,   
		sound3_01, sound3_02, sound3_03,
		sound4_01, sound4_02,		
		sound5_01,sound5_02,	   
		sound6_01,sound6_02,sound6_04,	    
		sound1_GodHorse_01,
		sound6_GodAndDouble_01,sound6_GodAndDouble_02,	
		sound_End_01,
		reciprocalSound_01,
		gunSound_01,
		doubleSound_01,
		cheerSound_01,
		ShutterSound_01,
		smallWin_01,
		noWin_01,
		sprayMoneySound_01,	
		music_7s ,
		music_22s,
		doubleOddMod,
		LowestOddWinner,HighestOddWinner
	};

	/// <summary>
	/// One AudioAsset collects every request. The args order, name then loader, matches args[0] and
	/// args[1] in CbLoadAudioFinish. GetRacingAudio is used so a subclass's longer list is loaded.
	/// </summary>
	protected void LoadAudio()
	{
		AudioAsset audioLoader = new AudioAsset(AudioType.All);		
		for (int i = 0; i < GetRacingAudio().Length; i++)
		{
			string audioPath = string.Format("{0}", FilePath.AudioPath);
			AssetUri audioUri = new AssetUri(audioPath, GetRacingAudio()[i], TypeControl.Audio);
			audioLoader.AddClipToLoad(GetRacingAudio()[i], audioUri);
			SingletonBase<AssetsManager>.Instance.GetObject(audioUri, CbLoadAudioFinish, GetRacingAudio()[i], audioLoader);

		}
	}
	
	/// <summary>
	/// Waits name by name, one frame per check. A failed load also adds its key with a null clip,
	/// so the wait ends once every request has answered. It waits indefinitely if LoadAudio was
	/// never called.
	/// </summary>
	protected virtual IEnumerator InitAudio()
	{
		for(int i = 0; i < GetRacingAudio().Length; i++)
		{ 
			while(!clipName2Clip.ContainsKey(GetRacingAudio()[i]))
			{
				yield return null;
			}
		}

		startSound_Broadcast[0] = clipName2Clip[startSound_Broadcast_01];
		startSound_Broadcast[1] = clipName2Clip[startSound_Broadcast_02];
		horseNumberSound[0] = clipName2Clip[horseNumberSound_01];
		horseNumberSound[1] = clipName2Clip[horseNumberSound_02];
		horseNumberSound[2] = clipName2Clip[horseNumberSound_03];
		horseNumberSound[3] = clipName2Clip[horseNumberSound_04];
		horseNumberSound[4] = clipName2Clip[horseNumberSound_05];
		horseNumberSound[5] = clipName2Clip[horseNumberSound_06];
		
		horseNumberSound_nomal[0] = clipName2Clip[horseNumberSound_nomal_01];
		horseNumberSound_nomal[1] = clipName2Clip[horseNumberSound_nomal_02];
		horseNumberSound_nomal[2] = clipName2Clip[horseNumberSound_nomal_03];
		horseNumberSound_nomal[3] = clipName2Clip[horseNumberSound_nomal_04];
		horseNumberSound_nomal[4] = clipName2Clip[horseNumberSound_nomal_05];
		horseNumberSound_nomal[5] = clipName2Clip[horseNumberSound_nomal_06];

		sound1[0] = clipName2Clip[sound1_01];
		sound1[1] = clipName2Clip[sound1_02];

		sound2[0] = clipName2Clip[sound2_01];
		sound2[1] = clipName2Clip[sound2_02];
		sound2[2] = clipName2Clip[sound2_03];
		
		sound3_1[0] = clipName2Clip[sound3_01];
		sound3_1[1] = clipName2Clip[sound3_02];
		// sound3_2 takes its clip from the sound3_03 name.
		sound3_2[0] = clipName2Clip[sound3_03];

		sound4[0] = clipName2Clip[sound4_01];
		sound4[1] = clipName2Clip[sound4_02];

		sound5_1[0] = clipName2Clip[sound5_01];
		sound5_2[0] = clipName2Clip[sound5_02];

		sound6_1[0] = clipName2Clip[sound6_01];
		sound6_1[1] = clipName2Clip[sound6_02];

		// The same clip as sound6_1[0], shared under the sound6_01 key.
		sound6_2[0] = clipName2Clip[sound6_01];
		sound6_2[1] = clipName2Clip[sound6_04];

		sound1_GodHorse[0] = clipName2Clip[sound1_GodHorse_01];

		sound6_GodAndDouble[0] = clipName2Clip[sound6_GodAndDouble_01];
		sound6_GodAndDouble[1] = clipName2Clip[sound6_GodAndDouble_02];

		sound_End[0] = clipName2Clip[sound_End_01];

		reciprocalSound = clipName2Clip[reciprocalSound_01];
		gunSound = clipName2Clip[gunSound_01];
		doubleSound = clipName2Clip[doubleSound_01];
		cheerSound = clipName2Clip[cheerSound_01];
		ShutterSound = clipName2Clip[ShutterSound_01];
		smallWin = clipName2Clip[smallWin_01];
		noWin = clipName2Clip[noWin_01];
		sprayMoneySound = clipName2Clip[sprayMoneySound_01];

		music[0] = clipName2Clip[music_7s];
		music[1] = clipName2Clip[music_22s];

		doubleOddModSound = clipName2Clip[doubleOddMod];

		sound6_6_LowestOddWinner = clipName2Clip[LowestOddWinner];
		sound6_5_HighestOddWinner = clipName2Clip[HighestOddWinner];

		// Set even when some clips are null; play calls skip those clips.
		isReady = true;
	}

	private void CbLoadAudioFinish(AssetData assetData, AssetException exception, object[] args)
	{
		
		// A failed load is logged and its name is stored with a null clip, which playback skips.
		if (exception != null)
		{
			Debug.LogWarning(string.Format("{0}", exception.Message));
			string failedName = args[0] as string;
			if (failedName != null && !clipName2Clip.ContainsKey(failedName))
			{
				clipName2Clip.Add(failedName, null);
			}
			return;
		}

		// On success the loader records the asset as well. A name already in the dictionary keeps
		// its first clip, so a repeat callback adds no duplicate key.
		string clipName = args[0] as string;
		AudioAsset audioLoader = args[1] as AudioAsset;
		audioLoader.AddClipLoaded(clipName, assetData);
		
		if (!clipName2Clip.ContainsKey(clipName))
		{
			clipName2Clip.Add(clipName, assetData.Asset as AudioClip);
		}
	}
	
	/// <summary>
	/// LoadAudio and InitAudio both call this, so an override controls both which names are
	/// requested and which names are waited for.
	/// </summary>
	protected virtual string[] GetRacingAudio()
	{
		return RacingAudio;
	}
}

/// <summary>
/// Loads when the player's language is English. Its list adds four names that have no array slot,
/// so those clips are read from clipName2Clip at play time. Its overrides change which clips each
/// cue plays.
/// </summary>
public class RacingSoundEnglish : RacingSoundBase
{
	private const string sound1_04 = "process1_4"; //麥胖妹號馬
	private const string process6_7 = "process6-7"; //！與大家一起同歡
	private const string process8 = "process8";  //目前 領先比賽的馬號
	private const string process9 = "process9";  //比賽目前仍在焦急進行中

	private string[] RacingAudioEnglish = 
	{
		startSound_Broadcast_01,
		startSound_Broadcast_02,
		horseNumberSound_01,
		horseNumberSound_02,
		horseNumberSound_03,
		horseNumberSound_04,
		horseNumberSound_05,
		horseNumberSound_06,
		horseNumberSound_nomal_01,
		horseNumberSound_nomal_02,
		horseNumberSound_nomal_03,
		horseNumberSound_nomal_04,
		horseNumberSound_nomal_05,
		horseNumberSound_nomal_06,
		sound1_01 ,sound1_02 ,
		sound2_01, sound2_02,sound2_03 ,   
		sound3_01, sound3_02, sound3_03,
		sound4_01, sound4_02,		
		sound5_01,sound5_02,	   
		sound6_01,sound6_02,sound6_04,	    
		sound1_GodHorse_01,
		sound6_GodAndDouble_01,sound6_GodAndDouble_02,	
		sound_End_01,
		reciprocalSound_01,
		gunSound_01,
		doubleSound_01,
		cheerSound_01,
		ShutterSound_01,
		smallWin_01,
		noWin_01,
		sprayMoneySound_01,	
		music_7s ,
		music_22s,
		doubleOddMod,
		LowestOddWinner,HighestOddWinner, //後來加上去的
		sound1_04,
		process6_7,
		process8,process9
	};

	protected override void DoLoadAndInitAudio()
	{
		if(SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.English)
		{
			LoadAudio();
			StartCoroutine(InitAudio());
		}
	}

	/// <summary>
	/// Uses sound1[1] where the base class uses sound1[0].
	/// </summary>
	public override void firstSound_1(int horseNumber)
	{
		PlaySound(horseNumberSound[horseNumber - 1], sound1[1]);
	}

	public override void SecondSound(int ranNumber, int firstOddsNumber)
	{
		// Plays sound2[2] for every call; both arguments are ignored.
		PlaySound(sound2[2]);
	}

	public override void Sound3_1_1(int myfollowHorseNumber)
	{
		PlaySound(sound3_1[0]);
	}
	
	public override void Sound4(int ranNumber)
	{
		PlaySound(sound4[0]);
	}

	public override void Sound5_1_1(int firstHorseNumber)
	{
		// The process8 key exists once InitAudio has finished. If its load failed it holds null,
		// and playback skips it.
		PlaySound(clipName2Clip[process8] ,horseNumberSound[firstHorseNumber - 1], sound5_1[0]);
	}
	
	public override void Sound5_2_1(int myfollowHorseNumber)
	{
		PlaySound(clipName2Clip[process8] ,horseNumberSound[myfollowHorseNumber - 1], sound5_2[0]);
	}

	public override void Sound6_1_1(int firstHorseNumber)
	{
		// Reads the number from horseNumberSound, not the second set the base class uses.
		PlaySound(sound6_1[0], horseNumberSound[firstHorseNumber - 1], sound6_1[1]);
	}

	public override void Sound6_2_1(int firstHorseNumber)
	{
		PlaySound(sound6_2[0], horseNumberSound[firstHorseNumber - 1], sound6_2[1]);
	}

	public override void HighestOddSound(int firstHorseNumber)
	{
		PlaySound(sound6_5_HighestOddWinner);
	}

	public override void LowestOddWinSound(int firstHorseNumber)
	{
		// The horse number is followed by the extra process6_7 clip from the dictionary.
		PlaySound(horseNumberSound[firstHorseNumber - 1], clipName2Clip[process6_7]);
	}   
	protected override string[] GetRacingAudio()
	{
		return RacingAudioEnglish;
	}
}

/// <summary>
/// Keeps every base behaviour; the base DoLoadAndInitAudio loads it when the language is Taiwan.
/// </summary>
public class RacingSoundTaiwan : RacingSoundBase
{

}
