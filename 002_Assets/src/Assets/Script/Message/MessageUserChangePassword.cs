/*
 * Submits a new password and turns the server's invalid-parameter rejection into a flagged success
 * instead of a failure. IsErrorSupport marks INVALID_REQUEST_PARAMETER for the base class, and
 * OnNetworkFinishedContent, after the base has processed the reply, flips success and sets
 * IsInvalidPassword so the caller can read the flag. Nothing from the reply is applied to game
 * state.
 */
using System;
using System.Collections;

[Serializable]
internal sealed class MessageUserChangePassword : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/change_password";
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string TEST_RESPONSE = @"{""user"":null,}";

    /// <summary>
    /// False until a reply arrives with INVALID_REQUEST_PARAMETER; only OnNetworkFinishedContent
    /// sets it.
    /// </summary>
    internal bool IsInvalidPassword { get; private set; }
    /// <summary>
    /// 送信データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis {
        /// <summary>
        /// パスワード
        /// </summary>
        internal string password;
    }

    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserChangePassword(
        string password,
        FinishedCallback onFinished
    )
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
        var data = new MessageSendData();
        {
            data.password = password;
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
        Debug.Log("MessageUserChangePassword.IsErrorSupport() S resultCode:" + resultCode);
        bool Ret = false;
        // Returns true only for INVALID_REQUEST_PARAMETER, the same code OnNetworkFinishedContent
        // converts into a flagged success.
        if (resultCode == MessageResultCode.INVALID_REQUEST_PARAMETER) {
            Ret = true;
        }
        Debug.Log("MessageUserChangePassword.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }

    /// <summary>
    /// ダイアログの表示がネットワークから帰ってきたときへの対応
    /// </summary>
    protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data) {
        // The base runs first with the original failure values, and its return value is passed
        // through unchanged. success is overwritten afterward only for the invalid-password code,
        // while resultCode itself stays INVALID_REQUEST_PARAMETER.
        bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);
        if (success == false) {
            switch (resultCode) {
            case MessageResultCode.INVALID_REQUEST_PARAMETER:
                //無効なパスワード
                IsInvalidPassword = true;
                success = true;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
    }
}
