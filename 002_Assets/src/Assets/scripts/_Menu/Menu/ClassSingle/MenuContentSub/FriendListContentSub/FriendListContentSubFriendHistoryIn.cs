/*
 * Shows the full point history of type All, requested with argument 2, in History mode. Unlike the
 * coming-history tabs, it keeps every entry, including repeated users. Init builds records from
 * the content's search results first, loads friend data if it is missing, fetches the history and
 * rebuilds the list. A self-rescheduling timer refreshes every record's like button every 60
 * seconds until RunEnd cancels it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//=============================================================================
// あなたが行った店
//=============================================================================
[Serializable]
sealed internal class FriendListContentSubFriendHistoryIn : FriendListContentSubBase
{
	//-------------------------------------
	//	フレンド系
	//-------------------------------------
	//	だめー！しんじゃだめー！60秒にいっぺん、ボタンのライクを再取得
	internal static readonly float FriendRecordButtonLikeRenewTime = 60f;


	// 初期化
	internal override IEnumerator RunInit()
	{
		Debug.Log( "FriendListContentSubFriendHistoryIn.RunInit() S" );

		var vFriendListContent = content as FriendListContent;

		//	上に表示する用に
		yield return(StartCoroutine( base.RunInit( vFriendListContent.listSearchResult, MenuRecordFriend.Mode.Search ) ));


		// Friend data must be present because the base point-history init reads friendData.friends
		// to mark friends.
		if(vFriendListContent.friendData == null ){
			yield return(StartCoroutine( vFriendListContent.RunFriendDataRenew() ));
		}
		yield return(StartCoroutine( vFriendListContent.RunMessageFriendHistory( 2, PointHistoryType.All ) ));

		// Read only after RunMessageFriendHistory completes, which leaves its result in
		// pointHistoryData.
		List<PointHistoryData> vPointHistoryDataData = vFriendListContent.pointHistoryData;
		MenuRecordFriend.Mode vMode = MenuRecordFriend.Mode.History;
		yield return(StartCoroutine( base.RunInit( vPointHistoryDataData, vMode ) ));

		// The empty-list text and the refresh timer are set only once the history records exist.
		recordListOutside.SetStringRecordNone( MenuUtility.GetText( "C_MENU_FRIENDLIST_NONE_HISTORY" ) );


		//	だめー！しんじゃだめー！
		Invoke( "RenewFriendRecordButtonLike", FriendRecordButtonLikeRenewTime );
		Debug.Log( "FriendListContentSubFriendHistoryIn.RunInit() E" );
	}


	// 終了
	internal override IEnumerator RunEnd()
	{
		//	だめ！しんじゃだめー！
		CancelInvoke( "RenewFriendRecordButtonLike" );

		// 親の終了
		yield return(StartCoroutine( base.RunEnd() ));
	}

	// だめー！しんじゃだめー！
	private void RenewFriendRecordButtonLike()
	{
		_Log.W( "FriendListContentSubFriendHistoryIn.RenewFriendRecordButtonLike() S" );

		var vFriend = recordListOutside.GetList();

		foreach (GameObject gameObject in vFriend) {
			var menuRecordFriend = gameObject.GetComponent<MenuRecordFriend>();
			// Objects in the list without a MenuRecordFriend component are skipped.
			if (menuRecordFriend != null) {
				menuRecordFriend.RenewButtonLike();
			}
		}

		// Each run schedules the next, so the refresh repeats until RunEnd cancels it.
		Invoke( "RenewFriendRecordButtonLike", FriendRecordButtonLikeRenewTime );
		_Log.W( "FriendListContentSubFriendHistoryIn.RenewFriendRecordButtonLike() E" );
	}
}
