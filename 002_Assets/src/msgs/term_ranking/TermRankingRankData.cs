// TermRankingRankData, TermRankingInTeamRankData, TermRankingTeamRankData (missing from the first commit, written
// from their callers): one line of a term ranking as term_ranking/get_rank(_in_group / _in_team / _team) send it
// ("members" / "teams"); SpecRankingContentSubRanking shows them.
using System;

/// <summary>
/// 期間ランキング：個人の順位
/// </summary>
[Serializable]
internal class TermRankingRankData : DataBasis
{
	internal int rank;
	internal int class_point;
	internal UserListData user;
}

/// <summary>
/// 期間ランキング：チーム内の順位
/// </summary>
[Serializable]
internal class TermRankingInTeamRankData : DataBasis
{
	internal int rank_in_team;
	internal int class_point;
	internal UserListData user;
}

/// <summary>
/// 期間ランキング：チームの順位
/// </summary>
[Serializable]
internal class TermRankingTeamRankData : DataBasis
{
	internal int rank;
	internal int team_number;
	internal int class_point;
}
