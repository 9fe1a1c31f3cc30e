/*
 * Requests the user's login bonus history and hands it to callers as an array of non-null entries,
 * leaving game state untouched.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageUserGetLoginBonusHistories : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_login_bonus_histories";
    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        /// <summary>
        /// ログインボーナス履歴リスト
        /// </summary>
        internal List<ReceiveLoginBonusHistoryData> login_bonus_histories;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetLoginBonusHistories(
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
        Debug.Log("MessageUserGetLoginBonusHistories.IsErrorSupport() S resultCode:" + resultCode);
        // Every result code yields false here.
        bool Ret = false;
        Debug.Log("MessageUserGetLoginBonusHistories.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }

    /// <summary>
    /// 選択されたログインボーナス情報リストを返却する
    /// </summary>
    /// <returns></returns>
    internal ReceiveLoginBonusHistoryData[] getReceiveLoginBonusHistoryData() {
        var MessageUserGetLoginBonusHistoriesMessage = receivedData as MessageRecieveData;
        // Count tallies non-null entries first so the result array has no empty slots. With [null,
        // x, y, null], Count is 2 and the array is {x, y}.
        int Count = 0;
        foreach (var getReceiveLoginBonusHistory in MessageUserGetLoginBonusHistoriesMessage.login_bonus_histories) {
            if (getReceiveLoginBonusHistory != null) {
                Count++;
            }
        }
        int Cur = 0;
        // When no non-null entry exists, including when the list is empty, null is returned
        // instead of a zero-length array.
        if (0 < Count) {
            var receiveLoginBonusHistories = new ReceiveLoginBonusHistoryData[Count];
            foreach (var getReceiveLoginBonusHistory in MessageUserGetLoginBonusHistoriesMessage.login_bonus_histories) {
                if (getReceiveLoginBonusHistory != null)
                    receiveLoginBonusHistories[Cur++] = getReceiveLoginBonusHistory;
            }
            return (receiveLoginBonusHistories);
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
