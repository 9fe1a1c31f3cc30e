/*
 * Sends a job change request identified by an item ID and applies the server's reply to three
 * pieces of game state: raid status, consumable item stock and user data. IsErrorSupport singles
 * out the same-job result code for the base class, and ReflectedGame applies the received data.
 */
using System;

[Serializable]
internal sealed class MessageUserChangeJob : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/change_job";
    /// <summary>
    /// 送信データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis {
        /// <summary>
        /// 職業ID
        /// </summary>
        internal int item_id;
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
        /// <summary>
        /// レイドユーザーステータス情報
        /// </summary>
        internal RaidUserStatusData user_raid;
        /// <summary>
        /// 所持数のあるアイテム情報
        /// </summary>
        internal OwnedConsumableItemData user_consumable_item_stack;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserChangeJob(int item_id, FinishedCallback onFinished = null)
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
        // onFinished defaults to null, so callers may fire this request without a callback;
        // item_id is the only field sent.
        var data = new MessageSendData();
        {
            data.item_id = item_id;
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
        Debug.Log("MessageUserChangeJob.IsErrorSupport() S resultCode:" + resultCode);
        bool Ret = false;
        // SAME_JOB_CHANGE is the only code for which this returns true, marking it for the
        // handling the summary above describes.
        if (resultCode == MessageResultCode.SAME_JOB_CHANGE) {
            Ret = true;
        }
        Debug.Log("MessageUserChangeJob.IsErrorSupport() E Ret:" + Ret);
        return Ret;
    }

    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
        var recvData = receivedData as MessageRecieveData;
        // The current raid status is read, only user_raid is replaced, and the object is written
        // back, so the other raid fields survive the update.
        var raidSatusData = GameManager.RaidStatusData.Value;
        {
            raidSatusData.user_raid = recvData.user_raid;
        }
        GameManager.RaidStatusData.Value = raidSatusData;
        GameManager.UpdateOwnedData(recvData.user_consumable_item_stack);
        GameManager.UserData.Value = recvData.user;
    }
}
