/*
 * Animates a tutorial hand by switching between learn_hand_1 and learn_hand_2 every 0.4 seconds
 * while the object is enabled, and replays the scale and alpha tweens on each switch to
 * learn_hand_1.
 */
using UnityEngine;
using System.Collections;

public class LearnHand : MonoBehaviour {
	[SerializeField]UISprite _handSprite;

	[SerializeField]TweenScale _effectTweenScale;
	[SerializeField]TweenAlpha _effectTweenAlpa;


	// Use this for initialization
	void Start () {
	
	}

	private int _handSpriteIndex = 1;

	private void OnEnable()
	{
		// The coroutine is started by name, which lets OnDisable stop it with StopCoroutine using
		// the same string.
		StartCoroutine("ChangeHandSprite");
	}

	private void OnDisable()
	{
		if(Game.Core.Common.GameRuntime.IsShuttingDown)
			return;
		StopCoroutine("ChangeHandSprite");
	}

	private IEnumerator ChangeHandSprite()
	{
		_handSpriteIndex++;
		// Traced: the index starts at 1. The first run makes it 2, giving sprite 1 and playing the
		// tweens; the next run makes it 3, giving sprite 2 with no tweens. The index is not reset
		// on enable, so the sequence continues from where it stopped.
		int _spriteNum = (_handSpriteIndex % 2) + 1;
		string _spriteName = string.Format("learn_hand_{0}", _spriteNum);
		_handSprite.spriteName = _spriteName;
		if(_handSpriteIndex % 2 == 0)
		{
			_effectTweenScale.ResetToBeginning();
			_effectTweenScale.PlayForward();
			_effectTweenAlpa.ResetToBeginning();
			_effectTweenAlpa.PlayForward();
		}
		yield return new WaitForSeconds(0.4f);

		// Each run starts the next one by name rather than looping, so that stopping by name ends
		// the chain.
		StartCoroutine("ChangeHandSprite");

	}



}
