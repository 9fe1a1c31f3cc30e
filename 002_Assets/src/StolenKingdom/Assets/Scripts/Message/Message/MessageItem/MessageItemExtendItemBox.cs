using System;
using System.Reflection;

/// <summary>
///  アイテムボックスの拡張
/// </summary>
[Serializable]
sealed class MessageItemExtendItemBox : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/item/extend_item_box";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageItemExtendItemBox(RequestMethodType methodId,
									  FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		// This form always sends item_id 0.
		MessageSendData _MessageSendData = new MessageSendData ();
    	_MessageSendData.method_id = methodId;
		_MessageSendData.item_id = 0;
		this.messageSendData = _MessageSendData;
	}


	/// <summary>
	/// This form lets the caller name the item used for the extension. onFinished is optional here
	/// only.
	/// </summary>
	internal MessageItemExtendItemBox(RequestMethodType methodId, int itemId
									, FinishedCallback onFinished = null)
		: base(IsErrorSupport, onFinished)
	{
		MessageSendData _MessageSendData = new MessageSendData ();
    	_MessageSendData.method_id = methodId;
		_MessageSendData.item_id = itemId;
		this.messageSendData = _MessageSendData;
	}


	/// <summary>
	/// Determines whether is error support the specified resultCode.
	/// </summary>
	/// <returns><c>true</c> if is error support the specified resultCode; otherwise, <c>false</c>.</returns>
	/// <param name="resultCode">Result code.</param>
	private static bool IsErrorSupport (MessageResultCode resultCode) {
		Debug.Log ( "MessageItemExtendItemBox.IsErrorSupport() S resultCode:" + resultCode );
		// This always returns false, so no result code is claimed here.
		bool ret = false;

		Debug.Log ( "MessageItemExtendItemBox.IsErrorSupport() E Ret:" + ret );
		return ret;
	}

	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
		// Only the consumable stack is merged. The user record is then replaced whole.
		var recieveData = this.recieveData as MessageRecieveData;
	    // 所有アイテム情報更新
		GameManager.UpdateOwnedData(recieveData.user_consumable_item_stack);
		// ユーザー情報更新
		GameManager.UserData.Value = recieveData.user;
	}

	/// <summary>
	/// メッセージ 送信用データ
	/// </summary>
	[Serializable]
	internal class MessageSendData : DataBasis
	{
		internal RequestMethodType method_id;
		internal int item_id;
	}


	/// <summary>
	/// メッセージ 応答用データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		// ユーザ情報
		internal UserData user;
		/// <summary>
		/// This is a single stack, not a list, so it goes through UpdateOwnedData.
		/// </summary>
		internal OwnedConsumableItemData user_consumable_item_stack;
	}
}
