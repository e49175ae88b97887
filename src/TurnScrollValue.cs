using UnityEngine;

/// <summary>
/// Rolls the number on its label from 0 up to a value over a number of seconds.
/// </summary>
public class TurnScrollValue : MonoBehaviour
{
	private UILabel _label;
	private int _value;
	private float _duration;
	private float _elapsed;
	private bool _playing;

	public void PlayScrollValue(int value, int seconds)
	{
		_label = GetComponent<UILabel>();
		_value = value;
		_duration = seconds;
		_elapsed = 0f;
		_playing = true;
		_label.text = "0";
	}

	void Update()
	{
		if (!_playing)
		{
			return;
		}

		_elapsed += Time.deltaTime;
		if (_elapsed >= _duration)
		{
			_playing = false;
			_label.text = _value.ToString();
			return;
		}

		_label.text = Mathf.RoundToInt(_value * _elapsed / _duration).ToString();
	}
}
