using System;
using Extensions;
using UnityEngine;
using System.Reflection;

/// <summary>デッキ使用切替</summary>
[System.Serializable]
internal sealed class MessageUserSaveCurrentDeck : MenuMessageBase
{
    internal MessageUserSaveCurrentDeck(int deckId, FinishedCallback onFinished) : base(
        new DelegateIsErrorSupport(IsErrorSupport), onFinished)
    {
        var sendData = new MessageSendData();
        sendData.deck_id = deckId;
        Request = sendData;
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/save_current_deck";

    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.Log("MessageUserSaveCurrentDeck.IsErrorSupport() S resultCode:" + resultCode);
        var isError = false;
        Debug.Log("MessageUserSaveCurrentDeck.IsErrorSupport() E Ret:" + isError);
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
        /// <summary>デッキID</summary>
        internal int deck_id;
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>ユーザーデータ</summary>
        internal UserData user;
    }
}
