using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ギルド 加入メンバー受付中メッセージの取得
/// </summary>
[Serializable]
sealed class MessageGuildGetRecruitingMessages : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/get_recruiting_messages";

	/// <summary>取得数(基準値)</summary>
	internal static readonly int	GetCountMax	= 20;
	
	private int			offset;
	private int			guild_category_id;
	private int			guild_policy_id;
	private int			guild_level;
	private string		guild_name;
	/// <summary>
	/// The constructor always overwrites this default, so GetCountMax only applies if that
	/// assignment is removed.
	/// </summary>
	private int			count	= GetCountMax;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="offset">取得数 結果の取得を開始する位置</param>
	/// <param name="count">取得数</param>
	/// <param name="guild_category_id">ギルド種類ID</param>
	/// <param name="guild_policy_id">ギルド方針ID</param>
	/// <param name="guild_level">ギルド強さ</param>
	/// <param name="guild_name">	ギルド名検索ワード</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildGetRecruitingMessages(int offset, int count,
												int guild_category_id,
												int guild_policy_id,
												int guild_level,
												string guild_name,
												FinishedCallback onFinished)
		: base(onFinished)
	{
		this.offset			= offset;
		this.count			= count;
		this.guild_category_id = guild_category_id;
		this.guild_policy_id	= guild_policy_id;
		this.guild_level		= guild_level;
		this.guild_name			= guild_name;
	}


	/// <summary>
	/// Only offset is always appended. Each filter is appended only when it holds a usable value,
	/// so zero or negative IDs and levels never reach the query.
	/// </summary>
	protected override bool OnSendContent (ref string url, ref System.Collections.IDictionary data)
	{
		url			+= string.Format("&offset={0}",	 	 offset);
		
		// A count of zero or less omits the parameter entirely.
		if (count > 0) {
			url += string.Format ("&count={0}", count);
		}
		if (guild_category_id > 0) {
			url += string.Format ("&guild_category_id={0}", guild_category_id);
		}
		if (guild_policy_id > 0) {
			url += string.Format ("&guild_policy_id={0}", guild_policy_id);
		}
		if (guild_level > 0) {
			url += string.Format ("&guild_level={0}", guild_level);
		}
		// Only null omits the name, so an empty string is still sent as "&guild_name=". Escaping
		// keeps spaces and "&" from splitting the query; "a b" becomes "a%20b".
		if (guild_name != null) {
			url += string.Format ("&guild_name={0}", Uri.EscapeDataString(guild_name));
		}

		return true;
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<GuildRecruitingMessageData> guilds;

	}
}
