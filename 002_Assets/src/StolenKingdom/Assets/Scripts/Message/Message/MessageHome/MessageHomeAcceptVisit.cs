using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 訪問の許可 応答
/// </summary>
[Serializable]
sealed class MessageHomeAcceptVisit : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL					= "//{0}/{1}/home/accept_visit";

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="is_accept">応答可否</param>
	/// <param name="visitorId">応答対象ID</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageHomeAcceptVisit(bool is_accept, int visitorId,
									FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		// The bool is sent as an int: true becomes 1 and false becomes 0.
		messageSendData	= new MessageSendData()
		{
			waiting_visitor_id		= visitorId,
			accept_state 			= ( is_accept ? 1 : 0 ),
		};
	}


	/// <summary>
	/// detect error.
	/// </summary>
	private static bool IsErrorSupport (MessageResultCode resultCode)
	{
		// This always returns false, so no result code is claimed here.
		bool ret		= false;

		return ret;
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
		var recieveData		= base.recieveData as MessageRecieveData;
		
		// Only the user record is applied. The visitor list and the visitor rewards stay on the
		// response for callers.
		GameManager.UserData.Value	= recieveData.user;

	}


	[Serializable]
	internal class MessageSendData : DataBasis
	{
		/// <summary>
		/// The constructor always overwrites both initializers of 1.
		/// </summary>
		internal int 	waiting_visitor_id		= 1;		// 対象ID
		internal int 	accept_state			= 1;		// 応答可否
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal UserData                           user;	// ユーザー情報
		/// <summary>
		/// This includes visitors who have not yet been answered.
		/// </summary>
		internal List<UserProfileSetDataVisitor>    visitors;	// (未応答含む)全訪問者
		internal int                                visitor_action_point;	// (訪問者が訪問受付で得た)行動力
		internal int                                visitor_class_point;	// (訪問者が訪問受付で得た)クラスポイント
		internal int                                visitor_exp;	// (訪問者が訪問受付で得た)経験値
		internal List<DeliveryItemData>             visitor_items;					// (訪問者が訪問受付で得たアイテム)
	}
}
