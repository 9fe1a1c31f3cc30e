/*
 * Requests a trade action point recovery by method and item id. Its predicate returns true only
 * for TRADE_ACTION_POINT_FULL and DAILY_ITEM_USE_LIMIT_OVER, and ReflectedGame copies the updated
 * consumable stack and user into GameManager.
 */
using System;

/// <summary>
/// 行商元気回復.
/// </summary>
[Serializable]
internal sealed class MessageRecoveryRecoverTradeActionPoint : MenuMessageBase
{
	/// <summary>
	/// The payload is filled from methodId and itemId here, matching the other recovery messages.
	/// </summary>
	internal MessageRecoveryRecoverTradeActionPoint( RequestMethodType methodId, int itemId, Message.FinishedCallback onFinished = null ) : base( new MenuMessageBase.DelegateIsErrorSupport( MessageRecoveryRecoverTradeActionPoint.IsErrorSupport ), onFinished )
	{
		MessageRecoveryRecoverTradeActionPoint.MessageSendData sendData = new MessageRecoveryRecoverTradeActionPoint.MessageSendData();
		sendData.method_id = methodId;
		sendData.item_id = itemId;

		this.SendData = sendData;
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/recovery/recover_trade_action_point";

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
		Debug.WriteLine( "MessageRecoveryRecoverTradeActionPoint.IsErrorSupport() S resultCode:" + resultCode );

		bool ret = false;

		// ジャンプ用のエラーコードである場合は成功扱い
		if ( resultCode == MessageResultCode.TRADE_ACTION_POINT_FULL ||
			 resultCode == MessageResultCode.DAILY_ITEM_USE_LIMIT_OVER )
		{
			ret = true;
		}

		Debug.WriteLine( "MessageRecoveryRecoverTradeActionPoint.IsErrorSupport() E Ret:" + ret );

		return ret;
	}

	internal override void ReflectedGame()
	{
		// The as-cast is not null-checked, so a response of another type throws on the next line.
		MessageRecoveryRecoverTradeActionPoint.MessageRecieveData recieveData = this.RecieveData as MessageRecieveData;

		GameManager.UpdateOwnedData( recieveData.user_consumable_item_stack );
		GameManager.UserData.Value = recieveData.user;
	}
}
