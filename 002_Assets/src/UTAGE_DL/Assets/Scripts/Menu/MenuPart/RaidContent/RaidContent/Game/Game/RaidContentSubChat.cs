/*
 * Runs the raid chat panel: one clone of cloneSource holding an inside RecordList of chat comment
 * records, capped at MessageRecordMax. RunInitOrReuse either builds the panel and fills it with
 * the messages already in the raid content's receive status, or only re-parents an existing panel
 * under a new container. Three insert coroutines add newer messages at the top or older ones at
 * the bottom. They use displayedNewestMessage and displayedOldestMessage to skip messages already
 * shown, and take turns through isInsertingOrRemovingRecords. After each change RenewPullStatus
 * resets pull-up and pull-down; a New icon is raised on inserts and cleared by scrolling in
 * LateUpdate, and pull releases are forwarded to eventTarget.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
class RaidContentSubChat : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// Menu content whose atlas and control lock this panel uses; when left empty, RunInitOrReuse
	/// fills it with the current menu content.
	/// </summary>
	[SerializeField]
	internal MenuContentBase content = null;

	/// <summary>
	/// Parent of the chat clone, defaulting to this object; together with createdChatObj it marks
	/// the panel as already built.
	/// </summary>
	[SerializeField]
	internal GameObject createRoot = null;

	[SerializeField]
	private GameObject cloneSource = null;

	/// <summary>
	/// Receives the pull-release messages forwarded by the two OnRecordList handlers; may be null,
	/// in which case nothing is forwarded.
	/// </summary>
	private GameObject eventTarget = null;

	/// <summary>
	/// Created once by RunRecordListIrregularIntervalInit and destroyed by RunEnd; newer messages
	/// go in at index 0 and older ones at the end.
	/// </summary>
	internal RecordList recordListInside = null;

	private RaidContent raidContent = null;

	internal static readonly int MessageRecordMax = 100; // 表示するメッセージの上限

	/// <summary>
	/// Set from outside through IsOldestMessageReceived; once true, RenewPullStatus disables
	/// pull-up.
	/// </summary>
	private bool isOldestMessageReceived = false;

	/// <summary>
	/// Newest and oldest messages accounted for on screen, compared by created_at to skip
	/// duplicates; both stay null until a message is shown.
	/// </summary>
	private TeamBoardMessageData displayedNewestMessage = null;
	private TeamBoardMessageData displayedOldestMessage = null;

	private RaidContentSubChatFieldManager createdChatObj = null;

	/// <summary>
	/// Serialises the three insert coroutines: each waits frame by frame while this is set, sets it
	/// for its own run and clears it on each path it leaves after taking it.
	/// </summary>
	private bool isInsertingOrRemovingRecords = false;

	/// <summary>
	/// Scroll position from the previous LateUpdate, used to detect moving into or out of the band
	/// near ScrollMin.
	/// </summary>
	private float scrollPosPrevFrame = 0;

	/// <summary>
	/// Write-only; the new value takes effect at the next RenewPullStatus call.
	/// </summary>
	internal bool IsOldestMessageReceived
	{
		set
		{
			isOldestMessageReceived = value;
		}
	}

	/// <summary>
	/// True only when the chat clone exists and its New icon is active itself, whatever its
	/// parents' activity.
	/// </summary>
	internal bool IsNewIconEnabled
	{
		get
		{
			return
				createdChatObj != null &&
				createdChatObj.spriteNewIcon != null &&
				createdChatObj.spriteNewIcon.gameObject.activeSelf;
		}
	}

	/// <summary>
	/// Ends and destroys the record list, then clears the field so a later
	/// RunRecordListIrregularIntervalInit creates a fresh one; does nothing when no list exists.
	/// </summary>
	internal virtual IEnumerator RunEnd()
	{
		UtageUtility.Logger.VisibleDebugLog("RaidContentSubChat.RunEnd() S");
		if (recordListInside != null)
		{
			recordListInside.End();
			Destroy(recordListInside.gameObject);
			recordListInside = null;
		}
		UtageUtility.Logger.VisibleDebugLog("RaidContentSubChat.RunEnd() E");
		yield break;
	}

	/// <summary>
	/// Builds the panel when createdChatObj or createRoot is missing; otherwise it only moves the
	/// existing panel under chatContainerRoot. RunInit is started as a separate coroutine and not
	/// waited on, so this coroutine ends before the list is filled.
	/// </summary>
	internal IEnumerator RunInitOrReuse(GameObject eventTarget, GameObject chatContainerRoot)
	{
		if(content == null)
		{
			content = MenuUtility.GetNowMenuContent();
		}
		raidContent = content as RaidContent;
		this.eventTarget = eventTarget;
		if((createdChatObj == null) || (createRoot == null))
		{
			StartCoroutine(RunInit(chatContainerRoot));
		}
		else
		{
			RunReuseForInitedChat(chatContainerRoot);
		}
		yield break;
	}

	/// <summary>
	/// Clones cloneSource under createRoot with zero position and rotation and unit scale,
	/// optionally moves createRoot under chatContainerRoot the same way, then creates the record
	/// list and fills it from raidContent.receiveStatus.messages.
	/// </summary>
	IEnumerator RunInit(GameObject chatContainerRoot)
	{
		if(createRoot == null)
		{
			createRoot = this.gameObject;
		}
		GameObject createdObj = (GameObject)Instantiate(cloneSource);
		createdObj.transform.parent = createRoot.transform;
		MenuUtility.SetLocalPositionXYZ(createdObj, 0, 0, 0);
		MenuUtility.SetLocalRotateXYZ(createdObj, 0, 0, 0);
		MenuUtility.SetLocalScaleXYZ(createdObj, 1, 1, 1);
		createdChatObj = createdObj.GetComponent<RaidContentSubChatFieldManager>();
		if(chatContainerRoot != null)
		{
			createRoot.transform.parent = chatContainerRoot.transform;
			MenuUtility.SetLocalPositionXYZ(createRoot, 0, 0, 0);
			MenuUtility.SetLocalRotateXYZ(createRoot, 0, 0, 0);
			MenuUtility.SetLocalScaleXYZ(createRoot, 1, 1, 1);
		}
		// One more frame passes after the list is ready, before its empty-text is set.
		yield return StartCoroutine(RunRecordListIrregularIntervalInit(createdObj));
		yield return 0;

		recordListInside.SetStringRecordNone(MenuUtility.GetText("C_MENU_RAID_MEETING_LIST_EMPTY"), 36, 41, 6);

		{
			RaidContent.RaidRecieveStatus recieve = raidContent.receiveStatus;
			// A missing receive status means no messages, leaving only the empty-text.
			List<TeamBoardMessageData> messages = (recieve != null) ? raidContent.receiveStatus.messages : null;

			if(messages != null)
			{
				foreach (TeamBoardMessageData data in messages)
				{
					RaidContentRecordChatComment record = RaidContentRecordChatComment.Create(createdObj);
					record.RecordList = recordListInside;
					record.Init(data);
					// Added with false; the single ReAlignment after the loop lays them all out.
					recordListInside.AddRecord(record, false);

					// Tracks the newest and oldest by created_at so later inserts can skip these
					// messages; messages at times 5, 9 and 2 leave newest at 9 and oldest at 2.
					if (displayedNewestMessage == null || displayedNewestMessage.created_at < data.created_at)
					{
						displayedNewestMessage = data;
					}

					if (displayedOldestMessage == null || displayedOldestMessage.created_at > data.created_at)
					{
						displayedOldestMessage = data;
					}
				}
				recordListInside.ReAlignment();
			}

			// Pull-up is enabled when the received page holds at least GetCountMax messages;
			// RenewPullStatus after the next frame reapplies the rules and can disable it again.
			if (recieve != null && recieve.messages.Count >= MessageTeamBoardGetMessages.GetCountMax)
			{
				recordListInside.PullupEnable();
			}

			yield return 0;
			RenewPullStatus();

			// Cleared here so the insert coroutines may run once setup is done.
			isInsertingOrRemovingRecords = false;

		}
	}

	/// <summary>
	/// Only re-parents createRoot; existing records and the tracked newest and oldest messages are
	/// kept.
	/// </summary>
	void RunReuseForInitedChat(GameObject chatContainerRoot)
	{
		if(createRoot == null)
		{
			UtageUtility.Logger.WarningDebugLog("チャットが初期化されていないのに RunReuseForInitedChat が呼ばれました");
			return;
		}
		if(chatContainerRoot != null)
		{
			createRoot.transform.parent = chatContainerRoot.transform;
			MenuUtility.SetLocalPositionXYZ(createRoot, 0, 0, 0);
			MenuUtility.SetLocalRotateXYZ(createRoot, 0, 0, 0);
			MenuUtility.SetLocalScaleXYZ(createRoot, 1, 1, 1);
		}
	}

	/// <summary>
	/// Uses fixed clip and scroll bar rectangles, the content's atlas and depth 0.
	/// </summary>
	internal IEnumerator RunRecordListIrregularIntervalInit(GameObject parent)
	{
		Rect rectClip = new Rect(190 - 3, 100 - 2, 406, 447);
		Rect rectScrollBar = new Rect(95+7, -100, 11, 400);
		return RunRecordListIrregularIntervalInit(parent, content.atlas, rectClip, rectScrollBar, 0);
	}

	/// <summary>
	/// Creates the list only if none exists and waits a frame after creating it; InitInside runs on
	/// every call, with this object as its first argument.
	/// </summary>
	internal IEnumerator RunRecordListIrregularIntervalInit(GameObject parent, UIAtlas atlas, Rect rectClip, Rect rectScrollBar, int depth)
	{
		if(recordListInside == null)
		{
			recordListInside = RecordList.Create(parent);
			yield return 0;
		}
		recordListInside.InitInside(gameObject, atlas, rectClip, rectScrollBar, depth);
	}

	public virtual void ReqDispIn()
	{
		ReqDisp(true);
	}
	public virtual void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}
	public virtual void ReqDispOut()
	{
		ReqDisp(false);
	}
	public virtual void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}
	public virtual void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}
	/// <summary>
	/// Activates the list object before requesting the tween, so a hidden list can be shown; with
	/// no list nothing happens.
	/// </summary>
	public virtual void ReqDisp(bool blIn, float addDelay)
	{
		if(recordListInside != null)
		{
			recordListInside.gameObject.SetActive(true);
			recordListInside.ReqDisp(blIn, addDelay);
		}
	}

	/// <summary>
	/// Without a list both end checks report true, so callers waiting on them do not block.
	/// </summary>
	public virtual bool IsDispInEnd()
	{
		bool blIsEnd = true;
		if (recordListInside != null)
		{
			blIsEnd = recordListInside.Tween.IsDispInEnd();
		}
		return blIsEnd;
	}
	public virtual bool IsDispOutEnd()
	{
		bool blIsEnd = true;
		if (recordListInside != null)
		{
			blIsEnd = recordListInside.Tween.IsDispOutEnd();
		}
		return blIsEnd;
	}

	/// <summary>
	/// Refreshes the shown time on every chat comment record, skipping list entries without that
	/// component; needs recordListInside to exist.
	/// </summary>
	internal void RenewCommentTime()
	{
		foreach (GameObject record in recordListInside.GetList())
		{
			RaidContentRecordChatComment recordSbustance = record.GetComponent<RaidContentRecordChatComment>();
			if (recordSbustance != null)
			{
				recordSbustance.RenewTime();
			}
		}
	}

	/// <summary>
	/// Recomputes pull-up from scratch on each call, overriding any earlier enable or disable;
	/// pull-down ends up enabled in every case.
	/// </summary>
	void RenewPullStatus()
	{
		// 表示上限に達していたら、上プルは無効
		if (recordListInside.Count >= MessageRecordMax)
		{
			recordListInside.PullupDisable();
		}
		else if (isOldestMessageReceived) // 最古のメッセージを受け取っていたら、上プルは無効
		{
			recordListInside.PullupDisable();
		}
		else
		{
			recordListInside.PullupEnable();
		}

		recordListInside.PulldownEnable();
	}

	/// <summary>
	/// Counts messages strictly newer than displayedNewestMessage: with shown newest at 10, input
	/// times 12, 10 and 8 give 1. Null or empty input gives 0, and with nothing shown yet every
	/// message counts.
	/// </summary>
	internal int CalcNewerMessagesCount(List<TeamBoardMessageData> targetMessages)
	{
		List<TeamBoardMessageData> messages = targetMessages;
		if (messages == null)
		{
			return 0;
		}
		if (messages.Count == 0)
		{
			return 0;
		}

		if (displayedNewestMessage == null)
		{
			return targetMessages.Count;
		}
		else
		{
			int count = 0;
			foreach (TeamBoardMessageData message in messages)
			{
				if(message.created_at > displayedNewestMessage.created_at)
				{
					++count;
				}
			}
			return count;
		}
	}

	/// <summary>
	/// Inserts messages newer than the shown newest at the top, one at a time, with an insert
	/// animation. The loop runs from the last considered index down to 0 and puts each message in
	/// at index 0, so the input order is kept and the message at index 0 ends on top. Returns at
	/// once for null or empty input or an inactive list.
	/// </summary>
	internal IEnumerator RunInsertNewerMessagesInRaidContentWithAnimation(List<TeamBoardMessageData> sortedTargetMessages, bool scrollTo)
	{
		List<TeamBoardMessageData> messages = sortedTargetMessages;
		if (messages == null)
		{
			yield break;
		}
		if (messages.Count == 0)
		{
			yield break;
		}
		if (!recordListInside.gameObject.activeInHierarchy)
		{
			yield break;
		}
		while (isInsertingOrRemovingRecords)
		{
			yield return 0;
		}
		isInsertingOrRemovingRecords = true;

		TeamBoardMessageData latestMessage = displayedNewestMessage;

		// When the list is pulled past ScrollMin, the scroll is stopped and brought back to
		// ScrollMin, and inserting waits until it stops.
		if (recordListInside.ScrollPos < recordListInside.ScrollMin)
		{
			recordListInside.StopScroll();
			recordListInside.ReqScrollMin(0.01f);
			while (recordListInside.IsScroll)
			{
				yield return 0;
			}
		}

		// At most MessageRecordMax messages are considered: 150 input messages give maxIndex 99,
		// and 20 give 19.
		int maxIndex = (messages.Count > MessageRecordMax) ? MessageRecordMax - 1 : messages.Count - 1;

		int insert_count = 0;

		for (int i = maxIndex; i >= 0; --i)
		{
			TeamBoardMessageData message = messages[i];

			// Messages already shown or older are skipped, but the loop goes on, so unsorted input
			// still adds only newer ones.
			if (displayedNewestMessage != null && message.created_at <= displayedNewestMessage.created_at)
			{
				continue;
			}

			// The field itself is only updated after the loop, so the skip test above keeps
			// comparing against the state from before this run.
			if (latestMessage == null || latestMessage.created_at < message.created_at)
			{
				latestMessage = message;
			}

			GameObject insertedDummy = null;
			// While the scroll bar foreground is inactive, a dummy copy of the message is appended
			// and given a frame before the real insert; it is removed and the list realigned once
			// the insert ends.
			if (recordListInside.ScrollBar.foreground.gameObject.activeInHierarchy == false)
			{
				RaidContentRecordChatComment dummy = RaidContentRecordChatComment.Create(createdChatObj.gameObject);
				dummy.RecordList = recordListInside;
				dummy.Init(message, blIsDummy: true);
				recordListInside.AddRecord(dummy.gameObject, true);
				insertedDummy = dummy.gameObject;
				yield return 0;
			}

			RaidContentRecordChatComment record = RaidContentRecordChatComment.Create(createdChatObj.gameObject);
			record.RecordList = recordListInside;
			record.Init(message);

			// The first insert passes 0.15 and scrollTo; later inserts pass 0.02 and false. Each
			// insert is waited on before the next one starts.
			recordListInside.ReqInsertRecord(0, new GameObject[] { record.gameObject }, (insert_count == 0) ? 0.15f : 0.02f, (insert_count == 0) && scrollTo);
			while (recordListInside.IsInsertEnd() == false)
			{
				yield return 0;
			}

			if(insertedDummy != null)
			{
				recordListInside.RemoveRecord(insertedDummy);
				recordListInside.ReAlignment();
				insertedDummy = null;
			}
			++insert_count;
		}
		yield return 0;

		// 超過したものは削除する
		if (recordListInside.Count > MessageRecordMax)
		{
			// Trims to MessageRecordMax from the end: the record at index 99 becomes the oldest
			// shown, and every record from index 100 on is removed, so 104 records lose the last
			// 4.
			displayedOldestMessage = recordListInside.GetList()[MessageRecordMax - 1].GetComponent<RaidContentRecordChatComment>().data;
			recordListInside.RemoveRecord(MessageRecordMax, recordListInside.Count - MessageRecordMax);
		}

		// The New icon is raised only if something was inserted and the scroll bar foreground is
		// active.
		if(recordListInside.ScrollBar.foreground.gameObject.activeSelf && insert_count > 0)
		{
			createdChatObj.spriteNewIcon.gameObject.SetActive(true);
		}

		RenewPullStatus();

		// Committed only after the trim and the pull update, once all inserts are done.
		displayedNewestMessage = latestMessage;

		isInsertingOrRemovingRecords = false;
	}

	/// <summary>
	/// Like the animated version but without waits: messages go in at index i, counting from 0. The
	/// loop stops at the first message not newer than the shown newest, so the input must be
	/// newest-first. With shown newest 10 and input 13, 12, 10, 11, only 13 and 12 are inserted.
	/// </summary>
	internal IEnumerator RunInsertNewerMessagesInRaidContentWithoutAnimation(List<TeamBoardMessageData> sortedTargetMessages)
	{
		List<TeamBoardMessageData> messages = sortedTargetMessages;
		if (messages == null)
		{
			yield break;
		}
		if (messages.Count == 0)
		{
			yield break;
		}
		if (!recordListInside.gameObject.activeInHierarchy)
		{
			yield break;
		}
		while (isInsertingOrRemovingRecords)
		{
			yield return 0;
		}
		isInsertingOrRemovingRecords = true;

		TeamBoardMessageData latestMessage = displayedNewestMessage;

		int insertedCount = 0;

		for (int i = 0; i < messages.Count && i < MessageRecordMax; ++i)
		{
			TeamBoardMessageData message = messages[i];
			if(displayedNewestMessage != null && message.created_at <= displayedNewestMessage.created_at)
			{
				break;
			}

			if (latestMessage == null || latestMessage.created_at < message.created_at)
			{
				latestMessage = message;
			}

			RaidContentRecordChatComment record = RaidContentRecordChatComment.Create(createdChatObj.gameObject);
			record.RecordList = recordListInside;
			record.Init(message);
			recordListInside.InsertRecord(i, record.gameObject, false);
			++insertedCount;
		}

		// 超過したものは削除する
		if (recordListInside.Count > MessageRecordMax)
		{
			displayedOldestMessage = recordListInside.GetList()[MessageRecordMax - 1].GetComponent<RaidContentRecordChatComment>().data;
			recordListInside.RemoveRecord(MessageRecordMax, recordListInside.Count - MessageRecordMax);
		}

		// A single ReAlignment covers all inserts and the trim.
		recordListInside.ReAlignment();

		if (recordListInside.ScrollBar.foreground.gameObject.activeSelf && insertedCount > 0)
		{
			createdChatObj.spriteNewIcon.gameObject.SetActive(true);
		}

		RenewPullStatus();

		displayedNewestMessage = latestMessage;

		isInsertingOrRemovingRecords = false;
	}

	/// <summary>
	/// データの古い方から、定数で決まる制限以下のものが無いので、一つでも重複しない場合はprefabを配置せずにこの関数を終了する
	/// 内部で、定数以下にする際などに、末尾を削除する
	/// </summary>
	/// <param name="sortedTargetMessages"></param>
	/// <returns></returns>
	internal IEnumerator RunInsertOlderMessagesInRaidContentWithoutAnimation(List<TeamBoardMessageData> sortedTargetMessages)
	{
		List<TeamBoardMessageData> messages = sortedTargetMessages;
		if (messages == null)
		{
			yield break;
		}
		if (messages.Count == 0)
		{
			yield break;
		}
		if (!recordListInside.gameObject.activeInHierarchy)
		{
			yield break;
		}
		while (isInsertingOrRemovingRecords)
		{
			yield return 0;
		}
		isInsertingOrRemovingRecords = true;

		// Limits how many messages may be appended so the list stays within MessageRecordMax. With
		// 95 records shown and 10 messages, space is 5 and only indices 0 to 4 are considered.
		// With 100 shown, maxIndex becomes -1 and the run ends with nothing added.
		int currentCount = recordListInside.Count;
		int maxIndex = messages.Count - 1;
		if (messages.Count + currentCount > MessageRecordMax)
		{
			int space = MessageRecordMax - currentCount;
			maxIndex = space - 1;
		}

		if (!(0 <= maxIndex && maxIndex < messages.Count))
		{
			// 重複部分以外がなかったら、終わりにする
			// 追加されていないわけではないので、未読メッセージ件数を増やすことはしない

			isInsertingOrRemovingRecords = false;
			yield break;
		}

		// Tracks the oldest among the shown and appended messages; the field is only updated at
		// the end.
		TeamBoardMessageData oldestMessage = displayedOldestMessage;

		// 最新データから規定の数プロットしていく。それを超えるものは自動的に削除する
		for (int i = 0; i <= maxIndex; ++i)
		{
			TeamBoardMessageData message = messages[i];

			// Messages at or after the shown oldest are skipped; the rest are appended at the
			// bottom in input order, so the input is expected newest-first.
			if (displayedOldestMessage != null && message.created_at >= displayedOldestMessage.created_at)
			{
				continue;
			}

			if (oldestMessage == null || oldestMessage.created_at > message.created_at)
			{
				oldestMessage = message;
			}

			RaidContentRecordChatComment record = RaidContentRecordChatComment.Create(createdChatObj.gameObject);
			record.RecordList = recordListInside;
			record.Init(message);
			// Appended at the current end with false, then laid out by the ReAlignment after the
			// loop.
			recordListInside.InsertRecord(recordListInside.Count, record.gameObject, false);
		}

		recordListInside.ReAlignment();

		// 超過したものは削除する
		if (recordListInside.Count > MessageRecordMax)
		{
			UtageUtility.Logger.WarningDebugLog("RaidContentSubChat.RunInsertOlderMessagesInRaidContentWithAnimation(): 表示限界を超えないように追加したのに表示限界を超えている");

			displayedOldestMessage = recordListInside.GetList()[MessageRecordMax - 1].GetComponent<RaidContentRecordChatComment>().data;
			recordListInside.RemoveRecord(MessageRecordMax, recordListInside.Count - MessageRecordMax);
		}

		RenewPullStatus();

		// Set after the trim, to the oldest message this run appended, or to the previous oldest
		// if none was older.
		displayedOldestMessage = oldestMessage;

		isInsertingOrRemovingRecords = false;
	}

	/// <summary>
	/// Hides the New icon when the scroll bar foreground is inactive, when the position moves from
	/// outside to within 1 unit of ScrollMin, or when it moves from within to outside. Positions
	/// below ScrollMin count as ScrollMin. With ScrollMin 0, going from 40 to 0.5 hides the icon,
	/// and so does going from 0.2 to 3.
	/// </summary>
	void LateUpdate()
	{
		// スクロールボックスから離れる際にNew表示を消す
		if (recordListInside != null)
		{
			float EPSILON = 1f;
			float scrollPos = (recordListInside.ScrollPos < recordListInside.ScrollMin) ? recordListInside.ScrollMin : recordListInside.ScrollPos;//下げてるだけ
			if (!recordListInside.ScrollBar.foreground.gameObject.activeSelf ||
				(
					Mathf.Abs(scrollPosPrevFrame - recordListInside.ScrollMin) > EPSILON &&
						Mathf.Abs(scrollPos - recordListInside.ScrollMin) <= EPSILON
				) ||
				(
					Mathf.Abs(scrollPosPrevFrame - recordListInside.ScrollMin) < EPSILON &&
						Mathf.Abs(scrollPos - recordListInside.ScrollMin) >= EPSILON
				))
			{
				createdChatObj.spriteNewIcon.gameObject.SetActive(false);
			}
			scrollPosPrevFrame = scrollPos;
		}
	}

	/// <summary>
	/// Locks the content's control, forwards the pull-down release to eventTarget by SendMessage
	/// without requiring a receiver, then returns control; SendMessage is synchronous, so any
	/// receiver has finished before control is given back.
	/// </summary>
	internal IEnumerator OnRecordListPulldownRelease()
	{
		UtageUtility.Logger.VisibleDebugLog("RaidContentSubChat.OnRecordListPulldownRelease() S");
		content.SetControl(false);

		if (eventTarget != null)
		{
			eventTarget.SendMessage("OnRecordListPulldownRelease", SendMessageOptions.DontRequireReceiver);
		}
		content.RetControl();
		UtageUtility.Logger.VisibleDebugLog("RaidContentSubChat.OnRecordListPulldownRelease() E");
		yield break;
	}

	/// <summary>
	/// Same as the pull-down handler, but forwards the pull-up release instead.
	/// </summary>
	internal IEnumerator OnRecordListPullupRelease()
	{
		UtageUtility.Logger.VisibleDebugLog("RaidContentSubChat.OnRecordListPullupRelease() S");
		content.SetControl(false);

		if (eventTarget != null)
		{
			eventTarget.SendMessage("OnRecordListPullupRelease", SendMessageOptions.DontRequireReceiver);
		}
		content.RetControl();
		UtageUtility.Logger.VisibleDebugLog("RaidContentSubChat.OnRecordListPullupRelease() E");
		yield break;
	}
}
