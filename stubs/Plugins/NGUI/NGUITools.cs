// Stand-in for NGUI (Tasharen's UI kit for Unity): only the members the game calls.
using UnityEngine;

public static class NGUITools
{
	public static bool GetActive(Behaviour mb)
	{
		return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// Shifts the depth of every panel under go when go is a panel, else of every widget under it.
	/// Returns 1 for panels, 2 for widgets, 0 when go is null.
	/// </summary>
	public static int AdjustDepth(GameObject go, int adjustment)
	{
		if (go == null)
		{
			return 0;
		}
		if (go.GetComponent<UIPanel>() != null)
		{
			foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true))
			{
				p.depth = p.depth + adjustment;
			}
			return 1;
		}
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true))
		{
			w.depth = w.depth + adjustment;
		}
		return 2;
	}
}

public static class NGUIMath
{
	/// <summary>Eases from towards to, strength a second, in one-millisecond steps.</summary>
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		if (deltaTime > 1f)
		{
			deltaTime = 1f;
		}
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		deltaTime = 0.001f * strength;
		for (int i = 0; i < ms; ++i)
		{
			from = Mathf.Lerp(from, to, deltaTime);
		}
		return from;
	}
}
