/*
 * Fetches the rescue status, arrivals, completion and rewards without a payload. Its predicate
 * returns true for the whole rescue code range, and no ReflectedGame override applies the data.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 救助依頼の情報を取得する.
/// </summary>
[Serializable]
internal sealed class MessageRescueGetStatus : MenuMessageBase
{
	internal MessageRescueGetStatus( Message.FinishedCallback onFinished ) : base( new MenuMessageBase.DelegateIsErrorSupport( MessageRescueGetStatus.IsErrorSupport ), onFinished )
	{
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/rescue/get_status";

	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal RescueStatus status;
		internal List<UserListData> rescue_arrival;
		internal UserListData rescue_complete;
		internal Dictionary<int, int> rescue_reward;
	}
	#endregion SERVER RESPONSE

	private static bool IsErrorSupport( MessageResultCode resultCode )
	{
		Debug.WriteLine( "MessageRescueGetStatus.IsErrorSupport() S resultCode:" + resultCode );

		bool ret = false;

		// 救助関連のエラーをスルー
		if ( resultCode >= MessageResultCode.RESCUE_REQUEST_NOT_FOUND && resultCode <= MessageResultCode.IN_RESCUE_REQUEST_GROUP )
		{
			ret = true;
		}

		Debug.WriteLine( "MessageRescueGetStatus.IsErrorSupport() E Ret:" + ret );

		return ret;
	}
}
