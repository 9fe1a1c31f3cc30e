/*
 * Requests the login bonus campaign history and exposes it as an array with null entries removed.
 * The reply is not applied to game state; callers pull the list through
 * getReceiveLoginBonusCampaignHistoryData once the request has finished.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageUserGetLoginBonusCampaignHistories : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_login_bonus_campaign_histories";
    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        /// <summary>
        /// ログインボーナス履歴リスト
        /// </summary>
        internal List<ReceiveLoginBonusCampaignHistoryData> login_bonus_histories;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetLoginBonusCampaignHistories(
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
        Debug.Log("MessageUserGetLoginBonusCampaignHistories.IsErrorSupport() S resultCode:" + resultCode);
        // Returns false for every result code.
        bool Ret = false;
        Debug.Log("MessageUserGetLoginBonusCampaignHistories.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }

    /// <summary>
    /// 選択されたログインボーナスキャンペーン情報リストを返却する
    /// </summary>
    /// <returns></returns>
    internal ReceiveLoginBonusCampaignHistoryData[] getReceiveLoginBonusCampaignHistoryData() {
        var MessageUserGetLoginBonusCampaignHistoriesMessage = receivedData as MessageRecieveData;
        // Two passes: the first counts non-null entries so the array can be sized exactly, and the
        // second copies them in order. Example: [a, null, b] gives Count 2 and the array {a, b}.
        int Count = 0;
        foreach (var GetReceiveLoginBonusCampaignHistory in MessageUserGetLoginBonusCampaignHistoriesMessage.login_bonus_histories) {
            if (GetReceiveLoginBonusCampaignHistory != null)
                Count++;
        }
        int Cur = 0;
        // An empty list, or one holding only nulls, returns null rather than an empty array, so
        // callers must check for null.
        if (0 < Count) {
            var ReceiveLoginBonusCampaignHistories = new ReceiveLoginBonusCampaignHistoryData[Count];
            foreach (var GetReceiveLoginBonusCampaignHistory in MessageUserGetLoginBonusCampaignHistoriesMessage.login_bonus_histories) {
                if (GetReceiveLoginBonusCampaignHistory != null)
                    ReceiveLoginBonusCampaignHistories[Cur++] = GetReceiveLoginBonusCampaignHistory;
            }
            return (ReceiveLoginBonusCampaignHistories);
        }
        return null;
    }

    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
    }
}
