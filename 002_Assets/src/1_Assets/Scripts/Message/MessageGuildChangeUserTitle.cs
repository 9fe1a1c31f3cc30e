/*
 * Sends a new title for one guild member. The title parameter is stored as a string in the
 * title_id field, and ReflectedGame changes no local state.
 */
using System.Reflection;

[System.Serializable]
sealed class MessageGuildChangeUserTitle : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/change_user_title";

	internal MessageGuildChangeUserTitle(int userId, string title, FinishedCallback onFinished = null)
		: base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.user_id = userId;
		sendData.title_id = title;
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
		internal	string title_id;
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
	}
}
