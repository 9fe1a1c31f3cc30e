/*
 * Requests the user's succession status with no send data and no result handling of its own. The
 * reply carries a single SuccessionStatus field and is handled by the plain Message base.
 */
using System;

[Serializable]
internal sealed class MessageUserCheckSuccessionStatus : Message {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/check_succession_status";

    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        internal SuccessionStatus status;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserCheckSuccessionStatus(
        FinishedCallback onFinished
    )
        : base(onFinished) {
    }
}
