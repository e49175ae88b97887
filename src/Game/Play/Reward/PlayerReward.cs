/*
 * Passes timed-reward packets on to UI callbacks. A packet of type S_A_PLAYER_TIME_REWARD invokes
 * onGetRewardfun, PLAYER_TIME_REARD_CAN_NOT_GET only logs, and any other type does nothing. The
 * packet body is not read. OnCloseReward and OnUpdateRewardMoney log or invoke their delegate only
 * when it is set. RewardTime is a plain value that starts at 0.
 */
using Game.Common;
using TcpNet;
using UnityEngine;

namespace Game.Play.Reward
{
	public sealed class PlayerReward
	{
		public delegate void timerewardDelegate(); //計時獎勵領取狀態
		public delegate void closeTimeRewardDelegate(); // 關閉連續獎勵領取
		public delegate void updateRewardMoneyDelegate(); // 連續獎勵金額增加

		public timerewardDelegate onGetRewardfun = null;
		public closeTimeRewardDelegate closeTimeReward = null;
		public updateRewardMoneyDelegate updateRewardMoney = null;

		public PlayerReward() 
		{
			RewardTime = 0;
		}

		public void OnCloseReward()
		{
			Debug.Log("計時獎勵關閉囉!!!");
			if(closeTimeReward != null)
			{
				closeTimeReward();
			}
		}

		public void OnUpdateRewardMoney()
		{
			if(updateRewardMoney != null)
			{
				updateRewardMoney();
			}
		}

		public void OnGetTimeRewardPackage(FlashResponseBase prt, int prtType)
		{
			switch(prtType)
			{
			case ServerPacketTypeDefine.S_A_PLAYER_TIME_REWARD:
				CanGetReward(prt);
				break;

			case ServerPacketTypeDefine.PLAYER_TIME_REARD_CAN_NOT_GET:
				CanNotGetReward(prt);
				break;
			}
		}

		private void CanGetReward(FlashResponseBase prt)
		{
			Debug.Log("可以領取");
			if(onGetRewardfun != null)
			{
				onGetRewardfun();
			}
		}

		private void CanNotGetReward(FlashResponseBase prt)
		{
			Debug.Log("還不能領取!!");
		}

		public int RewardTime{ get; set; }
	}
}
