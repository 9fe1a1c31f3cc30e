using System;
using System.Collections;
using Extensions;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>プレイヤーを登録</summary>
[System.Serializable]
internal sealed class MessageUserSignUp : Message
{
    internal MessageUserSignUp(FinishedCallback onFinished) : base(onFinished)
    {
        this.Request = new MessageSendData();
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/sign_up";
    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string TEST_RESPONSE =
        "{\"session_id\":\"0123456789\",\"username\":\"testuser\",\"password\":\"testpass\",\"logged_in_at\":0,}";

    /// <inheritdoc/>
    protected override void OnClearState()
    {
        base.OnClearState();
        this.IsMultipleRegistered = false;
    }

    /// <inheritdoc/>
    protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
    {

        if (!success)
        {
            switch (resultCode)
            {
            case MessageResultCode.ALREADY_DEVICE_TOKEN:
                this.IsMultipleRegistered = true;
                success = true;
                break;
            }
        }

        return true;
    }

    /// <summary>同じ端末から登録して、既にアクセス出来なくなっているプレイヤーではないか</summary>
    internal bool IsMultipleRegistered { get; private set; }

    /// <summary>リクエストデータ</summary>
    [System.Serializable]
    private class MessageSendData : MessageUserLogin.CommonSendData
    {
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>セッションID</summary>
        internal string session_id;
        /// <summary>ユーザー名</summary>
        internal string username;
        /// <summary>パスワード</summary>
        internal string password;
        /// <summary>ログイン日時</summary>
        internal UnixTimeForUtc logged_in_at = new UnixTimeForUtc();
    }
}
