/*
 * Friend history entry with timestamps and a user; AfterSetup clears the local isSendLike flag,
 * which is NonSerialized and so never comes from the stored data.
 */
using System;

[Serializable]
internal sealed class FriendHistroyData : DataBasis
{
	internal readonly UnixTimeForServer time = new UnixTimeForServer();
	internal readonly UserListData user;
	[NonSerialized]
	internal bool isSendLike;
	internal readonly UnixTimeForServer liked_at = new UnixTimeForServer();
	internal readonly UnixTimeForServer commented_at = new UnixTimeForServer();

	private FriendHistroyData()
	{
	}

	public override void AfterSetup()
	{
		this.isSendLike = false;
	}
}
