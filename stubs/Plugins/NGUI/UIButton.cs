// Stand-in for NGUI (Tasharen's UI kit for Unity): only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of the components that hold widgets (buttons, grids).</summary>
public class UIWidgetContainer : MonoBehaviour
{
}

public class UIButton : UIWidgetContainer
{
	/// <summary>The button whose onClick is running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>
	/// Off with the component, or with its collider when it has one; turning it off turns the
	/// collider off, or the component when there is no collider.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			if (!enabled)
			{
				return false;
			}
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			if (isEnabled != value)
			{
				Collider col = GetComponent<Collider>();
				if (col != null)
				{
					col.enabled = value;
				}
				else
				{
					enabled = value;
				}
			}
		}
	}

	/// <summary>Lets the button's UIButtonScale shrink it while pressed.</summary>
	public void PressScaleEnable()
	{
		SetPressScale(true);
	}

	public void PressScaleDisable()
	{
		SetPressScale(false);
	}

	void SetPressScale(bool on)
	{
		UIButtonScale scale = GetComponent<UIButtonScale>();
		if (scale != null)
		{
			scale.enabled = on;
		}
	}

	protected virtual void OnClick()
	{
		if (current == null && isEnabled)
		{
			current = this;
			EventDelegate.Execute(onClick);
			current = null;
		}
	}
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIButtonOffset : MonoBehaviour
{
}

/// <summary>Turns the input messages its object receives into delegate calls.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	/// <summary>The listener on the object, added when it has none.</summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
