/*
 * Fetches one page of the guild ranking. The constructor keeps only offset and count, and
 * OnSendContent appends them to the URL.
 */
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
sealed class MessageGuildGetRanking : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/get_ranking";

	internal static readonly int GetCountMax = 20;

	private int offset = 0;
	private int count = GetCountMax;

	internal MessageGuildGetRanking(int offset, int count, int guild_category_id, int guild_policy_id, int guild_level, string guild_name, FinishedCallback onFinished)
		: base(onFinished)
	{
		this.offset = offset;
		this.count = count;
	}

	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		// 検索条件
		url += string.Format("&offset={0}", this.offset);

		// Offset is always sent, but count only when above zero. For example, offset 0 with count
		// 20 appends "&offset=0&count=20", while count 0 leaves count out.
		if (this.count > 0)
		{
			url += string.Format("&count={0}", this.count);
		}
		return true;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	List<GuildRankingData> guilds;
	}
}
