// Result data the server sends with the bonus / all-result replies (missing from the first commit, written from
// their callers: AllResultContent, AllResultAdditionalContent, ClassResult, TermRankingResult, HomeContent and the
// MessageUserReceiveBonus / MessageUserGetAllResults replies). Fields named like the JSON keys.
using System;
using System.Collections.Generic;

/// <summary>
/// クラス表彰で受け取った報酬
/// </summary>
[Serializable]
internal class ReceiveClassAwardData : DataBasis
{
	internal int phase_id;
	internal SchoolClass class_id;
	internal List<DeliveryItemData> user_delivery_items;
}

/// <summary>
/// 期間ランキングの表彰
/// </summary>
[Serializable]
internal class ReceiveTermRankingAwardData : DataBasis
{
	internal int term_ranking_id;
	internal int team_number;
	internal int class_point;
	internal int rank;
	internal int team_rank;
	internal int rank_in_team;
	internal bool rank_award_flag;
	internal bool team_rank_award_flag;
	internal bool rank_in_team_award_flag;
	internal List<DeliveryItemData> user_delivery_items;

	/// <summary>期間ランキング (マスター)</summary>
	internal TermRankingData termRankingData
	{
		get
		{
			TermRankingData data;
			return Database<TermRankingDatabase, TermRankingData>.TryGet(term_ranking_id, out data) ? data : null;
		}
	}
}

/// <summary>
/// 総合結果 (フェーズの締め)
/// </summary>
[Serializable]
internal class ReceiveAllResultData : DataBasis
{
	internal int phase_id;
	internal Job job_id;
	internal int job_level;
	internal int final_class_ranking;
	internal int final_friend_count;
	internal int final_mission_count;
	internal int final_quest_count;
	internal int final_event_count;
	internal int final_friend_gacha_count;
	internal int final_crystal_gacha_count;
}

/// <summary>
/// 総合結果の履歴 (その時点のユーザーの値つき)
/// </summary>
[Serializable]
internal class ReceiveAllResultHistoryData : ReceiveAllResultData
{
	internal int level;
	internal int exp;
	internal int class_point;
	internal int friend_point;
	internal int gill;
	internal int npc_id;
	internal int npc_bond;
}
