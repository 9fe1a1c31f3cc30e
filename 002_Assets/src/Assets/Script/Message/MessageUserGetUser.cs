/*
 * Fetches the current user record and stores it in GameManager on reply; the callback is optional.
 */
using System;

[Serializable]
internal sealed class MessageUserGetUser : Message {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_user";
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
    internal MessageUserGetUser(
        FinishedCallback onFinished = null
    )
        : base(onFinished) {
    }

    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
        // A missing user is replaced by a fresh UserData, so this method never stores null in
        // GameManager.UserData; the previous value is discarded either way.
        var recvData = receivedData as MessageRecieveData;
        UserData userData;
        //★マスタデータから用意するのではなくサーバから受け取ったデータを利用する
        if (recvData.user != null) {
            //serverから来たのを使用
            userData = recvData.user;
        } else {
            //nullデータ用意
            userData = new UserData();
        }
        GameManager.UserData.Value = userData;
    }
}
