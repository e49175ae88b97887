/*
 * The world ranking page: it fills up to eight rows from the world rank list, opens the world rule
 * panel and sends the world reward claim. When enabled, it registers SetFriendListRank as
 * PlayerRank's onUpdatePanel callback. It also waits until the end of the frame and draws
 * immediately if the rank data is ready. If the data is not ready, the rows change only when
 * onUpdatePanel is invoked later.
 */
using System.Collections.Generic;
using Game.Core.Common;
using Game.Play.Rank;
using UnityEngine;
using System.Collections;

namespace Game.Gui.Panel
{
	
	public class RankPage_2 : MonoBehaviour
	{

		/// <summary>
		/// Must hold at least eight rows because SetFriendListRank indexes 0 to 7.
		/// </summary>
		[SerializeField] private FriendRankListBase[] _beSetObject;
		[SerializeField] private GameObject _btnRule;
		[SerializeField] private GameObject _groupRule;
		
		private void Awake()
		{
			// The rule button handler is bound once in Awake, not on every enable.
			UIEventListener.Get (_btnRule).onClick = OnBtnRuleClick;
		}

		private void OnEnable()
		{
			// The coroutine's first step runs only after the end of the frame, so the delegate
			// assigned below is already in place by the time data is checked.
			StartCoroutine(LateEnable());
			// 設定好有可能被刷新時的 delegate
			SingletonBase<Game.Play.Player>.Instance.PlayerRank.onUpdatePanel = SetFriendListRank;
			
		}
		
		private IEnumerator LateEnable()
		{
			// 等待是否可以開始取最新的排名
			yield return new WaitForEndOfFrame();
			
			// 開始取資料
			if(SingletonBase<Game.Play.Player>.Instance.PlayerRank.CheckRankDataReady())
				SetFriendListRank();
		}
		
		
		private void SetFriendListRank()
		{
			// 取得最新的排名資料
			int rankType = PlayerRank.RANK_TYPE_WORLD;
			List<RankData> _rankData = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankList(rankType);
			
			// 取得目前 RankData 數量
			int rankDataCount = _rankData.Count;
			
			// 取得自己的 GID
			string gid = SingletonBase<Game.Play.Player>.Instance.PlayerInfo.GID;
			
			// 設定上限為 8 筆排名
			if(rankDataCount <= 8)
			{
				// 開始依序設定排行版
				for(int i = 0 ; i < 8 ; i++)
				{
					int beSet = i;
					// An entry is drawn as another player only if its GID is neither the player's
					// nor "0"; "0" entries and empty slots are hidden.
					if(i < rankDataCount && _rankData[i].GID != gid && _rankData[i].GID != "0"  )
					{
						bool isMe = false;
						DoSetFriendListRank(beSet, isMe, _rankData[i]);
					}
					else if(i < rankDataCount && _rankData[i].GID == gid){
						bool isMe = true;
						DoSetFriendListRank(beSet, isMe, _rankData[i]);
						// Only the player's own row gets the claim handler; its button visibility
						// is set by SetIsMe from the world reward timeout.
						UIEventListener.Get(_beSetObject[beSet].GetBtnGetReward()).onClick = OnBtnGetRewardClick;
					}
					else
					{
						_beSetObject[beSet].ShowThis(false);
					}
				}
			}		
		}
		
		private void DoSetFriendListRank(int beSet, bool isMe, RankData rankData)
		{
			_beSetObject[beSet].ShowThis(true);
			_beSetObject[beSet].InitFriend(rankData,PlayerRank.RANK_TYPE_WORLD);
			
			// Rows 0 to 2 keep their scene-set rank and background; only rows 3 to 7 get a rank
			// number and highlight.
			if(beSet>2)
			{
				_beSetObject[beSet].SetRank((int)rankData.Rank);
				_beSetObject[beSet].SetIsMe(isMe,SingletonBase<Game.Play.Player>.Instance.PlayerRank.IsRankRewardTimeout(PlayerRank.RANK_TYPE_WORLD));
			}
		}
		
		private void OnBtnRuleClick(GameObject btn){
			_groupRule.SetActive(true);
			_groupRule.GetComponent<GroupRule>().OnOpenRule(Game.Common.SysMsgID.WorldRankRule);
		}
		
		private void OnBtnGetRewardClick(GameObject btn){
			// Sends the award action for RANK_TYPE_WORLD_LAST with no timeout check in this
			// handler.
			SingletonBase<Game.Play.Player>.Instance.PlayerRank.SendRankAct(PlayerRank.RANK_ACT_TYPE_AWARD,PlayerRank.RANK_TYPE_WORLD_LAST);
		}
		
	}
}
