/// <summary>
/// Carries the requested friend list subscene. It defaults to List and cannot change after
/// construction.
/// </summary>
internal class FriendListContentDelivery
{
	private FriendListContent.SubScene reqMode;
	
	internal FriendListContentDelivery()
	: this(FriendListContent.SubScene.List)
	{
	}
	internal FriendListContentDelivery(FriendListContent.SubScene reqMode)
	{
		this.reqMode = reqMode;
	}
	/// プロパティ：要求モード
	 internal FriendListContent.SubScene ReqMode
	{
		get { return this.reqMode; }
	}
}
