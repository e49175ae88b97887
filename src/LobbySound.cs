/*
 * Plays lobby music. Only when GameRuntime.LoadFromAbd is set, it loads the "lobbyMusic" clip
 * through AssetsManager and starts it in the callback. Every frame it copies the player's music
 * volume onto the AudioSource.
 */
using Game.Core.Asset;
using Game.Core.Audio;
using Game.Core.Common;
using Game.Play;
using UnityEngine;
using AudioType = Game.Core.Audio.AudioType;

public class LobbySound : MonoBehaviour
{
    void Start()
    {
        if(!GameRuntime.LoadFromAbd)
        {
            return;
        }
        AudioAsset audioAsset = new AudioAsset(AudioType.All);
        string path = string.Format("{0}", FilePath.AudioPath);
        AssetUri uri = new AssetUri(path, "lobbyMusic", TypeControl.Audio);
        audioAsset.AddClipToLoad("lobbyMusic", uri);
        // The extra arguments reach the callback in order: the clip name as args[0] and the
        // AudioAsset as args[1].
        SingletonBase<AssetsManager>.Instance.GetObject(uri, CbLoadAudio, "lobbyMusic", audioAsset);
    }

    void Update()
    {
        gameObject.audio.volume = SingletonBase<Player>.Instance.PlayerSetting.MusicVolume;
    }

    void CbLoadAudio(AssetData assetData, AssetException exception, params object[] args)
    {
        // On a load error nothing plays; the warning is the only result.
        if (exception != null)
        {
            Debug.LogWarning(string.Format("{0}", exception.Message));
            return;
        }
        
        string resName = args[0] as string;
        AudioAsset audioAsset = args[1] as AudioAsset;
        audioAsset.AddClipLoaded(resName, assetData);
        
        gameObject.audio.clip = assetData.Asset as AudioClip;
        gameObject.audio.volume = SingletonBase<Player>.Instance.PlayerSetting.MusicVolume;
        gameObject.audio.Play();
    }
}
