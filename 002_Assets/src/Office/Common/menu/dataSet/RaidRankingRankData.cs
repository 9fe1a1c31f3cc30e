/*
 * Read-only rank, raid point and user for one raid ranking row; AfterSetup does nothing.
 */
using System;

[Serializable]
internal sealed class RaidRankingRankData : DataBasis
{
	internal readonly int rank;
	internal readonly int raid_point;
	internal UserListData user;
	internal static readonly string KEY_NAME = "raid_ranking_rank_id";

	private RaidRankingRankData()
	{
	}

	public override void AfterSetup()
	{
	}
}
