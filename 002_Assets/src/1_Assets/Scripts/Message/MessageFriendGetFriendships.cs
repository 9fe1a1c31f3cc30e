/*
 * Fetches four friend lists: friends, inviting, invited and ban. Only the size of the friends list
 * is applied, stored in GameManager.FriendCount, before the last home update time is reset. The
 * other three lists are not applied here.
 */
using System.Collections.Generic;
using System.Reflection;

[System.Serializable]
sealed class MessageFriendGetFriendships : MessageFriend
{
	[Obfuscation(Exclude = true)]
	internal static readonly string URL = "//{0}/{1}/friend/get_friendships";

	internal MessageFriendGetFriendships(FinishedCallback onFinished)
		: base(onFinished)
	{
	}

	// ゲーム反映
	internal override void ReflectedGame()
	{
		MessageRecieveData recvData = this.RecieveData as MessageRecieveData;
		GameManager.FriendCount = recvData.friends.Count;

		// ホーム情報を再取得させる
		GameManager.ClearLastUpdateHomeInfoTime();
	}

	[System.Serializable]
	internal class MessageRecieveData:DataBasis
	{
		internal	List<FriendStatusData>	friends;
		internal	List<FriendStatusData>	inviting;
		internal	List<FriendStatusData>	invited;
		internal	List<FriendStatusData>	ban;
	}
}
