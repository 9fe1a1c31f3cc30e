// Stand-in for PushNCMB (the NIFTY Cloud mobile backend push notification plugin, not rebuilt): no push arrives
// on this machine, so there is never a payload; clearing the icon badge keeps the count it sets (0).
public static class PushNCMB
{
	/// <summary>The number on the application's icon badge.</summary>
	public static int ApplicationIconBadgeNumber { get; private set; }

	/// <summary>Hands the payload of a push notification the application was opened with to the game: none here.</summary>
	public static bool RemoteNotificationPayload()
	{
		return false;
	}

	public static void ClearApplicationIconBadgeNumber()
	{
		ApplicationIconBadgeNumber = 0;
	}
}
