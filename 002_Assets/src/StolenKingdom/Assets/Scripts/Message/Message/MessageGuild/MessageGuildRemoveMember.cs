using System;
using System.Reflection;

/// <summary>
/// ギルドメンバー除名
/// </summary>
[Serializable]
sealed class MessageGuildRemoveMember : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/remove_member";


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="userId">除名ユーザ</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildRemoveMember(int userId, FinishedCallback onFinished = null)
		: base(onFinished)
	{
		// The removed user's ID is the only field sent. onFinished may be left null when the
		// caller ignores the result.
		messageSendData			= new MessageSendData()
		{
			user_id	= userId,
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
		/// <summary>
		/// This is the member being removed, not the caller.
		/// </summary>
		internal int	user_id;
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
