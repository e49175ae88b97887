/*
 * Sets the static BroadCastData race flags once in Awake from GambleData's racing type. GodHorse
 * sets addGodHorse to 1, DoubleLine sets isDoubleLine, and any other type clears both.
 */
using UnityEngine;
using Game.StringData;
using Game.Core.Common;
using Game.Gamble;

public class EventCtrl : MonoBehaviour
{
	//=================================================
	void Awake ()
	{
		switch(SingletonBase<GambleData>.Instance.racingType)
		{
		case GambleData.RacingType.GodHorse:
			BroadCastData.addGodHorse = 1;
			BroadCastData.isDoubleLine = false;
			break;
		case GambleData.RacingType.DoubleLine:
			BroadCastData.addGodHorse = 0;
			BroadCastData.isDoubleLine = true;
			break;
		default:
			BroadCastData.addGodHorse = 0;
			BroadCastData.isDoubleLine = false;
			break;
		}
	}
}
