using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list whose grid holds one row per item, cloned from the sample row and reused on the
/// next fill; rows beyond the count are hidden.
/// </summary>
public class UjScrollView : MonoBehaviour
{
	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UIGrid _grid;

	[SerializeField]
	private GameObject _sample;

	private List<GameObject> _rows = new List<GameObject>();

	public void SetContent<T>(int count, Action<T, int> onSetItem, bool resetPosition = true) where T : Component
	{
		for (int i = 0; i < count; i++)
		{
			if (i >= _rows.Count)
			{
				GameObject row = Instantiate(_sample) as GameObject;
				row.transform.parent = _grid.transform;
				row.transform.localScale = Vector3.one;
				_rows.Add(row);
			}
			_rows[i].SetActive(true);
			onSetItem(_rows[i].GetComponent<T>(), i);
		}

		for (int i = count; i < _rows.Count; i++)
		{
			_rows[i].SetActive(false);
		}

		Reposition(null);
		if (resetPosition)
		{
			ResetPosition();
		}
	}

	public void Reposition(Action onFinished)
	{
		_grid.Reposition();
		if (onFinished != null)
		{
			onFinished();
		}
	}

	public void ResetPosition()
	{
		_scrollView.ResetPosition();
	}
}
