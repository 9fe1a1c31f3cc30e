/*
 * Shows the guild's log history in a scrolling list, filled on init by one paged server request.
 * RunMessageGuildGetLogHistories sizes the request from reqNextOffset so that no more than 100
 * entries are ever asked for in total. It stores the message in msg and, on success, advances
 * reqNextOffset by the number of entries received. RunInit reads msg's received data, creates one
 * record per entry and enables pull-up when a full page came back.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubLog : MenuContentSubBase
{
    [SerializeField]
    private GuildContentRecordLog recordSource;
	/// <summary>
	/// Cap on the total number of entries requested across pages.
	/// </summary>
	private readonly int MessageRecordMax = 100;

    /// <summary>
    /// Last request sent; null when no request was made, which RunInit checks before reading its
    /// data.
    /// </summary>
    private MessageGuildGetLogHistories msg;
	private int reqNextOffset;


    //--------------------------------------------------------------------------------
    // override.
    //--------------------------------------------------------------------------------
    internal override IEnumerator RunInit()
	{
        _Log.W("GuildContentSubLog.RunInit() S");

		yield return StartCoroutine( base.RunInit() );

		// レコードリスト初期化.
		yield return StartCoroutine( RunRecordListInit( this.gameObject ) );
		// なしレコードは無し.
		this.recordListOutside.SetStringRecordNone( string.Empty );
		
		// ログ情報を取得.
		yield return StartCoroutine( RunMessageGuildGetLogHistories() );
		
		// 読み終わりを記憶.
		this.reqNextOffset = 0;
		
		// レコード作成
		MessageGuildGetLogHistories.MessageRecieveData  recieve = null;
		// msg is null when the count came out as 0, and RecieveData may not be of the expected
		// type; both cases skip record creation.
		if( this.msg != null )
		{
			recieve = this.msg.RecieveData as MessageGuildGetLogHistories.MessageRecieveData;
		}
		if( recieve != null )
		{
			// 取得したログ分レコード作成.
			foreach (GuildLogData  data in recieve.histories)
			{
				GuildContentRecordLog	record	= MenuUtility.Clone<GuildContentRecordLog>( null, this.recordSource.gameObject );

				// レコード初期化.
				record.Init( data );

				// レコードリストに追加.
				this.recordListOutside.AddRecord( record, false );
			}
			// 整列.
			this.recordListOutside.ReAlignment();
		}
		
		// これ以上のログがある場合にプルアップを有効に.
		if( recieve != null && recieve.histories.Count>=MessageGuildGetLogHistories.GetCountMax )
		{
			// A page reaching GetCountMax is taken as a sign that more logs exist, so pull-up is
			// enabled; a short page leaves it off.
			this.recordListOutside.PullupEnable();
		}

		// ※異常終了対策.1フレで次フレに進む.
		yield return 0;
		
		_Log.W("GuildContentSubLog.RunInit() E");
	}
	// 終了処理.
	internal override IEnumerator RunEnd()
	{
		_Log.W("GuildContentSubLog.RunEnd() S");		

        yield return StartCoroutine( base.RunEnd() );

		_Log.W("GuildContentSubLog.RunEnd() E");		
	}



	//--------------------------------------------------------------------------------
	// メソッド.
	//--------------------------------------------------------------------------------
	// ログ取得メッセージ実行.
	private IEnumerator RunMessageGuildGetLogHistories()
    {
		MessageResultCodeUtility.AfterExpectAction		msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		// 今回の取得件数.
		int		count;
		count = MessageGuildGetLogHistories.GetCountMax;
		// Example: with offset 90 and a page size of 20, 90 + 20 = 110 exceeds 100, so count
		// becomes 10; at offset 100 count is 0, no request is sent and pull-up is disabled.
		if( ( this.reqNextOffset + count ) > MessageRecordMax )
		{
			count = MessageRecordMax - this.reqNextOffset;
		}

		_Log.W( "ReqNextOffset:"+this.reqNextOffset+" count:"+count );
		
		this.msg = null;
		if( count>0 )
		{
			this.msg = new MessageGuildGetLogHistories( this.reqNextOffset, count );
			yield return StartCoroutine( MenuMessage.Run(
						this.msg
						, MenuMessage.ErrorAction.Cont
						, ( MessageResultCodeUtility.AfterExpectAction _afterAction ) => { msgAfterAction = _afterAction; }
						));
		}
		else
		{
			// これ以上送らない.
			this.recordListOutside.PullupDisable();
		}
		
		// msgAfterAction stays Non when no request was sent, so the offset moves only after a
		// successful fetch.
		if( msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success )
		{
			MessageGuildGetLogHistories.MessageRecieveData	recieve = this.msg.RecieveData as MessageGuildGetLogHistories.MessageRecieveData;
			if( recieve != null && recieve.histories != null )
			{
				// Advancing by the received count rather than the requested count keeps the next
				// offset right when a page comes back short.
				this.reqNextOffset += recieve.histories.Count;
			}
		}
	}
}
