/*
 * Shows received mail history in pages fetched with MessageMailReceive. RunInit resets the offset,
 * fetches the first page and builds the list through the base RunInit; a pull-up on the list calls
 * OnRecordListPullupRelease, which fetches the next page and appends it with RunAdd. The msg and
 * reqNextOffset fields carry the last request and the next read position between these calls.
 * After each load the received count in the title is set to the list's record count.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

[Serializable]
internal sealed class MailContentSubHistoryReceive : MailContentSubBase
{
	// ========================================================================
	// 初期化・解放.
	internal override IEnumerator RunInit()
	{
		_Log.W( "MailContentSubHistoryReceive.RunInit() S" );

		// 受取一覧取得.
		reqNextOffset = 0;
		yield return StartCoroutine( RunMessageMailReceive() );

		MessageMailReceive.MessageRecieveData recieve = null;
		if ( msg != null )
		{
			recieve = msg.recieveData as MessageMailReceive.MessageRecieveData;
		}

		List<MailData> listMail = new List<MailData>();

		if ( recieve != null )
		{
			foreach ( MailData data in recieve.mails )
			{
				listMail.Add( data );
			}
		}

		yield return StartCoroutine(
			RunInit( listMail, MenuRecordMail.Mode.Receive ) );

		// Pull-up loading is offered only when the first page came back full; a shorter page means
		// nothing more to fetch.
		if ( recieve != null
			 && recieve.mails.Count >= MessageMailReceive.GetCountMax )
		{
			recordListOutside.PullupEnable();
		}

		// お知らせ件数更新.
		if ( recordListOutside != null )
		{
			content.titleAmount.SetMailReceiveNow( recordListOutside.Count );
			content.TitleAmountRenew();
		}

		_Log.W( "MailContentSubHistoryReceive.RunInit() E" );
	}
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine( base.RunEnd() );
	}

	// 受取一覧取得.
	IEnumerator RunMessageMailReceive()
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction =
			MessageResultCodeUtility.AfterExpectAction.Non;

		// Page size clamped to the cap: with a page size of 30 and offset 90, count becomes 10; at
		// offset 100 it is 0, no request is sent and pull-up is turned off.
		int count = MessageMailReceive.GetCountMax;

		if ( reqNextOffset + count > MailContent.HistoryRecordMax )
		{
			count = MailContent.HistoryRecordMax - reqNextOffset;
		}

		// Cleared first so callers see null when no request was made.
		msg = null;

		if ( count > 0 )
		{
			msg = new MessageMailReceive( reqNextOffset, count );
			msg.isMenuMessage = true;

			// Errors continue rather than abort, and only the callback's result is kept; msg stays
			// set even when the request failed.
			yield return StartCoroutine( MenuMessage.Run( msg, MenuMessage.ErrorAction.Cont,
				null, null,
				MenuUtility.GetText( "C_MENU_MAIL_LIST_GET_ERROR" ),
				delegate ( MessageResultCodeUtility.AfterExpectAction _afterAction ) {
					msgAfterAction = _afterAction;
				} ) );	// コールバック.
		}
		else
		{
			recordListOutside.PullupDisable();
		}

		// The offset advances only on success, by the number of mails actually returned, so a
		// failed page is requested again on the next pull-up.
		if ( msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success )
		{
			MessageMailReceive.MessageRecieveData recieve =
				msg.recieveData as MessageMailReceive.MessageRecieveData;
			if ( recieve != null && recieve.mails != null )
			{
				this.reqNextOffset += recieve.mails.Count;
			}
		}
	}
	// ------------------------------------------------------------------------.



	// プルダウン通知(引っ張った時).
	internal IEnumerator OnRecordListPullupRelease()
	{
		_Log.W( "MailContentSubHistoryReceive.OnRecordListPullupRelease() S" );

		content.SetControl( false );

		// 受取一覧取得.
		yield return StartCoroutine( RunMessageMailReceive() );

		if ( msg != null )
		{
			List<MailData> listMail = new List<MailData>();

			MessageMailReceive.MessageRecieveData recieve =
				msg.recieveData as MessageMailReceive.MessageRecieveData;

			if ( recieve != null && recieve.mails != null )
			{
				foreach ( MailData data in recieve.mails )
				{
					// Inserting each mail at index 0 reverses the received order before the batch
					// is appended.
					listMail.Insert( 0, data );
				}

				yield return StartCoroutine(
					RunAdd( listMail, MenuRecordMail.Mode.Receive ) );

				// An empty page means the end was reached, so further pull-ups are turned off.
				if ( recieve.mails.Count == 0 )
				{
					recordListOutside.PullupDisable();
				}

				// お知らせ件数更新.
				if ( recordListOutside != null )
				{
					content.titleAmount.SetMailReceiveNow( recordListOutside.Count );
					content.TitleAmountRenew();
				}
			}
		}

		content.RetControl();

		_Log.W( "MailContentSubHistoryReceive.OnRecordListPullupRelease() E" );
	}

	// ========================================================================
	// プライベート変数.
	MessageMailReceive msg;
	/// <summary>
	/// Next offset for the server request, equal to the number of mails fetched since RunInit.
	/// </summary>
	int reqNextOffset;
	// ------------------------------------------------------------------------.
}
