/*
 * Fills the sent-requests tab with the inviting entries of the content's friend data in Send mode,
 * and sets the text shown when that list is empty. The error-level log calls mark the start and
 * end of init.
 */
using System.Collections;

// ====================================
// 4. FriendListContentSubFriendSend
// 送信
// ====================================
[System.Serializable]
internal sealed class FriendListContentSubFriendSend : FriendListContentSubBase
{
	internal override IEnumerator RunInit()
	{
		Debug.LogError("FriendListContentSubFriendSend.Init() S");
		FriendListContent content = this.content as FriendListContent;
		yield return StartCoroutine(RunInit(content.friendData.inviting, MenuRecordFriend.Mode.Send));
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_FRIENDLIST_NONE_SEND"));
		Debug.LogError("FriendListContentSubFriendSend.Init() E");
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
}
