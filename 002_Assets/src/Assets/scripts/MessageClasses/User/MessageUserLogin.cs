using System;
using System.Collections;
using Extensions;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;

/// <summary>ログイン</summary>
[System.Serializable]
internal sealed class MessageUserLogin : Message
{
    internal MessageUserLogin(MessageSendData sendData, FinishedCallback onFinished) : base(onFinished)
    {
        Request = sendData;
    }

    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string URL = "//{0}/{1}/user/login";
    [
#if USE_INSPECT
        Inspect(InspectFlags.ShowReadOnly),
#endif
        Obfuscation(Exclude = true)
    ]
    internal static readonly string TEST_RESPONSE =
        "{\"session_id\":\"0123456789\",\"logged_in_at\":0,\"last_logged_in_at\":0,\"ban_status\":0,}";

    /// <inheritdoc/>
    protected override void OnClearState()
    {
        base.OnClearState();
        this.IsBanned = false;
        this.IsInLimit = false;
        this.IsFailLogin = false;
    }

    /// <inheritdoc/>
    protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data)
    {
        if (!success)
        {
            switch (resultCode)
            {
            case MessageResultCode.USER_BANNED:
                this.IsBanned = true;
                success = true;
                break;
            case MessageResultCode.USER_LOCK_OUT:
                this.IsInLimit = true;
                success = true;
                break;
            case MessageResultCode.USER_NOT_FOUND:
            case MessageResultCode.LOGIN_FAILED:
                this.IsFailLogin = true;
                success = true;
                break;
            }
        }
        return true;
    }

    /// <summary>永久BANされていたか</summary>
    internal bool IsBanned { get; private set; }
    /// <summary>制限中か</summary>
    internal bool IsInLimit { get; private set; }
    /// <summary>ログイン失敗か</summary>
    internal bool IsFailLogin { get; private set; }

    /// <summary>リクエストデータ</summary>
    [System.Serializable]
    internal class CommonSendData : DataBasis
    {
        /// <summary>プラットフォーム</summary>
        internal ClientType platform;
        /// <summary>アプリケーションバンドル識別子</summary>
        internal string bundle_id;
        /// <summary>プッシュ通知デバイストークン</summary>
        internal string device_token;

        /// <summary>コンストラクタ</summary>
        internal CommonSendData()
        {
            this.platform = NetworkDefinition.CLIENT_TYPE;
            this.bundle_id = GetDeviceInfo.BundleID();
            this.device_token = GetDeviceInfo.GetDeviceToken();
        }
    }
    /// <summary>リクエストデータ(2)</summary>
    [System.Serializable]
    internal class MessageSendData : MessageUserLogin.CommonSendData
    {
        /// <summary>ユーザー名</summary>
        internal string username;
        /// <summary>パスワード</summary>
        internal string password;
    }
    /// <summary>レスポンスデータ</summary>
    [System.Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>セッションID</summary>
        internal string session_id;
        /// <summary>BAN理由</summary>
        internal BanStatus ban_status;
        /// <summary>ログイン日時</summary>
        internal UnixTimeForUtc logged_in_at = new UnixTimeForUtc();
        /// <summary>前回ログイン日時</summary>
        internal UnixTimeForUtc last_logged_in_at = new UnixTimeForUtc();
    }
}
