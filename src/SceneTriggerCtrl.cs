/*
 * Fires once. The first HorseTrigger collider to enter starts a rank broadcast, and Destroy runs
 * at frame end, after the call.
 */
using UnityEngine;

public class SceneTriggerCtrl : MonoBehaviour 
{
	private int _number;
	private BroadcastManager _broadcastManager;
	// Use this for initialization
	void Awake () 
	{
		_broadcastManager = FindObjectOfType<BroadcastManager>();
	}
	void OnTriggerEnter(Collider C)
	{	
		if(C.tag == "HorseTrigger" && _number == 0)
		{
			_number++;
			Destroy(gameObject);
			_broadcastManager.BroadcastRankMsg();

		}
	}

	
}
