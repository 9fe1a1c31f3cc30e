/*
 * Asks the server whether a character name is acceptable, reporting a rejected name through
 * IsNGWord rather than as a failed request. OnNetworkFinishedContent rewrites the
 * INVALID_CHARACTER_NAME failure before handing it to the base class, and IsErrorSupport marks the
 * same code. No game state is changed by the reply.
 */
using System;
using System.Collections;

[Serializable]
internal sealed class MessageUserCheckCharName : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/check_char_name";

    internal bool IsNGWord { get; private set; }
    /// <summary>
    /// 送信データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis {
        /// <summary>
        /// キャラクター名
        /// </summary>
        internal string char_name;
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
    internal MessageUserCheckCharName(
        string charName,
        FinishedCallback onFinished
    )
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
        var data = new MessageSendData();
        {
            data.char_name = charName;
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
        Debug.Log("MessageUserCheckCharName.IsErrorSupport() S resultCode:" + resultCode);
        bool Ret = false;
        if (resultCode == MessageResultCode.INVALID_CHARACTER_NAME) {
            Ret = true;
        }
        Debug.Log("MessageUserCheckCharName.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }

    /// <summary>
    /// ダイアログの表示がネットワークから帰ってきたときへの対応
    /// </summary>
    protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data) {
        // The flag is reset on every reply, so a previous rejection does not carry over into a
        // later check on the same instance.
        IsNGWord = false;
        // Unlike the password messages, the rewrite happens before the base call, so the base sees
        // success with the Success code. Example: a failure with INVALID_CHARACTER_NAME reaches
        // the base as success=true and Success, and IsNGWord is true.
        if (success == false && resultCode == MessageResultCode.INVALID_CHARACTER_NAME) {
            success = true;
            resultCode = MessageResultCode.Success;     //デフォルトで書き込んでこないので
            IsNGWord = true;
        }
        bool ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);
        return ret;
    }

    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
    }
}
