/*
 * Builds a friend menu tab's record list from one of three data lists: friend statuses, user lists
 * or point history. Each public RunInit overload passes its list to the private RunInit and sets
 * the other two to null. That method runs the parent's init and prepares the record list. It then
 * creates, names, adds and initializes one MenuRecordFriend per entry, and realigns the list.
 * RunAdd appends more user-list records later. It builds them all first, then adds them in one
 * call while content control is off.
 */
using System;
using System.Collections;
using System.Collections.Generic;

//=============================================================================
// 基底クラス
//=============================================================================
[Serializable]
internal class FriendListContentSubBase : MenuContentSubBase
{
	// 初期化（FriendStatus専用）
	internal virtual IEnumerator RunInit( List<FriendStatusData> listFriendStatus, MenuRecordFriend.Mode mode )
	{
		// Passing null for the other two lists lets the private RunInit pick the source by which
		// argument is non-null.
		yield return(StartCoroutine( RunInit( listFriendStatus, null, null, mode ) ));
	}

	// 初期化（UserList専用）
	internal virtual IEnumerator RunInit( List<UserListData> listUserList, MenuRecordFriend.Mode mode )
	{
		yield return(StartCoroutine( RunInit( null, listUserList, null, mode ) ));
	}

	// 初期化（PointHistory専用）
	internal virtual IEnumerator RunInit( List<PointHistoryData> pointHistoryList, MenuRecordFriend.Mode mode )
	{
		yield return(StartCoroutine( RunInit( null, null, pointHistoryList, mode ) ));
	}

	// 初期化
	IEnumerator RunInit( List<FriendStatusData> listFriendStatus, List<UserListData> listUserList, List<PointHistoryData> pointHistoryList, MenuRecordFriend.Mode mode )
	{
		Debug.Log( "FriendListContentSubBase.RunInit() S" );

		// 親の初期化
		yield return(StartCoroutine( base.RunInit() ));

		yield return(StartCoroutine( RunRecordListInit( gameObject ) ));

		// 要素数の取得
		int recordNum = 0;
		// Point history takes priority; otherwise a non-null user list overrides the friend-status
		// count. If all three are null, recordNum stays 0, no records are made and only
		// ReAlignment runs.
		if (pointHistoryList != null) {
			recordNum = pointHistoryList.Count;
		} else {
			if (listFriendStatus != null) {
				recordNum = listFriendStatus.Count;
			}
			if (listUserList != null) {
				recordNum = listUserList.Count;
			}
		}

		// 要素の追加
		if (pointHistoryList != null) {
			for (int i = 0; i < recordNum; i++) {
				// 要素のインスタンス化
				MenuRecordFriend menuRecordFriend = MenuRecordFriend.Create( null );
				//	デバック用に名前の末尾に序数を付ける
				menuRecordFriend.name = menuRecordFriend.name + string.Format( " {0:00}", i + 1 );
				// リストに追加
				recordListOutside.AddRecord( menuRecordFriend, false );
				//	友達か
				bool bFriend = false;
				// This branch reads friendData.friends from the owning FriendListContent, so
				// friendData must be loaded before a point-history init; the history subclasses
				// load it first when it is null.
				var vFriendListContent = content as FriendListContent;
				foreach (FriendStatusData fsd in vFriendListContent.friendData.friends) {
					// An entry counts as a friend when its target_user_id equals the id of any
					// friend's user; the scan stops at the first match.
					if (pointHistoryList [i].target_user_id == fsd.user.id) {
						bFriend = true;
						break;
					}
				}
				// 要素の初期化
				menuRecordFriend.Init( pointHistoryList[ i ], bFriend, mode, vFriendListContent.gameObject );
			}
		} else {
			for (int i = 0; i < recordNum; i++) {
				// 要素のインスタンス化
				MenuRecordFriend menuRecordFriend = MenuRecordFriend.Create( null );
				//	デバック用に名前の末尾に序数を付ける
				menuRecordFriend.name = menuRecordFriend.name + string.Format( " {0:00}", i + 1 );
				// リストに追加
				recordListOutside.AddRecord( menuRecordFriend, false );
				// 要素の初期化
				if (listFriendStatus != null) {
					// The friend-status list is checked first here, but recordNum came from the
					// user list when both are set.
					menuRecordFriend.Init( listFriendStatus [i], mode, content.gameObject );
				} else if (listUserList != null) {
					menuRecordFriend.Init( listUserList [i], mode, content.gameObject );
				}
			}
		}
		// 再配置
		recordListOutside.ReAlignment();

		// Yields once before the end log, so the coroutine finishes a frame after realignment.
		yield return(0);

		Debug.Log( "FriendListContentSubBase.RunInit() E" );
	}

	// 終了
	internal override IEnumerator RunEnd()
	{
		// 親の終了
		yield return(StartCoroutine( base.RunEnd() ));
	}


	// 追加初期化
	internal virtual IEnumerator RunAdd( List<UserListData> listUserList, MenuRecordFriend.Mode mode )
	{
		yield return(StartCoroutine( RunAdd( null, listUserList, mode ) ));
	}

	// 追加初期化
	IEnumerator RunAdd( List<FriendStatusData> listFriendStatus, List<UserListData> listUserList, MenuRecordFriend.Mode mode )
	{
		Debug.Log( "FriendListContentSubBase.RunAdd() S" );

		// Control is turned off for the whole add; RetControl after the frame yield restores it,
		// so the two calls must stay paired.
		content.SetControl( false );

		//----------------------------------------
		// データ設定
		//----------------------------------------

		// レコードの作成
		List<MenuRecordFriend> list = new List<MenuRecordFriend>();
		// 要素数の取得
		int recordNum = 0;
		if (listFriendStatus != null) {
			recordNum = listFriendStatus.Count;
		}
		if (listUserList != null) {
			recordNum = listUserList.Count;
		}
		for (int i = 0; i < recordNum; i++) {
			// 要素のインスタンス化
			MenuRecordFriend menuRecordFriend = MenuRecordFriend.Create( null );
			//	デバック用に名前の末尾に序数を付ける
			menuRecordFriend.name = menuRecordFriend.name + string.Format( " {0:00}", i + recordNum + 1 );
			// 要素の初期化
			if (listFriendStatus != null) {
				menuRecordFriend.Init( listFriendStatus [i], mode, content.gameObject );
			} else if (listUserList != null) {
				menuRecordFriend.Init( listUserList [i], mode, content.gameObject );
			}
			list.Add( menuRecordFriend );
		}

		//----------------------------------------
		// 表示
		//----------------------------------------

		// レコードの追加
		recordListOutside.AddRecord( list.ToArray() );

		yield return(0);

		content.RetControl();

		Debug.Log( "FriendListContentSubBase.RunAdd() E" );
	}
}
