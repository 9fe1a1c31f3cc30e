using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class QuestManager : SingletonMonoBehaviour<QuestManager>
{
	/// <summary>
	/// 処理中（イベント再生中）か
	/// </summary>
	internal static bool IsInProgress
	{
		get { return inProgressCount > 0; }
	}
	private static int inProgressCount = 0;

	/// <summary>
	/// 一時停止（ホームのポップアップなど）
	/// </summary>
	internal static bool IsPause { get; set; }

	/// <summary>
	/// ログを出さない一時停止
	/// </summary>
	internal static bool IsPauseForNoLog { get; set; }

	/// <summary>
	/// イベント判定に使う時間帯
	/// </summary>
	internal static TimeSlotData EventTimeSlot { get; private set; }

	/// <summary>
	/// イベント判定に使うサーバー時刻
	/// </summary>
	internal static DateTime EventServerTime
	{
		get { return eventServerTime ?? GameManager.ServerTime; }
	}
	private static DateTime? eventServerTime = null;

	/// <summary>
	/// 今のコンテンツのNPCのポップアップ表（再計算でコンテンツごとに作る）
	/// </summary>
	internal static List<NpcPopupData> NpcPopupTable
	{
		get
		{
			List<NpcPopupData> table;
			return npcPopupTables.TryGetValue(ContentManager.NowContentId ?? "", out table) ? table : new List<NpcPopupData>();
		}
	}
	private static Dictionary<string, List<NpcPopupData>> npcPopupTables = new Dictionary<string, List<NpcPopupData>>();

	/// <summary>
	/// 登校イベント中か
	/// </summary>
	internal static bool IsGoToSchoolEvent { get; set; }

	/// <summary>
	/// アラートを溜めておくリスト（null なら溜めない）
	/// </summary>
	private static List<QuestStatusData> alertStack = null;

	private static bool isRecalculating = false;

	/// <summary>
	/// 受注できるクエスト一覧
	/// </summary>
	internal static QuestData[] MakeIssueList(int groupId)
	{
		List<QuestData> list = new List<QuestData>();
		foreach (QuestStatusData status in GameManager.QuestStatuses.ReferenceValue)
		{
			QuestData questData = status.questData ?? QuestDatabase.Get(status.quest_id);
			if (questData == null || questData.group_id != groupId)
			{
				continue;
			}
			if (!status.CanAccept)
			{
				continue;
			}
			if (questData.unlock_quest_id != GlobalDefinition.INVALID_ID)
			{
				QuestStatusData unlock = GameManager.QuestStatuses.ReferenceListItemAtType(questData.unlock_quest_id);
				if (unlock == null || unlock.cleared_count <= 0)
				{
					continue;
				}
			}
			if (questData.repeat_flag != Bool.True && status.cleared_count > 0)
			{
				continue;
			}
			list.Add(questData);
		}
		list.Sort((a, b) => a.order != b.order ? a.order.CompareTo(b.order) : a.id.CompareTo(b.id));
		return list.ToArray();
	}

	/// <summary>
	/// 達成済み（報告待ち）のクエスト一覧
	/// </summary>
	internal static QuestStatusData[] MakeCompletedList(int npcId, int groupId)
	{
		List<QuestStatusData> list = new List<QuestStatusData>();
		foreach (QuestStatusData status in GameManager.QuestStatuses.ReferenceValue)
		{
			QuestData questData = status.questData ?? QuestDatabase.Get(status.quest_id);
			if (questData == null || questData.group_id != groupId)
			{
				continue;
			}
			if (status.client_accept_status != QuestAcceptStatus.Met)
			{
				continue;
			}
			if (npcId != GlobalDefinition.INVALID_ID && status.order_npc_id != GlobalDefinition.INVALID_ID && status.order_npc_id != npcId)
			{
				continue;
			}
			list.Add(status);
		}
		return list.ToArray();
	}

	/// <summary>
	/// 場所（quest_area）ごとのクエスト状態
	/// </summary>
	internal static Dictionary<string, QuestContentState> MakeContentState()
	{
		Dictionary<string, QuestContentState> ret = new Dictionary<string, QuestContentState>();
		foreach (Type area in typeof(EvlatroContent).Assembly.GetTypes())
		{
			if (typeof(EvlatroContent).IsAssignableFrom(area) && !area.IsAbstract)
			{
				ret[area.Name] = QuestContentState.Non;
			}
		}
		foreach (KeyValuePair<string, List<NpcPopupData>> table in npcPopupTables)
		{
			foreach (NpcPopupData popup in table.Value)
			{
				QuestContentState state;
				ret.TryGetValue(table.Key, out state);
				ret[table.Key] = state | (popup.requirementData.IsSubEvent ? QuestContentState.EventSub : 0) | (popup.popupIconId == NpcPopupIcon.Bond ? QuestContentState.EventBond : 0);
			}
		}
		foreach (QuestData questData in QuestDatabase.AllData)
		{
			if (!string.IsNullOrEmpty(questData.quest_area) && !ret.ContainsKey(questData.quest_area))
			{
				ret.Add(questData.quest_area, QuestContentState.Non);
			}
		}
		foreach (QuestStatusData status in GameManager.QuestStatuses.ReferenceValue)
		{
			QuestData questData = status.questData ?? QuestDatabase.Get(status.quest_id);
			if (questData == null || string.IsNullOrEmpty(questData.quest_area))
			{
				continue;
			}
			if (status.client_accept_status == QuestAcceptStatus.NotAccept && status.CanAccept)
			{
				ret[questData.quest_area] |= QuestContentState.QuestAccept;
			}
			else if (status.client_accept_status == QuestAcceptStatus.Met)
			{
				ret[questData.quest_area] |= QuestContentState.QuestComplete;
			}
		}
		return ret;
	}

	/// <summary>
	/// 受注メッセージを作る
	/// </summary>
	internal static MessageQuestSaveStatus CreateAccept(int questId, int npcId, Message.FinishedCallback onFinished)
	{
		QuestStatusData status = new QuestStatusData(GameManager.QuestStatuses.GetListItemAtType(questId));
		status.accept_status = QuestAcceptStatus.Accepted;
		status.order_npc_id = npcId;
		status.requirement_count_1 = 0;
		status.requirement_count_2 = 0;
		status.requirement_count_3 = 0;
		MessageQuestSaveStatus.MessageSendData sendData = new MessageQuestSaveStatus.MessageSendData();
		sendData.update_quest = status;
		return new MessageQuestSaveStatus(sendData, onFinished);
	}

	/// <summary>
	/// 完了（報告）メッセージを作る
	/// </summary>
	internal static MessageQuestSaveStatus CreateComplete(int questId, Message.FinishedCallback onFinished)
	{
		QuestStatusData status = new QuestStatusData(GameManager.QuestStatuses.GetListItemAtType(questId));
		status.accept_status = QuestAcceptStatus.Completed;
		MessageQuestSaveStatus.MessageSendData sendData = new MessageQuestSaveStatus.MessageSendData();
		sendData.update_quest = status;
		return new MessageQuestSaveStatus(sendData, onFinished);
	}

	/// <summary>
	/// クエスト保存メッセージの後処理（反映、再計算）
	/// </summary>
	internal static IEnumerator AfterMessageQuestSaveStatus(MessageQuestSaveStatus msg, Action onCompleted)
	{
		msg.ReflectedGame();
		bool finish = false;
		yield return Instance.StartCoroutine(Recalculation(() => { finish = true; }));
		while (!finish)
		{
			yield return null;
		}
		if (onCompleted != null)
		{
			onCompleted();
		}
	}

	/// <summary>
	/// 受注中のクエストの達成状態と時間帯を計算し直す
	/// </summary>
	internal static IEnumerator Recalculation(Action onCompleted)
	{
		eventServerTime = GameManager.ServerTime;
		EventTimeSlot = TimeSlotDatabase.GetTimeSlot(GameManager.GameTime);
		foreach (QuestStatusData status in GameManager.QuestStatuses.ReferenceValue)
		{
			RecalculationStatus(status);
		}
		npcPopupTables.Clear();
		AddNpcPopups(Database<RequirementNormalEventDatabase, RequirementNormalEventData>.AllData);
		// 会話イベント: 時間帯ごとのイベントの連なりを展開した通常イベントの条件 (RequirementTalkEventDatabase.AfterSetup)
		AddNpcPopups(RequirementTalkEventDatabase.Requirements ?? new List<RequirementNormalEventData>());
		AddNpcPopups(Database<RequirementQuestEventDatabase, RequirementQuestEventData>.AllData);
		AddNpcPopups(Database<RequirementFunctionNpcDatabase, RequirementFunctionNpcData>.AllData);
		GameManager.UpdateQuestAcceptCount();
		if (onCompleted != null)
		{
			onCompleted();
		}
		yield break;
	}

	/// <summary>
	/// 再計算（同時に複数呼ばれたら一度だけ行う）
	/// </summary>
	internal static IEnumerator RecalculationAvoidMultipleCalls(Action onCompleted)
	{
		while (isRecalculating)
		{
			yield return null;
		}
		isRecalculating = true;
		try
		{
			IEnumerator e = Recalculation(null);
			while (e.MoveNext())
			{
				yield return e.Current;
			}
		}
		finally
		{
			isRecalculating = false;
		}
		if (onCompleted != null)
		{
			onCompleted();
		}
	}

	private static void RecalculationStatus(QuestStatusData status)
	{
		if (status.questData == null)
		{
			status.questData = QuestDatabase.Get(status.quest_id);
		}
		if (status.questData == null)
		{
			return;
		}
		if (status.accept_status == QuestAcceptStatus.Accepted || status.accept_status == QuestAcceptStatus.Met)
		{
			QuestAcceptStatus before = status.client_accept_status;
			status.client_accept_status = IsRequirementReached(status) ? QuestAcceptStatus.Met : QuestAcceptStatus.Accepted;
			if (before != QuestAcceptStatus.Met && status.client_accept_status == QuestAcceptStatus.Met && alertStack != null)
			{
				alertStack.Add(status);
			}
		}
		else
		{
			status.client_accept_status = status.accept_status;
		}
	}

	/// <summary>
	/// 条件を満たした（済んでいないか繰り返せる）イベントのNPCを、その場所の表に出す（同じNPC・同じポイントは先の一つ）
	/// </summary>
	private static void AddNpcPopups(IEnumerable<RequirementCommonNpcData> requirements)
	{
		foreach (RequirementCommonNpcData requirement in requirements)
		{
			if (requirement.npc_id == GlobalDefinition.DISABLE || !requirement.IsConditionValid()
				|| (requirement.repeat_flag != Bool.True && GameManager.EventStatuses.GetListItemAtType(requirement.event_id).IsCleared))
			{
				continue;
			}
			string contentId = requirement.condition_content_id ?? "";
			if (!npcPopupTables.ContainsKey(contentId))
			{
				npcPopupTables.Add(contentId, new List<NpcPopupData>());
			}
			if (NpcPopupData.CheckPopup(requirement, npcPopupTables[contentId]))
			{
				npcPopupTables[contentId].Add(new NpcPopupData(requirement));
			}
		}
	}

	private static bool IsRequirementReached(QuestStatusData status)
	{
		for (int no = 1; no <= QuestDefinition.REQUIREMENT_COUNT; no++)
		{
			QuestRequirementData requirement = status.questData.GetRequirementData(no);
			if (requirement == null || requirement.number <= 0)
			{
				continue;
			}
			if (status.GetRequirementCount(no) < requirement.number)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 行動の回数を受注中のクエストに数える
	/// </summary>
	internal static IEnumerator UpdateQuestCount(QuestRequirementCategory category)
	{
		return UpdateQuestCount(category, GlobalDefinition.InvalidId, 1, null);
	}

	internal static IEnumerator UpdateQuestCount(QuestRequirementCategory category, long target, int add)
	{
		return UpdateQuestCount(category, target, add, null);
	}

	internal static IEnumerator UpdateQuestCount(QuestRequirementCategory category, long target, int add, Action onCompleted)
	{
		List<QuestStatusData> updated = new List<QuestStatusData>();
		foreach (QuestStatusData status in GameManager.QuestStatuses.ReferenceValue)
		{
			if (status.accept_status != QuestAcceptStatus.Accepted)
			{
				continue;
			}
			if (status.questData == null)
			{
				status.questData = QuestDatabase.Get(status.quest_id);
			}
			if (status.questData == null)
			{
				continue;
			}
			bool changed = false;
			for (int no = 1; no <= QuestDefinition.REQUIREMENT_COUNT; no++)
			{
				QuestRequirementData requirement = status.questData.GetRequirementData(no);
				if (requirement == null || requirement.category != category)
				{
					continue;
				}
				if (requirement.target != GlobalDefinition.InvalidId && requirement.target != target)
				{
					continue;
				}
				int count = Math.Min(status.GetRequirementCount(no) + add, requirement.number);
				if (count == status.GetRequirementCount(no))
				{
					continue;
				}
				switch (no)
				{
				case 1: status.requirement_count_1 = count; break;
				case 2: status.requirement_count_2 = count; break;
				case 3: status.requirement_count_3 = count; break;
				}
				changed = true;
			}
			if (changed)
			{
				RecalculationStatus(status);
				updated.Add(status);
			}
		}
		foreach (QuestStatusData status in updated)
		{
			MessageQuestSaveStatus.MessageSendData sendData = new MessageQuestSaveStatus.MessageSendData();
			sendData.update_quest = new QuestStatusData(status);
			MessageQuestSaveStatus msg = new MessageQuestSaveStatus(sendData, null);
			yield return Instance.StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
		}
		if (onCompleted != null)
		{
			onCompleted();
		}
	}

	/// <summary>
	/// 達成アラートを溜め始める
	/// </summary>
	internal static void StartAlertStack()
	{
		alertStack = new List<QuestStatusData>();
	}

	/// <summary>
	/// 達成アラートを溜め終えて返す
	/// </summary>
	internal static List<QuestStatusData> EndAlertStack()
	{
		List<QuestStatusData> ret = alertStack ?? new List<QuestStatusData>();
		alertStack = null;
		return ret;
	}

	/// <summary>
	/// 達成アラートを溜め終えて表示する
	/// </summary>
	internal static IEnumerator EndAlertStackAndShowAlert()
	{
		foreach (QuestStatusData status in EndAlertStack())
		{
			QuestAlertDialog dialog = null;
			yield return Instance.StartCoroutine(QuestAlertDialog.Create(Instance, delegate(QuestAlertDialog createdDialog)
			{
				dialog = createdDialog;
			}));
			if (dialog == null)
			{
				continue;
			}
			dialog.SetupMet(status);
			yield return Instance.StartCoroutine(dialog.Show());
		}
	}

	/// <summary>
	/// ストーリーイベントを再生し、済んだらクリアを送る
	/// </summary>
	internal static void StartEvent(long eventId)
	{
		StartEvent(eventId, null);
	}

	internal static void StartEvent(long eventId, Action onCompleted)
	{
		inProgressCount++;
		EventResultData eventData = new EventResultData(eventId, onCompleted);
		AdventureManager.PlayEvent(eventData, () =>
		{
			Instance.StartCoroutine(Instance.RunEventCleared(eventData));
		});
		if (!GameManager.ExecuteGame)
		{
			Instance.StartCoroutine(Instance.RunEventCleared(eventData));
		}
	}

	private IEnumerator RunEventCleared(EventResultData eventData)
	{
		try
		{
			MessageQuestSaveStatus.MessageSendData sendData = new MessageQuestSaveStatus.MessageSendData();
			sendData.cleared_event_id = eventData.eventId;
			sendData.event_result = eventData.selectedEventResult != GlobalDefinition.INVALID_ID
				? eventData.selectedEventResult : GlobalDefinition.EVENT_SELECT_RESULT_START_ID;
			if (eventData.npcId != GlobalDefinition.INVALID_ID)
			{
				sendData.talked_npc_id = eventData.npcId;
				sendData.increment_bond = eventData.incrementBond;
			}
			MessageQuestSaveStatus msg = new MessageQuestSaveStatus(sendData, null);
			yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont));
			yield return StartCoroutine(Recalculation(null));
		}
		finally
		{
			inProgressCount--;
		}
		if (eventData.onCompleted != null)
		{
			eventData.onCompleted();
		}
	}
}
