using System;
using System.Collections.Generic;

/// <summary>
/// ギルド (部活動)
/// </summary>
[Serializable]
internal sealed class GuildData : DataBasis
{
	internal int id;
	internal string name;
	internal int category_id;
	internal int policy_id;
	internal int guild_level;
	internal long guild_point;
	internal long guild_money;
	internal int member_count;
	internal string introduction_comment;
	internal string principal_comment;

	/// <summary>分野 (マスター)</summary>
	internal GuildCategoryData categoryData
	{
		get { return GuildDataLookup.Category(category_id); }
	}

	/// <summary>方針 (マスター)</summary>
	internal GuildPolicyData policyData
	{
		get { return GuildDataLookup.Policy(policy_id); }
	}
}

/// <summary>
/// 自分のギルドでの状態
/// </summary>
[Serializable]
internal sealed class GuildMemberData : DataBasis
{
	internal int user_id;
	internal int guild_id;
	internal string title_id;
	internal int guild_title_id;
	internal GuildState state;
	internal long total_guild_point;
	internal Bool leader;
	internal Bool sub_leader;
	internal UnixTimeForServer proposed_at;

	/// <summary>寄与度の順位 (メンバー一覧を取ったときに GuildContent が付ける)</summary>
	[NonSerialized]
	internal int contributeRank;

	/// <summary>肩書き (マスター、無ければ null)</summary>
	internal GuildTitleData guildTitleData
	{
		get
		{
			GuildTitleData data;
			return (guild_title_id > 0 && Database<GuildTitleDatabase, GuildTitleData>.TryGet(guild_title_id, out data)) ? data : null;
		}
	}
}

/// <summary>
/// 募集掲示板のギルド
/// </summary>
[Serializable]
internal sealed class GuildRecruitingMessageData : DataBasis
{
	internal int id;
	internal string name;
	internal int category_id;
	internal int policy_id;
	internal int guild_level;
	internal int member_count;
	internal int member_max;
	internal string leader_name;
	internal string message;

	internal GuildCategoryData categoryData { get { return GuildDataLookup.Category(category_id); } }
	internal GuildPolicyData policyData { get { return GuildDataLookup.Policy(policy_id); } }
}

/// <summary>
/// 会議室 (ギルド掲示板) の書き込み
/// </summary>
[Serializable]
internal sealed class GuildBoardMessageData : DataBasis
{
	internal int id;
	internal int res_id;
	internal int user_id;
	internal string char_name;
	internal string message;
	internal UnixTimeForServer created_at;
}

/// <summary>
/// ギルドの活動ログ
/// </summary>
[Serializable]
internal sealed class GuildLogData : DataBasis
{
	internal int id;
	internal string message;
	internal UnixTimeForServer created_at;
}

internal static class GuildDataLookup
{
	internal static GuildCategoryData Category(int id)
	{
		GuildCategoryData data;
		return (id > 0 && Database<GuildCategoryDatabase, GuildCategoryData>.TryGet(id, out data)) ? data : null;
	}

	internal static GuildPolicyData Policy(int id)
	{
		GuildPolicyData data;
		return (id > 0 && Database<GuildPolicyDatabase, GuildPolicyData>.TryGet(id, out data)) ? data : null;
	}

	/// <summary>加入申請中か</summary>
	internal static bool IsRequest(this GuildState state)
	{
		return state == GuildState.FreeRequest;
	}
}
