using System;
using System.Reflection;

/// <summary>
/// ギルドに加入申請します
/// </summary>
[Serializable]
sealed class MessageGuildPropose : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/propose";


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="targetGuildId">加入したいギルドのID</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildPropose(int targetGuildId, FinishedCallback onFinished)
		: base(onFinished)
	{
		// The target guild ID is the only field sent. The response type carries no fields.
		messageSendData			= new MessageSendData()
		{
			guild_id	= targetGuildId,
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
		internal int	guild_id;
	}


	/// <summary>
	/// Empty on purpose: the only result of interest is the result code.
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
