using System;

/// <summary>
/// 獲得ポイントの内訳
/// </summary>
[Serializable]
internal sealed class MissionResultPointDetailData : DataBasis
{
	/// <summary>フレンドポイント (加算前の基本値)</summary>
	internal int base_friend_point;
}

/// <summary>
/// 期間ランキングの順位の前後
/// </summary>
[Serializable]
internal sealed class MissionResultTermRankingData : DataBasis
{
	internal int? term_ranking_id;
	internal RankingDetailData ranking_before;
	internal RankingDetailData ranking_after;
}

/// <summary>
/// 期間ランキングの順位 (まだ順位が無ければ null)
/// </summary>
[Serializable]
internal sealed class RankingDetailData : DataBasis
{
	internal int? user_rank;
	internal int? rank_in_team;
}
