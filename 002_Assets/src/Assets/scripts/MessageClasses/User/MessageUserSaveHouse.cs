using System;
using Extensions;
using UnityEngine;
using System.Reflection;

/// <summary>ハウス装備</summary>
[System.Serializable]
internal sealed class MessageUserSaveHouse : MenuMessageBase
{
    internal MessageUserSaveHouse(HouseData house, FinishedCallback onFinished = null) : base(
        new DelegateIsErrorSupport(IsErrorSupport), onFinished)
    {
        var sendData = new MessageSendData();
        sendData.house = house;
        Request = sendData;
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/save_house";

    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.Log("MessageUserSaveHouse.IsErrorSupport() S resultCode:" + resultCode);
        var isError = false;
        Debug.Log("MessageUserSaveHouse.IsErrorSupport() E Ret:" + isError);
        return isError;
    }

    internal override void ReflectedGame()
    {
        var ret_data = this.ResponseData as MessageRecieveData;
        GameManager.UserData.Value = ret_data.user;
    }
    /// <summary>リクエストデータ</summary>
    [System.Serializable]
    internal class MessageSendData : DataBasis
    {
        /// <summary>ハウスデータ</summary>
        internal HouseData house;
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>ユーザーデータ</summary>
        internal UserData user;
    }
}
