using System;
using System.Reflection;
using System.Collections.Generic;

/// <summary>
/// 拡散盛況状況チェック 送信要求
/// </summary>
[Serializable]
class MessageInvitationCheckInvitation : MenuMessageBase
{
    /// <summary>リクエスト先URL</summary>
    [Obfuscation(Exclude = true)]
    internal static readonly string URL = "//{0}/{1}/invitation/check_invitation";

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="sendData">送信データ</param>
    /// <param name="onFinished">コールバック関数</param>
    internal MessageInvitationCheckInvitation(MessageSendData sendData,
                                              FinishedCallback onFinished = null)
		: base(IsErrorSupport, onFinished)
	{
        // The caller builds the payload and fills identification_key and device_token.
        this.messageSendData = sendData;
    }


    /// <summary>
    /// エラー処理.
    /// </summary>
    private static bool IsErrorSupport(MessageResultCode resultCode)
    {
		Debug.Log ( "MessageInvitationCheckInvitation.IsErrorSupport() S resultCode:" + resultCode );

        // This depends on enum declaration order. Every code from ERROR_ALREADY_RECEIVE_BONUS
        // through ERROR_DATABASE, inclusive, is claimed, so adding codes inside that span changes
        // the handling.
        bool ret = false;

		// Comment in/out in the bottom line changes the error handling.(true = handled by DefaultWindow.OnErrorStatus   false = handled by DefaultWindow.Finished)
		if ( ( resultCode >= MessageResultCode.ERROR_ALREADY_RECEIVE_BONUS ) && ( resultCode <= MessageResultCode.ERROR_DATABASE ) ) 
		{
			// エラー処理あり.
			ret = true;
		}

		Debug.Log ( "MessageInvitationCheckInvitation.IsErrorSupport() E Ret:" + ret );
        return ret;
    }
    
    /// <summary>
    /// 各画面との疎通処理関数を行う.
    /// </summary>
    internal override void ReflectedGame()
    {
        var recieveData = this.recieveData as MessageRecieveData;
		// Granted delivery items are merged first, then the user record is replaced.
		GameManager.UpdateOwnedDatas (recieveData.user_delivery_items);
          // ユーザー情報
        GameManager.UserData.Value = recieveData.user;
		// This resets the home-info timestamp that MessageHomeGetHomeInfo records.
		GameManager.ClearLastUpdateHomeInfoTime ();
    }

    /// <summary>
    /// メッセージ 送信用データ
    /// </summary>
    [Serializable]
    internal class MessageSendData : DataBasis
    {
		internal string identification_key;
		internal string device_token;
	}



	/// <summary>
	/// メッセージ 応答用データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData user;
		internal List<DeliveryItemData> user_delivery_items;	// 付与したアイテム

	}
}
