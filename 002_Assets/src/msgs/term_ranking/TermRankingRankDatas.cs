using System;

/// <summary>
/// 期間ランキング：個人の順位
/// </summary>
[Serializable]
internal sealed class TermRankingRankData : DataBasis
{
	internal int rank;
	internal int class_point;
	internal UserListData user;
}

/// <summary>
/// 期間ランキング：チーム内の順位
/// </summary>
[Serializable]
internal sealed class TermRankingInTeamRankData : DataBasis
{
	internal int rank_in_team;
	internal int class_point;
	internal UserListData user;
}

/// <summary>
/// 期間ランキング：チームの順位
/// </summary>
[Serializable]
internal sealed class TermRankingTeamRankData : DataBasis
{
	internal int rank;
	internal int team_number;
	internal int class_point;
}
