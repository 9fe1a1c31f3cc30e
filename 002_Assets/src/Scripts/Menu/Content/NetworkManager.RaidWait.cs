// NetworkManager, one more piece (missing from the first commit, written from its callers RaidContent, which waits
// before asking for the raid status until the previous status / team-board request is done, and
// MenuContentMemberSelectBase, which waits for the network before leaving the party select). This client's
// NetworkManager sends one request at a time and keeps no record of which message it is, so the wait lasts
// while any request is in flight.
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
