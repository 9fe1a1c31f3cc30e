/*
 * Requests the user's class history and records it in GameManager along with a flag saying a value
 * has arrived. IsErrorSupport marks no result code.
 */
using System;

[Serializable]
internal sealed class MessageUserGetUserClassHistory : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_user_class_history";
    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        /// <summary>
        /// 職業ID
        /// </summary>
        internal SchoolClass class_history = SchoolClass.Class12;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetUserClassHistory(
        FinishedCallback onFinished
    )
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
    }

    /// <summary>
    /// 指定のサーバーレスポンスコードのときにエラーメッセージを表示するか
    /// </summary>
    /// <param name="resultCode">サーバーレスポンスコード</param>
    /// <returns>
    /// true:エラーメッセージを表示しない
    /// </returns>
    static bool IsErrorSupport(MessageResultCode resultCode) {
        // Returns false for every code; unlike the other messages here, this one logs nothing.
        return false;
    }

    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
        // The value is written before ReceiveClassIdFlag is set to true. This class only ever sets
        // the flag and never clears it. Until received data fills it in, class_history holds
        // Class12.
        var recvData = receivedData as MessageRecieveData;
        GameManager.LastReceiveClassId = recvData.class_history;
        GameManager.ReceiveClassIdFlag = true;
    }
}
