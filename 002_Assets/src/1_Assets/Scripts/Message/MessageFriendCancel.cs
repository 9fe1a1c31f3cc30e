/*
 * Sends a request that cancels a pending friend request to one target user id. The reply carries
 * no fields, and ReflectedGame leaves local game state untouched.
 */
using System.Reflection;

[System.Serializable]
sealed class MessageFriendCancel : MessageFriend
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/cancel";

	internal MessageFriendCancel(int targetUserId, FinishedCallback onFinished)
		: base(onFinished)
	{
		MessageSendData sendData = new MessageSendData();
		sendData.target_user_id = targetUserId;
		this.SendData = sendData;
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
	}

	[System.Serializable]
	internal class MessageSendData : DataBasis
	{
		internal	int	target_user_id;
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
	}
}
