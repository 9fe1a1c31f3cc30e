using System;
using System.Reflection;

/// <summary>
/// ギルド掲示板 投稿に対する返信
/// </summary>
[Serializable]
sealed class MessageGuildBoardPostMessage : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild_board/post_message";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="res_message_id">返信先メッセージ投稿ID</param>
	/// <param name="message">メッセージ</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildBoardPostMessage(int res_message_id, string message,
												FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		// res_message_id is the post being replied to, and message is the reply text.
		messageSendData			= new MessageSendData()
		{
			res_message_id		= res_message_id,
			message				= message,
		};
	}


	/// <summary>
	/// Determines whether is error support the specified resultCode.
	/// </summary>
	/// <returns><c>true</c> if is error support the specified resultCode; otherwise, <c>false</c>.</returns>
	/// <param name="resultCode">Result code.</param>
	private static bool IsErrorSupport (MessageResultCode resultCode) {
		Debug.Log ( "MessageGuildBoardPostMessage.IsErrorSupport() S resultCode:" + resultCode );

		// This always returns false, so no result code is claimed here.
		bool ret		= false;

		return ret;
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
		internal int 	res_message_id;
		/// <summary>
		/// This is sent as given, with no length or content check.
		/// </summary>
		internal string message;
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
