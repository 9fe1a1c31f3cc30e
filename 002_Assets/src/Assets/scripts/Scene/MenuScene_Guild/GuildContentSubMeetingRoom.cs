/*
 * Meeting-room sub content that shows messages in a list set to IrregularInterval mode and appends
 * more records when the list's pull-up is released. RunInit fills the list from records built in a
 * loop, aligns them once and enables pull-up. The release handler adds one further batch and then
 * disables pull-up, so only one extra load happens per init. Both paths call
 * RunMessageGuildBoardGetMessages before building records.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal class GuildContentSubMeetingRoom : MenuContentSubBase
{
    [SerializeField]
    private GuildContentRecordMeeting recordSource;
	internal static readonly int      MessageRecordMax = 200;
	
    private MessageGuildBoardGetMessages    msg;
	private int                             reqNextOffset;

    //--------------------------------------------------------------------------------
    // override.
    //--------------------------------------------------------------------------------
    internal override IEnumerator RunInit()
	{
        _Log.W("GuildContentSubMeetingRoom.RunInit() S");

		yield return StartCoroutine( base.RunInit() );
		
		// 読み終わりを記憶.
		this.reqNextOffset = 0;
		
		// レコードリスト初期化.
		yield return StartCoroutine( RunRecordListInit( this.gameObject ) );
		// The mode is set right after the list is initialised and before any record is added to
		// it.
		this.recordListOutside.SetMode = RecordList.Mode.IrregularInterval;
		this.recordListOutside.SetStringRecordNone( MenuUtility.GetText( "C_MENU_GUILD_MEETING_ROOM_LIST_EMPTY" ) );

		{
			// ログ情報を取得.
			yield return StartCoroutine( RunMessageGuildBoardGetMessages() );
			
			int userId = GameManager.UserData.ReferenceValue.id;
			for( int i = 0; i < 20; i++ )
			{
				GuildBoardMessageData		data = new GuildBoardMessageData();
				data.id = ( i + i );
				data.res_id = ( ( ( i % 3 ) != 2 ) ? 0 : 1 );
				data.user_id = ( userId - i );
				data.char_name = ( "Name" + i );
				if( ( i % 2 ) == 0 )
				{
					data.message = ( "あああああ" + i );
				}
				else
				{
					data.message = ( "１２３４５６７８９０１２３４５６７８９０１２３４５６７８９０１あいうえお" + i ); 
				}
				
				// レコード作成.
				GuildContentRecordMeeting		record	= MenuUtility.Clone<GuildContentRecordMeeting>( null, this.recordSource.gameObject );
				record.Init( data );
				// AddRecord receives the record's GameObject here, without alignment; ReAlignment
				// after the loop aligns the whole batch once.
				this.recordListOutside.AddRecord( record.gameObject, false );
			}
			
			// 整列.
			this.recordListOutside.ReAlignment();

			// これ以上の会話がある場合にプルアップを有効に.
			this.recordListOutside.PullupEnable();
		}

		// ※異常終了対策.1フレで次フレに進む.
		yield return 0;
		
		_Log.W("GuildContentSubMeetingRoom.RunInit() E");
	}
	// 終了処理.
	internal override IEnumerator RunEnd()
    {
		_Log.W("GuildContentSubMeetingRoom.RunEnd() S");		

        yield return StartCoroutine( base.RunEnd() );

		_Log.W("GuildContentSubMeetingRoom.RunEnd() E");		
	}



	//--------------------------------------------------------------------------------
	// メソッド.
	//--------------------------------------------------------------------------------
	// 会議室取得メッセージ実行.
	private IEnumerator RunMessageGuildBoardGetMessages()
	{
		yield break;
	}
	
	
	
	//--------------------------------------------------------------------------------
	// イベント受信関数.
	//--------------------------------------------------------------------------------
	// レコードリストプルアップ解除実行通知.
	internal IEnumerator OnRecordListPullupRelease()
	{
		_Log.W("GuildContentSubMeetingRoom.OnRecordListPullupRelease() S");
		
		// Uses the base content field directly, so this handler does not rely on a GuildContent
		// cast; input stays locked until the batch has been added.
		this.content.SetControl( false );

		// ログ情報を取得.
		yield return StartCoroutine( RunMessageGuildBoardGetMessages() );
		
		{
			int userId = GameManager.UserData.ReferenceValue.id;
			
			for( int i = 0; i < 10; i++ )
			{
				GuildBoardMessageData		data = new GuildBoardMessageData();
				data.id = ( i + i );
				data.res_id = ( ( ( i % 3 ) != 2 ) ? 0 : 1 );
				data.user_id = ( userId - i );
				data.char_name = ( "Name" + i );
				if( ( i % 2 ) == 0 )
				{
					data.message = ( "いいいいい" + i );
				}
				else
				{
					data.message = ( "１２３４５６７８９０１２３４５６７８９０１２３４５６７８９０１かきくけこ" + i ); 
				}
				
				// レコード作成.
				GuildContentRecordMeeting		record	= MenuUtility.Clone<GuildContentRecordMeeting>( null, this.recordSource.gameObject );
				
				// レコード初期化.
				record.Init( data );
				
				// レコードリストに追加.
				this.recordListOutside.AddRecord( record.gameObject );
			}

			// これ以上の会話がない場合にプルアップを無効に.
			this.recordListOutside.PullupDisable();
		}

		// Pull-up stays disabled after this batch until the next RunInit enables it again.
		this.content.RetControl();

		_Log.W("GuildContentSubMeetingRoom.OnRecordListPullupRelease() E");
		
		yield break;
	}
}
