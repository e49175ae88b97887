/*
 * Schedules the local push notifications for a login. The first DoLoginPush call cancels
 * notification IDs 1 to 6 and then schedules all six again: four login reminders plus weekly and
 * daily ranking messages. Cancelling first clears whatever was pending under those IDs before the
 * new ones are set, and the flag limits this to once per instance.
 */
using System;
using Game.Core.Common;
using Game.Core.PushNotification;
using Game.Common;

namespace Game.Play.PushNotification
{
	public class PlayerPushNotification
	{
		bool _doLoginPushAlready = false;

		public PlayerPushNotification ()
		{
		}
		//每次登入都直接清除所有排程

		//每日排行榜通知
		public void DoLoginPush ()
		{
			//! DO ONCE
			if (_doLoginPushAlready)
				return;
			// The flag is set before any work, so a second call returns at once even if a later
			// step in the first call throws.
			_doLoginPushAlready = true;

			//避免從其他地方連到這
			//先清除所有排程
			SingletonBase<PushNotificationManager>.Instance.cancelNotification (1);
			SingletonBase<PushNotificationManager>.Instance.cancelNotification (2);
			SingletonBase<PushNotificationManager>.Instance.cancelNotification (3);
			SingletonBase<PushNotificationManager>.Instance.cancelNotification (4);
			SingletonBase<PushNotificationManager>.Instance.cancelNotification (5);
			SingletonBase<PushNotificationManager>.Instance.cancelNotification (6);

			//每登入訊息 每日
			SingletonBase<PushNotificationManager>.Instance.ScheduleNotifyAtTime (1, SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayTital), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay1), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay1), 1, 20, 0, 0);

			// Reminders use day offsets 1, 3, 6 and 16 with hour 20, so the day-15 text goes out
			// 16 days ahead.
			SingletonBase<PushNotificationManager>.Instance.ScheduleNotifyAtTime (2, SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayTital), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay2), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay2), 3, 20, 0, 0);

			SingletonBase<PushNotificationManager>.Instance.ScheduleNotifyAtTime (3, SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayTital), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay5), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay5), 6, 20, 0, 0);

			//15天不登入貼文通知
			SingletonBase<PushNotificationManager>.Instance.ScheduleNotifyAtTime (4, SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay15Tital), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay15), SysMsg.GetMsgText (SysMsgID.PushLoginEveryDayDay15), 16, 20, 0, 0);

			SendWeekRankingPush ();
			SendDayRankingPush ();
		}

		//排行框 一週
		void SendWeekRankingPush()	{
			// Sunday is 0 in DayOfWeek, so it becomes 7, and 8 minus the day always lands on the
			// next Monday: Monday gives 7, Wednesday 5, Sunday 1.
			int now = (int)System.DateTime.Now.DayOfWeek;
			if (now == 0) now = 7;
			int dis = 8 - now;

			//週一 12:00發送
			SingletonBase<PushNotificationManager>.Instance.ScheduleNotifyAtTime(5, 
                SysMsg.GetMsgText(SysMsgID.PushRankingRewardTital), SysMsg.GetMsgText(SysMsgID.PushRankingReward), SysMsg.GetMsgText(SysMsgID.PushRankingReward), 
                dis, 12, 0, 0);
		}
		/// <summary>
		/// Uses ID 6 and a one-day offset, the same timing as the first login reminder but at hour
		/// 12.
		/// </summary>
		void SendDayRankingPush() {
			SingletonBase<PushNotificationManager>.Instance.ScheduleNotifyAtTime(
                6, 
                SysMsg.GetMsgText(SysMsgID.PushRankingRewardTital), 
                SysMsg.GetMsgText(SysMsgID.DailyRankRewardMsg), SysMsg.GetMsgText(SysMsgID.DailyRankRewardMsg), 
                1, 12, 0, 0);
        }

		//測試通知
		public void TestPush (){
			SingletonBase<PushNotificationManager>.Instance.ScheduleNotifyAfter(5, 10, "推播標題", "訊息內容 10後秒發送 ", "推播提示");
		}
	}
}
