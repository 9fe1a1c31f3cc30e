// Stand-in for ProgressUtility (the native busy-indicator and alert plugin, not rebuilt): draws nothing; keeps which
// indicator runs and the last alert shown, which is answered at once (button 0) as a tapped OK would be.
public static class ProgressUtility
{
	/// <summary>Code of the running indicator started by start(), -1 when none.</summary>
	public static int Running { get; private set; }

	/// <summary>Code of the running indicator started by start2(), -1 when none.</summary>
	public static int Running2 { get; private set; }

	/// <summary>Title and message of the last alert opened by startDialog.</summary>
	public static string DialogTitle { get; private set; }
	public static string DialogMessage { get; private set; }

	private static int dialogNo = -1;

	static ProgressUtility()
	{
		Running = -1;
		Running2 = -1;
	}

	public static void Init()
	{
		Running = -1;
		Running2 = -1;
	}

	public static bool isAnimeate()
	{
		return Running >= 0;
	}

	public static bool isAnimeate2()
	{
		return Running2 >= 0;
	}

	public static void start(int code)
	{
		Running = code;
	}

	public static void start2(int code)
	{
		Running2 = code;
	}

	public static void stop()
	{
		Running = -1;
	}

	public static void stop2()
	{
		Running2 = -1;
	}

	public static void startDialog(string title, string message)
	{
		DialogTitle = title;
		DialogMessage = message;
		UnityEngine.Debug.Log("[alert] " + title + ": " + message);
		dialogNo = 0;
	}

	/// <summary>The button the alert was closed with, -1 while it is open or none was shown.</summary>
	public static int GetDialogNo()
	{
		return dialogNo;
	}
}
