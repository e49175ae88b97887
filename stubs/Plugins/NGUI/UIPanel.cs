// Stand-in for NGUI (Tasharen's UI kit for Unity): only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Holds the widgets below it: depth orders panels, alpha and clipping are held.</summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth = 0;
	[SerializeField] UIDrawCall.Clipping mClipping = UIDrawCall.Clipping.None;

	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public UIDrawCall.Clipping clipping { get { return mClipping; } set { mClipping = value; } }
}

public class UIRoot : MonoBehaviour
{
}

public class UIAnchor : MonoBehaviour
{
}

/// <summary>Lays its children out in rows or columns of fixed-size cells.</summary>
public class UIGrid : UIWidgetContainer
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	/// <summary>Cells per row (or column); 0 puts them all on one line.</summary>
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>Inactive children are left out of the layout.</summary>
	public bool hideInactive = false;

	protected virtual void Start()
	{
		Reposition();
	}

	public void Reposition()
	{
		int x = 0;
		int y = 0;
		Transform myTrans = transform;
		for (int i = 0; i < myTrans.childCount; ++i)
		{
			Transform t = myTrans.GetChild(i);
			if (hideInactive && !t.gameObject.activeSelf)
			{
				continue;
			}
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

/// <summary>
/// A panel whose content moves under drag. Its place when first seen is the start; the content
/// is moved by moving this object.
/// </summary>
public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onDragFinished;

	public UIProgressBar verticalScrollBar;

	/// <summary>The UICenterOnChild that centres this view's content, set by that component.</summary>
	[System.NonSerialized] public UICenterOnChild centerOnChild;

	Vector3 mStart;
	bool mHasStart;

	internal Vector3 startPosition
	{
		get
		{
			if (!mHasStart)
			{
				mStart = transform.localPosition;
				mHasStart = true;
			}
			return mStart;
		}
	}

	void Awake()
	{
		mStart = startPosition;
	}

	/// <summary>Back to the start, the scroll bar at its top.</summary>
	public void ResetPosition()
	{
		if (NGUITools.GetActive(this))
		{
			transform.localPosition = startPosition;
			if (verticalScrollBar != null)
			{
				verticalScrollBar.value = 0f;
			}
		}
	}
}

/// <summary>Moves the scroll view above it so that one of its children sits in the view's centre.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public delegate void OnFinished();

	public OnCenterCallback onCenter;
	/// <summary>Called when the move is done; the move here is immediate.</summary>
	public OnFinished onFinished;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable()
	{
		Recenter();
	}

	UIScrollView FindScrollView()
	{
		if (mScrollView == null)
		{
			for (Transform t = transform; t != null && mScrollView == null; t = t.parent)
			{
				mScrollView = t.GetComponent<UIScrollView>();
			}
		}
		return mScrollView;
	}

	/// <summary>Where the target lies in the scroll view's space, from the local positions between.</summary>
	Vector3 OffsetInView(Transform target, UIScrollView sv)
	{
		Vector3 offset = Vector3.zero;
		for (Transform t = target; t != null && t != sv.transform; t = t.parent)
		{
			offset += t.localPosition;
		}
		return offset;
	}

	/// <summary>Centres on the child nearest the view's centre.</summary>
	public void Recenter()
	{
		UIScrollView sv = FindScrollView();
		if (sv == null)
		{
			return;
		}
		sv.centerOnChild = this;
		Vector3 center = sv.startPosition - sv.transform.localPosition;
		Transform closest = null;
		float min = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy)
			{
				continue;
			}
			float dist = (OffsetInView(t, sv) - center).sqrMagnitude;
			if (dist < min)
			{
				min = dist;
				closest = t;
			}
		}
		if (closest != null)
		{
			CenterOn(closest);
		}
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = FindScrollView();
		if (sv == null || target == null)
		{
			return;
		}
		sv.transform.localPosition = sv.startPosition - OffsetInView(target, sv);
		mCenteredObject = target.gameObject;
		if (onCenter != null)
		{
			onCenter(mCenteredObject);
		}
		if (onFinished != null)
		{
			onFinished();
		}
	}
}

/// <summary>The input state NGUI's event camera keeps: what was last hit and by which touch.</summary>
public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	/// <summary>True while a text input is selected and takes the keys.</summary>
	public static bool inputHasFocus = false;
	public static RaycastHit lastHit;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch;
}
