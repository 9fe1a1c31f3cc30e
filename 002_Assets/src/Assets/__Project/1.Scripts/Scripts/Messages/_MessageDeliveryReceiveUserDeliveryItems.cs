/*
 * Claims delivered items, choosing either every entry in GameManager.DeliveryItems, a given ID
 * list, or a single ID. Each constructor puts the IDs into MessageSendData, and the single-ID form
 * forwards a one-element list to the list constructor. ReflectedGame uses the sent IDs and the
 * reply's failed_ids to remove entries from the delivery list. It then merges each returned
 * owned-item list into game data, replaces the user data and clears the home-info update time.
 */
using System;
using System.Collections.Generic;


/// <summary>
/// 届いているアイテム受け取りのメッセージ
/// </summary>
[Serializable]
internal sealed class MessageDeliveryReceiveUserDeliveryItems : MenuMessageBase
{
	#region メッセージデータ

	/// <summary>
	/// メッセージ送信データ
	/// </summary>
	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		// 受領メニューの id
		internal List<int> ids;
	}



	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//失敗した受け取りのID
		internal List<int> failed_ids;

		//プレイヤー
		internal UserData user;

		//取得したアイテム一覧
		internal List<OwnedConsumableItemData> user_consumable_item_stacks;
		/// <summary>
		/// Each owned-data kind has its own list, and each list is passed to
		/// GameManager.UpdateOwnedDatas in ReflectedGame.
		/// </summary>
		internal List<OwnedEquippableItemData> user_equippable_items;
		internal List<OwnedFigureItemData> user_figure_items;
		internal List<OwnedAbilityData> user_abilities;
		internal List<OwnedMaterialItemData> user_material_item_stacks;
		internal List<OwnedItemSynthRecipeData> user_item_synth_recipes;
		internal List<OwnedHouseItemData> user_house_items;

	}

	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/delivery/receive_user_delivery_items";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageDeliveryReceiveUserDeliveryItems.IsErrorSupport() S resultCode:" + resultCode);

        bool ret = false;

        Debug.WriteLine("MessageDeliveryReceiveUserDeliveryItems.IsErrorSupport() E Ret:" + ret);
        return ret;
    }

    #region 通信情報

    /// <summary>
    /// コンストラクタで受け取り許可をもらったIdを渡すだけのメッセージ
    /// idが配列なのは、一括で受け取りが出来る為
    /// </summary>
    internal MessageDeliveryReceiveUserDeliveryItems(Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
		// 全部
		
		System.Collections.Generic.List<int> ids=new System.Collections.Generic.List<int>();
		// The IDs are read from the shared list when the message is built, so deliveries added
		// afterwards are not included.
		System.Collections.Generic.List<DeliveryItemData> giftList= GameManager.DeliveryItems.ReferenceValue;
		// An empty delivery list yields an empty ids list, which is still sent.
		foreach (DeliveryItemData deli in giftList)
		{
			ids.Add(deli.id);
		}
		MessageSendData sendData = new MessageSendData();
		sendData.ids = ids;
		SendData = sendData;
    }

	/// <summary>
	/// The list reference is stored rather than copied. Later changes by the caller therefore alter
	/// both what is sent and what ReflectedGame erases.
	/// </summary>
	internal MessageDeliveryReceiveUserDeliveryItems(List<int> ids, Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
        MessageSendData sendData = new MessageSendData();
        sendData.ids = ids;
        SendData = sendData;
    }
    #endregion

    /// <summary>
    /// コンストラクタ(送信用：単一の指定ID)
    /// </summary>
    internal MessageDeliveryReceiveUserDeliveryItems(int idnt, Message.FinishedCallback onFinished) :
        this(new List<int>() { idnt }, onFinished)
    {

    }


    /// <summary>
    /// ゲーム内情報反映
    /// </summary>
    /// <remarks>
    /// デシリアライズされた通信情報
    /// 
    /// メッセージが出力した内容をゲーム内に反映させる。
    /// 各クラスのGetInstance()にメッセージクラスを渡して、解析を指示する形にすること
    /// 受信データを直接触らないこと
    /// </remarks>
    internal override void ReflectedGame()
	{
		//受信データの取得
		MessageRecieveData recieveData = RecievedData as MessageRecieveData;
		// The sent IDs are needed to know which deliveries were requested, because the reply lists
		// only the failed ones.
		MessageSendData sendData = SendData as MessageSendData;
		
		// Runs before the owned lists are merged. It receives both the requested IDs and the
		// reply's failed_ids, so the removal can account for claims that did not go through.
		GameManager.EraseOwnedDatas(GameManager.DeliveryItems, sendData.ids, recieveData.failed_ids);

		//受け取ったアイテムをそれぞれ、各アイテム一覧に反映させる
		GameManager.UpdateOwnedDatas(recieveData.user_consumable_item_stacks);
		// Each kind goes through the same UpdateOwnedDatas call, so a new list added to the reply
		// needs its own line here.
		GameManager.UpdateOwnedDatas(recieveData.user_equippable_items);
		GameManager.UpdateOwnedDatas(recieveData.user_figure_items);
		GameManager.UpdateOwnedDatas(recieveData.user_abilities);
		GameManager.UpdateOwnedDatas(recieveData.user_material_item_stacks);
		GameManager.UpdateOwnedDatas(recieveData.user_item_synth_recipes);
		GameManager.UpdateOwnedDatas(recieveData.user_house_items);

		//プレイヤーの更新
		GameManager.UserData.Value = recieveData.user;

		// ホームを再取得するようにセット
		GameManager.ClearLastUpdateHomeInfoTime();
	}
}
