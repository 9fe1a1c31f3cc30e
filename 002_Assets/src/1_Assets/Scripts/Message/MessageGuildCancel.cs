/*
 * Sends a guild cancel request with an empty body. onFinished is optional, the reply has no
 * fields, and ReflectedGame changes nothing locally.
 */
using System.Reflection;

[System.Serializable]
sealed class MessageGuildCancel : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/cancel";

	internal MessageGuildCancel(FinishedCallback onFinished = null)
		: base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		this.SendData = sendData;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
	}
}
