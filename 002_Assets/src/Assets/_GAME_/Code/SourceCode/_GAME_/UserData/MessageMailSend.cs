/// <summary>
/// Sends one mail to a user. The constructor packs the recipient id, message type and text into
/// sendData, and nothing is added to the url. ReflectedGame leaves game state unchanged, and the
/// response class carries no fields.
/// </summary>
[System.Serializable]
internal sealed class MessageMailSend : MessageMail
{
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/mail/send";

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal int user_id;

		internal MailMessageType type;
		internal string message;
	}

	[System.Serializable]
	internal class MessageRecieveData : DataBasis
	{
	}

	internal MessageMailSend(int userId, MailMessageType type, string message, Message.FinishedCallback onFinished)
	: base(onFinished)
	{
		MessageMailSend.MessageSendData sendData = new MessageMailSend.MessageSendData();
		sendData.user_id = userId;
		sendData.type = type;
		sendData.message = message;
		this.sendData = sendData;
	}

	internal override void ReflectedGame()
	{
	}
}
