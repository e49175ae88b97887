using Game.Common;

/// <summary>
/// Starts the ad tracking and sends the game's events to it.
/// </summary>
public static class PartytrackLaunch
{
	public static void Start()
	{
		Partytrack.start();
	}

	public static void SendEvent(PartyEventType eventType)
	{
		Partytrack.sendEvent(eventType.ToString());
	}
}
