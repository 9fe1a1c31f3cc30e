/*
 * Fetches mail exchanged with one user in both directions and merges it into a single list ordered
 * by time. The constructors set the target user and separate paging for the sent and received
 * sides, and OnSendContent writes these as url parameters. ReflectedGame interleaves the two
 * returned lists into mails by created_at, then clears GameManager's last home info update time.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMailReceiveBothWays : MessageMail
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mail/receive_both_ways";

	internal static readonly int GetCountMax = 20;

	private int targetUserId;
	/// <summary>
	/// The sent side has its own offset and limit, and the received side has the pair below. Both
	/// default to 0 and GetCountMax.
	/// </summary>
	private int offsetSend = 0;
	private int countSend = GetCountMax;

	private int offsetReceive = 0;
	private int countReceive = GetCountMax;

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<MailRecipientData> sent_mails;

		internal List<MailSendData> receive_mails;
	}

	internal List<MailData> mails = new List<MailData>();

	internal MessageMailReceiveBothWays(int targetUserId, Message.FinishedCallback onFinished)
	: base(onFinished)
	{
		this.targetUserId = targetUserId;
		this.offsetSend = 0;
		this.countSend = GetCountMax;

		this.offsetReceive = 0;
		this.countReceive = GetCountMax;
	}

	internal MessageMailReceiveBothWays(int targetUserId,
										int offsetSend,
										int countSend,
										int offsetReceive,
										int countReceive,
										Message.FinishedCallback onFinished)
	: base(onFinished)
	{
		this.targetUserId = targetUserId;
		this.offsetSend = offsetSend;
		this.countSend = countSend;

		this.offsetReceive = offsetReceive;
		this.countReceive = countReceive;
	}

	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		// With the short constructor and target 7, this appends
		// "&target_user_id=7&send_offset=0&send_limit=20&receive_offset=0&receive_limit=20".
		url += string.Format("&target_user_id={0}", this.targetUserId);

		url += string.Format("&send_offset={0}", this.offsetSend);
		url += string.Format("&send_limit={0}", this.countSend);

		url += string.Format("&receive_offset={0}", this.offsetReceive);
		url += string.Format("&receive_limit={0}", this.countReceive);

		return true;
	}

	internal override void ReflectedGame()
	{
		MessageMailReceiveBothWays.MessageRecieveData recieveData = this.recieveData as MessageMailReceiveBothWays.MessageRecieveData;

		// mails is rebuilt from scratch on each call, so it holds only the latest response.
		this.mails.Clear();

		int indexSent = 0;
		int indexReceive = 0;
		MailData dataSent = null;
		MailData dataReceive = null;
		// A two-way merge. Each side holds at most one pending item, refilled from its list only
		// after that item has been taken.
		while (true)
		{
			//	読み込みファイル切り替え
			if ((dataSent == null) && (indexSent < recieveData.sent_mails.Count))
			{
				dataSent = recieveData.sent_mails[indexSent];
				indexSent++;
			}
			if ((dataReceive == null) && (indexReceive < recieveData.receive_mails.Count))
			{
				dataReceive = recieveData.receive_mails[indexReceive];
				indexReceive++;
			}
			//	終了判定
			if ((dataSent == null) && (dataReceive == null))
			{
				break;
			}

			// The earlier created_at is taken first, and ties go to the received mail. For
			// example, sent mail at 1 and 5 with received mail at 3 yields 1, 3, 5. The output is
			// fully ordered only if each input list is already ascending.
			MailData d = null;
			if ((dataReceive == null) && (dataSent != null))
			{
				d = dataSent;
				dataSent = null;
			}
			else if ((dataSent == null) && (dataReceive != null))
			{
				d = dataReceive;
				dataReceive = null;
			}
			else if (dataSent.created_at < dataReceive.created_at)
			{
				d = dataSent;
				dataSent = null;
			}
			else
			{
				d = dataReceive;
				dataReceive = null;
			}
			this.mails.Add(d);
		}

		GameManager.ClearLastUpdateHomeInfoTime();
	}

	/// <summary>受信データ</summary>
	internal new DataBasis result
	{
		// Hides the base result and returns RecieveData typed as DataBasis.
		get { return RecieveData; }
	}
}
