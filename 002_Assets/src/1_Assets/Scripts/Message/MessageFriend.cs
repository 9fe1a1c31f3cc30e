/// <summary>
/// Base for the friend requests. It hands the base class a predicate that decides which server
/// result codes count as supported errors for friend operations. The predicate is one static
/// method, so every subclass uses the same set of codes. It logs the incoming code on entry and its
/// decision on exit.
/// </summary>
[System.Serializable]
class MessageFriend : MenuMessageBase
{
	internal MessageFriend(Message.FinishedCallback onFinished)
		: base((resultCode) => IsErrorSupport(resultCode), onFinished)
	{
	}

	/// <summary>
	/// Returns true only for the friend failure codes listed in the switch, plus the two friendship
	/// codes for "already a friend" and "blocked by the target". Any other code falls through the
	/// switch and yields false, and that includes Success. For example, FriendShip_User_Blocked
	/// returns true, while Guild_Not_Found returns false.
	/// </summary>
	private static bool IsErrorSupport(MessageResultCode resultCode)
	{
		Debug.Log("MessageFriend.IsErrorSupport() S resultCode:" + resultCode);

		bool ret = false;
		switch(resultCode)
		{
		case MessageResultCode.Friend_Failed_To_Accept:						// 401.フレンド申請の承認失敗
		case MessageResultCode.Friend_Failed_To_Add:						// 402.フレンド申請の送信失敗
		case MessageResultCode.Friend_Failed_To_Cancel:						// 403.フレンド申請のキャンセル失敗
		case MessageResultCode.Friend_Failed_To_Change_Favorite:			// 404.お気に入りユーザ登録の変更失敗
		case MessageResultCode.Friend_Failed_To_Decline:					// 405.フレンド申請の拒否失敗
		case MessageResultCode.Friend_Failed_To_Keep:						// 406.フレンド申請の保留失敗
		case MessageResultCode.Friend_Failed_To_Recommend_Users:			// 407.おすすめユーザ取得失敗
		case MessageResultCode.Friend_Failed_To_Reject:						// 408.フレンド申請の拒否（完全ブロック）失敗
		case MessageResultCode.Friend_Failed_To_Remove:						// 409.リンク（友達）削除失敗
		case MessageResultCode.Friend_Failed_To_Search_Users:				// 410.ユーザ検索失敗
		case MessageResultCode.Friend_Failed_To_Update_Block_List:			// 411.フレンドの表示ブロックユーザリストの更新失敗
		case MessageResultCode.Friend_Failed_To_Like:						// 412.いいねに失敗
		case MessageResultCode.Friend_Failed_To_Recover_Block_List:			// 413.フレンドの表示ブロックユーザリストの復帰に失敗
		case MessageResultCode.Friend_Failed_To_Accept_all:					// 414.フレンドの一括受諾に失敗
		case MessageResultCode.Friend_Failed_To_Withdraw:					// 415.フレンドの一括取消に失敗
		case MessageResultCode.Friend_Failed_To_Decline_all:				// 416.フレンドの一括拒否に失敗
		case MessageResultCode.Friend_Failed_To_Update_Follow_User_Images:	// 417.フォローユーザ画像の更新に失敗
		case MessageResultCode.Friend_Failed_To_Propose:					// 418.勇者要請の送信に失敗
		case MessageResultCode.Friend_Failed_To_Attack:						// 419.勇者要請承諾に失敗
		case MessageResultCode.Friend_Failed_To_Ignore:						// 420.勇者要請ブロックに失敗
		case MessageResultCode.Friend_Failed_To_Cliear_Follower_Propose:	// 421.しちゃった解除に失敗
		case MessageResultCode.FriendShip_Already_Friend:					// 860.対象ユーザとは既にエラー
		case MessageResultCode.FriendShip_User_Blocked:						// 861.対象ユーザにブロックされています
			ret = true;
			break;
		}

		Debug.Log("MessageFriend.IsErrorSupport() E Ret:" + ret);
		return ret;
	}
}
