using System;
using System.Reflection;

/// <summary>
/// 拡散盛況情報 送受信
/// </summary>
[Serializable]
class MessageInvitationSpread : MenuMessageBase
{
    /// <summary>リクエスト先URL</summary>
    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/invitation/spread";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="sendData">送信データ</param>
    /// <param name="onFinished">コールバック関数</param>
    internal MessageInvitationSpread(MessageSendData sendData,
                                     FinishedCallback onFinished = null)
		: base(IsErrorSupport, onFinished)
	{
        // The caller builds the payload and sets type (0 or 1).
        this.messageSendData = sendData;
    }


    /// <summary>
    /// エラー処理.
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
        Debug.Log ( "MessageInvitationSpread.IsErrorSupport() S resultCode:" + resultCode );

        // Same inclusive enum range as CheckInvitation. It depends on the declaration order of
        // MessageResultCode.
        bool ret = false;

		// Comment in/out in the bottom line changes the error handling.(true = handled by DefaultWindow.OnErrorStatus   false = handled by DefaultWindow.Finished)
		if ( ( resultCode >= MessageResultCode.ERROR_ALREADY_RECEIVE_BONUS ) && ( resultCode <= MessageResultCode.ERROR_DATABASE ) ) 
		{
			// エラー処理あり.
			ret = true;
		}

		Debug.Log ( "MessageInvitationSpread.IsErrorSupport() E Ret:" + ret );
        return ret;
    }
    
    /// <summary>
    /// 各画面との疎通処理関数を行う.
    /// </summary>
    internal override void ReflectedGame()
    {
        // Only the user record is applied from the response.
        var recieveData             = this.recieveData as MessageRecieveData;
          // ユーザー情報
        GameManager.UserData.Value = recieveData.user;
    }

    /// <summary>
    /// メッセージ 送信用データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis
    {
        internal int type;	// 0:コード拡散 1:SNS拡散
    }

    /// <summary>
    /// メッセージ 応答用データ
    /// </summary>
    [Serializable]
    internal class MessageRecieveData : DataBasis
    {
        /// <summary>
        /// This is the only field the response carries.
        /// </summary>
        internal UserData user;
    }
}
