/*
 * Shows sent mail history in pages fetched with MessageMailReceiveSent, the same way the received
 * page does. RunInit resets the offset, fetches the first page and builds the list through the
 * base RunInit in Send mode; a pull-up on the list calls OnRecordListPullupRelease, which fetches
 * the next page and appends it with RunAdd. The msg, reqNextOffset and mode fields are shared
 * between these calls, and the sent count in the title follows the list's record count.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

[Serializable]
internal sealed class MailContentSubHistorySend : MailContentSubBase
{
	// ========================================================================
	// 初期化・解放.
	internal override IEnumerator RunInit()
	{
		// 送信一覧取得.
		reqNextOffset = 0;
		// Forced to Send on every init, so both the first list and later pull-up batches build
		// records in Send mode.
		mode = MenuRecordMail.Mode.Send;
		yield return StartCoroutine( RunMessageMailReceiveSent() );

		MessageMailReceiveSent.MessageRecieveData recieve = null;
		if ( msg != null )
		{
			recieve = msg.recieveData as MessageMailReceiveSent.MessageRecieveData;
		}

		List<MailData> listMail = new List<MailData>();

		if ( recieve != null )
		{
			foreach ( MailData data in recieve.mails )
			{
				listMail.Add( data );
			}
		}

		yield return StartCoroutine( RunInit( listMail, this.mode ) );

		// Pull-up loading is offered only when the first page came back full.
		if ( recieve != null &&
			 recieve.mails.Count >= MessageMailReceiveSent.GetCountMax )
		{
			recordListOutside.PullupEnable();
		}

		// お知らせ件数更新.
		if ( recordListOutside != null )
		{
			content.titleAmount.SetMailSendNow( recordListOutside.Count );
			content.TitleAmountRenew();
		}
	}
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine( base.RunEnd() );
	}

	// 送信一覧取得.
	IEnumerator RunMessageMailReceiveSent()
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction =
			MessageResultCodeUtility.AfterExpectAction.Non;

		int count = MessageMailReceiveSent.GetCountMax;

		// Same cap as the received page: offset plus count is held to HistoryRecordMax, and a
		// count of 0 sends nothing and turns pull-up off.
		if ( reqNextOffset + count > MailContent.HistoryRecordMax )
		{
			count = MailContent.HistoryRecordMax - reqNextOffset;
		}

		// Cleared first so callers see null when no request was made.
		msg = null;

		if ( count > 0 )
		{
			msg = new MessageMailReceiveSent( reqNextOffset, count );
			msg.isMenuMessage = true;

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

		// The offset advances only on success, by the mails actually returned, so a failed page is
		// requested again.
		if ( msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success )
		{
			MessageMailReceiveSent.MessageRecieveData recieve =
				msg.recieveData as MessageMailReceiveSent.MessageRecieveData;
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
		_Log.W( "MailContentSubHistorySend.OnRecordListPullupRelease() S" );

		content.SetControl( false );

		// 送信一覧取得.
		yield return StartCoroutine( RunMessageMailReceiveSent() );

		if ( msg != null )
		{
			List<MailData> listMail = new List<MailData>();

			MessageMailReceiveSent.MessageRecieveData recieve =
				msg.recieveData as MessageMailReceiveSent.MessageRecieveData;

			if ( recieve != null && recieve.mails != null )
			{
				foreach ( MailData data in recieve.mails )
				{
					// Inserting at index 0 reverses the received order before the batch is
					// appended.
					listMail.Insert( 0, data );
				}

				yield return StartCoroutine( RunAdd( listMail, this.mode ) );

				// An empty page ends paging by turning pull-up off.
				if ( recieve.mails.Count == 0 )
				{
					recordListOutside.PullupDisable();
				}

				// お知らせ件数更新.
				if ( recordListOutside != null )
				{
					content.titleAmount.SetMailSendNow( recordListOutside.Count );
					content.TitleAmountRenew();
				}
			}
		}

		content.RetControl();

		_Log.W( "MailContentSubHistorySend.OnRecordListPullupRelease() E" );
	}

	// ========================================================================
	// プライベート変数.
	MessageMailReceiveSent msg;
	/// <summary>
	/// Next offset for the server request, equal to the number of sent mails fetched since RunInit.
	/// </summary>
	int reqNextOffset;
	MenuRecordMail.Mode mode = MenuRecordMail.Mode.Send;
	// ------------------------------------------------------------------------.
}
