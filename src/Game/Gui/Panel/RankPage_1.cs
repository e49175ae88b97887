/*
 * The friend ranking page: it fills up to eight rows from the friend rank list, shows the player's
 * own rank out of a total, opens the rule panel and sends the reward claim. Each time it is
 * enabled, it registers SetFriendListRank as PlayerRank's onUpdatePanel callback, so later rank
 * data updates redraw this page. It also starts a coroutine that waits 0.1 seconds, fills the
 * my-rank label and draws the rows if the rank data is already ready.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Core.Common;
using Game.Play.Rank;

namespace Game.Gui.Panel
{
	/// <summary>
	/// 好友排名 EX
	/// </summary>
	public class RankPage_1 : MonoBehaviour
	{
		/// <summary>
		/// Indexed 0 to 7 by SetFriendListRank, so at least eight rows must be assigned; rows 0 to
		/// 2 only get ShowThis and InitFriend.
		/// </summary>
		[SerializeField] private FriendRankListBase[] beSetObject;
		[SerializeField] private GameObject RuleBtn;
		[SerializeField] private GameObject _groupRule;
		[SerializeField] private UILabel _myRankLabel;


		#region MonoBehaviour
		private void Start()
	    {
			UIEventListener.Get (RuleBtn).onClick = OnRuleBtnClick;
		}
		private void Update()
	    {
			
		}
		
		private void OnEnable()
	    {
			StartCoroutine(LateEnable());
			// A plain assignment, not +=, so whichever rank page was enabled last is the only one
			// redrawn on updates.
			SingletonBase<Game.Play.Player>.Instance.PlayerRank.onUpdatePanel = SetFriendListRank;
			
		}
		#endregion

		private IEnumerator LateEnable(){
			yield return new WaitForSeconds(0.1f);
			// The total counts friends who have a rank, plus one when the player is ranked. For
			// example, own rank 3 with 5 ranked friends gives the arguments 3 and 6.
			uint myRank = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetMyRankData(PlayerRank.RANK_TYPE_FRIEND).Rank;
			uint friendRankCount = SingletonBase<Game.Play.Player>.Instance.PlayerRank.friendHaveRankCount;
			if(myRank > 0){
				friendRankCount++;
			}
			
			SetMyRank(myRank,friendRankCount);
			
			if(SingletonBase<Game.Play.Player>.Instance.PlayerRank.CheckRankDataReady())
				SetFriendListRank();
		}

		private void SetFriendListRank()
	    {
			int rankType = PlayerRank.RANK_TYPE_FRIEND;
			List<RankData> _rankData = SingletonBase<Game.Play.Player>.Instance.PlayerRank.GetRankList(rankType);
			int rankDataCount = _rankData.Count;
			
			string gid = SingletonBase<Game.Play.Player>.Instance.PlayerInfo.GID;

			// When the list has more than eight entries, nothing is redrawn and every row keeps
			// its previous content.
			if(rankDataCount <= 8){
				for(int i=0;i<8;i++)
				{
					int _beSet = i;
					// Entries with GID "0", and slots past the end of the list, fall through to
					// the last branch and are hidden.
					if(i < rankDataCount && _rankData[i].GID != gid && _rankData[i].GID != "0" ){
						
						bool isMe = false;
						DoSetFriendListRank(_beSet, isMe, _rankData[i]);

					}else if(i < rankDataCount && _rankData[i].GID == gid){
						
						bool isMe = true;
						DoSetFriendListRank(_beSet, isMe, _rankData[i]);
						// The claim click handler is attached only to the row that holds the local
						// player.
						UIEventListener.Get(beSetObject[_beSet].GetBtnGetReward()).onClick = OnBtnGetRewardClick;
						
					}else{
						
						beSetObject[_beSet].ShowThis(false);
					}
				}
			}
		}

		private void DoSetFriendListRank(int beSet, bool isMe, RankData rankData)
	    {
			beSetObject[beSet].ShowThis(true);
			beSetObject[beSet].InitFriend(rankData,PlayerRank.RANK_TYPE_FRIEND);
			
			// The first three rows skip the numeric rank and highlight setup.
			if(beSet>2){
				beSetObject[beSet].SetRank((int)rankData.Rank);
				beSetObject[beSet].SetIsMe(isMe,SingletonBase<Game.Play.Player>.Instance.PlayerRank.IsRankRewardTimeout(PlayerRank.RANK_TYPE_FRIEND));
			}
		}

		public void SetMyRank(uint _myRank,uint toTalRank){
			// The player's rank and the total are passed as format arguments 0 and 1 of the
			// localized message.
			_myRankLabel.text = string.Format(Game.Common.SysMsg.GetMsgText(Game.Common.SysMsgID.FRIEND_SHOW_MY_RANK),_myRank,toTalRank);
		}

		private void OnRuleBtnClick(GameObject btn){
			_groupRule.SetActive(true);
			_groupRule.GetComponent<GroupRule>().OnOpenRule(Game.Common.SysMsgID.FriendRankRule);
		}

		private void OnBtnGetRewardClick(GameObject btn){
			// The claim is sent only while the friend reward timeout check passes; otherwise the
			// click does nothing.
			if(SingletonBase<Game.Play.Player>.Instance.PlayerRank.IsRankRewardTimeout(PlayerRank.RANK_TYPE_FRIEND)){
				SingletonBase<Game.Play.Player>.Instance.PlayerRank.SendRankAct(PlayerRank.RANK_ACT_TYPE_AWARD, PlayerRank.RANK_TYPE_FRIEND_LAST);
			}
		}
	}
}
