/*
 * Requests point history records, passing paging and filtering as query parameters. It derives
 * from MessageFriend and leaves game state untouched on reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
internal sealed class MessageUserGetPointHistories : MessageFriend {
	
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_point_histories";


    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        /// <summary>
        /// ポイントお知らせをGETしてくれた人のコード
        /// </summary>
        internal List<PointHistoryData> point_histories;
    }

    private int offset;
    private int count;
    private PointHistoryType action_type;
    /// <summary>
    /// type starts at 1, so the callback-only constructor still sends type=1; offset, count and
    /// action_type keep their defaults of zero.
    /// </summary>
    private int type = 1;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetPointHistories(
        int offset,
        int count,
        int type,
        PointHistoryType action_type,
        FinishedCallback onFinished
    )
        : base(onFinished) {
        this.offset = offset;
        this.count = count;
        this.type = type;
        this.action_type = action_type;
    }

    internal MessageUserGetPointHistories(
       FinishedCallback onFinished
   )
       : base(onFinished) {
    }

    protected override bool OnSendContent(ref string url, ref IDictionary data) {
        // A negative offset or count omits that parameter, while type and action_type are always
        // appended. Example: offset=-1, count=20, type=2 and an action_type whose value is 3 give
        // "&count=20&type=2&action_type=3".
        if (0 <= offset)
            url += string.Format(@"&offset={0}", this.offset);
        if (0 <= count)
            url += string.Format(@"&count={0}", this.count);
        url += string.Format(@"&type={0}", this.type);
        url += string.Format(@"&action_type={0}", (int)this.action_type);
        return true;
    }
    /// <summary>
    /// サーバから受け取ったデータをゲームに反映する
    /// 受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
    }
}
