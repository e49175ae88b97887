/*
 * Holds an inspector-editable countdown length that defaults to 3.
 */
using UnityEngine;

public class RacingDefine : MonoBehaviour {

    public int countDownTime = 3;
}
