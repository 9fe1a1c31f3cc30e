using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// ギルド掲示板 投稿メッセージの取得
/// </summary>
[Serializable]
sealed class MessageGuildBoardGetMessages : MenuMessageBase
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild_board/get_messages";

	/// <summary>取得数(基準値)</summary>
	internal static readonly int	GetCountMax	= 20;
	

	private int			offset;
	/// <summary>
	/// Both constructors assign count, so this initializer is never the final value.
	/// </summary>
	private int			count	= GetCountMax;


	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildBoardGetMessages(FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		// The defaults request the first page: offset 0, GetCountMax items.
		this.offset			= 0;
		this.count			= GetCountMax;
	}

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="offset">取得数 結果の取得を開始する位置</param>
	/// <param name="count">取得数</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageGuildBoardGetMessages(	int offset, int count,
											FinishedCallback onFinished)
		: base(IsErrorSupport, onFinished)
	{
		this.offset			= offset;
		this.count			= count;
	}


	/// <summary>
	/// Determines whether is error support the specified resultCode.
	/// </summary>
	/// <returns><c>true</c> if is error support the specified resultCode; otherwise, <c>false</c>.</returns>
	/// <param name="resultCode">Result code.</param>
	private static bool IsErrorSupport (MessageResultCode resultCode) {
		Debug.Log ( "MessageGuildBoardGetMessages.IsErrorSupport() S resultCode:" + resultCode );

		// This always returns false, so no result code is claimed here.
		bool ret		= false;

		Debug.Log ( "MessageGuildBoardGetMessages.IsErrorSupport() E Ret:" + ret );
		return ret;
	}


	protected override bool OnSendContent (ref string url, ref System.Collections.IDictionary data)
	{
		// Count and offset are always appended, even when zero or negative. For example, offset 20
		// and count 20 ask for the second page as "&count=20&offset=20".
		url			+= string.Format("&count={0}", 		count);
		url			+= string.Format("&offset={0}", 	offset);
		return true;
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
	}

	
	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<GuildBoardMessageData> messages;
	}
}
