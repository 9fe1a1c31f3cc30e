/*
 * Fills the received-requests tab with the invited entries of the content's friend data in Receive
 * mode, then sets the text shown when that list is empty.
 */
using System.Collections;

// ====================================
// 3. FriendListContentSubFriendReceive
// 受信
// ====================================
[System.Serializable]
internal sealed class FriendListContentSubFriendReceive : FriendListContentSubBase
{
	internal override IEnumerator RunInit()
	{
		FriendListContent content = this.content as FriendListContent;
		yield return StartCoroutine(RunInit(content.friendData.invited, MenuRecordFriend.Mode.Receive));
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_FRIENDLIST_NONE_RECEIVE"));
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
}
