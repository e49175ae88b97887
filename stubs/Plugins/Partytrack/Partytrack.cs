// Stand-in for the Partytrack ad-tracking SDK: nothing is sent; each call is kept in calls.
using System.Collections.Generic;

public class Partytrack
{
	public static readonly List<string> calls = new List<string>();

	public static void start()
	{
		calls.Add("start");
	}

	public static void sendEvent(string eventName)
	{
		calls.Add("sendEvent " + eventName);
	}

	public static void sendPayment(string itemName, int itemNum, string currency, double itemPrice)
	{
		calls.Add(string.Join(" ", "sendPayment", itemName, itemNum, currency, itemPrice));
	}
}
