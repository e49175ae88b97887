using UnityEngine;

/// <summary>
/// Both callbacks have empty bodies, so the component does nothing each frame.
/// </summary>
public class CameraSmoothLookAt : MonoBehaviour {



	// Use this for initialization
	void Start () {

		

	}
	
	// Update is called once per frame
	void Update () {
		

	}
}
