// Stand-in for LocalNotificationUtility (the phone's local notification plugin, not rebuilt): nothing is shown on
// a desktop; it keeps whether the game's notifications are registered (CheckAllNotifications when the game goes to
// the background) or removed (Remove when it comes back, or when the player turns them off).
public static class LocalNotificationUtility
{
	/// <summary>Whether the notifications are registered now.</summary>
	public static bool IsRegistered { get; private set; }

	/// <summary>Checks the notification times and registers them.</summary>
	public static void CheckAllNotifications()
	{
		IsRegistered = true;
	}

	/// <summary>Removes the registered notifications.</summary>
	public static void Remove()
	{
		IsRegistered = false;
	}
}
