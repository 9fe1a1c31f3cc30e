/*
 * Requests an expansion of the deck cost limit, using the given method and optionally an item.
 * Both constructors build the send data, and the shorter one always sends item_id 0. ReflectedGame
 * applies the reply by merging the returned consumable stack into owned data and replacing the
 * user data.
 */
using System;

/// <summary>
/// デッキ所持コスト上限拡張のメッセージ
/// </summary>
[Serializable]
internal sealed class MessageDeckExtendDeck : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ送信データ
	/// </summary>
	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		/// <summary>
		/// Supplied by the caller unchanged; its values are not interpreted in this class.
		/// </summary>
		internal RequestMethodType method_id;
		/// <summary>
		/// Always 0 when the first constructor is used.
		/// </summary>
		internal int item_id;       // リソース選択
	}


	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//プレイヤー
		internal UserData user;

		//取得したアイテム一覧
		internal OwnedConsumableItemData user_consumable_item_stack;
	}

	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/deck/extend_deck";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageDeckExtendDeck.IsErrorSupport() S resultCode:" + resultCode);

        // Every result code returns false, so no failure is handled as a supported error.
        bool ret = false;

        Debug.WriteLine("MessageDeckExtendDeck.IsErrorSupport() E Ret:" + ret);
        return ret;
    }

    #region 通信情報

    /// <summary>
    /// 通信情報クラス（補足文）
    /// </summary>
    /// <remarks>
    /// 通信に必要な情報
    /// 
    /// 解析が必要なデータはリフレクトおよびModel参照で行うことを推奨しています。
    /// 受信データによってはここで取得処理を実装していますが、推奨ではありません。
    /// </remarks>
    internal MessageDeckExtendDeck(RequestMethodType methodId, Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
        MessageSendData sendData = new MessageSendData();
        sendData.method_id = methodId;
        // item_id is fixed at 0 for callers that pass no item.
        sendData.item_id = 0;
        SendData = sendData;
    }

    /// <summary>
    /// Same as the first constructor, but with an item ID and a callback that defaults to null, so
    /// it can be called without one.
    /// </summary>
    internal MessageDeckExtendDeck(RequestMethodType methodId, int itemId, Message.FinishedCallback onFinished = null) :
        base(IsErrorSupport, onFinished)
    {
        MessageSendData sendData = new MessageSendData();
        sendData.method_id = methodId;
        sendData.item_id = itemId;
        SendData = sendData;
    }
    #endregion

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

		//受け取ったアイテムを、アイテム一覧に反映させる
		GameManager.UpdateOwnedData(recieveData.user_consumable_item_stack);

		//プレイヤーの更新
		GameManager.UserData.Value = recieveData.user;
	}
}
