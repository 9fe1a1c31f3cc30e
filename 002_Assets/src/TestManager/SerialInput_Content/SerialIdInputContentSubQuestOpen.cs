/*
 * Narrows the collaboration list to collaborations that are currently distributing, marking
 * cleared ones with OpenClear and the rest with Open. A cleared entry is flagged unconfirmed when
 * the current SerialIdInputContent holds a serial for that collaboration with a nonzero is_first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal class SerialIdInputContentSubQuestOpen : SerialIdInputContentSubQuestReport
{
	internal override IEnumerator RunInit()
	{
		Debug.Log("QuestJournalContentSubList.RunInit() S");
		yield return StartCoroutine(base.RunInit());
		// Runs after the base setup, so this text replaces the empty-list message that the base
		// set.
		string message;
		message = MenuUtility.GetText("C_MENU_QUEST_LIST_EMPTY");
		recordListOutside.SetStringRecordNone(message);
		Debug.Log("QuestJournalContentSubList.RunInit() E");
	}

	protected override void InitQuestList()
	{
		CollaborationData[] array = CollaborationDatabase.MakeList();
		for (int i = 0; i < array.Length; i++)
		{
			QuestStatusData listItemAtType = GameManager.QuestStatuses.GetListItemAtType(array[i].QuestData.id);
			if (!array[i].IsDistributing)
			{
				continue;
			}
			if (array[i].IsCleared)
			{
				// Only the first serial matching the collaboration id is checked.
				bool isUnconfirmed = false;
				SerialIdInputContent tmpContent = MenuUtility.GetNowMenuContent() as SerialIdInputContent;
				foreach (CollaborationSerialData collaboration_serial in tmpContent.collaborationSerials)
				{
					if (collaboration_serial.collaboration_id == array[i].id)
					{
						if (collaboration_serial.is_first != 0)
						{
							isUnconfirmed = true;
						}
						break;
					}
				}
				AddCollaboListItem(listItemAtType, i, true, isUnconfirmed, QuestDetailDialog.CollaboStatus.OpenClear);
			}
			else
			{
				AddCollaboListItem(listItemAtType, i, false, false, QuestDetailDialog.CollaboStatus.Open);
			}
		}
	}

	/// <summary>
	/// Inverts the base test: only quests that were never accepted count as enabled.
	/// </summary>
	protected override bool CheckQuestEnable(QuestStatusData questStatusData)
	{
		return questStatusData.client_accept_status == QuestAcceptStatus.NotAccept;
	}
}
