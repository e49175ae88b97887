/*
 * Runs a tab strip in which _btns, _btnOpenShowObj, _btnCloseShowObj and _panels are parallel
 * arrays indexed the same way. Awake routes every button click to ChooseThisTab and fills any
 * empty open or closed slot from the button's child groups. Choosing a tab plays a sound, sets
 * every tab to its closed look and hides every panel, then opens only the chosen index.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Core.Data;
using Game.Gamble;

public class HorseInfoTabToggle : MonoBehaviour 
{
	private GambleSound _gambleSound;
	[SerializeField]
	private GameObject[] _btns;
	[SerializeField]
	private GameObject[] _btnOpenShowObj;
	[SerializeField]
	private GameObject[] _btnCloseShowObj;
	[SerializeField]
	private GameObject[] _panels;
	[SerializeField]
	private UIGrid _btnsGrid;
	
	void Awake()
	{
		_gambleSound = SingletonBase<DataContainerManager>.Instance.GetDataContainer<GambleSound>();
		
		for (int i = 0; i < _btns.Length; i++) 
		{
			// The handler type takes a GameObject, so this binds the private overload.
			UIEventListener.Get(_btns[i]).onClick = ChooseThisTab;
			if(_btnOpenShowObj[i] == null)
				_btnOpenShowObj[i] = _btns[i].transform.FindChild("Group_OpenShow").gameObject;
			if(_btnCloseShowObj[i] == null)
				_btnCloseShowObj[i] = _btns[i].transform.FindChild("Group_CloseShow").gameObject;
		}
	}

	public void SetRankingActive(bool isRankingActive)
	{
		_btns [0].SetActive (isRankingActive);
		// Reposition rearranges the grid so the hidden first button leaves no gap.
		_btnsGrid.Reposition ();
	}

	public void ChooseThisTab(int indexNum)
	{
		GameObject theBtn = _btns [indexNum];
		if(theBtn != null)
			ChooseThisTab(theBtn);
	}

	private void ChooseThisTab(GameObject btnObj)
	{
		if (_gambleSound != null) 
		{
			_gambleSound.PlayOpenHorseInfoSound(1);
		} 
		else 
		{
			
		}

		foreach (GameObject btn in _btnOpenShowObj) 
		{
			if(btn != null)
				btn.SetActive(false);
		}
		foreach (GameObject btn in _btnCloseShowObj) 
		{
			if(btn != null)
				btn.SetActive(true);
		}
		foreach (GameObject panel in _panels) 
		{
			if(panel != null)
				panel.SetActive(false);
		}

		int theOrder = GetObjOrder (btnObj);

		_btnOpenShowObj[theOrder].SetActive(true);
		_btnCloseShowObj[theOrder].SetActive(false);
		_panels[theOrder].SetActive(true);	

	}

	private int GetObjOrder(GameObject btnObj)
	{
		int orderNumber;
		// Linear search; a button that is not in _btns would run the index past the end and throw.
		for (orderNumber = 0; btnObj != _btns[orderNumber]; orderNumber++) 
		{
		}
		return orderNumber;
	}

}
