// Stand-in for SnsTwitter (the Twitter plugin, not rebuilt): no SNS is reached. Nobody is logged in; logging in and
// posting answer Failed at once.
public static class SnsTwitter
{
	public enum State
	{
		None,
		Doing,
		InProgress,
		Succeeded,
		Failed,
	}

	public static State loginState = State.None;
	public static State requestState = State.None;

	public static void Initialize()
	{
		loginState = State.None;
		requestState = State.None;
	}

	public static bool IsLoggedIn()
	{
		return false;
	}

	public static void ShowLoginDialog()
	{
		loginState = State.Failed;
	}

	public static void Logout()
	{
		loginState = State.None;
	}

	public static void PostStatusUpdate(string status)
	{
		requestState = State.Failed;
	}
}
