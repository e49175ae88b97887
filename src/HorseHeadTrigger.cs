/*
 * Turns the horse's head bone into a small trigger and forwards hits to its HorseCtrl by the name
 * of the collider touched: the finish line, the replay line and two gallop triggers each call a
 * different method.
 */
using UnityEngine;

public class HorseHeadTrigger : MonoBehaviour {

    public bool isTouchLine = false;
    public bool isReplayTouchLine = false;


    private HorseCtrl _horseCtrl;

	void Start ()
	{
	    // Unity needs a Rigidbody for trigger events. Gravity is off, and continuous dynamic
	    // detection keeps the 0.02-radius sphere from passing through thin lines between physics
	    // steps. The head object must already have a BoxCollider.
	    var rigidbody = gameObject.AddComponent<Rigidbody>() as Rigidbody;
        rigidbody.useGravity = false;
	    rigidbody.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
	    gameObject.GetComponent<BoxCollider>().enabled = false;
        var sphereCol = gameObject.AddComponent<SphereCollider>() as SphereCollider;
        sphereCol.radius = 0.02f;
        gameObject.GetComponent<SphereCollider>().isTrigger = true;
        isTouchLine = false;
        isReplayTouchLine = false;
	}


	void Update () {
	
	}

    public void TransmitHorseCtrl(HorseCtrl horseCtrl )
    {
        _horseCtrl = horseCtrl;
    }

    void OnTriggerEnter(Collider C)
    {
        if (C.name == "_Line")
        {
            isTouchLine = true;
            _horseCtrl.CheckWin();            
        }
        if (C.name == "_ReplayLine")
        {
            isReplayTouchLine = true;
            _horseCtrl.CheckReplayPoint();
        }
        if (C.name == "StartToFastTrigger")
        {
            _horseCtrl.ChanceToGallopAni();
        }
        if (C.name == "EnforceToFastTrigger")
        {
            _horseCtrl.ChangeToGallopAni();
        }
        if (C.name == "destroyHorseTrigger")
        {
            
        }
    }
}
