/*
 * Asks the server to delete one team-board message by id. Both constructors end in the int
 * constructor, which wraps the id in MessageSendData and stores it as the request body. The base
 * class gets the team-board error-range check. The response type has no fields, and ReflectedGame
 * applies nothing.
 */
using UnityEngine;

using System;
using System.Reflection;

/// <summary>
/// 通信メッセージクラス：チーム掲示板/メッセージ削除
/// </summary>
[Serializable]
internal sealed class MessageTeamBoardDeleteMessage : MenuMessageBase
{
#pragma warning disable 414
	[ObfuscationAttribute (Exclude=true)]
	internal static readonly string URL = "//{0}/{1}/team_board/delete_message";
#pragma warning restore 414
	

	/// <summary>
	/// エラーコード検査委譲
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageTeamBoardDeleteMessage.IsErrorSupport() S resultCode:"+resultCode);
		bool ret = false;
		// An inclusive range over the ERROR_COMMON_TEAM_BOARD codes; the get and post team-board
		// messages use the identical test.
		if(((int)resultCode >= (int)MessageResultCode.ERROR_COMMON_TEAM_BOARD_MIN) && ((int)resultCode <= (int)MessageResultCode.ERROR_COMMON_TEAM_BOARD_MAX))
		{
			ret = true;
		}
		Debug.Log("MessageTeamBoardDeleteMessage.IsErrorSupport() E Ret:"+ret);
		return ret;
	}
	
	// 送信リクエストに含める情報
	[Serializable]
	internal class MessageSendData : DataBasis
	{
#pragma warning disable 414
		internal int message_id;		// メッセージID
#pragma warning restore 414
	}
	
	/// <summary>
	/// Narrows the long id with an int cast before delegating, so ids must fit in an int to reach
	/// the request unchanged.
	/// </summary>
	internal MessageTeamBoardDeleteMessage(long messageId, FinishedCallback onFinished)
		: this((int)messageId, onFinished)
	{
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">メッセージ終了通知用デリゲート</param>
	internal MessageTeamBoardDeleteMessage(int messageId, FinishedCallback onFinished)
		: base(new DelegateIsErrorSupport(IsErrorSupport), onFinished)
	{
		var sendData = new MessageTeamBoardDeleteMessage.MessageSendData();
		
		sendData.message_id = messageId;
		
		base.sendData = sendData;
	}


	// 受信結果（成功したときのみ）
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}

	/// <summary>
	/// 受信メッセージに対する反映
	/// </summary>
	internal override void ReflectedGame()
	{
	}
}
