/*
 * When a collider tagged HorseTrigger leaves this trigger while RacingMgr flags ranking, it asks
 * BroadcastManager to rank.
 */
using UnityEngine;

public class OutrideCtrl : MonoBehaviour 
{
	private BroadcastManager _panelBroadcast;
	private RacingMgr _racingMgr;

	void Start () 
	{
		_panelBroadcast = FindObjectOfType<BroadcastManager>();
		_racingMgr = FindObjectOfType<RacingMgr>();
	}
	void OnTriggerExit(Collider _otherHorse)
	{
		if(_otherHorse.tag == "HorseTrigger" && _racingMgr._isNeedRankingHorse){
			_panelBroadcast.GetRankWhanOutride();
			
		}
	}
}
