using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// 受信メール 取得
/// </summary>
[Serializable]
sealed class MessageMailReceive : MessageMail
{
	/// <summary>リクエスト先URL</summary>
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mail/receive";

	/// <summary>取得数(基準値)</summary>
	internal static readonly int	GetCountMax	= 20;
	
	private int	offset;
	private int count	= GetCountMax;


	/// <summary>
	/// 受信メール取得コンストラクタ
	/// </summary>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageMailReceive(FinishedCallback onFinished = null)
		: base(onFinished)
	{
		// The defaults request the first page: offset 0, GetCountMax mails.
		this.offset			= 0;
		this.count			= GetCountMax;
	}


	/// <summary>
	/// 受信メール取得コンストラクタ
	/// </summary>
	/// <param name="offset">取得数 結果の取得を開始する位置</param>
	/// <param name="count">取得数</param>
	/// <param name="onFinished">Callback method when finished</param>
	internal MessageMailReceive(int offset, int count,
										FinishedCallback onFinished = null)
		: base(onFinished)
	{
		this.offset			= offset;
		this.count			= count;
	}


	/// <summary>
	/// Offset and count are always appended, including zero or negative values.
	/// </summary>
	protected override bool OnSendContent (ref string url, ref System.Collections.IDictionary data)
	{
		url			+= string.Format("&offset={0}", 	offset);
		url			+= string.Format("&count={0}", 	count);
		return true;
	}


	/// <summary>
	/// 各画面との疎通処理関数を行う.
	/// </summary>
	internal override void ReflectedGame()
	{
		// This resets the home-info timestamp after mail is fetched.
		GameManager.ClearLastUpdateHomeInfoTime ();
	}


	[Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<MailSendData> mails;
	}
}
