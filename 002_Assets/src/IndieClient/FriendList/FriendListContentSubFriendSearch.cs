/*
 * Shows friend search results and extends them when the list is pulled up. RunInit builds the list
 * from the content's current results and copies them into listCandidates. It enables pull-up only
 * when a full page came back. Each pull-up release requests the next page, capped by a database
 * limit, and appends only entries whose id is not already in listCandidates. Pull-up is turned off
 * once that limit or the end of the results is reached.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// ====================================
// 5. FriendListContentSubFriendSearch
// 検索結果
// ====================================
[System.Serializable]
internal sealed class FriendListContentSubFriendSearch : FriendListContentSubBase
{
	/// <summary>
	/// Every entry shown so far, used to drop repeated ids from later pages.
	/// </summary>
	internal List<UserListData> listCandidates;

	internal override IEnumerator RunInit()
	{
		FriendListContent content = (this.content as FriendListContent);
		yield return StartCoroutine(RunInit(content.listSearchResult, MenuRecordFriend.Mode.Search));
		if(content.listSearchResult.Count >= MessageFriendSearch.GetCountMax)
		{
			recordListOutside.PullupEnable();
		}
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_FRIENDLIST_NONE_SEARCH"));

		listCandidates = new List<UserListData>();
		foreach(UserListData data in content.listSearchResult)
		{
			listCandidates.Add(data);
		}
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}

	internal IEnumerator OnRecordListPullupRelease()
	{
		_Log.W("FriendListContentSubFriendSearch.OnRecordListPullupRelease() S");
		FriendListContent content = (this.content as FriendListContent);
		// Input stays locked until RetControl at the end, so both branches below must fall through
		// to that call.
		content.SetControl(false);

		int reqCount = MessageFriendSearch.GetCountMax;//一度に取得する数
		int searchRecordMax = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_MAX_SEARCH_COUNT").IntValue;//最大取得数
		// For example, with 20 per request, a limit of 50 and a next offset of 40, reqCount drops
		// to 10. At offset 50 it becomes 0, and the else branch disables pull-up.
		if(content.SearchNextOffset + reqCount > searchRecordMax)//残り個数が一度に取得する数に満たない場合は残りの分を取得する様に調整
			reqCount = searchRecordMax - content.SearchNextOffset;

		if(reqCount > 0)
		{
			yield return StartCoroutine(content.RunMessageFriendSearch(reqCount));//サーバーにリクエスト

			List<UserListData> listAddCandidates = new List<UserListData>();
			if(content.listSearchResult.Count > 0)
			{
				//追加候補を抽出
				foreach(UserListData resultData in content.listSearchResult)
				{
					bool isAdd = true;
					foreach(UserListData knownData in listCandidates)
					{
						// Matching is by id only, so an entry already shown is skipped even if its
						// other fields changed.
						if(resultData.id == knownData.id)
						{
							isAdd = false;
							break;
						}
					}

					if(isAdd)
					{
						listAddCandidates.Add(resultData);
					}
				}

				listCandidates.AddRange(listAddCandidates);
				yield return StartCoroutine(RunAdd(listAddCandidates, MenuRecordFriend.Mode.Search));
			}
			// A page shorter than requested means no further results exist. The count includes
			// entries that were filtered out as duplicates.
			if(content.listSearchResult.Count < reqCount)
			{
				//終端まで検索しきったので引っ張りによるリストの追加処理を無効化する
				recordListOutside.PullupDisable();
			}
		}
		else
		{
			recordListOutside.PullupDisable();
		}
		content.RetControl();
		_Log.W("FriendListContentSubFriendSearch.OnRecordListPullupRelease() E");
	}
}
