using System;
using System.Reflection;

/// <summary>
/// ギルド情報変更を行います
/// </summary>
[Serializable]
sealed class MessageGuildUpdateGuildInfo : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/update_guild_info";


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="name">ギルド名</param>
	/// <param name="category_id">ギルド種類ID</param>
	/// <param name="policy_id">ギルド方針ID</param>
	/// <param name="introduction_comment">ギルド説明</param>
	/// <param name="principal_comment">代表者メッセージ</param>
	/// <param name="title">自分の役職</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildUpdateGuildInfo(   string name, int category_id, int policy_id,
											string introduction_comment, string principal_comment,
											string title,
											FinishedCallback onFinished = null)
		: base(onFinished)
	{
		// url is never set, so it stays null in the payload.
		messageSendData			= new MessageSendData()
		{
			name					= name,
			category_id				= category_id,
			policy_id				= policy_id,
			introduction_comment	= introduction_comment,
			principal_comment		= principal_comment,
			title					= title,
		};
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
	}


	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string name;
		internal int category_id;
		internal int policy_id;
		internal string introduction_comment;
		internal string principal_comment;
		internal string url;		// ページの存在自体がないので、送らない予定
		/// <summary>
		/// This is the caller's own title in the guild, not a guild field.
		/// </summary>
		internal string title;
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		/// <summary>
		/// Each of these two result codes reports on its own half of the request. The info update
		/// and the title change can succeed or fail independently.
		/// </summary>
		internal MessageResultCode update_guild_info_result_code;
		internal GuildData guild;
		/// <summary>
		/// The title change has its own result code, separate from the info update.
		/// </summary>
		internal MessageResultCode change_user_title_result_code;			// 公式陣営側の処理がOKか
	}
}
