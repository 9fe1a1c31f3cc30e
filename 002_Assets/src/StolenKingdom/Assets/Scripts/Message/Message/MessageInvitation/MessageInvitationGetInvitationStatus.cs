using System;
using System.Reflection;

/// <summary>
/// 拡散盛況情報 取得 送信要求
/// </summary>
[Serializable]
class MessageInvitationGetInvitationStatus : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/invitation/get_invitation_status";

		
	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">コールバック関数</param>
	internal MessageInvitationGetInvitationStatus(FinishedCallback onFinished = null)
		: base(IsErrorSupport, onFinished)
	{
	}

	/// <summary>
	/// エラー処理.
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log ( "MessageInvitationGetInvitationStatus.IsErrorSupport() S resultCode:" + resultCode );
		// This always returns false, so no result code is claimed here.
		bool ret = false;
		
		Debug.Log ( "MessageInvitationGetInvitationStatus.IsErrorSupport() E Ret:" + ret );
		return ret;
	}

	/// <summary>
	/// メッセージ 応答用データ
	/// </summary>
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		/// <summary>
		/// This response is not copied into GameManager, because no ReflectedGame override is shown
		/// in this class.
		/// </summary>
		internal int invitation_count;	// 拡散者数
		internal bool invited;	// 拡散状態
	}
}
