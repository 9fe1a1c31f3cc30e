/*
 * Verifies a succession key and password pair and reports three rejection reasons as flags instead
 * of request failures. After the base class handles the reply, OnNetworkFinishedContent turns a
 * wrong password, a lockout or an expiry into success with IsFailLogin, IsInLimit or IsInExpired
 * set. getLoginUsername reads the username from the received data afterwards.
 */
using System;
using System.Collections;

[Serializable]
internal sealed class MessageUserCheckPassword : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/check_password";
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string TEST_RESPONSE = @"{""user"":null,}";

    /// <summary>
    /// At most one of these three flags is set per reply, each by its own case in
    /// OnNetworkFinishedContent; nothing in this class clears them.
    /// </summary>
    internal bool IsFailLogin { get; private set; }
    internal bool IsInLimit { get; private set; }
    internal bool IsInExpired { get; private set; }

    /// <summary>
    /// 送信データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis {
        /// <summary>
        /// 事前引き継ぎナンバー
        /// </summary>
        internal string succession_key;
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
        internal string username;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserCheckPassword(
        string succession_key,
        string password,
        FinishedCallback onFinished
    )
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
        var data = new MessageSendData();
        {
            data.succession_key = succession_key;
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
        Debug.Log("MessageUserCheckPassword.IsErrorSupport() S resultCode:" + resultCode);
        // Returns false for every result code, so none of the three codes handled below is marked
        // here.
        bool Ret = false;
        Debug.Log("MessageUserCheckPassword.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }

    protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data) {
        bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);
        // Only the three listed codes become success; any other failure code leaves success false,
        // and resultCode is not rewritten in either case. Example: USER_LOCK_OUT gives
        // success=true with IsInLimit set.
        if (success == false) {
            switch (resultCode) {
            case MessageResultCode.FAILED_CHECK_PASSWORD:
                //パスワードが間違っているため利用不可
                IsFailLogin = true;
                success = true;
                break;
            case MessageResultCode.USER_LOCK_OUT:
                //試行回数の上限超過
                IsInLimit = true;
                success = true;
                break;
            case MessageResultCode.PASSWORD_EXPIRED:
                //有効期限切れ
                IsInExpired = true;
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

    internal string getLoginUsername() {
        // Reads username from the stored reply, so it is meaningful only after a reply has been
        // received and parsed into MessageRecieveData.
        var recvData = receivedData as MessageRecieveData;
        return recvData.username;
    }
}
