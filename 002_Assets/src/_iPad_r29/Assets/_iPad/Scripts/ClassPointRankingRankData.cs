/*
 * One ranking row keyed by class_point_ranking_Rank_id: a user, a rank and a string class point;
 * setup does nothing.
 */
using System;

[Serializable]
internal sealed class ClassPointRankingRankData : DataBasis
{
	internal static readonly string KEY_NAME = "class_point_ranking_Rank_id";

	internal UserListData user;

	internal readonly int rank;

	internal readonly string class_point = "1";

	private ClassPointRankingRankData()
	{
	}

	public override void AfterSetup()
	{
	}
}
