/*
 * Shows the friend list, or the same records in Mail mode when the content is a MailContent, and
 * refreshes each record's like button every 60 seconds. RunInit schedules the first refresh, and
 * each refresh reschedules itself with Invoke. RunEnd cancels the pending call so the cycle stops
 * when the tab ends.
 */
using System.Collections;
using System.Collections.Generic;

// ====================================
// 1. FriendListContentSubFriendList
// ユーザー一覧（フレンド）
// ====================================
[System.Serializable]
internal sealed class FriendListContentSubFriendList : FriendListContentSubBase
{
	/// <summary>
	/// Seconds between like-button refreshes, passed to every Invoke of the refresh.
	/// </summary>
	internal static readonly float FriendRecordButtonLikeRenewTime = 60.0f;

	internal override IEnumerator RunInit()
	{
		Debug.Log("FriendListContentSubFriendList.RunInit() S");
		// Friend data is renewed only when none is loaded yet, so later opens reuse what is
		// already held.
		if (content.friendData == null)
		{
			yield return StartCoroutine(content.RunFriendDataRenew());
		}

		MenuRecordFriend.Mode mode = MenuRecordFriend.Mode.List;
		if (content as MailContent != null)
		{
			mode = MenuRecordFriend.Mode.Mail;
		}
		yield return StartCoroutine(RunInit(content.friendData.friends, mode));
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_FRIENDLIST_NONE_LIST"));

		Invoke("RenewFriendRecordButtonLike", FriendRecordButtonLikeRenewTime);
		Debug.Log("FriendListContentSubFriendList.RunInit() E");
	}

	internal override IEnumerator RunEnd()
	{
		CancelInvoke("RenewFriendRecordButtonLike");
		yield return StartCoroutine(base.RunEnd());
	}

	/// <summary>
	/// フレンド欄：いいねボタンを更新する定期処理
	/// 一定時間ごとに非同期でAPI問い合わせを行い、いいねの有無を最新表示にする。
	/// </summary>
	private void RenewFriendRecordButtonLike()
	{
		_Log.W("FriendListContentSubFriendList.RenewFriendRecordButtonLike() S");
		List<UnityEngine.GameObject> list = this.recordListOutside.GetList();
		foreach(UnityEngine.GameObject obj in list)
		{
			MenuRecordFriend record = obj.GetComponent<MenuRecordFriend>();
			// Entries without a MenuRecordFriend component are skipped.
			if(record != null)
			{
				record.RenewButtonLike();//非同期でサーバーへ問い合わせ
			}
		}
		Invoke("RenewFriendRecordButtonLike", FriendRecordButtonLikeRenewTime);
		_Log.W("FriendListContentSubFriendList.RenewFriendRecordButtonLike() E");
	}
}
