// Stand-in for NGUI (Tasharen's UI kit for Unity): the button message component that the game's prefabs wire clicks with.
using UnityEngine;

/// <summary>On click, sends functionName to target (its own object when none) with the clicked object as argument.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled)
		{
			(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
	}
}
