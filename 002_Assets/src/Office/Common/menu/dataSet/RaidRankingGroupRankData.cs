/*
 * Read-only rank, raid point and group number for one raid group; AfterSetup does nothing.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class RaidRankingGroupRankData : DataBasis
{
	internal readonly int rank;
	internal readonly int raid_point;
	internal readonly int group_number;
	internal static readonly string KEY_NAME = "raid_ranking_gropu_rank_id";

	private RaidRankingGroupRankData()
	{
	}

	public override void AfterSetup()
	{
	}
}
