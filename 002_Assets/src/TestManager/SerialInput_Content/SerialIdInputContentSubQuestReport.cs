/*
 * Lists collaboration quests in a menu sub-content and, on a click, confirms the collaboration's
 * serial with the server before opening the quest detail dialog. RunInit prepares the record list,
 * fills it through the virtual InitQuestList and creates a simple dialog; subclasses change which
 * collaborations are listed. The click path locks input, sends the confirm message, fills the
 * shared collaborationSerialData field, swaps the list for the detail dialog and then restores
 * input. OnClickQuestDetailBackButton reverses the swap.
 */
using System.Collections;
using System.Collections.Generic;
using SerialId;
using UnityEngine;

[System.Serializable]
internal class SerialIdInputContentSubQuestReport : MenuContentSubBase
{
	[SerializeField]
	private CollaboListItem collaboListItemPrefab;
	[SerializeField]
	private QuestDetailDialog detailDialogPrefab;
	[SerializeField]
	private MenuTween tweenQuestDetailDialog;

	private QuestDetailDialog questDetailDialog;

	private MenuSimpleDialog simpleDialog;
	/// <summary>
	/// Set only by a successful RunSendCollaborationSerial; after a failed request it keeps its
	/// previous value, which is then passed to the detail dialog.
	/// </summary>
	private CollaborationSerialData collaborationSerialData;

	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());
		// The record list must exist before InitQuestList adds records to recordListOutside.
		yield return StartCoroutine(RunRecordListInit(base.gameObject, 100f));
		InitQuestList();
		simpleDialog = MenuSimpleDialog.Create(base.gameObject, MenuSimpleDialog.Type.Close, string.Empty);
		var errorText = MenuUtility.GetText("C_MENU_QUESTJOURNAL_LIST_EMPTY");
		recordListOutside.SetStringRecordNone(errorText);
	}

	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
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
		collaboListItemPrefab = null;
		detailDialogPrefab = null;
	}

	protected virtual void InitQuestList()
	{
		CollaborationData[] array = CollaborationDatabase.MakeList();
		for (int i = 0; i < array.Length; i++)
		{
			QuestStatusData listItemAtType = GameManager.QuestStatuses.GetListItemAtType(array[i].QuestData.id);
			// Only collaborations that are not distributing are listed; cleared ones get
			// ReportClear and, when the current content's matching serial has a nonzero is_first,
			// the unconfirmed flag.
			if (!array[i].IsDistributing)
			{
				if (array[i].IsCleared)
				{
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
					AddCollaboListItem(listItemAtType, i, true, isUnconfirmed, QuestDetailDialog.CollaboStatus.ReportClear);
				}
				else
				{
					AddCollaboListItem(listItemAtType, i, false, false, QuestDetailDialog.CollaboStatus.Report);
				}
			}
		}
	}

	protected virtual bool CheckQuestEnable(QuestStatusData questStatusData)
	{
		return questStatusData.client_accept_status != QuestAcceptStatus.NotAccept || questStatusData.cleared_count > 0;
	}

	protected void AddCollaboListItem(QuestStatusData questStatusData, int index, bool isCompleted, bool isUnconfirmed, QuestDetailDialog.CollaboStatus collabo)
	{
		// Entries whose quest id is not in the quest database are skipped; the name suffix is the
		// collaboration's position in the full list, zero-padded to three digits.
		int questId = questStatusData.quest_id;
		if (!Database<QuestDatabase, QuestData>.ContainsId(questId))
		{
			return;
		}
		GameObject gameObject = Object.Instantiate(collaboListItemPrefab.gameObject) as GameObject;
		gameObject.SetActive(true);
		recordListOutside.AddRecord(gameObject);
		CollaboListItem component = gameObject.GetComponent<CollaboListItem>();
		component.Init(base.gameObject, questStatusData, isCompleted, isUnconfirmed, collabo);
		gameObject.name = gameObject.name + string.Format(" {0:000}", index);
	}

	private IEnumerator DispDialog(string text)
	{
		content.SetControl(true);
		// RunInit normally creates the dialog already, so usually only its message is replaced.
		if (simpleDialog == null)
		{
			simpleDialog = MenuSimpleDialog.Create(base.gameObject, MenuSimpleDialog.Type.Back, text);
		}
		else
		{
			simpleDialog.SetLabelMessage(text);
		}
		simpleDialog.ReqDispIn();
		// Waits until the dialog has been shown and hidden again before returning control.
		while (!simpleDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		MenuUtility.GetNowMenuContent().RetControl();
	}

	internal void OnClickCollaboListItem(CollaboListItem click)
	{
		StartCoroutine(OnClickQuestListRecord(click));
	}

	private IEnumerator OnClickQuestListRecord(CollaboListItem record)
	{
		MenuUtility.GetNowMenuContent().SetControl(false);
		// The server round trip finishes before the dialog is built, so Init receives the serial
		// data from this request when it succeeds.
		yield return StartCoroutine(RunSendCollaborationSerial(record.Data.collaboration_id));
		if (questDetailDialog == null)
		{
			questDetailDialog = Utility.Instantiate<QuestDetailDialog>(tweenQuestDetailDialog.gameObject, detailDialogPrefab.gameObject);
		}
		questDetailDialog.Init(base.gameObject, record.Data, record.StatusData, record.HistoryData, record.AwardDataList, record.IsCompleted, true, 0, record.collaboStatus, collaborationSerialData);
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
		// After the dialog is in, an unconfirmed entry starts a refetch of the collaboration
		// serials without waiting for it, and its clear icon stops flashing.
		if (record.IsUnconfirmed)
		{
			SerialIdInputContent tmpContent = MenuUtility.GetNowMenuContent() as SerialIdInputContent;
			StartCoroutine(tmpContent.RunSendGetCollaboSerials());
			record.ResetClearIconFlashing();
		}
	}

	internal IEnumerator OnClickQuestDetailBackButton(SimpleOnClickCall click)
	{
		// Mirrors the opening sequence: hide the dialog, wait, show the list, wait, then unlock
		// input.
		content.SetControl(false);
		tweenQuestDetailDialog.ReqDispOut();
		while (!tweenQuestDetailDialog.IsDispOutEnd())
		{
			yield return 0;
		}
		ReqDispIn();
		while (!IsDispInEnd())
		{
			yield return 0;
		}
		content.RetControl();
	}

	internal IEnumerator RunSendCollaborationSerial(int collaboration_id)
	{
		MessageCollaborationConfirmSerial msgCollaborationConfirmSerial = new MessageCollaborationConfirmSerial(collaboration_id, null);
		yield return StartCoroutine(MenuMessage.Run(msgCollaborationConfirmSerial, MenuMessage.ErrorAction.Cont));
		// Both the message's success flag and the global connection-error flag must pass;
		// otherwise the method returns without touching collaborationSerialData.
		if (!msgCollaborationConfirmSerial.IsSucceeded || NetworkDefinition.isRetConnectError)
		{
			Debug.Log("***通信失敗***");
			yield break;
		}
		Debug.Log("***通信成功**");
		// ReflectedGame is called before the serial data is copied out of recvData.
		msgCollaborationConfirmSerial.ReflectedGame();
		MessageCollaborationConfirmSerial.MessageRecieveData recv = msgCollaborationConfirmSerial.recvData as MessageCollaborationConfirmSerial.MessageRecieveData;
		collaborationSerialData = recv.collaboration_serial;
		yield break;
	}
}
