/*
 * Requests the tutorial progress states and stores the reply directly as GameManager's tutorial
 * state. The receive type is TutorialStateData itself, so no conversion is needed.
 */
using System;

[Serializable]
internal sealed class MessageUserGetTutorialStates : Message {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_tutorial_states";
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string TEST_RESPONSE = @"{""tutorial_states"":{}}";

    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : TutorialStateData {
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetTutorialStates(
        FinishedCallback onFinished
    )
        : base(onFinished) {
    }

    /// <summary>
    ///  サーバから受け取ったデータをゲームに反映する
    ///  受け取ったデータの利用方法はここに記述する
    /// </summary>
    internal override void ReflectedGame() {
        // The whole received object replaces the previous value instead of being merged into it.
        var recvData = receivedData as MessageRecieveData;
        GameManager.TutorialStateData.Value = recvData;
    }
}
