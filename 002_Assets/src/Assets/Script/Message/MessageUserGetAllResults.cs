/*
 * Requests the full results history for one NPC, sending npc_id and receiving a list of history
 * records; nothing is applied to game state here.
 */
using System;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageUserGetAllResults : Message {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_all_results";
    /// <summary>
    /// 送信データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis {
        /// <summary>
        /// 担当NPC ID
        /// </summary>
        internal int npc_id;
    }

    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {

        /// <summary>
        /// 全結果の行動履歴データ
        /// </summary>
        internal readonly List<ReceiveAllResultHistoryData> all_result_data;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetAllResults(
        FinishedCallback onFinished,
        int npc_id
    )
        : base(onFinished) {
        // The parameter order differs: the callback comes first and npc_id second, unlike the
        // other constructors here that take arguments.
        var data = new MessageSendData();
        {
            data.npc_id = npc_id;
        }
        sendData = data;
    }
}
