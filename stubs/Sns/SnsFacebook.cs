// Stand-in for SnsFacebook (the Facebook plugin, not rebuilt): no SNS is reached. Facebook is not available on
// this device: no session, logging in ends at once without one, and a share dialog ends with an error.
public static class SnsFacebook
{
	public class InitParam
	{
		public string facebookAppPackageName;
		public string shareDialogSucceededKeyForAndroid;
		public string shareDialogSucceededValueForAndroid;
		public string shareDialogSucceededKeyForiOS;
		public string shareDialogSucceededValueForiOS;
		public string dialogSucceededCodeForAndroid;
		public string dialogSucceededCodeForiOS;
	}

	public static bool IsLoggingIn { get; private set; }
	public static bool IsShowingDialog { get; private set; }
	public static bool IsPostSucceeded { get; private set; }
	public static bool IsPostErrorOccured { get; private set; }

	public static void Initialize(InitParam param)
	{
		IsLoggingIn = false;
		IsShowingDialog = false;
		IsPostSucceeded = false;
		IsPostErrorOccured = false;
	}

	public static bool IsAvailable()
	{
		return false;
	}

	public static bool IsSessionValid()
	{
		return false;
	}

	public static void Login()
	{
		IsLoggingIn = false;
	}

	public static void Logout()
	{
	}

	public static void ShowShareDialog(string url, string name, string description)
	{
		IsShowingDialog = false;
		IsPostSucceeded = false;
		IsPostErrorOccured = true;
	}
}
