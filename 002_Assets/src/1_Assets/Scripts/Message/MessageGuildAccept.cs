/*
 * Sends a guild accept for one user id. onFinished may be omitted, and ReflectedGame changes no
 * local state.
 */
using System.Reflection;

[System.Serializable]
sealed class MessageGuildAccept : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/accept";

	internal MessageGuildAccept(int userId, FinishedCallback onFinished = null)
		: base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.user_id = userId;
		this.SendData = sendData;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal	int	user_id;
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
	}
}
