/*
 * Makes an object act as one tab in a group: a click plays a sound, shows this tab's panel and
 * open look, and closes the other tabs. Awake finds the open and closed look objects by child name
 * when they are unassigned, and adds a click listener. Start applies the initial isTabActive
 * state.
 */
using UnityEngine;

using Game.Core.Common;
using Game.Core.Data;
using Game.Option;
using Game.Gamble;

public class TabToggle : MonoBehaviour
{
    public bool isTabActive = false;
    public GameObject[] otherTabObj;
    public GameObject[] allTabObjParent;
    public GameObject showPanelObj;

    public GameObject openShowObj;
    public GameObject closeShowObj;

    GambleSound _gambleSound;
    // Use this for initialization
    void Awake()
    {
        _gambleSound = SingletonBase<DataContainerManager>.Instance.GetDataContainer<GambleSound>();
        if (openShowObj == null)
        {
            openShowObj = this.transform.FindChild("Group_OpenShow").gameObject;
        }
        if (closeShowObj == null)
        {
            closeShowObj = this.transform.FindChild("Group_CloseShow").gameObject;
        }

        UIEventListener eventListener = this.gameObject.AddComponent<UIEventListener>();
        eventListener.onClick = this.ChooseThisTab;
    }

    void Start()
    {
        if (this.isTabActive)
        {
            this.ShowTabEnableEffect();
        }
        else
        {
            this.DoClose();
        }
    }

    public void ChooseThisTab(GameObject btnObj)
    {
        // With no GambleSound container, the tab switches silently.
        if ( (_gambleSound != null) )
        {
            _gambleSound.PlayOpenHorseInfoSound (1);
        } else { 
        }

        
        this.ShowTabEnableEffect();
    }

    private void ShowTabEnableEffect()
    {
        this.isTabActive = true;
        this.SetObjActive(showPanelObj, true);
        this.SetObjActive(openShowObj, true);
        this.SetObjActive(closeShowObj, false);
       
    
        // Every entry in otherTabObj and every child of allTabObjParent must carry a TabToggle,
        // since the result is used without a null check.
        for (int i = 0; i < otherTabObj.Length; ++i)
        {
            TabToggle otherTabToggle = otherTabObj[i].GetComponent<TabToggle>();
            otherTabToggle.DoClose();
        }

        for (int i = 0; i < allTabObjParent.Length; ++i)
        {
            foreach (Transform childTran in allTabObjParent[i].transform)
            {
                TabToggle childTabToggle = childTran.GetComponent<TabToggle>();
                // Skips this tab when it is itself a child of a listed parent, so it is not closed
                // right after opening.
                if (childTabToggle != this.transform.GetComponent<TabToggle>())
                {
                    childTabToggle.DoClose();
                }
            }
        }       
    }

    public void DoClose()
    {
        this.SetObjActive(showPanelObj, false);
        this.SetObjActive(openShowObj, false);
        this.SetObjActive(closeShowObj, true);

        this.isTabActive = false;
    }

    /// <summary>
    /// Null objects are ignored, so showPanelObj can be left unset.
    /// </summary>
    private void SetObjActive(GameObject obj, bool isActive)
    {
        if (obj != null)
        {
            obj.SetActive(isActive);
        }
    }
}
