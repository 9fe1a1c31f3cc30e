/*
 * Requests a rescue action point recovery by method and item id. Its predicate returns true only
 * for RESCUE_ACTION_POINT_FULL and DAILY_ITEM_USE_LIMIT_OVER, and ReflectedGame stores the updated
 * consumable stack and user in GameManager.
 */
using System;

/// <summary>
/// 救助元気回復.
/// </summary>
[Serializable]
internal sealed class MessageRecoveryRecoverRescueActionPoint : MenuMessageBase
{
	/// <summary>
	/// Builds the payload from the two arguments, so no MessageSendData is taken from the caller.
	/// </summary>
	internal MessageRecoveryRecoverRescueActionPoint( RequestMethodType methodId, int itemId, Message.FinishedCallback onFinished = null ) : base( new MenuMessageBase.DelegateIsErrorSupport( MessageRecoveryRecoverRescueActionPoint.IsErrorSupport ), onFinished )
	{
		MessageRecoveryRecoverRescueActionPoint.MessageSendData sendData = new MessageRecoveryRecoverRescueActionPoint.MessageSendData();
		sendData.method_id = methodId;
		sendData.item_id = itemId;

		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/recovery/recover_rescue_action_point";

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

	private static bool IsErrorSupport( MessageResultCode resultCode )
	{
		Debug.WriteLine( "MessageRecoveryRecoverRescueActionPoint.IsErrorSupport() S resultCode:" + resultCode );

		bool ret = false;

		// ジャンプ用のエラーコードである場合は成功扱い
		if ( resultCode == MessageResultCode.RESCUE_ACTION_POINT_FULL ||
			 resultCode == MessageResultCode.DAILY_ITEM_USE_LIMIT_OVER )
		{
			ret = true;
		}

		Debug.WriteLine( "MessageRecoveryRecoverRescueActionPoint.IsErrorSupport() E Ret:" + ret );

		return ret;
	}

	internal override void ReflectedGame()
	{
		// The as-cast is not null-checked, so a response of another type throws on the next line.
		MessageRecoveryRecoverRescueActionPoint.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		GameManager.UpdateOwnedData( recieveData.user_consumable_item_stack );
		GameManager.UserData.Value = recieveData.user;
	}
}
