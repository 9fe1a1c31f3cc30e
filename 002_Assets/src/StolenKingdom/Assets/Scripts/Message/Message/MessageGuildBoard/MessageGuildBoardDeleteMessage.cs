using System;
using System.Reflection;

/// <summary>
/// ギルド掲示板 削除
/// </summary>
[Serializable]
sealed class MessageGuildBoardDeleteMessage : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild_board/delete_message";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="messageId">メッセージ投稿ID</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildBoardDeleteMessage(int messageId,
												FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		// The ID of the board post to delete is the only field sent.
		messageSendData			= new MessageSendData()
		{
			message_id			= messageId,
		};
	}


	/// <summary>
	/// Determines whether is error support the specified resultCode.
	/// </summary>
	/// <returns><c>true</c> if is error support the specified resultCode; otherwise, <c>false</c>.</returns>
	/// <param name="resultCode">Result code.</param>
	private static bool IsErrorSupport (MessageResultCode resultCode) {
		Debug.Log ( "MessageGuildBoardDeleteMessage.IsErrorSupport() S resultCode:" + resultCode );

		// This always returns false, so this message claims no result code for its own error
		// handling.
		bool ret		= false;

		Debug.Log ( "MessageGuildBoardDeleteMessage.IsErrorSupport() E Ret:" + ret );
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
		/// <summary>
		/// This is the post ID, matching the messageId argument.
		/// </summary>
		internal int 	message_id;
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
