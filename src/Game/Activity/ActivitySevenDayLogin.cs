/*
 * Seven-day login activity box: enabling it asks the server for ACTIVE_7DAY_LOGIN rewards, and a
 * reward's order is used unchanged as its day.
 */
using UnityEngine;
using Game.Core.Common;
using Game.Play;
using Game.Play.activity;

namespace Game.Activity
{
	public class ActivitySevenDayLogin : ActivityMsgBoxBase
	{
		public ActivitySevenDayLogin ()
		{

		}

		public override void OnActivityEnable ()
		{
			SingletonBase<Player>.Instance.PlayerActivity.TryToAskActivityRewards (PlayerActivityDefine.ACTIVE_7DAY_LOGIN);		
		}

		protected override int CalculateRewardDay (int rewardOrder)
		{
			int rewardDay = rewardOrder;
			return rewardDay;
		}
	}
}
