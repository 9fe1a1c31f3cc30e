using System;
using System.Reflection;

/// <summary>
/// ギルドから脱退します
/// </summary>
[Serializable]
sealed class MessageGuildWithdraw : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/withdraw";


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildWithdraw(FinishedCallback onFinished)
		: base(onFinished)
	{
		// No parameters are sent. An empty payload object is still assigned rather than left null.
		messageSendData			= new MessageSendData()
		{
		};
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
	}


	/// <summary>
	/// Empty because the request needs no fields.
	/// </summary>
	[Serializable]
	internal class MessageSendData : DataBasis
	{
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
