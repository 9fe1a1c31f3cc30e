/*
 * Loads the profile user's sent and received mail history from the server in pages and feeds it
 * into the shared mail record list in send-and-receive mode. RunInit resets the paging state,
 * fetches the first page through RunMessageMailReceiveBothWays, and then builds the list.
 * OnRecordListPullupRelease fetches the next page when the list is pulled up and appends it. Each
 * direction keeps its own offset and request count between calls. Pull-up loading is switched off
 * once no more mail arrives or the loaded total reaches HistoryRecordMax.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
ProfileAdditionalContentSubMailbox
プロフィールの下に表示される送受信状態を記録する
*/
[Serializable]
internal sealed class ProfileAdditionalContentSubMailbox : MailContentSubBase
{
	[SerializeField]
	private ProfileAdditionalContent profileContent = null;
	private MessageMailReceiveBothWays msg = null;
	/// <summary>
	/// Offsets advance by the number of mails each reply returned, so the next request starts after
	/// what is already loaded.
	/// </summary>
	private int reqNextOffsetSend = 0;
	private int reqNextOffsetReceive = 0;
	/// <summary>
	/// Set to zero once that direction returns an empty page, so later requests ask for none of it.
	/// </summary>
	private int countSend = MessageMailReceiveBothWays.GetCountMax;
	private int countReceive = MessageMailReceiveBothWays.GetCountMax;
	/// <summary>
	/// Cap on the combined number of mails from both directions shown in the list.
	/// </summary>
	internal static readonly Int32	HistoryRecordMax		= 100;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());

		// Resetting here makes every init start again from the first page.
		reqNextOffsetSend = 0;
		countSend = MessageMailReceiveBothWays.GetCountMax;
		reqNextOffsetReceive = 0;
		countReceive = MessageMailReceiveBothWays.GetCountMax;
		yield return StartCoroutine(RunMessageMailReceiveBothWays());
		MessageMailReceiveBothWays.MessageRecieveData recieve = null;
		if (msg != null)
		{ recieve = msg.result as MessageMailReceiveBothWays.MessageRecieveData; }
		List<MailData> listMail = new List<MailData>();
		if (recieve != null)
		{ foreach (var it in msg.mails) { listMail.Add(it); } }
		yield return StartCoroutine(base.RunInit(listMail, MenuRecordMail.Mode.SendAndReceive, profileContent.userProfile.id, profileContent.userProfile.char_name));
		if (recieve != null)
		{
			// Pull-up loading is offered only when either direction came back with a full page.
			if ((recieve.sent_mails.Count >= MessageMailReceiveBothWays.GetCountMax) || (recieve.receive_mails.Count >= MessageMailReceiveBothWays.GetCountMax))
			{ recordListOutside.PullupEnable(); }
		}
	}

	internal override IEnumerator RunEnd()
	{
		 yield return StartCoroutine(base.RunEnd());
	}

	private IEnumerator RunMessageMailReceiveBothWays()
	{
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		// Built fresh on each call from the current offsets and counts, so the paging state below
		// must be updated before the next call.
		msg = new MessageMailReceiveBothWays(profileContent.userProfile.id, reqNextOffsetSend, countSend, reqNextOffsetReceive, countReceive, null);
		msg.SetSystemBlind();
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont, null, null, MenuUtility.GetText("C_MENU_MAIL_LIST_GET_ERROR"),
			delegate(MessageResultCodeUtility.AfterExpectAction _afterAction)
			{
				msgAfterAction = _afterAction;
			}));
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			MessageMailReceiveBothWays.MessageRecieveData recieve = msg.result as MessageMailReceiveBothWays.MessageRecieveData;
			if (recieve != null)
			{
				int receiveCountSend = 0;
				int receiveCountReceive = 0;
				if (recieve.sent_mails != null)
				{
					receiveCountSend = recieve.sent_mails.Count;
					reqNextOffsetSend += receiveCountSend;
					if (receiveCountSend == 0) { countSend = 0; }
				}
				if (recieve.receive_mails != null)
				{
					receiveCountReceive = recieve.receive_mails.Count;
					reqNextOffsetReceive += receiveCountReceive;
					if (receiveCountReceive == 0) { countReceive = 0; }
				}
				int receiveCount = receiveCountSend + receiveCountReceive;
				int sum = reqNextOffsetSend + reqNextOffsetReceive;
				// Example: offsets of 60 and 40 give a sum of 100, which reaches the cap and stops
				// further pull-up loading even though mail was returned.
				if ((receiveCount == 0) || (sum >= HistoryRecordMax))
				{ if (recordListOutside != null) { recordListOutside.PullupDisable(); } }
			}
		}
	}

	internal IEnumerator OnRecordListPullupRelease()
	{
		// Input stays locked from here until RetControl at the end, covering both the fetch and
		// the append.
		content.SetControl(false);

		yield return StartCoroutine(RunMessageMailReceiveBothWays());
		if (msg != null)
		{
			MessageMailReceiveBothWays.MessageRecieveData recieve = msg.result as MessageMailReceiveBothWays.MessageRecieveData;
			if (recieve != null)
			{
				if (msg.mails != null)
				{
					List<MailData> listMail = new List<MailData>(msg.mails);
					// Example: with 90 mails already listed and 20 returned, overCnt is 10, so the
					// last 10 are dropped and the list ends at exactly 100.
					int overCnt = recordListOutside.Count + listMail.Count - HistoryRecordMax;
					if (overCnt > 0)
					{
						int idx = listMail.Count - overCnt;
						listMail.RemoveRange(idx, overCnt);
					}
					yield return StartCoroutine(RunAdd(listMail, MenuRecordMail.Mode.SendAndReceive, profileContent.userProfile.id, profileContent.userProfile.char_name));
					if (msg.mails.Count == 0) { recordListOutside.PullupDisable(); }
				}
			}
		}
		content.RetControl();
	}
}
