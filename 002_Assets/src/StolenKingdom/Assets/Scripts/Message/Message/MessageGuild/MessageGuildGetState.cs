using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ギルド ステータスを取得します
/// </summary>
[Serializable]
sealed class MessageGuildGetState : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/get_state";


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildGetState(FinishedCallback onFinished)
		: base(onFinished)
	{
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
	}


	/// <summary>
	/// The response fields are not copied into GameManager here; callers read them from the
	/// message.
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal GuildData guild;
		internal GuildMemberData user_guild;
		internal List<UserProfileSetDataVisitor> members;
		/// <summary>
		/// This is nullable, so an absent count stays distinguishable from an explicit 0.
		/// </summary>
		internal int? proposing_count;

	}
}
