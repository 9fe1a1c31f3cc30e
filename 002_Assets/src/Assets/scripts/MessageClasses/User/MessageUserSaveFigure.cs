using System;
using Extensions;
using UnityEngine;
using System.Reflection;

/// <summary>運命の記録設定</summary>
[System.Serializable]
internal sealed class MessageUserSaveFigure : Message
{
    internal MessageUserSaveFigure(FigureData figure, FinishedCallback onFinished) : base(onFinished)
    {
        var sendData = new MessageSendData();
        sendData.figure = figure;
        Request = sendData;
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/save_figure";

    internal override void ReflectedGame()
    {
        var ret_data = this.ResponseData as MessageRecieveData;
        GameManager.UserData.Value = ret_data.user;
    }
    /// <summary>リクエストデータ</summary>
    [System.Serializable]
    internal class MessageSendData : DataBasis
    {
        /// <summary>運命の記録データ</summary>
        internal FigureData figure;
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>ユーザーデータ</summary>
        internal UserData user;
    }
}
