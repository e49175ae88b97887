/*
 * Tracks per-table timing for the WHR mode and turns it into UI state and text.
 * OnWHRStartEndDelayTime converts the server's delays in seconds into absolute local-clock ticks
 * on a WhrData and keeps whrDataList sorted by start time. It also sets each entry's state, whose
 * setter fires PlayerGamble.showWHRState, and asks GambleData for its timed notices.
 * GetWhrNearlyData, GetWHRStartTime and CheckIsNeedShowWHRPanel read that list afterward: they
 * pick a table, format its opening time rounded to the half hour, and limit the opening panel to
 * once per day.
 */
using Game.Common;
using Game.Core.Common;
using Game.Gamble;
using Game.Play.Info;
using System;
using System.Collections.Generic;
using TcpNet;
using UnityEngine;

namespace Game.Play.Gamble
{
	/// <summary>
	/// One entry per gameTableID in PlayerGamble.whrDataList. Times are DateTime.Now ticks, which
	/// are 100 ns units.
	/// </summary>
	public class WhrData                            //斗牛(WHR)数据
	{
		public int gameTableID;   //大厅类型
		public long whrStartTime;                 //斗牛(WHR)开奖时间
		public long whrEndTime;                   //斗牛(WHR)结束时间
		private WHRState whrState;                    //当前斗牛(WHR)状态
		/// <summary>
		/// A clock hour counted from today's midnight, so values of 24 or more fall on a later day.
		/// </summary>
		public int whrOpenHour;                   //斗牛(WHR)开奖剩余时间(小时)

		public WhrData()
		{
			gameTableID = 0;
			whrStartTime = 0;
			whrEndTime = 0;
			whrState = WHRState.Close;
			whrOpenHour = 0;
		}

		public WHRState GetWhrState
		{
			get
			{
				return whrState;
			}

			// Every assignment fires the Player singleton's showWHRState callback, even one that
			// keeps the same state, so Player's PlayerGamble must exist before this is set.
			set
			{
				whrState = value;
				if (SingletonBase<Player>.Instance.PlayerGamble.showWHRState != null)
				{
					SingletonBase<Player>.Instance.PlayerGamble.showWHRState();
				}
			}
		}
	}
}

namespace Game.Play.Gamble
{
    public sealed class PlayerGamble
    {
		public delegate void newStakeMsg(int stakeValue);								//刷新 新玩法通知按钮

		public newStakeMsg showNewStakeMsg;									//new stake message

		public delegate void newTableMsg();											//按钮新大厅

		public newTableMsg showNewTableMsg;

		public bool isNeedShowNewTableName = false;

		public delegate void updateWHRState();										//刷新斗牛按钮

		public updateWHRState showWHRState;

		public string newTableName = string.Empty;		//新桌子名稱

		public List<WhrData> whrDataList = new List<WhrData>();

		public bool isNeedShowWHROpenPanel = false;		//切换map后检测一次斗牛开启信息并显示相关提示框

		public bool isNeedGoWHRNow = false;

		public bool isLastTimeShowRankMilestone = false;

		public void SetNewTableMsg(string tableName)
        {
            if (showNewTableMsg != null)
            {
                showNewTableMsg();
            }

			// The flag and name are set after the callback, so a listener still sees the previous
			// name.
			isNeedShowNewTableName = true;
			newTableName = tableName;
		}

		public void OnWHRStartEndDelayTime(FlashResponseBase prt)
		{
			int gameTableID = prt.readC_BYTE();			//斗牛场ID

			int startDelayTime = prt.readInt();			//(有值为正数e.g. 1720  无值为零e.g. 0)開牌倒數時間
			int endDelaytime = prt.readInt();			//(有值e.g. 1720  无值为零e.g. 0)結束時間點

			// Uses the local clock, so the stored times are relative to when this packet is
			// handled.
			long serverTime = System.DateTime.Now.Ticks;

			WhrData whrData = GetWhrDataByGameTableID(gameTableID);
			if (whrData == null)
			{
				whrData = new WhrData();
				whrData.gameTableID = gameTableID;
				whrDataList.Add(whrData);
			}

			// One second is 10,000,000 ticks; e.g. a delay of 1720 s puts the start 17,200,000,000
			// ticks ahead. The long literal makes the product 64-bit before it could overflow int.
			whrData.whrStartTime = serverTime + startDelayTime * 10000000L;
			whrData.whrEndTime = serverTime + endDelaytime * 10000000L;

			// Sorted by the new start time, so the nearest table comes first.
			whrDataList.Sort(delegate (WhrData x, WhrData y)
			{
				return x.whrStartTime.CompareTo(y.whrStartTime);
			});

			// A positive delay means the table is not open yet. The panel flag is raised only when
			// the opening falls before midnight today. A zero or negative delay means the table is
			// open now.
			if (startDelayTime > 0)			// 期間開啟狀態, 計算開啟時, 開啟時間
			{
				whrData.whrOpenHour = this.CaculateOpenHour(startDelayTime);
				whrData.GetWhrState = WHRState.Wait_to_Open;

				if (whrData.whrOpenHour < 24)
				{
					isNeedShowWHROpenPanel = true;
				}
			}
			else
			{
				whrData.GetWhrState = WHRState.Open;
			}

			this.SetWHRStartEndDelayTime(gameTableID, startDelayTime, endDelaytime);
		}

		/// <summary>
		/// ShowWHROpenRedButton.
		/// </summary>
		public void SetWHRStartEndDelayTime(int gameTableID, int startDelayTime, int endDelaytime)
		{
			// The opening-time notice is requested only while a start delay remains, but the end
			// notice is requested every time.
			if (startDelayTime > 0)			// 期間開啟狀態, 計算開啟時, 開啟時間
			{
				SingletonBase< GambleData >.Instance.ShowOpenWHRMsgWhenTimeUp();
			}

			SingletonBase< GambleData >.Instance.ShowWHREndLastTime();
		}

		/// <summary>
		/// 計算遊戲開牌倒數時間.
		/// </summary>
		private int CaculateWHRStartDelayTime(int StartHour, int StartMin)
		{
			int HourNow = DateTime.Now.Hour;
			int MinNow = DateTime.Now.Minute;
			int MinNowTotal = MinNow * 60 + HourNow * 3600;
			int WHROpenTotalTimes = StartMin * 60 + StartHour * 3600;
			int openTime;
			if (WHROpenTotalTimes > MinNowTotal)
			{
				openTime = WHROpenTotalTimes - MinNowTotal;
			}
			else
			{
				openTime = 0;
			}
			return openTime;
		}

		/// <summary>
		/// 服务器发送的已开启时间转换成开启小时
		/// </summary>
		/// <returns>The open hour.</returns>
		/// <param name="startDelayTime">Start delay time.</param>
		private int CaculateOpenHour(int startDelayTime)
		{
			// Adds the delay to the current clock time and rounds up to the next hour when more
			// than 30 minutes past; hours are not wrapped at 24. E.g. at 10:20:30 with 1720 s, m =
			// (30+1720)/60 + 20 = 49, h = 49/60 + 10 = 10, and since 49 > 30 the result is 11.
			int t = startDelayTime;
			int second = DateTime.Now.Second;
			int minute = DateTime.Now.Minute;
			int hour = DateTime.Now.Hour;
			int m = (second + t) / 60 + minute;
			int h = m / 60 + hour;

			if (m % 60 > 30)              //+15s 误差
			{
				h++;
			}

			return h;
		}

		/// <summary>
		/// 找到最近要开启的测试区
		/// </summary>
		/// <returns>The whr nearly data.</returns>
		public WhrData GetWhrNearlyData()
		{
			if (whrDataList.Count > 0)
			{
				for (int i = 0; i < whrDataList.Count; i++)
				{
					// Skips entries whose end time has not passed while their state is Close, and
					// returns the first other entry in start-time order. If none qualifies it
					// returns a fresh WhrData (table 0, state Close, open hour 0), never null.
					if (whrDataList[i].whrEndTime >= System.DateTime.Now.Ticks && whrDataList[i].GetWhrState == WHRState.Close)
					{
						continue;
					}
					return whrDataList[i];
				}
			}
			return new WhrData();
		}

		public WhrData GetWhrDataByGameTableID(int tableID)
		{
			if (whrDataList.Count > 0)
			{
				for (int i = 0; i < whrDataList.Count; i++)
				{
					if (whrDataList[i].gameTableID == tableID)
					{
						return whrDataList[i];
					}
				}
			}
			// Null means no timing packet has been handled yet for this table.
			return null;
		}

		public string GetWHRStartTime()
		{
			string str;
			WhrData data = GetWhrNearlyData();
			// Openings later today show as HH:MM; openings on a later day show as month/day.
			if (data.whrOpenHour < 24)
			{
				string s = string.Format("{0:00}:{1:00}", GetHour(data.whrStartTime), GetMin(data.whrStartTime));

				str = string.Format(SysMsg.GetMsgText(SysMsgID.WHRWillOpen), s);
			}
			else
			{
				int nowMonth = DateTime.Now.Month;
				int nowDay = DateTime.Now.Day;
				// E.g. whrOpenHour 50 on the 30th of a 31-day month gives day 32. That exceeds 31,
				// so the result is the next month, day 1. December rolls over to month 1 through
				// nowMonth % 12 + 1.
				int day = ((int)data.whrOpenHour / 24) + nowDay;
				int maxDay = GetNowMonthMaxDay();

				int month;
				if (day > maxDay)
				{
					month = nowMonth % 12 + 1;
					day = day - maxDay;
				}
				else
				{
					month = nowMonth;
				}
				string s = string.Format("{0}/{1}", month, day);
				str = string.Format(SysMsg.GetMsgText(SysMsgID.WHRWillOpen), s);
			}
			return str;
		}

		public bool CheckIsNeedShowWHRPanel()
		{
			if (!isNeedShowWHROpenPanel)
			{
				return false;
			}

			// GetInt returns 0 for a missing key, and DayOfYear runs from 1 to 366, so the first
			// call shows the panel. After that, the stored day blocks it until the day of the year
			// changes.
			int dy = PlayerPrefs.GetInt("show_whr_panel_day");
			int nowDy = DateTime.Now.DayOfYear;

			if (dy == nowDy)
			{
				return false;
			}

			PlayerPrefs.SetInt("show_whr_panel_day", nowDy);
			PlayerPrefs.Save();
			return true;
		}

		private int GetHour(long ticksTime)
		{
			long tickNow = System.DateTime.Now.Ticks;
			// Whole seconds from now to the stored tick time, which are then added to the clock as
			// in CaculateOpenHour.
			long t = (ticksTime - tickNow) / 10000000;

			int times = (int)t;

			int second = DateTime.Now.Second;
			int minute = DateTime.Now.Minute;
			int hour = DateTime.Now.Hour;
			int m = (second + times) / 60 + minute;
			int h = m / 60 + hour;
			// Past 45 minutes rounds up to the next hour, pairing with GetMin, which returns 0 for
			// those minutes; e.g. 10:50 shows as 11:00.
			if (m % 60 > 45)            //+15s 误差
			{
				h++;
			}

			if (h >= 24)
			{
				h -= 24;
			}

			return h;
		}

		private int GetMin(long ticksTime)
		{
			long tickNow = System.DateTime.Now.Ticks;
			long t = (ticksTime - tickNow) / 10000000;
			int times = (int)t;

			int second = DateTime.Now.Second;
			int minute = DateTime.Now.Minute;

			int m = (second + times) / 60 + minute;

			int mInUpHour = m % 60;

			// Minutes 15 to 45 show as :30 and all others as :00; e.g. 10:20 gives 10:30 and 10:10
			// gives 10:00.
			if (mInUpHour >= 15 && mInUpHour <= 45)
			{
				mInUpHour = 30;
			}
			else
			{
				mInUpHour = 0;
			}

			return mInUpHour;
		}

		private int GetNowMonthMaxDay()
		{
			// Days in the current month. February uses only a divisible-by-4 check for the year.
			int now = DateTime.Now.Month;
			int day = 0;
			switch (now)
			{
				case 1:
					day = 31;
					break;
				case 2:
					if (DateTime.Now.Year % 4 == 0)
					{
						day = 29;
					}
					else
					{
						day = 28;
					}
					break;
				case 3:
					day = 31;
					break;
				case 4:
					day = 30;
					break;
				case 5:
					day = 31;
					break;
				case 6:
					day = 30;
					break;
				case 7:
					day = 31;
					break;
				case 8:
					day = 31;
					break;
				case 9:
					day = 30;
					break;
				case 10:
					day = 31;
					break;
				case 11:
					day = 30;
					break;
				case 12:
					day = 31;
					break;
				default:
					day = 0;
					break;
			}

			return day;
		}

		public PlayerGamble()
		{
		}
	}
}
