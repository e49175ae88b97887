/*
 * Drives a full-screen white flash and caption text. Each flash calls an optional callback when it
 * ends, and the final flash adds the shutter sound and runs its callback after a delay.
 */
using UnityEngine;
using System.Collections;

public class CameraFlash : MonoBehaviour 
{
	public GUITexture _sprite;
	public GUIText _text;
	private Color flashMax = new Color(1.0f,1.0f,1.0f,0.2f);

	private RacingSoundBase _racingSound;
	// Use this for initialization
	void Start () 
	{
		_racingSound = Game.Core.Common.SingletonBase<Game.Core.Data.DataContainerManager>.Instance.GetRacingSound();
		
		_sprite.color = Color.clear;

	
		// Centres a screen-sized rect on the texture's position; at 1280×720 it is Rect(-640,
		// -360, 1280, 720).
		_sprite.pixelInset = new Rect(Screen.width * -0.5f, Screen.height * -0.5f, Screen.width, Screen.height);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void SetText(string _text)
	{
		this._text.text = _text;
	}
	
	public void StartFlash(RacingMgr.ReplayReady _replay) {
		StartCoroutine(Flash(_replay));
	}

	IEnumerator Flash(RacingMgr.ReplayReady _replay) 
	{
		_sprite.color = flashMax;
		yield return new WaitForSeconds(0.02f);
		_sprite.color = Color.clear;
		if(_replay != null)
		{
			_replay();
		}
	}

	public void FinalFlash(RacingMgr.ReplayReady _replay)
	{
		StartCoroutine(co_FinalFlash(_replay));
	}

	IEnumerator co_FinalFlash(RacingMgr.ReplayReady _replay)
	{
		if (_racingSound != null)
		{
			_racingSound.PlayShutterSound();
		}

		// Passing null means the quick flash calls nothing, and the 0.4 s wait runs the callback
		// after the flash has cleared.
		StartFlash(null);
		
		yield return new WaitForSeconds(0.4f);
		_replay();
	}
}
