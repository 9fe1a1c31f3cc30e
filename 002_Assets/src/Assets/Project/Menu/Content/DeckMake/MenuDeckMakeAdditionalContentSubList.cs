/*
 * Builds and maintains the scrollable list of owned abilities in the deck-making menu, with
 * filtering, sorting, an item dialog and bundle selling. RunInit creates one record per owned
 * ability and parks them all under a hidden waiting-room object. RunRenewListFiltering then moves
 * the subset that the filter dialog returns into the visible list, and filter changes and
 * successful bundle sales repeat that rebuild. listAllRecord is the master set of records, while
 * the visible list holds only the current filter result. Most handlers lock input with
 * content.SetControl(false) and release it with RetControl once their work, including any
 * hide/show transition, has finished.
 */
using System;
using UnityEngine;

[Serializable]
internal class DeckMakeAdditionalContentSubList : MenuContentSubBase
{
	public DeckMakeAdditionalContentSubList()
	{
	}

	[SerializeField]
	private DeckMakeAdditionalContent additionalContent;

	/// <summary>
	/// Record last clicked for the item dialog; the sell, synth and dialog-end handlers read it
	/// after the dialog reports back.
	/// </summary>
	private MenuRecordItem selectRecord;

	/// <summary>
	/// Inactive parent for records not currently shown, so filtering can move records in and out of
	/// the visible list without recreating them.
	/// </summary>
	private GameObject groupRecordWaitingRoom;

	private MenuDialogItem dialogItem;

	/// <summary>
	/// Set by the synth handler and reset on every record click; OnMenuDialogItemEnd uses it to
	/// choose between a scene change and waiting for list removals.
	/// </summary>
	private bool isGotoSynth;

	private MenuFilterSortBundleSell dialogFilter;

	/// <summary>
	/// Every record built from the owned abilities, minus those removed after a sale; this is the
	/// input to each filtering pass.
	/// </summary>
	private System.Collections.Generic.List<MenuRecordItem> listAllRecord = new System.Collections.Generic.List<MenuRecordItem>();

	internal override System.Collections.IEnumerator RunInit()
	{
		_Log.W("DeckMakeAdditionalContentSubList.RunInit() S");
		yield return base.StartCoroutine(base.RunInit());
		isGotoSynth = false;
		listAllRecord.Clear();
		// Created once per init cycle; RunEnd destroys it and sets it to null, so a later RunInit
		// builds a fresh one.
		if (groupRecordWaitingRoom == null)
		{
			groupRecordWaitingRoom = Utility.NewGameObject(base.gameObject);
			groupRecordWaitingRoom.name = "Group (RecordWaitingRoom";
			groupRecordWaitingRoom.SetActive(false);
		}
		if (dialogFilter == null)
		{
			dialogFilter = MenuFilterSortBundleSell.Create(base.gameObject);
		}
		// Init runs on every RunInit, even when the existing filter dialog is reused.
		dialogFilter.Init(MenuFilterSortBundleSell.DispType.Ability, base.gameObject);
		Rect rectClip = new Rect(0f, 176f, 768f, 464f);
		Rect rectScrollBar = new Rect(300f, -180f, 11f, 310f);
		yield return base.StartCoroutine(RunRecordListInit(base.gameObject, additionalContent.atlas, 136f, rectClip, rectScrollBar));
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_DECKMAKE_ABILITY_LIST_EMPTY",new object[]{}));
		// Each owned ability gets one record, which starts in the waiting room and stays hidden
		// until the filtering pass; with no abilities, only the empty-list text shows.
		System.Collections.Generic.List<OwnedAbilityData> box = GameManager.Abilities.ReferenceValue;
		foreach (var data in box)
		{
			MenuRecordItem record = MenuRecordItem.Create(data, 1, base.gameObject, false);
			listAllRecord.Add(record);
			Utility.SetParent(groupRecordWaitingRoom, record.gameObject);
		}
		// false leaves bundle-sell mode untouched on this first pass.
		yield return base.StartCoroutine(RunRenewListFiltering(false));
		_Log.W("DeckMakeAdditionalContentSubList.RunInit() E");
		yield break;
	}

	internal override System.Collections.IEnumerator RunEnd()
	{
		// ReqDisp and both IsDisp checks dereference dialogFilter without a null check, so they
		// depend on RunInit having run and RunEnd not having run yet.
		if (dialogFilter != null)
		{
			MenuUtility.Destroy(dialogFilter.gameObject);
			dialogFilter = null;
		}
		if (groupRecordWaitingRoom != null)
		{
			// The parked records are destroyed first, then the waiting room itself.
			MenuUtility.DestroyAllChild(groupRecordWaitingRoom);
			MenuUtility.Destroy(groupRecordWaitingRoom);
			groupRecordWaitingRoom = null;
		}
		listAllRecord.Clear();
		yield return base.StartCoroutine(base.RunEnd());
		yield break;
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);
		dialogFilter.ReqDisp(blIn, addDelay);
	}

	public override bool IsDispInEnd()
	{
		// Reports true only when both the list and the filter dialog have finished; the filter and
		// sell handlers poll this.
		bool result = base.IsDispInEnd() && dialogFilter.IsDispInEnd();
		return result;
	}

	public override bool IsDispOutEnd()
	{
		bool result = base.IsDispOutEnd() && dialogFilter.IsDispOutEnd();
		return result;
	}

	private System.Collections.IEnumerator RunRenewListFiltering(bool isBundleSellForceDisable)
	{
		content.SetControl(false);
		RecordList recordList = this.recordListOutside;
		// When forced, bundle-sell mode is left through the filter's own left-button handler
		// before the rebuild; only the successful bundle-sale path passes true.
		if (isBundleSellForceDisable && dialogFilter.IsBundleSell)
		{
			yield return this.StartCoroutine(this.dialogFilter.OnClickButtonBundleSellLeft());
		}
		// Every shown record goes back to the waiting room, then the filter result is re-added in
		// its order. For example, with 10 records and a filter that returns 3, 3 are shown and 7
		// stay parked, not destroyed.
		recordList.SubRecordAll(this.groupRecordWaitingRoom);
		System.Collections.Generic.List<MenuRecordItem> sortedList = this.dialogFilter.Filtering(this.listAllRecord);
		foreach (MenuRecordItem record in sortedList)
		{
			recordList.AddRecord(record, false);
			record.ReqItemIconSet();
		}
		recordList.ReAlignment();
		// The visible set changed, so the sell button state is recomputed.
		this.RenewDialogFilterSellButton();
		content.RetControl();
	}

	private void RenewDialogFilterSellButton()
	{
		bool isSell = false;
		// Scans only the visible records and stops at the first one marked for bundle sale; hidden
		// records never enable the button.
		foreach (GameObject obj in this.recordListOutside.GetList())
		{
			MenuRecordItem record = obj.GetComponent<MenuRecordItem>();
			if (record.IsBundleSellSelect)
			{
				isSell = true;
				break;
			}
		}
		this.dialogFilter.RenewDispTop(isSell);
	}

	internal virtual System.Collections.IEnumerator OnClickMenuRecordItem(MenuRecordItem record)
	{
		this.content.SetControl(false);
		this.isGotoSynth = false;
		this.selectRecord = record;
		// Short pauses come before and after the dialog's init, and input stays locked until the
		// dialog has fully shown.
		yield return new WaitForSeconds(0.1f);
		if (this.dialogItem == null)
		{
			// The dialog is created lazily; OnMenuDialogItemEnd clears this field, so the next
			// click creates a new one.
			this.dialogItem = MenuDialogItem.Create(base.gameObject);
		}
		yield return this.StartCoroutine(this.dialogItem.RunInit(record, this.content, base.gameObject));
		yield return new WaitForSeconds(0.2f);
		this.dialogItem.ReqDispIn();
		while (!this.dialogItem.IsDispInEnd())
		{
			yield return 0;
		}
		this.content.RetControl();
		yield break;
	}

	internal virtual System.Collections.IEnumerator OnClickMenuRecordItemBundleSell(MenuRecordItem clickRecord)
	{
		_Log.W("DeckMakeAdditionalContentSubList.OnClickMenuRecordItemBundleSell() S");
		content.SetControl(false);
		// Selecting or deselecting a record for bundle sale only refreshes the sell button.
		RenewDialogFilterSellButton();
		content.RetControl();
		_Log.W("DeckMakeAdditionalContentSubList.OnClickMenuRecordItemBundleSell() E");
		yield break;
	}

	internal System.Collections.IEnumerator OnMenuDialogItemSell()
	{
		this.content.SetControl(false);
		// Counts are refreshed on every visible record after a single sale, not only on the sold
		// one.
		foreach (GameObject gameObject in this.recordListOutside.GetList())
		{
			MenuRecordItem record = gameObject.GetComponent<MenuRecordItem>();
			record.RenewItemNum();
		}
		// The record is removed only if it is not a shop item and its count is no longer positive.
		// For example, selling the last of 1 leaves 0, so it is removed; selling 1 of 3 leaves 2,
		// so it stays.
		bool blRemove = !this.selectRecord.IsShop && !(this.selectRecord.ItemNum > 0);
		if (blRemove)
		{
			this.listAllRecord.Remove(this.selectRecord);
			this.selectRecord.ReqDeleteFromList();
		}
		// The deck is reloaded after every sale, whether or not a record was removed.
		yield return this.StartCoroutine(this.additionalContent.RunDeckLoad());
		this.content.RetControl();
		yield break;
	}

	internal System.Collections.IEnumerator OnMenuDialogItemSynth()
	{
		this.content.SetControl(false);
		// Only sets the flag; the scene change happens once the dialog reports its end.
		this.isGotoSynth = true;
		this.content.RetControl();
		yield break;
	}

	internal System.Collections.IEnumerator OnMenuDialogItemEnd()
	{
		this.dialogItem = null;
		if (this.isGotoSynth)
		{
			// The synth branch runs the scene change on additionalContent with the selected
			// record's owned id and does not lock input here.
			yield return this.additionalContent.StartCoroutine(this.additionalContent.RunChangeSceneItemSynth(this.selectRecord.ownedData.id));
		}
		else
		{
			this.content.SetControl(false);
			// Waits for pending record removals to finish before releasing input.
			while (!this.recordListOutside.IsRemoveEnd())
			{
				yield return 0;
			}
			this.content.RetControl();
		}
		yield break;
	}

	private System.Collections.IEnumerator OnMenuFilterSortBundleSellFiltering()
	{
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellFiltering() S");
		content.SetControl(false);
		// Hide, rebuild, then show again, so the list is not seen changing mid-transition.
		ReqDisp(false, 0f);
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		yield return StartCoroutine(RunRenewListFiltering(false));
		ReqDisp(true, 0f);
		while (!IsDispInEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellFiltering() E");
		yield break;
	}

	private System.Collections.IEnumerator OnMenuFilterSortBundleSellChangeModeSell()
	{
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellChangeModeSell() S");
		content.SetControl(false);
		// Applied to the master list, including hidden records, so a record keeps the current mode
		// when a later filter shows it.
		foreach (MenuRecordItem record in listAllRecord)
		{
			record.ChangeBundleSell(true);
		}
		content.RetControl();
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellChangeModeSell() E");
		yield break;
	}

	private System.Collections.IEnumerator OnMenuFilterSortBundleSellChangeModeNormal()
	{
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellChangeModeNormal() S");
		content.SetControl(false);
		foreach (MenuRecordItem record in listAllRecord)
		{
			record.ChangeBundleSell(false);
		}
		content.RetControl();
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellChangeModeNormal() E");
		yield break;
	}

	private System.Collections.IEnumerator OnMenuFilterSortBundleSellClickSell()
	{
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellClickSell() S");
		content.SetControl(false);
		bool isSuccess = false;
		MessageItemSellItem.MessageSendData sendData = new MessageItemSellItem.MessageSendData();
		// Sell data comes only from visible records; records that return null, and records hidden
		// by the filter, add nothing to the request.
		foreach (GameObject gameObject in recordListOutside.GetList())
		{
			MenuRecordItem record = gameObject.GetComponent<MenuRecordItem>();
			ItemSellData sellData = record.GetSellData();
			if (sellData != null)
			{
				sendData.sell_items.Add(sellData);
			}
		}
		// The callback stores the result through the closure, and isSuccess is read only after
		// this coroutine finishes.
		yield return this.StartCoroutine(this.dialogFilter.RunBundleSell(sendData, delegate(bool _success)
		{
			isSuccess = _success;
		}));
		if (isSuccess)
		{
			foreach (GameObject gameObject in recordListOutside.GetList())
			{
				MenuRecordItem record = gameObject.GetComponent<MenuRecordItem>();
				record.RenewItemNum();
				// Records at zero or below leave the master list; the rebuild below leaves them
				// parked in the waiting room, because only master-list records are re-added.
				if (record.ItemNum <= 0)
				{
					listAllRecord.Remove(record);
				}
			}
			ReqDisp(false, 0f);
			while (!IsDispOutEnd())
			{
				yield return 0;
			}
			// true forces bundle-sell mode off before rebuilding. On failure nothing is rebuilt
			// and input is simply released.
			yield return this.StartCoroutine(RunRenewListFiltering(true));
			ReqDisp(true, 0f);
			while (!IsDispInEnd())
			{
				yield return 0;
			}
		}
		content.RetControl();
		_Log.W("DeckMakeAdditionalContentSubList.OnMenuFilterSortBundleSellClickSell() E");
		yield break;
	}
}
