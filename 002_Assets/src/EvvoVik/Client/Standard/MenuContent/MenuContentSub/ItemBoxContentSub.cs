/*
 * Item box tabs: each tab keeps every record it has created in one master list and parks them
 * under a hidden holding object. Each refresh fades the list out, moves all records back to that
 * holder, runs the filter/sort dialog over the master list, re-adds the survivors and fades back
 * in. The sealed subclasses each load one owned-item collection from GameManager, then call the
 * shared RunInit and the filtered refresh. Item dialog callbacks renew counts and drop records
 * that are no longer held, and bundle-sell mode gathers sell data from the displayed records. The
 * shared RunInit must run first, because it creates the holder and the filter dialog that later
 * calls dereference. The last class is a read-only bundle of request and return values for the
 * synthesis content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///   アイテムボックス内サブコンテンツベース
///   <para>アイテムボックスコンテンツ基底クラスのベース</para>
///   <para>アイテムボックスコンテンツ基底クラス内のサブコンテンツはアイテムボックスコンテンツ基底クラスが処理をセットアップします。</para>
///   <para>派生クラスに付与されたフィルター及びソート状態はタブ切替え時も維持されます</para>
/// </summary>
[System.Serializable]
class ItemBoxContentSubBase : MenuContentSubBase
{
	/// <summary>
	/// Record last clicked in OnClickMenuRecordItem; OnMenuDialogItemSell and OnMenuDialogItemUse
	/// read it, so those callbacks need a click to have happened first.
	/// </summary>
	private MenuRecordItem selectRecord;
	/// <summary>
	/// Master list of every registered record, shown or filtered out; filtering, mode switches and
	/// count renewals iterate it rather than the visible list.
	/// </summary>
	private List<MenuRecordItem> listAllRecord = new List<MenuRecordItem>();

	// レコード一時待機室
	private GameObject groupRecordWaitingRoom;

	/// <summary>
	/// Created lazily on the first click and set to null in OnMenuDialogItemEnd, so the next click
	/// creates a fresh dialog.
	/// </summary>
	internal MenuDialogItem dialogItem;
	private MenuFilterSortBundleSell dialogFilter;

#region セットアップ

	/// <summary>
	/// Common setup that each subclass awaits before registering its records; the subclass adds
	/// records only after this returns, because AddRecordWaitingRoom parents them to the holder
	/// created here.
	/// </summary>
	internal IEnumerator RunInit(MenuFilterSortBundleSell.DispType filterDispType)
	{
		_Log.W("ItemBoxContentSubBase.RunInit() S");
		yield return StartCoroutine(base.RunInit());

		// Clearing first keeps a repeated init from holding records twice.
		listAllRecord.Clear();
		if (groupRecordWaitingRoom == null)
		{
			// The holder is created inactive, so records parked under it are hidden; it is reused
			// if it already exists.
			groupRecordWaitingRoom = Utility.NewGameObject(gameObject);
			groupRecordWaitingRoom.name = "Group (RecordWaitingRoom";
			groupRecordWaitingRoom.SetActive(false);
		}
		
		{// 各コンテンツはスクロールバーが画面の右端に表示されるので、座標調整して貰える。
			float poxX = MenuUtility.AvaterGetPosX(-1.1f);
			MenuTween tween = content.menuTweenAvatar;
			tween.DispPos = new Vector3(poxX, tween.DispPos.y, tween.DispPos.z);
		}

		// Rect is (x, y, width, height): the clip area starts at y 176 and spans 768 by 464, and
		// the scrollbar sits at x 300, y -180, with a size of 11 by 310.
		Rect rectClip = new Rect(0, 176, 768, 464);
		Rect rectScrollBar = new Rect(300 + 0, -20 + -160, 11, 310);
		yield return StartCoroutine(RunRecordListInit(gameObject, 136, rectClip, rectScrollBar));
		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_ITEMBOX_LIST_EMPTY"));

		// The filter dialog survives re-inits; only Init is repeated, so it picks up the tab's
		// display type.
		if (dialogFilter == null)
		{
			dialogFilter = MenuFilterSortBundleSell.Create(gameObject);
		}
		dialogFilter.Init(filterDispType, gameObject);

		_Log.W("ItemBoxContentSubBase.RunInit() E");
	}
	/// <summary>
	/// Destroys the filter dialog and the holder together with every record parked under it, then
	/// clears the master list so it keeps no references to destroyed objects, and finally runs the
	/// base end.
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		_Log.W("ItemBoxContentSubBase.RunEnd() S");
		if (dialogFilter != null)
		{
			MenuUtility.Destroy(dialogFilter.gameObject);
			dialogFilter = null;
		}

		if (groupRecordWaitingRoom != null)
		{
			MenuUtility.DestroyAllChild(groupRecordWaitingRoom);
			MenuUtility.Destroy(groupRecordWaitingRoom);
			groupRecordWaitingRoom = null;
		}
		listAllRecord.Clear();

		yield return StartCoroutine(base.RunEnd());
		_Log.W("ItemBoxContentSubBase.RunEnd() E");
	}

	internal void AddRecordWaitingRoom(MenuRecordItem record)
	{
		// Records whose ownedData is empty are not registered, so they never take part in
		// filtering.
		if (record.ownedData.Count <= 0)
		{
			return;
		}

		listAllRecord.Add(record);
		Utility.SetParent(groupRecordWaitingRoom, record.gameObject);
	}

	/// <summary>
	///   全レコードの装備チェック表示を最新に更新
	/// </summary>
	internal void RenewRecordEquipMarkAll()
	{
		// Covers filtered-out records too, so their marks are already current when a later filter
		// shows them.
		foreach (MenuRecordItem record in listAllRecord)
		{
			record.RenewEquip();
		}
	}

#endregion

#region コンテンツ制御

	/// <summary>
	/// Drives the filter dialog with the list so both animate together; this throws if RunInit has
	/// not created dialogFilter.
	/// </summary>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);
		dialogFilter.ReqDisp(blIn, addDelay);
	}

	public override bool IsDispInEnd()
	{
		// Finished only when both the list and the filter dialog have finished their in-animation.
		bool isEnd = base.IsDispInEnd() && dialogFilter.IsDispInEnd();
		return isEnd;
	}
	public override bool IsDispOutEnd()
	{
		bool isEnd = base.IsDispOutEnd() && dialogFilter.IsDispOutEnd();
		return isEnd;
	}


	/// <summary>
	///   <para>アイテムリストを更新</para>
	///   <para>フィルター設定を反映する。リストが消えて再度出現するアニメーションを行う</para>
	/// </summary>
	internal IEnumerator RunRenewListFiltering()
	{
		yield return StartCoroutine(RunRenewListFiltering(false));
	}

	/// <summary>
	/// Locks input, fades out, optionally leaves bundle-sell mode, rebuilds the visible list from
	/// the filtered master list, updates the sell button, fades in and then returns control.
	/// </summary>
	internal IEnumerator RunRenewListFiltering(bool isBundleSellForceDisable)
	{
		_Log.W("ItemBoxContentSubBase.RunRenewListFiltering() S");

		content.SetControl(false);
		RecordList recordList = recordListOutside;
		ReqDisp(false, 0);
		while (!IsDispOutEnd())
		{
			yield return 0;
		}

		if (isBundleSellForceDisable)
		{
			// Leaves bundle-sell mode only if it is currently on; nothing happens when it is
			// already off.
			if (dialogFilter.IsBundleSell)
			{
				yield return StartCoroutine(dialogFilter.OnClickButtonBundleSellLeft());
			}
		}


		// Returns every displayed record to the hidden holder, so the list is rebuilt from nothing
		// and records filtered out stay parked and hidden.
		recordList.SubRecordAll(groupRecordWaitingRoom);

		// The full master list is passed, so records hidden by an earlier filter can reappear.
		List<MenuRecordItem> sortedList = dialogFilter.Filtering(listAllRecord);


		foreach (MenuRecordItem record in sortedList)
		{
			recordList.AddRecord(record, false);
			record.ReqItemIconSet();
		}
		// Realigned once after all records have been added, not after each one.
		recordList.ReAlignment();

		RenewDialogFilterSellButton();

		ReqDisp(true, 0);
		while (!IsDispInEnd())
		{
			yield return 0;
		}

		content.RetControl();
		_Log.W("ItemBoxContentSubBase.RunRenewListFiltering() E");
	}

	private void RenewDialogFilterSellButton()
	{
		// Scans only displayed records and stops at the first one selected for bundle sell; an
		// empty list passes false.
		bool isExistsBundlableItem = false;
		foreach (GameObject obj in recordListOutside.GetList())
		{
			MenuRecordItem record = obj.GetComponent<MenuRecordItem>();
			if (record.IsBundleSellSelect)
			{
				isExistsBundlableItem = true;
				break;
			}
		}
		dialogFilter.RenewDispTop(isExistsBundlableItem);
	}

#endregion


	/// <summary>
	///   オブジェクトをクリックした時の処理
	///   <para>アイテム、装備品内のメニューコンテンツで使用する場合はオーバーライドを推奨します</para>
	///   <para>アイテム所持コンテンツ詳細ダイアログを開き、そのアニメーションが完了するまで待機</para>
	/// </summary>
	internal virtual IEnumerator OnClickMenuRecordItem(MenuRecordItem record)
	{
		_Log.W("ItemBoxContentSubBase.OnClickMenuRecordItem() S name:" + record.gameObject.name);
		// Takes control away until the dialog has finished appearing, and stores the record for
		// the later sell and use callbacks.
		content.SetControl(false);

		selectRecord = record;

		
		// Equippable records hide the list first, because the avatar is shown beside the dialog.
		if (record.IsEquippable)
		{
			ReqDisp(false, 0);
			while (!IsDispOutEnd())
			{
				yield return 0;
			}
		}
		
		

		yield return new WaitForSeconds(0.1f);	// ダイアログの表示が少し早く終わるようにする。(演出的な見栄えの都合)


		

		// ダイアログアイテムを生成する
		if (dialogItem == null)
		{
			// The dialog goes under the item box's dialog parent when the content is an
			// ItemBoxContent, and under this object otherwise.
			ItemBoxContent itembox = content as ItemBoxContent;
			if (itembox != null)
			{// 親が有効であれば、それ以下に付ける
				GameObject parent = itembox.groupDialogParent;
				dialogItem = MenuDialogItem.Create(parent);
			}
			else
			{
				dialogItem = MenuDialogItem.Create(gameObject);
			}
		}
		// RunInit runs on every click, so a reused dialog is reloaded with the new record.
		yield return StartCoroutine(dialogItem.RunInit(record, content, gameObject));

		yield return new WaitForSeconds(0.2f);	// ダイアログの表示が少し早く終わるようにする。(演出的な見栄えの都合)


		
		if (record.IsEquippable)
		{
			// The avatar is positioned for the item's equipment data before its in-animation
			// starts.
			EquippableItemData equipData = record.itemData.equippableItemData;
			content.AdjustAvatarPositionByEquip(equipData);
			content.menuTweenAvatar.ReqDispIn();
		}
		dialogItem.ReqDispIn();


		// 装備画面の場合、普通のマスクではタッチが効かなくなるので。
		ItemBoxContentSubEquip subEquip = this as ItemBoxContentSubEquip;
		if (subEquip != null)
		{
			ItemBoxContent itembox = content as ItemBoxContent;
			if (itembox != null)
			{
				itembox.panelMask.gameObject.SetActive(true);
			}
		}

		// Control returns only after the avatar, when shown, and the dialog have both finished
		// appearing.
		if (record.IsEquippable)
		{
			while (!content.menuTweenAvatar.IsDispInEnd())
			{
				yield return 0;
			}
		}

		while (!dialogItem.IsDispInEnd())
		{
			yield return 0;
		}

		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnClickMenuRecordItem() E");
	}


	/// <summary>
	/// Only refreshes the filter dialog's sell button after a record's bundle-sell selection
	/// changes; subclasses can override it.
	/// </summary>
	internal virtual IEnumerator OnClickMenuRecordItemBundleSell(MenuRecordItem clickRecord)
	{
		_Log.W("ItemBoxContentSubBase.OnClickMenuRecordItemBundleSell() S");
		content.SetControl(false);

		RenewDialogFilterSellButton();

		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnClickMenuRecordItemBundleSell() E");
		yield break;
	}

	internal IEnumerator OnMenuDialogItemUse()
	{
		_Log.W("ItemBoxContentSubBase.OnMenuDialogItemUse() S");
		// Renews equip marks, reuses the sell handler for count renewal and removal of the
		// selected record, then renews descriptions and waits for the map load.
		content.SetControl(false);

		RenewRecordEquipMarkAll();

		yield return StartCoroutine(OnMenuDialogItemSell());


		foreach (MenuRecordItem record in listAllRecord)
		{
			record.RenewDescription();
		}

		// 何かしらの機能で素材が利用された場合があるので、待機
		yield return StartCoroutine(content.WaitLoadMap());
		_Log.W("ItemBoxContentSubBase.OnMenuDialogItemUse() E");
		content.RetControl();
	}
	internal IEnumerator OnMenuDialogItemBuy()
	{
		// Unlike sell, buying only raises counts, so no record is removed.
		content.SetControl(false);

		foreach (MenuRecordItem record in listAllRecord)
		{
			record.RenewItemNum();
		}

		content.RetControl();
		yield break;
	}
	internal IEnumerator OnMenuDialogItemSell()
	{
		_Log.W("ItemBoxContentSubBase.OnMenuDialogItemSell() S");
		content.SetControl(false);

		foreach (MenuRecordItem record in listAllRecord)
		{
			record.RenewItemNum();
		}

		// Example: a non-shop record whose ItemNum drops to 0 is removed; at 1 it stays; a shop
		// record stays even at 0.
		bool blRemove = (!selectRecord.IsShop && selectRecord.ItemNum <= 0);
		_Log.W("blRemove:" + blRemove);
		if (blRemove)
		{
			// Removing it from the master list keeps later filtering from showing it; the delete
			// animation is awaited in OnMenuDialogItemEnd through IsRemoveEnd.
			listAllRecord.Remove(selectRecord);
			selectRecord.ReqDeleteFromList();
		}

		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnMenuDialogItemSell() E");
		yield break;
	}

	internal void OnMenuDialogItemTweenEndOutStartAll()
	{
		// Starts the avatar out-animation when the dialog starts its own, so both leave together.
		content.menuTweenAvatar.ReqDispOut();
	}

	internal IEnumerator OnMenuDialogItemEnd()
	{
		_Log.W("ItemBoxContentSubBase.OnMenuDialogItemEnd() S");
		content.SetControl(false);

		// Dropping the reference makes the next click create a new dialog.
		dialogItem = null;

		// 装備画面の場合、普通のマスクではタッチが効かなくなるので。
		ItemBoxContentSubEquip subEquip = this as ItemBoxContentSubEquip;
		if (subEquip != null)
		{
			ItemBoxContent itembox = content as ItemBoxContent;
			if (itembox != null)
			{
				// Turns off the mask that OnClickMenuRecordItem turned on for the equip tab.
				itembox.panelMask.gameObject.SetActive(false);
			}
		}

		ReqDisp(true, 0);
		while (!IsDispInEnd())
		{
			yield return 0;
		}
		// Also waits for any removal started by OnMenuDialogItemSell to finish before returning
		// control.
		while (!recordListOutside.IsRemoveEnd())
		{
			yield return 0;
		}
		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnMenuDialogItemEnd() E");
	}


	private IEnumerator OnMenuFilterSortBundleSellFiltering()
	{
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellFiltering() S");
		content.SetControl(false);

		// Re-applies the current filter settings with the full fade-out and fade-in.
		yield return StartCoroutine(RunRenewListFiltering());

		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellFiltering() E");
	}

	private IEnumerator OnMenuFilterSortBundleSellChangeModeSell()
	{
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellChangeModeSell() S");
		content.SetControl(false);

		// Switches every registered record, including hidden ones, so the mode stays consistent
		// after a later refilter.
		foreach (MenuRecordItem record in listAllRecord)
		{
			record.ChangeBundleSell(true);
		}

		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellChangeModeSell() E");
		yield break;
	}

	private IEnumerator OnMenuFilterSortBundleSellChangeModeNormal()
	{
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellChangeModeNormal() S");
		content.SetControl(false);

		foreach (MenuRecordItem record in listAllRecord)
		{
			record.ChangeBundleSell(false);
		}

		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellChangeModeNormal() E");
		yield break;
	}

	private IEnumerator OnMenuFilterSortBundleSellClickSell()
	{
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellClickSell() S");
		content.SetControl(false);

		bool isSuccess = false;
		MessageItemSellItem.MessageSendData sendData = new MessageItemSellItem.MessageSendData();

		// Collects sell data from displayed records only; records that return null add nothing to
		// the request.
		foreach (GameObject obj in recordListOutside.GetList())
		{
			MenuRecordItem record = obj.GetComponent<MenuRecordItem>();
			ItemSellData sellData = record.GetSellData();
			if (sellData != null)
			{
				sendData.sell_items.Add(sellData);
			}
		}

		// The callback stores the result in isSuccess; on failure the list is left as it is.
		yield return StartCoroutine(dialogFilter.RunBundleSell(sendData, delegate(bool _success){isSuccess = _success;}));

		if (isSuccess)
		{

			// リストから消す、存在数更新
			foreach (GameObject obj in recordListOutside.GetList())
			{
				MenuRecordItem record = obj.GetComponent<MenuRecordItem>();
				record.RenewItemNum();

				// Example: a record held 3 times with all 3 sold falls to 0 and leaves the master
				// list; with 2 of 3 sold it keeps 1 and stays.
				if (record.ItemNum <= 0)
				{
					listAllRecord.Remove(record);
				}
			}

			// 消えるアニメーション
			ReqDisp(false, 0);
			while (!IsDispOutEnd())
			{
				yield return 0;
			}

			// Passing true also leaves bundle-sell mode while the list is rebuilt without the
			// removed records.
			yield return StartCoroutine(RunRenewListFiltering(true));

			// 出てくるアニメーション
			ReqDisp(true, 0);
			while (!IsDispInEnd())
			{
				yield return 0;
			}
		}
		
		content.RetControl();
		_Log.W("ItemBoxContentSubBase.OnMenuFilterSortBundleSellClickSell() E");
	}
}

#region アイテムボックス 装備
/// <summary>
/// Equipment tab: one record per owned equippable item, with equip marks renewed before the first
/// filtered build.
/// </summary>
[System.Serializable]
sealed class ItemBoxContentSubEquip : ItemBoxContentSubBase
{
	internal override IEnumerator RunInit()
	{
		_Log.W("ItemBoxContentSubEquip.RunInit() S");
		yield return StartCoroutine(RunInit(MenuFilterSortBundleSell.DispType.Equip));	// 共通部分は「ItemBoxContentSubBase」で処理する



		// アイテムボックスデータからセットアップする
		List<OwnedEquippableItemData> box = GameManager.EquippableItems.ReferenceValue;
		foreach (OwnedEquippableItemData data in box)
		{
			MenuRecordItem record = MenuRecordItem.Create(data, 1, gameObject, false);
			AddRecordWaitingRoom(record);
		}
		// Marks are set on all records before the list is built, so the first display is already
		// correct.
		RenewRecordEquipMarkAll();
		yield return StartCoroutine(RunRenewListFiltering());

		_Log.W("ItemBoxContentSubEquip.RunInit() E");
	}

	/// <summary>
	///   オブジェクトを削除する前に使用するべき終了
	///   <para>リストや子に作ったオブジェクトの削除が終わるまで待機</para>
	///   <para>継承先でオーバーライドする場合、この関数を呼ぶようにしてください。メンバ「listRecord」の子はこの関数を経由しないと削除されない。</para>
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
}


#endregion

#region アイテムボックス 物件
/// <summary>
/// Property tab: one record per owned house item, built through the shared init and filtered
/// refresh.
/// </summary>
[System.Serializable]
sealed class ItemBoxContentSubHouse : ItemBoxContentSubBase
{
	internal override IEnumerator RunInit()
	{
		_Log.W("ItemBoxContentSubItem.RunInit() S");
		yield return StartCoroutine(RunInit(MenuFilterSortBundleSell.DispType.House));	// 共通部分は「ItemBoxContentSubBase」で処理する


		// アイテムボックスデータからセットアップする
		List<OwnedHouseItemData> box = GameManager.HouseItems.ReferenceValue;
		foreach (OwnedHouseItemData data in box)
		{
			MenuRecordItem record = MenuRecordItem.Create(data, 1, gameObject, false);
			AddRecordWaitingRoom(record);
		}
		yield return StartCoroutine(RunRenewListFiltering());

		_Log.W("ItemBoxContentSubItem.RunInit() E");
	}

	/// <summary>
	///   オブジェクトを削除する前に使用するべき終了
	///   <para>リストや子に作ったオブジェクトの削除が終わるまで待機</para>
	///   <para>継承先でオーバーライドする場合、この関数を呼ぶようにしてください。メンバ「listRecord」の子はこの関数を経由しないと削除されない。</para>
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
}

#endregion

#region アイテムボックス アイテム
/// <summary>
/// Consumable tab: one record per owned consumable item, built through the shared init and filtered
/// refresh.
/// </summary>
[System.Serializable]
sealed class ItemBoxContentSubItem : ItemBoxContentSubBase
{
	internal override IEnumerator RunInit()
	{
		_Log.W("ItemBoxContentSubItem.RunInit() S");
		yield return StartCoroutine(RunInit(MenuFilterSortBundleSell.DispType.ConsumeItem));	// 共通部分は「ItemBoxContentSubBase」で処理する


		// アイテムボックスデータからセットアップする
		List<OwnedConsumableItemData> box = GameManager.ConsumableItems.ReferenceValue;
		foreach (OwnedConsumableItemData data in box)
		{
			MenuRecordItem record = MenuRecordItem.Create(data, 1, gameObject, false);
			AddRecordWaitingRoom(record);
		}
		yield return StartCoroutine(RunRenewListFiltering());

		_Log.W("ItemBoxContentSubItem.RunInit() E");
	}

	/// <summary>
	///   オブジェクトを削除する前に使用するべき終了
	///   <para>リストや子に作ったオブジェクトの削除が終わるまで待機</para>
	///   <para>継承先でオーバーライドする場合、この関数を呼ぶようにしてください。メンバ「listRecord」の子はこの関数を経由しないと削除されない。</para>
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
}

#endregion

#region アイテムボックス 素材
/// <summary>
/// Material tab: a click first opens a material detail dialog, and only a Sell result continues
/// into the base item dialog flow.
/// </summary>
[System.Serializable]
sealed class ItemBoxContentSubMaterial : ItemBoxContentSubBase
{
	internal override IEnumerator RunInit()
	{
		_Log.W("ItemBoxContentSubMaterial.RunInit() S");
		yield return StartCoroutine(RunInit(MenuFilterSortBundleSell.DispType.Material));	// 共通部分は「ItemBoxContentSubBase」で処理する

		// アイテムボックスデータからセットアップする
		List<OwnedMaterialItemData> box = GameManager.MaterialItems.ReferenceValue;
		foreach (OwnedMaterialItemData data in box)
		{
			MenuRecordItem record = MenuRecordItem.Create(data, 1, gameObject, false);
			AddRecordWaitingRoom(record);
		}
		yield return StartCoroutine(RunRenewListFiltering());

		_Log.W("ItemBoxContentSubMaterial.RunInit() E");
	}

	/// <summary>
	///   オブジェクトを削除する前に使用するべき終了
	///   <para>リストや子に作ったオブジェクトの削除が終わるまで待機</para>
	///   <para>継承先でオーバーライドする場合、この関数を呼ぶようにしてください。メンバ「listRecord」の子はこの関数を経由しないと削除されない。</para>
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}



	internal override IEnumerator OnClickMenuRecordItem(MenuRecordItem record)
	{
		_Log.W("ItemBoxContentSubEquipAccessory.OnClickMenuRecordItem() S name:" + record.gameObject.name);
		content.SetControl(false);

		MenuDialogMaterialDetail.Result result = MenuDialogMaterialDetail.Result.None;

		MenuDialogMaterialDetail dialogMaterialDetail = MenuDialogMaterialDetail.Create(gameObject);
		yield return StartCoroutine(dialogMaterialDetail.RunInit(record, null));
		dialogMaterialDetail.ReqDispIn();

		while (!dialogMaterialDetail.IsDispInEnd())
		{
			yield return 0;
		}

		// Control is returned while the detail dialog is open so the user can act in it, then
		// taken back once it ends.
		content.RetControl();

		while (!dialogMaterialDetail.IsEnd())
		{
			yield return 0;
		}

		content.SetControl(false);

		result = dialogMaterialDetail.result;
		// The detail dialog is destroyed after each use, so every click creates a new one.
		MenuUtility.Destroy(dialogMaterialDetail.gameObject);

		if (result == MenuDialogMaterialDetail.Result.Sell)
		{
			// Results other than Sell end here without opening the item dialog.
			yield return StartCoroutine(base.OnClickMenuRecordItem(record));
		}

		content.RetControl();
		_Log.W("ItemBoxContentSubEquipAccessory.OnClickMenuRecordItem() E");
	}
}

#endregion

#region アイテムボックス レシピ
/// <summary>
/// Recipe tab: one record per owned synthesis recipe, built through the shared init and filtered
/// refresh.
/// </summary>
[System.Serializable]
sealed class ItemBoxContentSubRecipe : ItemBoxContentSubBase
{
	internal override IEnumerator RunInit()
	{
		_Log.W("ItemBoxContentSubRecipe.RunInit() S");
		yield return StartCoroutine(RunInit(MenuFilterSortBundleSell.DispType.Recipe));	// 共通部分は「ItemBoxContentSubBase」で処理する

		// アイテムボックスデータからセットアップする
		List<OwnedItemSynthRecipeData> box = GameManager.ItemSynthRecipes.ReferenceValue;
		foreach (OwnedItemSynthRecipeData data in box)
		{
			MenuRecordItem record = MenuRecordItem.Create(data, 1, gameObject, false);
			AddRecordWaitingRoom(record);
		}
		yield return StartCoroutine(RunRenewListFiltering());

		_Log.W("ItemBoxContentSubRecipe.RunInit() E");
	}

	/// <summary>
	///   オブジェクトを削除する前に使用するべき終了
	///   <para>リストや子に作ったオブジェクトの削除が終わるまで待機</para>
	///   <para>継承先でオーバーライドする場合、この関数を呼ぶようにしてください。メンバ「listRecord」の子はこの関数を経由しないと削除されない。</para>
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());
	}
}
#endregion

/// <summary>
/// Read-only bundle of the synthesis request values plus what is needed to return; the
/// parameterless constructor keeps the defaults Reinforce, Reinforce, Equip, All, INVALID_ID and
/// null references.
/// </summary>
class ItemSynthContentDelivery
{
	// 送った値
	private ItemSynthContent.SubScene reqSubScene = ItemSynthContent.SubScene.Reinforce;
	private ItemSynthContent.SynthMode reqMode = ItemSynthContent.SynthMode.Reinforce;
	private ItemSynthContent.SynthCategory reqCategory = ItemSynthContent.SynthCategory.Equip;
	private ItemSynthContent.DispRightMenu reqDispRightMenu = ItemSynthContent.DispRightMenu.All;
	private int reinforceBaseOwnedItemId = GlobalDefinition.INVALID_ID;
	private IStandardContent popContent;
	private ContentFinishedCallback onPopFinished;

	// 戻り時に必要な情報
	private System.Type returnContent;
	private System.Object returnDelivery;



	internal ItemSynthContentDelivery()
	{

	}
	/// <summary>
	/// returnContent and returnDelivery are optional and stay null when omitted.
	/// </summary>
	internal ItemSynthContentDelivery(ItemSynthContent.SubScene reqSubScene, ItemSynthContent.SynthMode reqMode, ItemSynthContent.SynthCategory reqCategory, ItemSynthContent.DispRightMenu reqDispRightMenu, int reinforceBaseOwnedItemId, IStandardContent popContent, ContentFinishedCallback onPopFinished, System.Type returnContent = null, System.Object returnDelivery = null)
	{
		this.reqSubScene = reqSubScene;
		this.reqMode = reqMode;
		this.reqCategory = reqCategory;
		this.reqDispRightMenu = reqDispRightMenu;
		this.reinforceBaseOwnedItemId = reinforceBaseOwnedItemId;
		this.popContent = popContent;
		this.onPopFinished = onPopFinished;

		this.returnContent = returnContent;
		this.returnDelivery = returnDelivery;
	}


	/// <summary>
	/// Getters only, so every value is fixed once the object is constructed.
	/// </summary>
	internal ItemSynthContent.SubScene ReqSubScene
	{
		get { return reqSubScene; }
	}
	internal ItemSynthContent.SynthMode ReqMode
	{
		get { return reqMode; }
	}
	internal ItemSynthContent.SynthCategory ReqCategory
	{
		get { return reqCategory; }
	}
	internal ItemSynthContent.DispRightMenu ReqDispRightMenu
	{
		get { return reqDispRightMenu; }
	}
	internal int ReinforceBaseOwnedItemId
	{
		get { return reinforceBaseOwnedItemId; }
	}
	internal IStandardContent PopContent
	{
		get { return popContent; }
	}
	internal ContentFinishedCallback OnPopFinished
	{
		get { return onPopFinished; }
	}
	internal System.Type ReturnContent
	{
		get { return returnContent; }
	}
	internal System.Object ReturnDelivery
	{
		get { return returnDelivery; }
	}
}
