/*
 * Reports a failed rescue mission by transaction and mission id. OnNetworkFinishedContent clears
 * and saves the local mission when the server reports the transaction as committed or the game as
 * over. ReflectedGame stores only the returned user record.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ミッションが失敗した時に、残体力等を反映する.
/// </summary>
[Serializable]
internal sealed class MessageRescueSaveTransactionFailed : Message
{
	internal MessageRescueSaveTransactionFailed( MessageRescueSaveTransactionFailed.MessageSendData sendData, Message.FinishedCallback onFinished ) : base( onFinished )
	{
		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/rescue/save_transaction_failed";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string transaction_id;
		internal int mission_id;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
	}
	#endregion SERVER RESPONSE

	/// <summary>
	/// Handles failures the same way as the success commit, and the base implementation is not
	/// called.
	/// </summary>
	protected override bool OnNetworkFinishedContent( ref bool success, ref MessageResultCode resultCode, IDictionary data )
	{
		if ( success == false )
		{
			// トランザクションが消えているので削除
			switch ( resultCode )
			{
				case MessageResultCode.TRANSACTION_ALREADY_COMMITED :
				case MessageResultCode.MISSION_GAME_OVER :
				{
					SaveData saveData	= SaveDataManager.SaveData;
					saveData.mission	= null;
					SaveDataManager.SaveData = saveData;
					SaveDataManager.Save();
				}
				break;
			}
		}

		// Returns true in every case.
		return true;
	}

	internal override void ReflectedGame()
	{
		// The response carries only the user, so no owned-item lists are updated.
		MessageRescueSaveTransactionFailed.MessageRecieveData recieveData = this.RecieveData as MessageRescueSaveTransactionFailed.MessageRecieveData;

		GameManager.UserData.Value = recieveData.user;
	}
}
