using System;
using System.Reflection;

/// <summary>
///  アビリティボックスの拡張
/// </summary>
[Serializable]
sealed class MessageAbilityExtendAbilityBox : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/ability/extend_ability_box";

	internal MessageAbilityExtendAbilityBox(RequestMethodType methodId, int itemId, FinishedCallback onFinished = null)
		: base(IsErrorSupport, onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.method_id = methodId;
		sendData.item_id = itemId;
		this.messageSendData = sendData;
	}

	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		return false;
	}

	/// <summary>
	/// 受け取ったデータをゲームに反映する.
	/// </summary>
	internal override void ReflectedGame()
	{
		MessageRecieveData recieveData = this.recieveData as MessageRecieveData;
		// 所有アイテム情報更新 (拡張に使ったアイテム)
		GameManager.UpdateOwnedData(recieveData.user_consumable_item_stack);
		// ユーザー情報更新
		GameManager.UserData.Value = recieveData.user;
	}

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
}
