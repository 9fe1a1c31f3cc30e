using System;
using System.Reflection;

/// <summary>
/// サブリーダーの役職解除
/// </summary>
[Serializable]
sealed class MessageGuildRemoveSubLeader : MessageGuild
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/remove_sub_leader";


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="userId">役職を解除したいユーザ</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildRemoveSubLeader(int userId, FinishedCallback onFinished)
		: base(onFinished)
	{
		// The demoted user's ID is the only field sent. Unlike RemoveMember, a callback is
		// required.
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
		/// This is the sub leader losing the role, not the caller.
		/// </summary>
		internal int	user_id;
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
