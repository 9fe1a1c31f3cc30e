/*
 * Creates a guild from a name, a category id, a policy id and two comments. Only the returned user
 * record is applied, replacing GameManager.UserData. The returned guild data is not applied here.
 */
using System.Reflection;

[System.Serializable]
sealed class MessageGuildCreateGuild : MessageGuild
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/guild/create_guild";

	internal MessageGuildCreateGuild(string name, int category_id, int policy_id, string introduction_comment, string principal_comment, FinishedCallback onFinished = null)
		: base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.name = name;
		sendData.category_id = category_id;
		sendData.policy_id = policy_id;
		sendData.introduction_comment = introduction_comment;
		sendData.principal_comment = principal_comment;
		this.SendData = sendData;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
		MessageRecieveData recvData = this.RecieveData as MessageRecieveData;
		// Replaces the whole stored user record with the server's copy rather than merging
		// individual fields.
		GameManager.UserData.Value = recvData.user;
	}

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal	string				name;
		internal	int					category_id;
		internal	int					policy_id;
		internal	string				introduction_comment;
		internal	string				principal_comment;
		internal	string				url;
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	GuildData				guild;
		internal	UserData			user;
	}
}
