/*
 * Shows a deduplicated point history of type HomeComimng, requested with argument 1. Init builds
 * records from the content's search results first, then loads friend data if it is missing and
 * fetches the history. It keeps the first entry per target user, up to 50, and rebuilds the list
 * in ComingHistory mode. A self-rescheduling timer refreshes every record's like button every 60
 * seconds until RunEnd cancels it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//=============================================================================
// 行った人履歴
//=============================================================================
[Serializable]
sealed internal class FriendListContentSubFriendComingHistoryOut : FriendListContentSubBase
{
	//-------------------------------------
	//	フレンド系
	//-------------------------------------
	//	だめー！しんじゃだめー！60秒にいっぺん、ボタンのライクを再取得
	internal static readonly float FriendRecordButtonLikeRenewTime = 60f;


	// 初期化
	internal override IEnumerator RunInit()
	{
		Debug.Log( "FriendListContentSubFriendComingHistoryOut.RunInit() S" );

		var vFriendListContent = content as FriendListContent;

		//	上に表示する用に
		yield return(StartCoroutine( base.RunInit( vFriendListContent.listSearchResult, MenuRecordFriend.Mode.Search ) ));

		// The base point-history init reads friendData.friends to mark friends, so friend data is
		// loaded before the history.
		if(vFriendListContent.friendData == null ){
			yield return(StartCoroutine( vFriendListContent.RunFriendDataRenew() ));
		}
		yield return(StartCoroutine( vFriendListContent.RunMessageFriendHistory( 1, PointHistoryType.HomeComimng ) ));

		// RunMessageFriendHistory leaves its result here; it is read only after that coroutine
		// completes.
		var vPointHistoryData = vFriendListContent.pointHistoryData;

		//	重複消すし、50件に限定する
		List<PointHistoryData> vPointHistoryDataRest = new List<PointHistoryData>();

		//	追加済みのIDを控えておいて
		List<int> vTmpList = new List<int> ();
		for (int vI = 0; vI < vPointHistoryData.Count; vI++) {
			var vPointHistoryDataInstance = vPointHistoryData[vI];
			//	無いかどうか
			bool vNo = false;
			//	突合
			foreach (int vT in vTmpList) {
				// Repeated target_user_id values are dropped, keeping the earliest; for example,
				// ids 3, 3, 8 give entries for 3 and 8.
				if (vT == vPointHistoryData [vI].target_user_id) {
					vNo = true;
					break;
				}
			}
			// When 50 entries are kept, the first unseen id breaks out of the loop; repeats do
			// not.
			if (vNo == false ) {
				//	あと50件までしか増やせないわ
				if (vPointHistoryDataRest.Count >= 50)
					break;
				//	ID追加・PointHistory追加
				vTmpList.Add (vPointHistoryData[vI].target_user_id);
				vPointHistoryDataRest.Add (vPointHistoryDataInstance);
			}
		}


		MenuRecordFriend.Mode vMode = MenuRecordFriend.Mode.ComingHistory;
		yield return(StartCoroutine( base.RunInit( vPointHistoryDataRest, vMode ) ));

		// The empty-list text and the refresh timer are set up only after the final init
		// completes.
		recordListOutside.SetStringRecordNone( MenuUtility.GetText( "C_MENU_FRIENDLIST_NONE_HISTORY" ) );

		//	だめー！しんじゃだめー！
		Invoke( "RenewFriendRecordButtonLike", FriendRecordButtonLikeRenewTime);

		Debug.Log( "FriendListContentSubFriendComingHistoryOut.RunInit() E" );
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
		_Log.W( "FriendListContentSubFriendComingHistoryOut.RenewFriendRecordButtonLike() S" );

		var friend = recordListOutside.GetList();

		foreach (var gameObject in friend) {
			// Objects in the list without a MenuRecordFriend component are skipped.
			var menuRecordFriendHistory = gameObject.GetComponent<MenuRecordFriend>();
			if (menuRecordFriendHistory != null) {
				menuRecordFriendHistory.RenewButtonLike();
			}
		}

		// Because each run schedules the next, the refresh repeats until RunEnd calls
		// CancelInvoke.
		Invoke("RenewFriendRecordButtonLike", FriendRecordButtonLikeRenewTime);
		_Log.W( "FriendListContentSubFriendComingHistoryOut.RenewFriendRecordButtonLike() E" );
	}
}
