/*
 * Sends a class change request carrying one class ID, and on reply replaces the game's stored user
 * data with the user record the server returns. The constructor packs the ID into the send data,
 * IsErrorSupport is handed to the base class, and ReflectedGame applies the response.
 */
using System;

[Serializable]
internal sealed class MessageUserChangeClass : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/change_class";
    /// <summary>
    /// 送信データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis {
        /// <summary>
        /// 職業ID
        /// </summary>
        internal int class_id = 12;
    }

    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        /// <summary>
        /// ユーザー情報
        /// </summary>
        internal UserData user;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserChangeClass(
        int class_id,
        FinishedCallback onFinished
    )
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
        // The send data is assigned to sendData only after class_id is set, so the initializer
        // value of 12 is always replaced by the caller's argument.
        var data = new MessageSendData();
        {
            data.class_id = class_id;
        }
        sendData = data;
    }

    /// <summary>
    /// 指定のサーバーレスポンスコードのときにエラーメッセージを表示するか
    /// </summary>
    /// <param name="resultCode">サーバーレスポンスコード</param>
    /// <returns>
    /// true:エラーメッセージを表示しない
    /// </returns>
    static bool IsErrorSupport(MessageResultCode resultCode) {
        // Returns false for every result code; the two log lines bracket the decision.
        Debug.Log("MessageUserChangeClass.IsErrorSupport() S resultCode:" + resultCode);
        bool Ret = false;
        Debug.Log("MessageUserChangeClass.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }

    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
        // Overwrites GameManager.UserData with the returned user as a whole; no fields of the
        // previous value are merged in.
        var recvData = receivedData as MessageRecieveData;
        GameManager.UserData.Value = recvData.user;
    }
}
