/*
 * Opens a rescue transaction for the given target user. The response carries a transaction id,
 * award item ids and mission wave data for the caller to read. No ReflectedGame override exists,
 * so nothing is written to GameManager.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ミッション実行時の排他ロック用トランザクションを開始する.
/// </summary>
[Serializable]
internal sealed class MessageRescueBeginTransaction : Message
{
	internal MessageRescueBeginTransaction( int targetUserId, Message.FinishedCallback onFinished ) : base( onFinished )
	{
		// The local variable named SendData hides the inherited property, so the assignment below
		// needs this. to reach the property.
		MessageRescueBeginTransaction.MessageSendData SendData = new MessageRescueBeginTransaction.MessageSendData();
		SendData.target_user_id = targetUserId;

		this.SendData = SendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/rescue/begin_transaction";

	// パラメータ
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int target_user_id;
	}

	// 結果
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal string transaction_id;
		internal List<int> rescue_award_item_ids;
		internal List<BattleMissionWaveData> mission_waves;
	}
	#endregion SERVER RESPONSE
}
