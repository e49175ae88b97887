using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Sits on a toggle button before its UIPlayTween: each click first turns the tween's direction,
/// so clicks play it one way, then back. Code that plays the tween itself calls Play(false) and
/// then ChangeDirection, which leaves the same state as a click.
/// </summary>
public class UIPlayerTweenCtrl : MonoBehaviour
{
	void OnClick()
	{
		ChangeDirection();
	}

	public void ChangeDirection()
	{
		UIPlayTween playTween = GetComponent<UIPlayTween>();
		playTween.playDirection = (playTween.playDirection == Direction.Reverse) ? Direction.Forward : Direction.Reverse;
	}
}
