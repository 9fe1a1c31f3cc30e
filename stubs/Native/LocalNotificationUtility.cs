// Stand-in for LocalNotificationUtility (the native local notification plugin, not rebuilt): shows nothing;
// counts the checks made when the game goes to the background and the removals when it comes back.
public static class LocalNotificationUtility
{
	public static int CheckCount { get; private set; }

	public static int RemoveCount { get; private set; }

	/// <summary>Checks the notification times and registers them with the device.</summary>
	public static void CheckAllNotifications()
	{
		CheckCount++;
	}

	/// <summary>Removes the registered notifications.</summary>
	public static void Remove()
	{
		RemoveCount++;
	}
}
