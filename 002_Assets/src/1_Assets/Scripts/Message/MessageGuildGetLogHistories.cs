/*
 * Fetches one page of guild log entries. The constructors store offset and count; the one without
 * paging arguments uses offset 0 and GetCountMax, which is 20. OnSendContent appends both values
 * to the URL.
 */
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
sealed class MessageGuildGetLogHistories : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/get_log_histories";

	internal static readonly int GetCountMax = 20;

	private int offset = 0;
	private int count = GetCountMax;

	internal MessageGuildGetLogHistories(FinishedCallback onFinished = null)
		: base(onFinished)
	{
		this.offset = 0;
		this.count = GetCountMax;
	}

	internal MessageGuildGetLogHistories(int offset, int count, FinishedCallback onFinished = null)
		: base(onFinished)
	{
		this.offset = offset;
		this.count = count;
	}

	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		// 検索条件
		url += string.Format("&count={0}", count);
		// Both values are always sent, even when zero. For example, offset 20 with count 20
		// appends "&count=20&offset=20".
		url += string.Format("&offset={0}", offset);

		return true;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal	List<GuildLogData> histories;
	}
}
