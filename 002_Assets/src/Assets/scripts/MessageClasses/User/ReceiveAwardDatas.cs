using System;
using System.Collections.Generic;

/// <summary>
/// クラス報酬 (サーバから).
/// </summary>
[Serializable]
internal sealed class ReceiveClassAwardData : DataBasis
{
	internal List<DeliveryItemData> user_delivery_items = new List<DeliveryItemData>();
}

/// <summary>
/// レイド報酬 (サーバから).
/// </summary>
[Serializable]
internal sealed class ReceiveRaidAwardData : DataBasis
{
	internal int raid_id;
	internal bool is_win;	// 討伐成功の報酬か (RaidResultLogo, HomeContent)
	internal List<DeliveryItemData> user_delivery_items = new List<DeliveryItemData>();
}

/// <summary>
/// 期間ランキング報酬 (サーバから).
/// </summary>
[Serializable]
internal sealed class ReceiveTermRankingAwardData : DataBasis
{
	internal int term_ranking_id;
	internal int class_point;
	internal int rank;
	internal int team_rank;
	internal int rank_in_team;
	internal bool rank_award_flag;
	internal bool team_rank_award_flag;
	internal bool rank_in_team_award_flag;
	internal int team_number;	// 所属チーム (AdventureManager の <team>)

	/// <summary>期間ランキング (マスター、AdventureManager の <rankingname>)</summary>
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
/// コース (クール) リセットの報酬 (サーバから).
/// </summary>
[Serializable]
internal sealed class ReceiveLvResetAwardData : DataBasis
{
	internal int class_id;
	internal int class_point;
	internal int level;
	internal List<DeliveryItemData> cp_reset_awards = new List<DeliveryItemData>();
	internal List<int> cp_reset_cps = new List<int>();
	internal List<DeliveryItemData> lv_reset_awards = new List<DeliveryItemData>();
	internal List<int> lv_reset_levels = new List<int>();
}

/// <summary>
/// 総合成績 (サーバから).
/// </summary>
[Serializable]
internal class ReceiveAllResultData : DataBasis
{
	internal Job job_id;
	internal int job_level;
	internal int final_class_ranking;
	internal int final_friend_count;
	internal int final_mission_count;
	internal int final_quest_count;
	internal int final_friend_gacha_count;
	internal int final_crystal_gacha_count;
	internal int final_event_count;
	internal List<DeliveryItemData> user_delivery_items = new List<DeliveryItemData>();
}

/// <summary>
/// 過去の総合成績 (サーバから).
/// </summary>
[Serializable]
internal sealed class ReceiveAllResultHistoryData : ReceiveAllResultData
{
	internal int level;
	internal int npc_bond;
	// その時点のユーザーの値 (AllResultAdditionalContent.RecordResultInit)
	internal int exp;
	internal int class_point;
	internal int friend_point;
	internal int gill;
}
