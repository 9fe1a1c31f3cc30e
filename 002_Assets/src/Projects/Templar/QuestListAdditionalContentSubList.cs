/*
 * Shows the quests of the owning content's group that can currently be accepted, as rows in a
 * record list, and handles accepting them. A row's own button runs the accept request at once. A
 * click on the row opens a detail dialog whose receive button runs the same request. After a
 * handled response, the saved status is applied and the accepted row is removed. If the detail
 * dialog is open, the removal waits until the dialog has slid out and the list has slid back in.
 * selectQuestListItem, isDispDetailDialog and isAcceptDetail carry this state between the
 * coroutines.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// メニュー履歴サブリスト x
/// </summary>
[System.Serializable]
internal class QuestListAdditionalContentSubList : MenuContentSubBase
{
	/// <summary>
	/// Owning content; supplies the atlas, GroupId, NpcId, the LocalControl switch and the title
	/// counter refresh.
	/// </summary>
	[SerializeField]
	private QuestListAdditionalContent rootAditionalContent;

	[SerializeField]
	private ContentAllSetter contentAllSetter;

	[SerializeField]
	private GameObject questListItemPrefab;

	[SerializeField]
	private QuestDetailDialog detailDialogPrefab;
	
	[SerializeField]
	private MenuTween tweenDetailDialog;

	[SerializeField]
	private MenuTween tweenButtomFrame;

	/// <summary>
	/// Set by both click paths; the detail receive button and OnCompletedQuestSaveStatus read it,
	/// so the detail path depends on a row having been opened first.
	/// </summary>
	private QuestListItem selectQuestListItem;
	private QuestDetailDialog scriptQuestDetail;
	
	private MenuSimpleDialog simpleDialog;
	
	/// <summary>
	/// Becomes true only once the detail tween has fully slid in, and false again after the list is
	/// back in.
	/// </summary>
	private bool isDispDetailDialog = false;
	/// <summary>
	/// Set when an accept finished while the detail dialog was showing; the back-button flow
	/// removes the row and then clears it.
	/// </summary>
	private bool isAcceptDetail = false;
	
	/////////////////////////
	
	internal override IEnumerator RunInit()
	{
		// Base initialisation runs before the record list is built on it.
		yield return StartCoroutine(base.RunInit());

		Rect rectClip       = new Rect(0f, 86f,  812f, GlobalDefinition.HEIGHT-70);
		Rect rectScrollBar  = new Rect(328f, -90.0f, 11f, 330f);
		
		yield return StartCoroutine(RunRecordListInit(gameObject,
		                                              rootAditionalContent.atlas,
		                                              128f,
		                                              rectClip,
		                                              rectScrollBar));
		
		// This text appears when no row is added, including when every issued quest is filtered
		// out by AddQuestListItem.
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_QUEST_LIST_EMPTY"));

		InitQuestList();
		contentAllSetter.Setup(false);
		// The bottom frame is enabled only after waiting one more step.
		yield return 0;

		tweenButtomFrame.gameObject.SetActive(true);
	}
	
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}

	public override void ReqDisp( bool blIn )
	{
		base.ReqDisp(blIn);

		tweenButtomFrame.ReqDisp(blIn);
		// Hiding the sub list also hides the detail dialog, so it cannot stay on screen over a
		// hidden list.
		if (!blIn)
		{
			tweenDetailDialog.ReqDisp(false);
		}
	}

	private void InitQuestList() {

		QuestData[] questArray = QuestManager.MakeIssueList(rootAditionalContent.GroupId);
		
		// i is the position in the issue list, not among shown rows, so names can skip numbers: if
		// quest 1 of 0..2 cannot be accepted, the rows end in "000" and "002".
		for (int i=0; i< questArray.Length; i++)
		{
			this.AddQuestListItem( questArray[i], i );
		}
	}

	private void AddQuestListItem(QuestData data, int index) {
		
		QuestStatusData statusData =  GameManager.QuestStatuses.GetListItemAtType(data.id);

		// Quests whose status says they cannot be accepted get no row at all.
		if (statusData.CanAccept == false)
		{
			return;
		}

		GameObject inst  = Instantiate(questListItemPrefab) as GameObject;

		QuestListItem listItem = inst.GetComponent<QuestListItem>();
		listItem.Init(this.gameObject, statusData, false);

		// "{0:000}" pads to three digits, so index 7 appends " 007".
		inst.name += System.String.Format( " {0:000}", index);

		UIButtonMessage b = inst.GetComponent<UIButtonMessage>();
		if (b != null) {
			// Unity's Destroy is deferred, so the component is removed at the end of the current
			// frame, not at once.
			Destroy(b);
		}
		recordListOutside.AddRecord(inst);
	}

	/////////////////////////////////////
	///
	/// サブリスト クリックイベント
	///
	/////////////////////////////////////

	// クエストボタン
	// QuestListItem
	internal void OnClickQuestListItemButton(QuestListItem click) {
		StartCoroutine(OnClickQuestListReceiveButton(click));
	}

	private IEnumerator OnClickQuestListReceiveButton(QuestListItem record) {

		// The limit check comes before any state change, so a refused click leaves LocalControl
		// and the selection untouched; the dialog is built once and reused.
		if (GameManager.QuestAcceptCount >= QuestStatusData.LimitAcceptCount)
		{
			if (simpleDialog == null)
			{
				simpleDialog = MenuSimpleDialog.Create( gameObject,
                                                        MenuSimpleDialog.Type.Back,
				                                        MenuUtility.GetText("C_MENU_QUEST_LIST_OVER"));
			}
			simpleDialog.ReqDispIn();
			yield break;
		}

		// Local コントロール切る
		rootAditionalContent.LocalControl = false;
		
		selectQuestListItem = record;

		QuestData data = selectQuestListItem.Data;
		MenuMessageBase msg = QuestManager.CreateAccept(data.id,
                            		                    rootAditionalContent.NpcId,
                                                        null) as MenuMessageBase;
		// Runs on GameManager's instance and is awaited here; with ErrorAction.Cont, the flow
		// continues and only a handled response goes on to save.
		yield return GameManager.Instance.StartCoroutine( MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont) );

		if( msg.responseHandled ) {

			bool isEnd = false;
			// The save coroutine reports completion through the delegate; the loop below polls
			// that flag once per frame.
			StartCoroutine( QuestManager.AfterMessageQuestSaveStatus( (MessageQuestSaveStatus)msg, delegate() {
				isEnd = true;
			}) );

			while(!isEnd)
			{
				yield return null;
			}
			
			yield return StartCoroutine(OnCompletedQuestSaveStatus());
		}


		// Local コントロール入れる
		rootAditionalContent.LocalControl = true;
	}

	// 受注リストから詳細呼び出しなので受注はできない
	internal void OnClickQuestListItem(QuestListItem click) {
		StartCoroutine(OnClickQuestListItem_(click));
	}

	/// <summary>
	/// Opens the detail dialog: input is cut, the list slides out fully, then the dialog slides in,
	/// and input returns only after both.
	/// </summary>
	private IEnumerator OnClickQuestListItem_(QuestListItem record) {
		// Local コントロール切る
		rootAditionalContent.LocalControl = false;

		selectQuestListItem = record;

		// The dialog is created once under the tween's object and re-initialised for each row.
		if (scriptQuestDetail == null)
		{
			scriptQuestDetail = Utility.Instantiate<QuestDetailDialog>(tweenDetailDialog.gameObject,
				detailDialogPrefab.gameObject);
		}

		QuestStatusData statudData = GameManager.QuestStatuses.GetListItemAtType(selectQuestListItem.Data.id);
		scriptQuestDetail.Init(gameObject, selectQuestListItem.Data, statudData, selectQuestListItem.AwardDataList, false, true);
		scriptQuestDetail.SetClickTarget(gameObject);

		ReqDispOut();
		// The dialog tween starts only after the list has finished sliding out.
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		
		tweenDetailDialog.ReqDisp(true);

		scriptQuestDetail.RenewActive();

		while (!tweenDetailDialog.IsDispInEnd())
		{
			yield return 0;
		}
		
		// From here an accept defers row removal to the back-button flow instead of removing it at
		// once.
		isDispDetailDialog = true;

		rootAditionalContent.LocalControl = true;
	}

	/// <summary>
	/// Reverses the detail open: dialog out, list in, then a pending accepted row is removed while
	/// the list is visible.
	/// </summary>
	internal IEnumerator OnClickQuestDetailBackButton(SimpleOnClickCall click)
	{
		rootAditionalContent.LocalControl = false;
		
		tweenDetailDialog.ReqDisp(false);

		while (!tweenDetailDialog.IsDispOutEnd())
		{
			yield return 0;
		}

		ReqDispIn();
		while (!IsDispInEnd())
		{
			yield return 0;
		}

		isDispDetailDialog = false;

		if (isAcceptDetail)
		{
			GameObject objSelectQuestListItem = selectQuestListItem.gameObject;
			recordListOutside.ReqRemoveRecord(objSelectQuestListItem);
			contentAllSetter.Setup(false);

			// Waits for the removal to finish before the title counter is refreshed.
			while (!recordListOutside.IsRemoveEnd())
			{
				yield return null;
			}
			rootAditionalContent.TitleAmountRenew();
			
			isAcceptDetail = false;
		}

		rootAditionalContent.LocalControl = true;
	}

	internal IEnumerator OnClickQuestDetailReceiveButton(SimpleOnClickCall click)
	{
		// Same limit check as the row button; this path does not toggle LocalControl.
		if (GameManager.QuestAcceptCount >= QuestStatusData.LimitAcceptCount)
		{
			if (simpleDialog == null)
			{
				simpleDialog = MenuSimpleDialog.Create( gameObject,
				                                        MenuSimpleDialog.Type.Back,
				                                        MenuUtility.GetText("C_MENU_QUEST_LIST_OVER"));
			}
			simpleDialog.ReqDispIn();
			yield break;
		}

		// Uses the row chosen when the dialog was opened.
		QuestData data = selectQuestListItem.Data;
		MenuMessageBase msg = QuestManager.CreateAccept(data.id,
		                                                rootAditionalContent.NpcId,
		                                                null) as MenuMessageBase;
		yield return GameManager.Instance.StartCoroutine( MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont) );

		if( msg.responseHandled ) {
			
			bool isEnd = false;
			StartCoroutine( QuestManager.AfterMessageQuestSaveStatus( (MessageQuestSaveStatus)msg, delegate() {
				isEnd = true;
			}) );
			
			while(!isEnd)
			{
				yield return null;
			}

			yield return StartCoroutine(OnCompletedQuestSaveStatus());
		}
	}

	/// <summary>
	/// Runs after a handled accept from either path. With the list visible, the row is removed at
	/// once. Otherwise the removal is handed to the back-button flow.
	/// </summary>
	private IEnumerator OnCompletedQuestSaveStatus()
	{
		// 詳細ダイアログが出ていない場合はそのまま削除
		if (!isDispDetailDialog)
		{
			GameObject objSelectQuestListItem = selectQuestListItem.gameObject;
			recordListOutside.ReqRemoveRecord(objSelectQuestListItem);
			contentAllSetter.Setup(false);

			while (!recordListOutside.IsRemoveEnd())
			{
				yield return null;
			}
			rootAditionalContent.TitleAmountRenew();
		}
		else
		{
			// 詳細画面が出ていたら、最後に告知
			isAcceptDetail = true;
			// Started without being awaited, so this coroutine ends while the dialog is still
			// sliding out.
			StartCoroutine(OnClickQuestDetailBackButton(null));
		}
	}
}
