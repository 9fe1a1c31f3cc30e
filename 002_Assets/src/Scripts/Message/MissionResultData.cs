// MissionResultPointDetailData, MissionResultTermRankingData, RankingDetailData (missing from the first commit,
// written from their callers): the "point_detail" and "term_ranking" parts of a mission / raid / rescue
// save_transaction reply, which MissionResultContent shows.
using System;

/// <summary>
/// ミッション結果：獲得ポイントの内訳
/// </summary>
[Serializable]
internal class MissionResultPointDetailData : DataBasis
{
	internal int base_friend_point;
}

/// <summary>
/// ミッション結果：期間ランキングの順位の変化
/// </summary>
[Serializable]
internal class MissionResultTermRankingData : DataBasis
{
	internal int? term_ranking_id;
	internal RankingDetailData ranking_before;
	internal RankingDetailData ranking_after;
}

/// <summary>
/// 期間ランキングの順位（個人とチーム内; 無ければ null）
/// </summary>
[Serializable]
internal class RankingDetailData : DataBasis
{
	internal int? user_rank;
	internal int? rank_in_team;
}
