/*
 * Requests a mission retry paid for by a method and an item id. It derives from Message directly,
 * so unlike the action point recoveries it gives no result-code predicate. ReflectedGame stores
 * the returned consumable stack and user record in GameManager.
 */
using System;

/// <summary>
/// ミッション再挑戦.
/// </summary>
[Serializable]
internal sealed class MessageRecoveryRecoverMission : Message
{
	/// <summary>
	/// The send payload is built here from the two ids.
	/// </summary>
	internal MessageRecoveryRecoverMission( RequestMethodType methodId, int itemId, Message.FinishedCallback onFinished = null ) : base( onFinished )
	{
		MessageRecoveryRecoverMission.MessageSendData sendData = new MessageRecoveryRecoverMission.MessageSendData();
		sendData.method_id = methodId;
		sendData.item_id = itemId;

		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/recovery/recover_mission";

	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal RequestMethodType method_id;
		internal int item_id;
	}

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal OwnedConsumableItemData user_consumable_item_stack;
	}
	#endregion SERVER RESPONSE

	internal override void ReflectedGame()
	{
		// Only the consumable stack and user are applied. Mission state is not touched here.
		MessageRecoveryRecoverMission.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		GameManager.UpdateOwnedData( recieveData.user_consumable_item_stack );
		GameManager.UserData.Value = recieveData.user;
	}
}
