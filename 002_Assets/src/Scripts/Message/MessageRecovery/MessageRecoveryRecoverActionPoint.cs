/*
 * Requests an action point recovery with a method and an item id. The constructor builds the
 * MessageSendData itself, and the error predicate returns true only for ACTION_POINT_FULL and
 * DAILY_ITEM_USE_LIMIT_OVER. ReflectedGame stores the returned consumable stack and user record in
 * GameManager.
 */
using System;

/// <summary>
/// アクションポイント回復.
/// </summary>
[Serializable]
internal sealed class MessageRecoveryRecoverActionPoint : MenuMessageBase
{
	/// <summary>
	/// methodId and itemId are copied into a new MessageSendData, so callers pass plain values
	/// rather than a payload object.
	/// </summary>
	internal MessageRecoveryRecoverActionPoint( RequestMethodType methodId, int itemId, Message.FinishedCallback onFinished = null ) : base( new MenuMessageBase.DelegateIsErrorSupport( MessageRecoveryRecoverActionPoint.IsErrorSupport ), onFinished )
	{
		MessageRecoveryRecoverActionPoint.MessageSendData sendData = new MessageRecoveryRecoverActionPoint.MessageSendData();
		sendData.method_id = methodId;
		sendData.item_id = itemId;

		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/recovery/recover_action_point";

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
		Debug.WriteLine( "MessageRecoveryRecoverActionPoint.IsErrorSupport() S resultCode:" + resultCode );

		bool ret = false;

		// ジャンプ用のエラーコードである場合は成功扱い
		if ( resultCode == MessageResultCode.ACTION_POINT_FULL ||
			 resultCode == MessageResultCode.DAILY_ITEM_USE_LIMIT_OVER )
		{
			ret = true;
		}

		Debug.WriteLine( "MessageRecoveryRecoverActionPoint.IsErrorSupport() E Ret:" + ret );

		return ret;
	}

	internal override void ReflectedGame()
	{
		// The as-cast gives null for an unexpected response type, and the next line would then
		// throw.
		MessageRecoveryRecoverActionPoint.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		GameManager.UpdateOwnedData( recieveData.user_consumable_item_stack );
		GameManager.UserData.Value = recieveData.user;
	}
}
