// Stand-in for NGUI (Tasharen's UI kit for Unity): only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A text field: typed text is set as value, which shows on its label and fires onChange.</summary>
public class UIInput : MonoBehaviour
{
	/// <summary>The input whose onChange or onSubmit is running.</summary>
	public static UIInput current;

	/// <summary>The label that shows the text; the first label below the input when not set.</summary>
	public UILabel label;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	[SerializeField] protected string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			if (mValue == value)
			{
				return;
			}
			mValue = value;
			if (label == null)
			{
				label = GetComponentInChildren<UILabel>();
			}
			if (label != null)
			{
				label.text = mValue;
			}
			if (current == null && EventDelegate.IsValid(onChange))
			{
				current = this;
				EventDelegate.Execute(onChange);
				current = null;
			}
		}
	}

	public void Submit()
	{
		if (NGUITools.GetActive(this) && current == null)
		{
			current = this;
			EventDelegate.Execute(onSubmit);
			current = null;
		}
	}
}

/// <summary>A value from 0 to 1; a change fires onChange.</summary>
public class UIProgressBar : UIWidgetContainer
{
	/// <summary>The bar whose onChange is running.</summary>
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (mValue == val)
			{
				return;
			}
			mValue = val;
			if (NGUITools.GetActive(this) && EventDelegate.IsValid(onChange))
			{
				UIProgressBar before = current;
				current = this;
				EventDelegate.Execute(onChange);
				current = before;
			}
		}
	}
}

public class UISlider : UIProgressBar
{
}

/// <summary>Keeps the newest lines and shows them on its label, one a line.</summary>
public class UITextList : MonoBehaviour
{
	public UILabel textLabel;
	public int paragraphHistory = 100;

	readonly List<string> mParagraphs = new List<string>();

	public void Add(string text)
	{
		mParagraphs.Add(text);
		while (mParagraphs.Count > paragraphHistory)
		{
			mParagraphs.RemoveAt(0);
		}
		if (textLabel != null)
		{
			textLabel.text = string.Join("\n", mParagraphs);
		}
	}
}

/// <summary>
/// Steps the sprite on its object through the atlas sprites whose names start with namePrefix,
/// framesPerSecond a second.
/// </summary>
[RequireComponent(typeof(UISprite))]
public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] protected float mFPS = 30f;
	[SerializeField] protected string mPrefix = "";
	[SerializeField] protected bool mLoop = true;
	[SerializeField] protected bool mSnap = true;

	protected UISprite mSprite;
	protected float mDelta = 0f;
	protected int mIndex = 0;
	protected bool mActive = true;
	protected List<string> mSpriteNames = new List<string>();

	public int frames { get { return mSpriteNames.Count; } }

	public float framesPerSecond { get { return mFPS; } set { mFPS = value; } }

	protected virtual void Start()
	{
		RebuildSpriteList();
	}

	protected virtual void Update()
	{
		if (mActive && mSpriteNames.Count > 1 && mFPS > 0f)
		{
			mDelta += Time.deltaTime;
			float rate = 1f / mFPS;
			if (rate < mDelta)
			{
				mDelta = rate > 0f ? mDelta - rate : 0f;
				if (++mIndex >= mSpriteNames.Count)
				{
					mIndex = 0;
					mActive = mLoop;
				}
				if (mActive)
				{
					mSprite.spriteName = mSpriteNames[mIndex];
					if (mSnap)
					{
						mSprite.MakePixelPerfect();
					}
				}
			}
		}
	}

	public void RebuildSpriteList()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<UISprite>();
		}
		mSpriteNames.Clear();
		if (mSprite != null && mSprite.atlas != null)
		{
			foreach (UISpriteData sprite in mSprite.atlas.spriteList)
			{
				if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix))
				{
					mSpriteNames.Add(sprite.name);
				}
			}
			mSpriteNames.Sort();
		}
	}
}
