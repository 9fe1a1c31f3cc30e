/*
 * Builds a request that sells one or more delivery items by id, then applies the server's reply to
 * local game state. Both constructors produce the same list-based send data. ReflectedGame reads
 * that id list back to remove the sold entries from GameManager.DeliveryItems. It then stores the
 * returned user record and resets the last home update time.
 */
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
sealed class MessageDeliverySellUserDeliveryItems : Message
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/delivery/sell_user_delivery_items";

	internal MessageDeliverySellUserDeliveryItems(List<int> ids, FinishedCallback onFinished)
		: base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.ids = ids;
		this.SendData = sendData;
	}

	/// <summary>
	/// Wraps a single id in a one-element list, so the request has the same shape as one built by
	/// the list constructor.
	/// </summary>
	internal MessageDeliverySellUserDeliveryItems(int idnt, FinishedCallback onFinished)
		: this(new List<int>() { idnt }, onFinished)
	{
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
		MessageRecieveData recvData = this.RecieveData as MessageRecieveData;
		MessageSendData sendData = this.SendData as MessageSendData;
		
		// 売った宝箱を消す
		GameManager.EraseOwnedDatas(GameManager.DeliveryItems, sendData.ids, null);

		GameManager.UserData.Value = recvData.user;

		// ホーム情報を再取得させる
		GameManager.ClearLastUpdateHomeInfoTime();
	}

	[System.Serializable]
	internal class MessageSendData:DataBasis
	{
		internal List<int> ids;
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	UserData	user;
	}
}
