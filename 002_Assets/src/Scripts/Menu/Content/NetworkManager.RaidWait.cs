internal sealed partial class NetworkManager
{
	internal static bool IsMessageRaidGetStatusOrGetTeamBoard
	{
		get { return isRequestBusy; }
	}

	/// <summary>リクエスト中か (MenuContentMemberSelectBase が待つ)</summary>
	internal static bool IsBusy
	{
		get { return isRequestBusy; }
	}
}
