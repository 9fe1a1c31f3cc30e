/*
 * Fetches the rescue request list into rescue_arrival. ReflectedGame applies none of that data and
 * only calls GameManager.ClearLastUpdateHomeInfoTime.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 救助依頼リスト取得.
/// </summary>
[Serializable]
internal sealed class MessageRescueGetRequests : Message
{
	internal MessageRescueGetRequests( Message.FinishedCallback onFinished ) : base( onFinished )
	{
	}

	#region SERVER RESPONSE
	[System.Reflection.ObfuscationAttribute( Exclude = true )]
	internal static readonly string URL = "//{0}/{1}/rescue/get_requests";

	// 結果
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<RescueRequestData> rescue_arrival;
	}
	#endregion SERVER RESPONSE

	/// <summary>
	/// Runs without reading RecieveData, so it does not depend on the response contents.
	/// </summary>
	internal override void ReflectedGame()
	{
		GameManager.ClearLastUpdateHomeInfoTime();
	}
}
