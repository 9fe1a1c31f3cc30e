/*
 * Declares only the request path and passes the finished and error-dialog callbacks to Message,
 * adding no send data, receive data or result handling of its own.
 */
using System;

/// <summary>
/// サーバーへ現在時間を問い合わせるメッセージです.
/// 取得が成功すると、サーバーが管理している現在時間に更新され、
/// GetDateTime で現在時刻を取得できます.
/// </summary>
[Serializable]
sealed class MessageApplicationGetTime : Message
{
	[System.Reflection.Obfuscation( Exclude = true )] internal static readonly string URL = "//{0}/{1}/application/get_time";

	/// <summary>
	/// Constructor.
	/// </summary>
	internal MessageApplicationGetTime(FinishedCallback onFinished, ErrorDialogCallback onErrorDialog) : base(onFinished, onErrorDialog)
	{
	}
}
