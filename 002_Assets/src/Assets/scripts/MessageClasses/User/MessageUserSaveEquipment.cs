using System;
using Extensions;
using UnityEngine;
using System.Reflection;

/// <summary>装備変更</summary>
[System.Serializable]
internal sealed class MessageUserSaveEquipment : MenuMessageBase
{
    internal MessageUserSaveEquipment(EquipmentData equipment, FinishedCallback onFinished = null) : base(
        new DelegateIsErrorSupport(IsErrorSupport), onFinished)
    {
        var sendData = new MessageSendData();
        sendData.equipment = equipment;
        Request = sendData;
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/save_equipment";

    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.Log("MessageUserSaveEquipment.IsErrorSupport() S resultCode:" + resultCode);
        var isError = false;
        Debug.Log("MessageUserSaveEquipment.IsErrorSupport() E Ret:" + isError);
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
        /// <summary>装備データ</summary>
        internal EquipmentData equipment;
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>ユーザーデータ</summary>
        internal UserData user;
    }
}
