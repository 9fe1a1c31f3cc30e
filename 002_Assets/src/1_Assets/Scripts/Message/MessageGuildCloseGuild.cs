/*
 * Sends a close-guild request with an empty body. onFinished is optional, and the reply, which has
 * no fields, is not applied to game state.
 */
using System.Reflection;

[System.Serializable]
sealed class MessageGuildCloseGuild : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/close_guild";

	internal MessageGuildCloseGuild(FinishedCallback onFinished = null)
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
