/*
 * Builds the scrolling mail list shared by the sent and received history pages. RunInit clears the
 * page, creates the record list, sets the empty-list message and adds one record per mail, while
 * RunAdd appends a further batch to the existing list. Both lock input through content for their
 * whole run and release it at the end. The two-argument overloads pass 0 and an empty name as the
 * friend profile values.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

[Serializable]
internal class MailContentSubBase : MenuContentSubBase
{

	// ========================================================================
	// 初期化・解放.
	internal virtual IEnumerator RunInit(List<MailData> listMail,
		MenuRecordMail.Mode mode )
	{
		yield return StartCoroutine( RunInit( listMail, mode, 0, String.Empty ) );
	}

	internal virtual IEnumerator RunInit( List<MailData> listMail,
		MenuRecordMail.Mode mode,
		int friendProfileUserId,
		String friendProfileUserName )
	{
		_Log.W( "MailContentSubBase.RunInit() S" );

		// 一旦全消し(アドバイザー戻りなどを考慮).
		yield return StartCoroutine( base.RunInit() );

		content.SetControl( false );

		// レコードリストの作成.
		yield return StartCoroutine(
			RunRecordListInit( this.gameObject, 101 ) );

		// 空の場合.
		String messageEmpty = MenuUtility.GetText( "C_MENU_MAIL_LIST_HISTORY_EMPTY" );
		// A ProfileAdditionalContentSubMailbox instance always gets the friend-history message
		// whatever the mode; otherwise the mode decides, and any other mode keeps the general
		// history message.
		if ( this as ProfileAdditionalContentSubMailbox != null )
		{
			messageEmpty = MenuUtility.GetText( "C_MENU_MAIL_LIST_FRIEND_HISTORY_EMPTY" );
		}
		else
		if ( mode == MenuRecordMail.Mode.Receive )
		{
			messageEmpty = MenuUtility.GetText( "C_MENU_MAIL_LIST_RECEIVE_HISTORY_EMPTY" );
		}
		else
		if ( mode == MenuRecordMail.Mode.Send )
		{
			messageEmpty = MenuUtility.GetText( "C_MENU_MAIL_LIST_SEND_HISTORY_EMPTY" );
		}
		recordListOutside.SetStringRecordNone( messageEmpty );

		// レコードを生成.
		if ( listMail != null )
		{
			for ( int cnt = 0; cnt < listMail.Count; cnt++ )
			{
				MenuRecordMail record = MenuRecordMail.Create();
				// Suffix is the 1-based position in two digits: cnt 0 gives " 01", cnt 11 gives "
				// 12".
				record.name += String.Format( " {0:00}", cnt + 1 );
				recordListOutside.AddRecord( record, false );
				record.Init( listMail[cnt], mode, content.gameObject,
							 friendProfileUserId, friendProfileUserName );
			}
			// Realignment runs once after all records are added rather than per record.
			recordListOutside.ReAlignment();
		}

		content.RetControl();

		_Log.W( "MailContentSubBase.RunInit() E" );
	}
	// ------------------------------------------------------------------------.

	// ========================================================================
	// アップデート系.
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine( base.RunEnd() );
	}

	internal IEnumerator RunAdd( List<MailData> listMail,
		MenuRecordMail.Mode mode )
	{
		yield return StartCoroutine( RunAdd( listMail, mode, 0, String.Empty ) );
	}

	internal IEnumerator RunAdd( List<MailData> listMail,
		MenuRecordMail.Mode mode,
		int friendProfileUserId,
		String friendProfileUserName )
	{
		_Log.W( "MailContentSubBase.RunAdd() S" );

		content.SetControl( false );

		// レコードを生成.
		if ( listMail != null )
		{
			// リストの一覧データ.
			List<MenuRecordMail> listMenuRecordMail = new List<MenuRecordMail>();

			// リストの数.
			int listCountMax = listMail.Count;

			// リストの数分生成.
			for ( int cnt = 0 ;cnt < listCountMax; cnt++ )
			{
				MenuRecordMail record = MenuRecordMail.Create();
				// Names continue past the batch size: with 10 mails the records are named " 11" to
				// " 20".
				record.name += String.Format( " {0:00}", listCountMax + cnt + 1 );
				// Unlike RunInit, records are initialized before they join the list and are then
				// added in one AddRecord call.
				record.Init( listMail[cnt], mode, content.gameObject,
							 friendProfileUserId, friendProfileUserName );

				// リストに入れる.
				listMenuRecordMail.Add( record );
			}

			// リストにまとめて追加.
			recordListOutside.AddRecord( listMenuRecordMail.ToArray() );

			// Waits one frame after a batch is added; with a null list no frame is waited.
			yield return 0;
		}

		content.RetControl();

		_Log.W( "MailContentSubBase.RunAdd() E" );
	}
	// ------------------------------------------------------------------------.
}
