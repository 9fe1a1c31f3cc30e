/*
 * Builds a scrollable quest list for a menu sub-content and opens a detail dialog when an entry is
 * clicked. InitQuestList fills recordListOutside from the game's quest statuses and histories
 * through AddQuestListItem, which instantiates one QuestListItem per quest. A click runs
 * OnClickQuestListRecord, which hides this list, shows the detail dialog under
 * tweenQuestDetailDialog and then hands control back. The detail dialog is created on the first
 * click and reused for later clicks.
 */
using System.Collections;
using System.Collections.Generic;
using SerialId;
using UnityEngine;

[System.Serializable]
internal class SerialIdInputContentSubBase : MenuContentSubBase
{
	[SerializeField]
	private QuestListItem questListItemPrefab;

	[SerializeField]
	private QuestDetailDialog detailDialogPrefab;
	[SerializeField]
	private MenuTween tweenQuestDetailDialog;

	private QuestDetailDialog questDetailDialog;



	internal static int CLEAR_LIST_QUEST_GROUP_ID
	{
		get
		{
			return Database<GameConstantDatabase, GameConstantData>.Get("QUEST_LIST_CLEAR_GROUP_ID").IntValue;
		}
	}

	internal static int CLEAR_LIST_QUEST_NPC_ID
	{
		get
		{
			return Database<GameConstantDatabase, GameConstantData>.Get("QUEST_LIST_CLEAR_NPC_ID").IntValue;
		}
	}

	/// <summary>
	/// The sort list argument is not read; the work is handed to the parameterless RunInit.
	/// </summary>
	internal virtual IEnumerator RunInit(SortedList sortList)
	{
		Debug.Log("SerialIdInputContentSubBase.RunInit() S");
		yield return StartCoroutine(RunInit());
		Debug.Log("SerialIdInputContentSubBase.RunInit() E");
	}

	internal override IEnumerator RunEnd()
	{
		Debug.Log("SerialIdInputContentSubBase.RunEnd() S");
		yield return StartCoroutine(base.RunEnd());
		Debug.Log("SerialIdInputContentSubBase.RunEnd() E");
	}

	public override void ReqDisp(bool blIn)
	{
		base.ReqDisp(blIn);
		if (!blIn)
		{
			tweenQuestDetailDialog.ReqDisp(false);
		}
	}

	public void OnDestroy()
	{
		questListItemPrefab = null;
	}

	protected virtual void InitQuestList()
	{
		List<QuestStatusData> value = GameManager.QuestStatuses.Value;
		// Sorts in place by questData.order, with id as the tie-break; for example, two quests
		// with order 3 and ids 12 and 9 are listed with id 9 first.
		value.Sort((QuestStatusData x, QuestStatusData y) =>
		{
			int num = x.questData.order - y.questData.order;
			if (num != 0)
			{
				return num;
			}
			return x.questData.id - y.questData.id;
		});
		// First pass: accepted quests that are not in the completed list, indexed by their
		// position in the sorted list.
		QuestStatusData[] completedList = QuestManager.MakeCompletedList(CLEAR_LIST_QUEST_NPC_ID, CLEAR_LIST_QUEST_GROUP_ID);
		for (int i = 0; i < value.Count; i++)
		{
			QuestStatusData questStatusData = value[i];
			if (questStatusData.client_accept_status != QuestAcceptStatus.NotAccept && Utility.ListFind(completedList, (QuestStatusData t) => t.quest_id == questStatusData.quest_id) == null)
			{
				AddQuestListItem(questStatusData, i, false);
			}
		}
		// Second pass: history entries are added as completed, and an entry is skipped when the
		// same quest id appears later in the history, so only its last occurrence is shown; ids 5,
		// 7, 5 add index 1 and index 2.
		List<QuestHistoryData> value2 = GameManager.QuestHistories.ReferenceValue;
		for (int j = 0; j < value2.Count; j++)
		{
			QuestHistoryData questHistoryData = value2[j];
			QuestStatusData listItemAtType = GameManager.QuestStatuses.GetListItemAtType(questHistoryData.quest_id);
			bool flag = false;
			for (int k = j + 1; k < value2.Count; k++)
			{
				if (questHistoryData.quest_id != value2[k].quest_id)
				{
					continue;
				}
				flag = true;
				break;
			}
			if (!flag)
			{
				AddQuestListItem(listItemAtType, questHistoryData, j, true);
			}
		}
	}

	protected virtual bool CheckQuestEnable(QuestStatusData questStatusData)
	{
		return questStatusData.client_accept_status != QuestAcceptStatus.NotAccept || questStatusData.cleared_count > 0;
	}

	protected void AddQuestListItem(QuestStatusData questStatusData, int index, bool isCompleted)
	{
		AddQuestListItem(questStatusData, null, index, isCompleted);
	}

	protected void AddQuestListItem(QuestStatusData questStatusData, QuestHistoryData questHistoryData, int index, bool isCompleted)
	{
		// Quests missing from the quest database are dropped without notice, so an index can be
		// absent from the item names.
		int questId = questStatusData.quest_id;
		if (!Database<QuestDatabase, QuestData>.ContainsId(questId))
		{
			return;
		}
		GameObject gameObject = Object.Instantiate(questListItemPrefab.gameObject) as GameObject;
		gameObject.SetActive(true);
		recordListOutside.AddRecord(gameObject);
		QuestListItem component = gameObject.GetComponent<QuestListItem>();
		component.Init(base.gameObject, questStatusData, questHistoryData, isCompleted, true);
		// The index is zero-padded to three digits, so index 7 gives a name ending in " 007".
		gameObject.name = gameObject.name + string.Format(" {0:000}", index);
	}

	internal void OnClickQuestListItem(QuestListItem click)
	{
		StartCoroutine(OnClickQuestListRecord(click));
	}

	private IEnumerator OnClickQuestListRecord(QuestListItem record)
	{
		MenuUtility.GetNowMenuContent().SetControl(false);
		if (questDetailDialog == null)
		{
			questDetailDialog = Utility.Instantiate<QuestDetailDialog>(tweenQuestDetailDialog.gameObject, detailDialogPrefab.gameObject);
		}
		questDetailDialog.Init(base.gameObject, record.Data, record.StatusData, record.HistoryData, record.AwardDataList, record.IsCompleted);
		// The list is hidden first and the dialog is shown only once that has finished, so the two
		// tweens do not run at the same time; input stays locked until the dialog is fully in.
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		tweenQuestDetailDialog.ReqDisp(true);
		questDetailDialog.RenewActive();
		while (!tweenQuestDetailDialog.IsDispInEnd())
		{
			yield return 0;
		}
		MenuUtility.GetNowMenuContent().RetControl();
	}
}
