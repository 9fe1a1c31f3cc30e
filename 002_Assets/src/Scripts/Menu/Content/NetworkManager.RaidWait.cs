// NetworkManager, one more piece (missing from the first commit, written from its caller RaidContent, which waits
// before asking for the raid status until the previous status / team-board request is done). This client's
// NetworkManager sends one request at a time and keeps no record of which message it is, so the wait lasts
// while any request is in flight.
internal sealed partial class NetworkManager
{
	internal static bool IsMessageRaidGetStatusOrGetTeamBoard
	{
		get { return isRequestBusy; }
	}
}
