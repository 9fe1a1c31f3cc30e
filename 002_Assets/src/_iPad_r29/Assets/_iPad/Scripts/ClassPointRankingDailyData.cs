/*
 * One daily class-point ranking row: a user, a rank and a class point held as a string; setup does
 * nothing.
 */
using System;

[Serializable]
internal sealed class ClassPointRankingDailyData : DataBasis
{
	internal static readonly string KEY_NAME = "class_point_ranking_daily_id";

	internal UserListData user;

	internal readonly int rank;

	internal readonly string class_point = "1";

	private ClassPointRankingDailyData()
	{
	}

	public override void AfterSetup()
	{
	}
}
