/*
 * Lists the player's quests as reusable QuestSample rows in a grid. Each refresh reuses existing
 * rows, creates more when needed and hides extras, then sorts and reorders them. While the panel
 * is enabled, PlayerQuest.onGetQuest points at the refresh so new quest data redraws the list;
 * disabling clears the callback. Clicking a row's reward button starts the claim banner only when
 * the quest is finished and not yet collected.
 */
using System.Collections.Generic;
using Game.Core.Common;
using Game.Core.Event;
using Game.Play;
using Game.Core.Gui.Panel;
using Game.Core.Scene;
using Game.Option;
using Game.Option.Quest;
using UnityEngine;

namespace Game.Gui.Panel
{
public class PanelQuest : PanelBase
{
	#region variable
	[SerializeField] private GameObject _btnClose;
	[SerializeField] private QuestSample _questSample;
	[SerializeField] private UIGrid _grid;
	#endregion

	#region private function
	/// <summary>
	/// Pool of row instances; rows are hidden instead of destroyed, so the pool only grows.
	/// </summary>
	private List<QuestSample> _questSampleList;
	#endregion

	protected override void OnPanelAwake()
	{
        _questSampleList = new List<QuestSample>();
	}

	protected override void OnPanelStart()
	{
	}
	
	protected override void OnPanelUpdate()
	{
	}

	protected override void OnPanelEnable()
	{
		InitOrUpdateQuestList();        
        // The callback is set only while enabled, so quest updates do not touch a hidden panel.
        SingletonBase<Player>.Instance.PlayerQuest.onGetQuest = InitOrUpdateQuestList;
	}

	protected override void OnPanelDisable()
	{
        SingletonBase<Player>.Instance.PlayerQuest.onGetQuest = null;	
	}

	protected override void OnPanelDestroy()
	{
	}
	
	//==========  UI的互動式擷取  =================
	/// <summary>     
	/// 關閉介面
	/// </summary>
	/// <param name="btn">Button.</param>
	private void OnBtnCloseClick(GameObject btn)
	{
		SingletonBase<SceneManager>.Instance.CurScene.Switch2SubScene("quest");
	}
	
	/// <summary>
	/// 領取任務獎勵
	/// </summary>
	/// <param name="btn">Button.</param>
	private void OnBtnQuestGetRewardClick(GameObject btn)
	{                
		// The reward button must be a direct child of the QuestSample row.
		QuestSample quest = btn.transform.parent.GetComponent<QuestSample>();
		if (null == quest)
		{
			return;
		}
		if (quest.CanBeFinish() && !quest.IsGetted())
		{
            SingletonBase<Player>.Instance.PlayerQuest.DoShowQuestBanner(quest.QuestID);
            // The button's world position is saved as the starting point for the reward effect.
            SingletonBase<Player>.Instance.PlayerQuest.EffectPos = btn.transform.position;
		}
	}
	
	private void SortingQuest()
	{        
		// The sort puts inactive rows first and orders active ones by ascending QuestID.
		_questSampleList.Sort(delegate(QuestSample x, QuestSample y)
		                      {                                  
									if (!x.gameObject.activeInHierarchy && !y.gameObject.activeInHierarchy)
									{
										return 0;
									}
									if (!x.gameObject.activeInHierarchy)
									{
										return -1;
									}
									if (!y.gameObject.activeInHierarchy)
									{
										return 1;
									}
                                    return x.QuestID.CompareTo(y.QuestID);
		                      });
                
		for (int i = 0; i < _questSampleList.Count; i++)
		{
			if(_questSampleList[i].gameObject.activeInHierarchy == false)
			{
				continue;
			}
			// Rows already collected or without a reward are hidden. Each claimable row is moved
			// to the top in ascending-ID order, so the highest-ID claimable row ends first. Other
			// rows take their list index as their sibling index.
			if (_questSampleList[i].IsGetted() || _questSampleList[i].IsNoReward)
			{
				_questSampleList[i].gameObject.SetActive(false);
			}
			else if (_questSampleList[i].CanBeFinish())
			{				
				_questSampleList[i].transform.SetSiblingIndex(0);
			}
			else
			{
				_questSampleList[i].transform.SetSiblingIndex(i);
			}			
		}
        
		// Enables the grid after the sibling order has been changed.
		_grid.enabled = true;
	}
	
	private void InitOrUpdateQuestList()
	{
		// The close handler is reassigned on every refresh.
		UIEventListener.Get(_btnClose).onClick = OnBtnCloseClick;
        List<int> questIDList = SingletonBase<Player>.Instance.PlayerQuest.GetQuestIdList();        
                        
		// Rows beyond the current quest count are hidden but kept for reuse.
		for (int i = questIDList.Count; i < _questSampleList.Count; i++)
		{
			_questSampleList[i].gameObject.SetActive(false);
		}
		
		for (int i = 0; i < questIDList.Count; i++)
		{
			if (i < _questSampleList.Count)
			{
				_questSampleList[i].gameObject.SetActive(true);
			}
			else
			{
				QuestSample newQuestSample = CreateQuestSample();
				_questSampleList.Add(newQuestSample);
			}
			
			_questSampleList[i].QuestID = questIDList[i];	
			UIEventListener.Get(_questSampleList[i].BtnGet).onClick = OnBtnQuestGetRewardClick;
		}
                
		SortingQuest();
	}
	
	private QuestSample CreateQuestSample()
	{
		// Copies the template row, parents it under the grid and resets its local scale to one.
		GameObject newQuest = Instantiate(_questSample.gameObject) as GameObject;
		newQuest.transform.parent = _grid.transform;
		newQuest.transform.localScale = Vector3.one;
		QuestSample questSample = newQuest.GetComponent<QuestSample>();
		
		return questSample;   
	}	
}
}
