/*
 * Local time in whole seconds since DateTime.MinValue: 100-nanosecond ticks divided by 10,000,000.
 */
using System;
public static class MHRTime
{
	public static long GetNowSecondTime()
	{
		return DateTime.Now.Ticks / (10000 * 1000);
	}
};
