/*
 * Requests one user's profile, sending the ID as a query parameter. The reply type adds nothing to
 * UserProfileSetData, and no game state is updated.
 */
using System;
using System.Collections;

[Serializable]
internal sealed class MessageUserGetUserProfile : MenuMessageBase {
    [System.Reflection.ObfuscationAttribute(Exclude = true)]
    internal static readonly string URL = @"//{0}/{1}/user/get_user_profile";
    /// <summary>
    /// 受信データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : UserProfileSetData {
      
    }
	private int userId;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    internal MessageUserGetUserProfile(
		int userId,
        FinishedCallback onFinished = null
    )
        : base(new DelegateIsErrorSupport(IsErrorSupport), onFinished) {
		// Stored for OnSendContent, which is the only place the ID is used.
		this.userId=userId;
    }
    /// <summary>
    /// 指定のサーバーレスポンスコードのときにエラーメッセージを表示するか
    /// </summary>
    /// <param name="resultCode">サーバーレスポンスコード</param>
    /// <returns>
    /// true:エラーメッセージを表示しない
    /// </returns>
	static bool IsErrorSupport(MessageResultCode resultCode) {
        Debug.Log("MessageUserGetUserProfile.IsErrorSupport() S resultCode:" + resultCode);
		bool Ret = false;
        Debug.Log("MessageUserGetUserProfile.IsErrorSupport() E Ret:" + Ret);
		return Ret;
	}
	protected override bool OnSendContent (ref string url, ref IDictionary data){
		// With userId 42 the url gains "&user_id=42"; the method returns true after appending.
		url+=string.Format( @"&user_id={0}" ,this.userId);
		return true;
	}
}
