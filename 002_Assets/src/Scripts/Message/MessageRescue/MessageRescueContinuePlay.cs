/*
 * Asks the server to continue a rescue battle inside an open transaction, paid for by a method and
 * an item id. ReflectedGame stores the returned consumable stack and user record in GameManager.
 */
using System;

/// <summary>
/// コンティニュー.
/// </summary>
[Serializable]
internal sealed class MessageRescueContinuePlay : Message
{
	/// <summary>
	/// The caller supplies the whole payload, including the transaction id from the rescue
	/// transaction.
	/// </summary>
	internal MessageRescueContinuePlay( MessageRescueContinuePlay.MessageSendData sendData, Message.FinishedCallback onFinished ) : base( onFinished )
	{
		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/rescue/continue_play";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal string transaction_id;
		/// <summary>
		/// Sent up and returned in MessageRecieveData, so the caller can read the server's count
		/// after the call.
		/// </summary>
		internal int continue_count;
		internal RequestMethodType method_id;
		internal int item_id;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal int continue_count;
		internal UserData user;
		internal OwnedConsumableItemData user_consumable_item_stack;
	}
	#endregion SERVER RESPONSE

	internal override void ReflectedGame()
	{
		MessageRescueContinuePlay.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		// continue_count is not applied to GameManager. Only the stack and user are.
		GameManager.UpdateOwnedData( recieveData.user_consumable_item_stack );
		GameManager.UserData.Value = recieveData.user;
	}
}
