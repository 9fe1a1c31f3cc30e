using System;
using System.Collections;
using Extensions;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>キャラクター作成</summary>
[System.Serializable]
internal sealed class MessageUserMakeChar : MenuMessageBase
{
    internal MessageUserMakeChar(CharMakeData sendData, FinishedCallback onFinished) : base(
        new DelegateIsErrorSupport(IsErrorSupport), onFinished)
    {
        Request = sendData;
    }

    /// <summary>アピール(作成したキャラクターを公開する)か</summary>
    internal bool appeal;

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/make_char";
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
        Debug.Log("MessageUserMakeChar.IsErrorSupport() S resultCode:" + resultCode);
        var isError = false;
        switch (resultCode)
        {
        case MessageResultCode.INVALID_CHARACTER_NAME:
            isError = true;
            break;
        }
        Debug.Log("MessageUserMakeChar.IsErrorSupport() E Ret:" + isError);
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
                ret_data.user = UserData.CreateForTest(Sex.Man);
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
