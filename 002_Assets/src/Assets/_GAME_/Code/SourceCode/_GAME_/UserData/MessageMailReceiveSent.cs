/*
 * Requests one page of sent mail, with offset and count url parameters that default to 0 and
 * GetCountMax (20). ReflectedGame changes no game state, so callers read the mails list from the
 * received data themselves.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MessageMailReceiveSent : MessageMail
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mail/receive_sent";

	internal static readonly int GetCountMax = 20;

	private int offset = 0;
	private int count = GetCountMax;

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
		internal List<MailRecipientData> mails;
	}

	internal MessageMailReceiveSent(Message.FinishedCallback onFinished = null)
	: base(onFinished)
	{
		this.offset = 0;
		this.count = GetCountMax;
	}

	internal MessageMailReceiveSent(int offset,
									int count,
									Message.FinishedCallback onFinished = null)
	: base(onFinished)
	{
		this.offset = offset;
		this.count = count;
	}

	protected override bool OnSendContent(ref string url, ref System.Collections.IDictionary data)
	{
		// For example, new MessageMailReceiveSent(40, 20) appends "&offset=40&count=20".
		url += string.Format("&offset={0}", this.offset);
		url += string.Format("&count={0}", this.count);

		return true;
	}

	internal override void ReflectedGame()
	{
	}
}
