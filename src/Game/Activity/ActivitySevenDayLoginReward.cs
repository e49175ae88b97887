/*
 * Reward row for the seven-day login, adding nothing to ActivityRewardBase.
 */
using UnityEngine;

namespace Game.Activity
{
	public class ActivitySevenDayLoginReward : ActivityRewardBase
	{
		public ActivitySevenDayLoginReward ()
		{

		}
	}
}
