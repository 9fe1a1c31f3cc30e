using System;
using System.Reflection;

/// <summary>
/// 送信済みメール 削除
/// </summary>
[Serializable]
sealed class MessageMailDeleteSent : MessageMail
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mail/delete_sent";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="mailId">削除するメールのID</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageMailDeleteSent(int mailId,
									FinishedCallback onFinished)
		: base(onFinished)
	{
		// The ID of the sent mail to delete is the only field sent.
		messageSendData 	= new MessageSendData()
		{
			mail_id			= mailId,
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
		internal int mail_id;
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}
}
