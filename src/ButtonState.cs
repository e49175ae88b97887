/*
 * Switches a button between enabled and disabled: stores the flag, sets the UIButton's isEnabled,
 * and shows openShowObj when active or closeShowObj otherwise.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour {
    public bool isActive;

    public GameObject openShowObj;
    public GameObject closeShowObj;
    // Use this for initialization
    void Awake () {
	
	}

    public void SetButtonActiveState(bool active)
    {
        this.isActive = active;
        this.GetComponent<UIButton>().isEnabled = active;
        if (active)
        {
            openShowObj.SetActive(true);
            closeShowObj.SetActive(false);
        }
        else
        {
            openShowObj.SetActive(false);
            closeShowObj.SetActive(true);
        }
        
    }
}
