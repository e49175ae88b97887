/*
 * Defines a component whose Start and Update are empty.
 */
using UnityEngine;

public class TimeCtrl : MonoBehaviour
{
	void Start ()
	{
		
	}
	
	void Update ()
	{
	}
}
