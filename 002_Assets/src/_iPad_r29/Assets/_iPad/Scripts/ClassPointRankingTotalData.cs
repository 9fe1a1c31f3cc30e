/*
 * One total class-point ranking row whose class point is an int, unlike the string used in the
 * daily and rank rows.
 */
using System;

[Serializable]
internal sealed class ClassPointRankingTotalData : DataBasis
{
	internal static readonly string KEY_NAME = "class_point_ranking_total_id";

	internal readonly int rank;

	internal UserListData user;

	internal readonly int class_point = 1;

	private ClassPointRankingTotalData()
	{
	}

	public override void AfterSetup()
	{
	}
}
