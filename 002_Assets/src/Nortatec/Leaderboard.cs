/*
 * Enumerations that describe leaderboard queries: score ordering, player collection, where results
 * start, and time span.
 */
namespace Nortatec
{
	public enum LeaderboardScoreOrder
	{
		SmallerIsBetter,
		LargerIsBetter
	}
	public enum LeaderboardCollection
	{
		Public,
		Social
	}
	public enum LeaderboardSeed
	{
		Top,
		PlayerCentered
	}
	public enum LeaderboardSpan
	{
		Daily,
		Weekly,
		AllTime
	}
}
