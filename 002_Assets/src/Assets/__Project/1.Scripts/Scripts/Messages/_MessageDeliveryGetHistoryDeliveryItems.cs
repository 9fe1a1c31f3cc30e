/*
 * Requests the history of received delivery items, optionally capped by a limit. The limit-taking
 * constructor sets limit, and OnSendContent appends it only when it is present. ReflectedGame
 * leaves game state unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 取得済み一覧取得のため追加したメッセージ
/// </summary>
[Serializable]
internal sealed class MessageDeliveryGetHistoryDeliveryItems : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//アイテム
		internal List<DeliveryItemData> user_delivery_items;
	}
	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/delivery/get_history_delivery_items";

	/// <summary>
	/// Null unless the second constructor supplied a value. Null means that no limit parameter is
	/// sent.
	/// </summary>
	int? limit;

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageDeliveryGetHistoryDeliveryItems.IsErrorSupport() S resultCode:" + resultCode);

        bool ret = false;

        Debug.WriteLine("MessageDeliveryGetHistoryDeliveryItems.IsErrorSupport() E Ret:" + ret);
        return ret;
    }

    /// <summary>
    /// 通信情報クラス（補足文）
    /// </summary>
    /// <remarks>
    /// 通信に必要な情報
    /// 
    /// 解析が必要なデータはリフレクトおよびModel参照で行うことを推奨しています。
    /// 受信データによってはここで取得処理を実施、解析、リフレクト処理ディレクターを呼び出していますが、推奨ではありません。
    /// </remarks>
    internal MessageDeliveryGetHistoryDeliveryItems(Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {

    }

    /// <summary>
    /// Any int, including 0 or a negative number, is stored and sent unchanged.
    /// </summary>
    internal MessageDeliveryGetHistoryDeliveryItems(int limit, Message.FinishedCallback onFinished) :
        base(IsErrorSupport, onFinished)
    {
	
		this.limit = limit;
	}

    /// <summary>
    /// 通信前の処理
    /// </summary>
    /// <returns>通信を続ける場合真</returns>
    /// <remarks>
    /// 送信データ作成直前のメッセージイベント
    /// 
    /// ここでSendDataに送りたいデータをセットする
    /// false を返すと、通信をキャンセル
    /// </remarks>
    protected override bool OnSendContent(ref string url, ref IDictionary data)
	{
		// For example, limit 10 appends '&limit=10'; with the first constructor nothing is added.
		if (limit != null)
			url += string.Format("&limit={0}",limit);
        
		return true;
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
	}
}
