/*
 * Submits a campaign serial code together with its campaign ID. On success, it merges the
 * delivered items into owned data and marks home info for fetching again. The caller builds the
 * MessageSendData, and the constructor only stores it as SendData. IsErrorSupport records each
 * result code it sees in the static NetResultCode and reports the campaign and serial failure
 * codes as supported errors. Callers read that code afterwards through GetResultCode and reset it
 * with ClearResultCode; being static, it is shared by all instances and holds whichever check ran
 * last.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// キャンペーンシリアルコード入力時のメッセージ
/// </summary>
[Serializable]
internal sealed class MessageCampaignActivateSerial : MenuMessageBase
{
	#region メッセージデータ
	/// <summary>
	/// メッセージ送信データ
	/// </summary>
	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		/// <summary>
		/// 使用するシリアルコード
		/// </summary>
		internal string serial_id;

		//キャンペーンID
		internal int campaign_id;
	}

	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//ユーザの持つアイテム情報（以下の配列の要素になりうるgetInfo内のオブジェクト）
		internal List<DeliveryItemData> user_delivery_items;
	}
	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/campaign/activate_serial";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageCampaignActivateSerial.IsErrorSupport() S resultCode:" + resultCode);

        bool ret = false;
        // The code is stored before any test, so success codes are recorded too, and GetResultCode
        // reflects the latest response of any kind.
        NetResultCode = resultCode;
        // These six codes are the serial-entry failures treated as supported errors. Any other
        // code, success included, returns false.
        if (resultCode == MessageResultCode.CAMPAIGN_NOT_FOUND ||
            resultCode == MessageResultCode.CAMPAIGN_NOT_ACCEPTED ||
            resultCode == MessageResultCode.ALREADY_SERIAL ||
            resultCode == MessageResultCode.TOO_MANY_SERIAL_INPUT ||
            resultCode == MessageResultCode.SERIAL_NOT_FOUND ||
            resultCode == MessageResultCode.SERIAL_NOT_INVESTIGATION_PEROID)
        {
            ret = true;
        }

        Debug.WriteLine("MessageCampaignActivateSerial.IsErrorSupport() E Ret:" + ret);
        return ret;
    }
    /// <summary>
    /// Static and shared across instances. Each new check overwrites it, and it keeps its value
    /// until the next check or a call to ClearResultCode.
    /// </summary>
    private static MessageResultCode NetResultCode;
    /// <summary>
    /// 通信情報クラス（補足文）
    /// </summary>
    /// <remarks>
    /// 通信に必要な情報
    /// 
    /// 解析が必要なデータはリフレクトおよびModel参照で行うことを推奨しています。
    /// 受信データによってはここで取得処理を実施、解析、リフレクト処理ディレクターを呼び出していますが、推奨ではありません。
    /// </remarks>
    internal MessageCampaignActivateSerial(MessageSendData sendData, Message.FinishedCallback onFinished) :
		base(IsErrorSupport, onFinished)
	{
		// The caller's object is stored as is, so serial_id and campaign_id must be filled in
		// before construction.
		SendData = sendData;
	}

	/// <summary>
	/// メッセージクラス初期化
	/// </summary>
	protected override void OnClearState()
	{
		// Adds nothing to the base reset. NetResultCode is static and is not cleared here.
		base.OnClearState();
	}

	/// <summary>
	/// データ受信直後用の処理
	/// </summary>
	/// <returns>ログインフロー中断要求(true:フロー中断)</returns>
	/// <remarks>
	/// メッセージがネットワークから帰ってきた所
	/// データを取得するのに必要な通信処理はここに記述する
	/// true を返すと処理を終了
	/// </remarks>
	protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
	{
		// Defers entirely to the base class and passes its interrupt flag back unchanged.
		bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);

		return ret;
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

		// This is the index printed in the log lines. It also advances for null entries, so each
		// printed index matches a position in the list.
		int count = 0;
		Debug.Log("user_delivery_items");
		// The reply must carry a non-null list, because foreach over null throws before the owned
		// data are updated.
		foreach (DeliveryItemData dData in recieveData.user_delivery_items)
		{
			// Null entries are skipped in the log but are still part of the list passed to
			// UpdateOwnedDatas below.
			if (dData != null)
			{
				Debug.Log("i=" + count + ", category_id=" + dData.category_id + ", source_id=" + dData.source_id + ", send_user_id=" + dData.send_user_id + ", send_user_name=" + dData.send_user_name + ", created_at=" + dData.created_at);
				Debug.Log("i=" + count + ", user_system_item=" + dData.user_system_item + ", user_consumable_item_stack=" + dData.user_consumable_item_stack + ", user_equippable_item=" + dData.user_equippable_item + ", user_figure_item=" + dData.user_figure_item);
				Debug.Log("i=" + count + ", user_ability=" + dData.user_ability + ", user_material_item_stack=" + dData.user_material_item_stack + ", user_item_synth_recipe=" + dData.user_item_synth_recipe + ", ownedCommonData=" + dData.ownedCommonData);

			}
			count++;
		}

		//アイテムを更新
		GameManager.UpdateOwnedDatas(recieveData.user_delivery_items);

		// ホームを再取得するようにセット
		GameManager.ClearLastUpdateHomeInfoTime();
	}

	/// <summary>
	/// 結果コードの初期化
	/// </summary>
	internal static void ClearResultCode()
	{
		// Resets to SUCCESS so that a later read can tell a fresh result from one left by an
		// earlier request.
		NetResultCode = MessageResultCode.SUCCESS;
	}

	/// <summary>
	/// 最後に受け取った結果コード
	/// </summary>
	/// <returns></returns>
	internal static MessageResultCode GetResultCode()
	{
		return NetResultCode;
	}

	/// <summary>GetResultCode() と比べる結果コード</summary>
	internal static class ResultCode
	{
		/// <summary>
		/// Named success value equal to what ClearResultCode sets, for comparing against
		/// GetResultCode().
		/// </summary>
		internal static readonly MessageResultCode SUCCESS = MessageResultCode.SUCCESS;
	}
}
