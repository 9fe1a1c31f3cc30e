using System;
using System.Collections;
using Extensions;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>ユーザーデータ保存</summary>
[System.Serializable]
internal sealed class MessageUserSaveUser : MenuMessageBase
{
    internal MessageUserSaveUser(UserData sendData, FinishedCallback onFinished = null) : base(
        new DelegateIsErrorSupport(IsErrorSupport), onFinished)
    {
        Request = sendData;
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/save_user";
    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string TEST_RESPONSE =
        "{\"user\":null,}";

    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.Log("MessageUserSaveUser.IsErrorSupport() S resultCode:" + resultCode);
        var isError = false;

        switch (resultCode)
        {
        case MessageResultCode.MAIL_CONTAIN_NG_WORD:
            isError = true;
            break;
        }
        Debug.Log("MessageUserSaveUser.IsErrorSupport() E Ret:" + isError);
        return isError;
    }

    /// <inheritdoc/>
    protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
    {
        var ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);
        if (NetworkDefinition.IS_LOCALDEBUG)
        {
            if (success)
            {
                var ret_data = this.ResponseData as MessageRecieveData;
                ret_data.user = this.Request as UserData;
                this.ResponseData = ret_data;
            }
        }
        return ret;
    }
    internal override void ReflectedGame()
    {
        var ret_data = this.ResponseData as MessageRecieveData;
        GameManager.UserData.Value = ret_data.user;
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>ユーザーデータ</summary>
        internal UserData user;
    }
}
