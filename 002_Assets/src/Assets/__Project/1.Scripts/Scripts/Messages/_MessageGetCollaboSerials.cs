/*
 * Requests the list of collaboration serial codes. The constructor's callback is optional, and no
 * send data is set. The reply's collaboration_serials list is deserialized into
 * MessageRecieveData. ReflectedGame leaves game state unchanged, so the list is used only through
 * the message's received data.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// コラボシリアルコード一覧取得のメッセージ
/// </summary>
[Serializable]
internal sealed class MessageCollaborationGetCollaboSerials : MenuMessageBase
{
	#region メッセージデータ

	/// <summary>
	/// メッセージ受信データ
	/// </summary>
	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		//コラボのシリアルコードリスト
		internal List<CollaborationSerialData> collaboration_serials;
	}
	#endregion

	/// <summary>
	/// URLの指定
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/collaboration/get_collabo_serials";

    /// <summary>
    /// エラーサポート対象か判定
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.WriteLine("MessageCollaborationGetCollaboSerials.IsErrorSupport() S resultCode:" + resultCode);

        // Every result code returns false, so none is handled as a supported error.
        bool ret = false;

        Debug.WriteLine("MessageCollaborationGetCollaboSerials.IsErrorSupport() E Ret:" + ret);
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
    internal MessageCollaborationGetCollaboSerials(Message.FinishedCallback onFinished = null) :
        base(IsErrorSupport, onFinished)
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
	}
}
