/*
 * Fills one quest row of the options UI from the player's quest data. Assigning QuestID looks up
 * the QuestData through the Player singleton and redraws the row at once, so the serialized
 * widgets must be wired before the first assignment. Whether the quest can be finished drives the
 * red dot, the claim button's collider and tint, and the progress text. The reward type picks the
 * icon and the caption.
 */
using UnityEngine;
using Game.Core.TcpNet;
using TcpNet;
using Game.Core.Scene;
using Game.Common;
using Game.Core.Common;
using Game.Core.Design;
using Game.Play;
using Game.Play.Quest;

namespace Game.Option.Quest
{
	public class QuestSample : MonoBehaviour 
	{
		/// <summary>
		/// These values are compared against QuestData.rewardtype. IsGetted tests the literal 0,
		/// which matches REWARDTYPE_GETTED.
		/// </summary>
		private const int REWARDTYPE_GETTED = 0;
	    private const int REWARDTYPE_MONEY = 1;		
	    private const int REWARDTYPE_HHR_SINGLE = 2;	
	    private const int REWARDTYPE_HHR_DOUBLE = 3;	
		
		[SerializeField] private UISprite _icon;
		[SerializeField] private UISprite _redpoint;
		[SerializeField] private UILabel _questName;
		[SerializeField] private UILabel _rewardNum;
		[SerializeField] private UILabel _maxProgress;
		[SerializeField] private UILabel _nowProgress;
		[SerializeField] private UILabel _rewardScribe;
		[SerializeField] private GameObject _btnGet;
		
		private int _questID;

		private QuestData _questData;

		public int QuestID
		{
			get{return _questID;}
			set{
				_questID = value;
				
				// The data is fetched once per assignment, so later changes to the player's quest
				// data are not shown until QuestID is set again.
				_questData = SingletonBase<Player>.Instance.PlayerQuest.GetQuestData(QuestID);

				UpdateSample();
			}
		}
		
		public GameObject BtnGet
		{
		    get{ return _btnGet;}		
		}
		
		public bool CanBeFinish()
		{
				// Progress equal to the goal already qualifies: progress 10 with goal 10 returns
				// true.
				return _questData.progress >= _questData.goal;
		}
		
		public bool IsGetted()
		{
				return _questData.rewardtype == 0;
		}
		
		public bool IsNoReward
		{
				get{ return _questData.rewardnum == 0; }
		}
		
		private void UpdateSample()
		{
			_questName.text = _questData.questName;

			if(CanBeFinish())
			{
				_redpoint.gameObject.SetActive(true);
				
				// Disabling the collider stops NGUI clicks on the button; the grey tint in the
				// other branch is only the visual cue.
				_btnGet.collider.enabled = true;
				
				UISprite[] sprites = _btnGet.GetComponentsInChildren<UISprite>();
				
				for(int i = 0; i < sprites.Length; i++)
				{
				    sprites[i].color = Color.white;
				}
				
			}
			else
			{			    
				_redpoint.gameObject.SetActive(false);
				
				_btnGet.collider.enabled = false;
				
				UISprite[] sprites = _btnGet.GetComponentsInChildren<UISprite>();
				
				for(int i = 0; i < sprites.Length; i++)
				{
				    sprites[i].color = new Color(0.55f, 0.55f, 0.55f);
				}
			}						
			
			// The labels cleared in this branch are written again by the progress block below. For
			// type 0 the icon and caption keep whatever they showed before.
			if(_questData.rewardtype == REWARDTYPE_GETTED)
			{				
			    _rewardNum.text = string.Empty;
				_maxProgress.text = string.Empty;
			    _nowProgress.text = string.Empty;	
			}
			else if(_questData.rewardtype == REWARDTYPE_MONEY)
			{
			    _icon.spriteName = "icon_coin";

				_rewardScribe.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.SysMsgDesignTable>().GetMsg((int)SysMsgID.Gold);
			}
			else if(_questData.rewardtype == REWARDTYPE_HHR_SINGLE)
			{
				_icon.spriteName = "icon_TIRCKETfree";

				_rewardScribe.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.SysMsgDesignTable>().GetMsg((int)SysMsgID.HHR_Free);	
			}
			else if(_questData.rewardtype == REWARDTYPE_HHR_DOUBLE)
			{
				_icon.spriteName = "icon_TIRCKETbonus";

				_rewardScribe.text = SingletonBase<DesignTableManager>.Instance.GetDesignTable<Game.Design.Table.SysMsgDesignTable>().GetMsg((int)SysMsgID.HHR_Double);
			}
			
			if(CanBeFinish())
			{
				_rewardNum.text = _questData.rewardnum.ToString();
				
				_maxProgress.text = "/" + _questData.goal.ToString();
				
				// A finishable quest shows the goal as its current progress, so progress 12 with
				// goal 10 reads 10/10.
				_nowProgress.text = _questData.goal.ToString();
			}
			else
			{
				_rewardNum.text = _questData.rewardnum.ToString();
				
				_maxProgress.text = "/" + _questData.goal.ToString();
				
				_nowProgress.text = _questData.progress.ToString();
			}
			
			// A goal of 0 hides both progress labels, overriding the text set just above.
			if(_questData.goal == 0)
			{
			    _maxProgress.text = string.Empty;			
				_nowProgress.text = string.Empty;	
			}		
		}
	}
}
