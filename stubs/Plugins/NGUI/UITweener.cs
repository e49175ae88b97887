// Stand-in for NGUI (Tasharen's UI kit for Unity): only the members the game calls.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

/// <summary>
/// Runs a value from its start to its end over duration seconds after delay, one frame step at a
/// time; at the end of a one-way run it disables itself and fires onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted = false;
	float mDelayLeft = 0f;
	float mDuration = 0f;
	float mAmountPerDelta = 1000f;
	float mFactor = 0f;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				float amount = Mathf.Abs(duration > 0f ? 1f / duration : 1000f);
				mAmountPerDelta = mAmountPerDelta < 0f ? -amount : amount;
			}
			return mAmountPerDelta;
		}
	}

	protected virtual void Start()
	{
		Update();
	}

	protected void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			return;
		}

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;

			if (current != this)
			{
				UITweener before = current;
				current = this;
				// Runs a copy, then keeps the lasting delegates, so one-shot ones go and a callback
				// may add new ones while it runs.
				List<EventDelegate> temp = onFinished;
				onFinished = new List<EventDelegate>();
				EventDelegate.Execute(temp);
				foreach (EventDelegate ed in temp)
				{
					if (ed != null && !ed.oneShot)
					{
						EventDelegate.Add(onFinished, ed, ed.oneShot);
					}
				}
				current = before;
			}
		}
		else
		{
			OnUpdate(Mathf.Clamp01(mFactor), false);
		}
	}

	protected virtual void OnDisable()
	{
		mStarted = false;
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void Play(bool forward)
	{
		mAmountPerDelta = Mathf.Abs(amountPerDelta);
		if (!forward)
		{
			mAmountPerDelta = -mAmountPerDelta;
		}
		enabled = true;
		Update();
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	/// <summary>Back to the start of the current direction, the delay counted again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	/// <summary>Turns the direction round (forward when at the start) and plays.</summary>
	public void Toggle()
	{
		if (mFactor > 0f)
		{
			mAmountPerDelta = -amountPerDelta;
		}
		else
		{
			mAmountPerDelta = Mathf.Abs(amountPerDelta);
		}
		enabled = true;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}
}

/// <summary>Euler angles run one by one, so a run of more than a full turn spins that far.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		transform.localRotation = Quaternion.Euler(new Vector3(
			Mathf.Lerp(from.x, to.x, factor),
			Mathf.Lerp(from.y, to.y, factor),
			Mathf.Lerp(from.z, to.z, factor)));
	}
}

/// <summary>Fades the widget or panel on its object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	UIRect mRect;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (mRect == null)
		{
			mRect = GetComponent<UIRect>();
		}
		if (mRect != null)
		{
			mRect.alpha = Mathf.Lerp(from, to, factor);
		}
	}
}

/// <summary>
/// Plays the tweens of one group on its target (and, with includeChildren, on the target's
/// children) and fires onFinished when all of them have finished.
/// </summary>
public class UIPlayTween : MonoBehaviour
{
	/// <summary>The player whose onFinished is running.</summary>
	public static UIPlayTween current;

	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public bool resetOnPlay = false;
	public bool includeChildren = false;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive = 0;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick)
		{
			Play(true);
		}
	}

	public void Play(bool forward)
	{
		mActive = 0;
		GameObject go = tweenTarget == null ? gameObject : tweenTarget;
		if (!NGUITools.GetActive(go))
		{
			return;
		}
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		if (playDirection == Direction.Reverse)
		{
			forward = !forward;
		}
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup)
			{
				continue;
			}
			++mActive;
			EventDelegate.Add(tw.onFinished, OnFinished, true);
			if (playDirection == Direction.Toggle)
			{
				tw.Toggle();
			}
			else
			{
				if (resetOnPlay)
				{
					tw.Play(forward);
					tw.ResetToBeginning();
				}
				tw.Play(forward);
			}
		}
	}

	void OnFinished()
	{
		if (--mActive == 0 && current == null)
		{
			current = this;
			EventDelegate.Execute(onFinished);
			current = null;
		}
	}
}
