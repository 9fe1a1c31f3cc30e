/*
 * Fetches the user's succession key together with the time the login password was last changed,
 * and offers helpers that read these from the stored reply. IsExpiredPassword is true only when
 * the change time is unset. IsChangedPassword also compares the change time with the user's
 * creation time from GameManager. The helpers are for use after the reply arrives.
 */
using System;
using System.Collections;

[Serializable]
internal sealed class MessageUserGetSuccessionKey : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_succession_key";
    /// <summary>
    /// 送信データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis {
    }


    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis {
        internal String succession_key;
        internal UnixTimeForUtc login_password_changed_at;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
	internal MessageUserGetSuccessionKey(
        FinishedCallback onFinished
	)
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
    }

    /// <summary>
    /// 指定のサーバーレスポンスコードのときにエラーメッセージを表示するか
    /// </summary>
    /// <param name="resultCode">サーバーレスポンスコード</param>
    /// <returns>
    /// true:エラーメッセージを表示しない
    /// </returns>
	static bool IsErrorSupport(MessageResultCode resultCode) {
        Debug.Log("MessageUserGetSuccessionKey.IsErrorSupport() S resultCode:" + resultCode);
		bool Ret = false;
        Debug.Log("MessageUserGetSuccessionKey.IsErrorSupport() E Ret:" + Ret);
		return Ret;
	}

    protected override bool OnNetworkFinishedContent(ref bool success, ref MessageResultCode resultCode, IDictionary data) {
        // Adds nothing to the base handling; the base result is returned as is.
        bool Ret = base.OnNetworkFinishedContent(ref success, ref resultCode, data);
        return Ret;
    }

    //-------------------------------------
    //アプリケーションから利用出来るように
    //-------------------------------------

	/// <summary>
	/// 事前引き継ぎキー取得
	/// </summary>
	/// <returns></returns>
	internal String getSuccessionKey() {
		var refreshMessage = receivedData as MessageRecieveData;
		return refreshMessage.succession_key;
	}
	/// <summary>
	/// 初回ログインかどうか
	/// </summary>
	/// <returns></returns>
	internal bool IsExpiredPassword() {
		bool Ret=false;
		var refreshMessage = receivedData as MessageRecieveData;
		// True only when the change time equals default(UnixTime).
		if (refreshMessage.login_password_changed_at == default(UnixTime)) {
			Ret=true;
		}
		return Ret;
	}

	/// <summary>
	/// パスワード変更日時を更新すべきかどうか
	/// </summary>
	/// <returns></returns>
	internal bool IsChangedPassword() {
		bool Ret=false;
		var refreshMessage = receivedData as MessageRecieveData;
        // An unset change time returns true at once, before GameManager's user data is read.
        if (refreshMessage.login_password_changed_at == default(UnixTime))
        {
            Ret = true;
            return Ret;
        }
        System.DateTime TimeCreated = GameManager.UserData.ReferenceValue.created_at.ToDateTime();
        System.DateTime TimeLogin = refreshMessage.login_password_changed_at.ToDateTime();
        var luTimeToLogin = TimeLogin - TimeCreated;
        // True when the password change came more than 30000 ms after account creation. Example:
        // created at time t and changed at t plus 45 s gives 45000 ms, so true; a 10 s gap gives
        // 10000 ms, so false.
        if ( luTimeToLogin.TotalMilliseconds>30000){
            Ret = true;
		}
		return Ret;
	}
}
