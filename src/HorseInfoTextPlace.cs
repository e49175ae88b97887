/*
 * Places this object at TW_Vector in local space for Taiwan language settings, and at EN_Vector
 * otherwise, once at Start.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Play;
using Game.Common;

public class HorseInfoTextPlace : MonoBehaviour 
{
	public Vector3 TW_Vector;
	public Vector3 EN_Vector;

	// Use this for initialization
	private void Start () 
	{
		if (SingletonBase<Player>.Instance.PlayerSetting.Language == BuildLanguage.Taiwan)
		{
			gameObject.transform.localPosition = TW_Vector;
		}
		else
		{
			gameObject.transform.localPosition = EN_Vector;
		}
	}
}
