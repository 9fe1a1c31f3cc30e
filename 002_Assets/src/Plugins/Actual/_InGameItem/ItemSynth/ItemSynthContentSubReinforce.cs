/*
 * Runs the reinforce page of the item synth menu. The player picks a base equipment or ability
 * from a filtered, scrollable list, then picks up to ReinforceMaterialNumMax materials (other
 * items or reinforcement catalysts), and a reinforce request goes to the server. RunInit builds
 * both record lists and their filter dialogs. Record taps go through OnClickReinforceItemRecord,
 * which moves the state from SelectBase to SelectMaterial, and OnRightMenuButtonBack moves it
 * back. OnClickButtonReinforce confirms, sends the request through RunMessageReinforceItem, then
 * plays a demo and a result dialog. Records that are filtered out are parked under waiting-room
 * objects, and most coroutines wrap their work in content.SetControl(false)/RetControl.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.Serialization;
using System;
using RAIN.Navigation.ProceduralPaths;
using RAIN.Core;
using RAIN.Visualization;
using RAIN.Perception.Sensors;
using RAIN.Navigation;
using SmartLocalization;
using RAIN;
using RAIN.Representation;
using RAIN.Perception;
using RAIN.BehaviorTrees;
using RAIN.Navigation.Graph;
using RAIN.Navigation.Waypoints;
using UnityEngine;
using RAIN.ReinforcementLearning;
using RAIN.Pathfinding;
using RAIN.RoboSimIndie;
using RAIN.Memory;
using RAIN.Navigation.NavMesh;
using RAIN.Util;
using RAIN.Path;
using RAIN.Signals;
using RAIN.Animation;
using RAIN.Action;
using RAIN.Navigation.Targets;
using System.IO;

[Serializable]
internal sealed class ItemSynthContentSubReinforce : ItemSynthContentSubBase
{
	/// <summary>
	/// Page phase. RunInit ends in SelectBase, a base tap moves to SelectMaterial, and back returns
	/// to SelectBase. The switch statements in OnClickReinforceItemRecord ignore taps whose record
	/// type does not match the current state.
	/// </summary>
	private enum State : int
	{
		Init			= 0,
		SelectBase		= 1,
		SelectMaterial	= 2,
		Max				= 3,
	}

	/// <summary>
	/// Panels shown only while materials are chosen: the first holds the cloned confirm record of
	/// the chosen base, the second hosts the material filter dialog and the material record list.
	/// </summary>
	[SerializeField] private MenuTween tweenSelectMaterialBase;
	[SerializeField] private MenuTween tweenSelectMaterialMaterial;
	[SerializeField] private UISprite spriteSelectMaterialBase;
	[SerializeField] private UILabel labelSumGil;
	[SerializeField] private UILabel labelSumGilValue;
	[SerializeField] private UISprite spriteButtonReinforce;

	/*----------------------------------------*/
	// Prefab
	[SerializeField] private ItemSynthContentRecordReinforceItem recordSource;

	/*----------------------------------------*/
	// Shared prefab
	[SerializeField] private ItemSynthContentDialogConfirmReinforce dialogConfirm;
	/// <summary>
	/// The confirm and result dialogs are scene objects reused for every reinforce;
	/// OnClickButtonReinforce activates them and re-Inits them each time rather than cloning.
	/// </summary>
	[SerializeField] private ItemSynthContentDialogResultReinforce dialogResult;

	private State state = State.Init;
	/// <summary>
	/// Every base candidate record, whether filtered in or not; RunRenewListFilteringBase rebuilds
	/// the visible list from this.
	/// </summary>
	private List<ItemSynthContentRecordReinforceItem> listAllRecordBase = new List<ItemSynthContentRecordReinforceItem>();
	/// <summary>
	/// Every material candidate record for the current base; rebuilt on each base tap and filtered
	/// by RunRenewListFilteringMaterial.
	/// </summary>
	private List<ItemSynthContentRecordReinforceItem> listAllRecordMaterial = new List<ItemSynthContentRecordReinforceItem>();
	/// <summary>
	/// Selected materials in selection order. Index + 1 is the number shown on each record, and the
	/// count is capped at ReinforceMaterialNumMax by the tap handler.
	/// </summary>
	internal List<ItemSynthContentRecordReinforceItem> listRecordSelectMaterial = new List<ItemSynthContentRecordReinforceItem>();
	/// <summary>
	/// Created inactive in RunInit, so material records parked under it are hidden until filtering
	/// moves them into recordListMaterial.
	/// </summary>
	private GameObject groupRecordWaitingRoomMaterial = null;
	private MenuFilterSortBundleSell dialogFilterBase = null;
	private MenuFilterSortBundleSell dialogFilterMaterial = null;
	/// <summary>
	/// Owned catalyst entries, sorted by effect value and then by master id;
	/// createMaterialCandidateList appends them after the item materials.
	/// </summary>
	private List<OwnedItemData> listOwnedCatalystItem = new List<OwnedItemData>();

	private static int ReinforceMaterialNumMax = 10;
	/// <summary>
	/// Display-only clone of the selected base (touch disabled). Its forecast flags, limit-break
	/// counts and sumGil drive the material checks, the gil total and the button state.
	/// </summary>
	private ItemSynthContentRecordReinforceItem recordConfirmBase = null;
	private RecordList recordListMaterial = null;

	/// <summary>
	/// Non-null only after a successful request outside battle bypass; OnClickButtonReinforce uses
	/// it as its success test.
	/// </summary>
	internal MessageReinforceReinforceItemExp.MessageRecieveData messageRecieve = null;

	internal ItemSynthContentRecordReinforceItem recordSelectBase = null;

	/// <summary>
	/// Scroll memory for the base list: a record identity plus a raw position, used once by
	/// RunRenewListFilteringBase.
	/// </summary>
	private ItemCategory	lastItemCategory = ItemCategory.NONE;
	private int				lastOwnItemid = 0;
	private float			lastScrollPos = 0.0f;

	/// <summary>
	/// Set when ReqDisp auto-opens material selection for a requested base item. While true,
	/// IsDispInEnd waits for the material panels instead of the base list, and the tap handler
	/// picks a different right-menu group.
	/// </summary>
	private bool			isOpenAutoSelectReinforceBaseItem = false;

	/// <summary>
	/// Right-menu group and back type saved before material selection changes them;
	/// OnRightMenuButtonBack and a finished reinforce restore them.
	/// </summary>
	private int rightMenuGroupIdBak = RightMenu.GroupId.InvalidValue;
	private RightMenu.BackType rightMenuBackTypeBak = RightMenu.BackType.Default;

	/*==============================================================================================================================================*/
	internal override IEnumerator RunInit()
	{
		_Log.W("ItemSynthContentSubReinforce.RunInit() S");
		// Cast once here so the Ability/Equip flags and ReinforceOpenBaseOwnedItemId of the
		// derived content are available throughout init.
		ItemSynthContent content = this.content as ItemSynthContent;
		yield return StartCoroutine(base.RunInit());

		this.state = State.Init;
		this.messageRecieve = null;

		// The waiting-room group is made only once and survives re-inits; RunEnd destroys it
		// together with its children.
		if (groupRecordWaitingRoomMaterial == null) {
			groupRecordWaitingRoomMaterial = Utility.NewGameObject(gameObject);
			groupRecordWaitingRoomMaterial.name = "Group (RecordWaitingRoom Material)";
			groupRecordWaitingRoomMaterial.SetActive(false);
		}

		// The lists are rebuilt below, so entries from a previous init must not remain.
		this.listAllRecordBase.Clear();
		this.listAllRecordMaterial.Clear();
		this.listRecordSelectMaterial.Clear();

		// The filter dialog survives re-inits but is Init'ed again each time, because the display
		// type depends on whether the content is in ability or equip mode.
		if (this.dialogFilterBase == null) {
			this.dialogFilterBase = MenuFilterSortBundleSell.Create(gameObject);
		}
		{
			MenuFilterSortBundleSell.DispType dispType = MenuFilterSortBundleSell.DispType.ReinforceEquipBase;
			if (content.IsCategoryAbility) {
				dispType = MenuFilterSortBundleSell.DispType.ReinforceAbilityBase;
			}

			// When the page is opened for a specific base item, the base filter starts with
			// FilterType.All. ReqDisp then searches the visible list for that item's record.
			if (content.ReinforceOpenBaseOwnedItemId != GlobalDefinition.InvalidId) {
				this.dialogFilterBase.Init(dispType, gameObject, MenuFilterSortBundleSell.FilterType.All);
			}
			else {
				this.dialogFilterBase.Init(dispType, gameObject);
			}
		}

		if (this.dialogFilterMaterial == null) {
			this.dialogFilterMaterial = MenuFilterSortBundleSell.Create(tweenSelectMaterialMaterial.gameObject);
		}
		{
			MenuFilterSortBundleSell.DispType dispType = MenuFilterSortBundleSell.DispType.ReinforceEquipMaterial;
			if (content.IsCategoryAbility) {
				dispType = MenuFilterSortBundleSell.DispType.ReinforceAbilityMaterial;
			}
			this.dialogFilterMaterial.Init(dispType, gameObject);
		}

		// The material filter is pinned to a fixed local position with its anchor off and a zero
		// in-time, and shown at once so it sits inside the material panel.
		this.dialogFilterMaterial.anchor.enabled = false;

		{
			Vector3 newPos = new Vector3(45, -375, 0);
			this.dialogFilterMaterial.tween.DispPos = newPos;
			this.dialogFilterMaterial.tween.InTime = 0;
			this.dialogFilterMaterial.ReqDisp(true, 0);
		}

		this.listOwnedCatalystItem.Clear();
		// Gathers every owned entry of every catalyst master id, looking each one up in the owned
		// list of its own item category.
		foreach (int itemId in ConsumableItemDatabase.MakeCategoryList(ConsumableItemCategory.ReinforcementCatalyst)) {
			var itemData = Database<ItemDatabase, ItemData>.Get(itemId);
			var holder = GameManager.GetOwnedList(itemData.category_id);
			IList items = holder.ListReferenceValue;
			var ownedList = OwnedItemData.SearchOwnedListFromMasterId(itemId, items);
			this.listOwnedCatalystItem.AddRange(ownedList);
		}
		// Ascending by effect_value, then by master id: effect values 3 and 5 give 3 - 5 = -2, so
		// the 3 catalyst comes first.
		this.listOwnedCatalystItem.Sort((ownedData1, ownedData2) => {
			int result = 0;
			result = (int)ownedData1.itemData.consumableItemData.effect_value - (int)ownedData2.itemData.consumableItemData.effect_value;
			if (result == 0) {
				result = ownedData1.itemData.id - ownedData2.itemData.id;
			}
			return result;
		});

		// The base record list is rebuilt on every init, so any earlier one is destroyed before
		// RunRecordListInit creates a new recordListOutside.
		if (recordListOutside != null) {
			MenuUtility.Destroy(recordListOutside.gameObject);
			recordListOutside = null;
		}
		Rect rectClip = new Rect(0, 176, 768, 464);
		Rect rectScrollBar = new Rect(300, -180, 11, 310);
		yield return StartCoroutine(RunRecordListInit(gameObject, ItemSynthContentRecordReinforceItem.RecordHeightBase, rectClip, rectScrollBar));

		recordListOutside.SetStringRecordNone(MenuUtility.GetText("C_MENU_ITEMREINFORCE_BASE_LIST_NONE", content.categoryName));

		// Each candidate gets a cloned record parked in the waiting room. The filtering call then
		// moves the filtered ones into the list, without playing an out/in animation (isListOutIn
		// false).
		var ownedItems = this.createBaseCandidateList();
		foreach (var ownedItem in ownedItems) {
			var record = MenuUtility.Clone<ItemSynthContentRecordReinforceItem>(null, recordSource.gameObject);
			record.Init(gameObject, ownedItem, ItemSynthContentRecordReinforceItem.RecordType.Base, false);
			this.AddRecordWaitingRoomBase(record);
		}
		yield return StartCoroutine(RunRenewListFilteringBase(false, false));

		// A selection kept from a previous init is left alone; otherwise the first visible record
		// becomes the default base.
		if (this.recordSelectBase == null && this.recordListOutside.Count > 0) {
			var record = this.recordListOutside.GetList()[0].GetComponent<ItemSynthContentRecordReinforceItem>();
			this.recordSelectBase = record;
		}

		// The material list is also recreated on every init, after ending the old one.
		if (this.recordListMaterial != null) {
			this.recordListMaterial.End();
			MenuUtility.Destroy(this.recordListMaterial.gameObject);
			this.recordListMaterial = null;
		}
		this.recordListMaterial = RecordList.Create(this.tweenSelectMaterialMaterial.gameObject);
		yield return 0;

		// Both heights grow with the screen adjustment: an adjust height of 40 gives a clip height
		// of 336 and a bar height of 330.
		float adjustH = MenuUtility.GetScreenAdjustHeight();
		float clipH = 296 + adjustH;
		float barH = 290 + adjustH;
		this.recordListMaterial.InitInside(gameObject, this.content.atlas, ItemSynthContentRecordReinforceItem.RecordHeightMaterial, new Rect(96, 104, 768, clipH), new Rect(410, -5, 11, barH), 1);

		// Zero tween times make the material list appear and disappear instantly, following the
		// panel that hosts it.
		MenuUtility.SetLocalPositionY(this.recordListMaterial.gameObject, 0);
		this.recordListMaterial.Tween.InTime = 0;
		this.recordListMaterial.Tween.OutTime = 0;
		this.recordListMaterial.ReqDispIn();

		this.recordListMaterial.SetStringRecordNone(MenuUtility.GetText("C_MENU_ITEMREINFORCE_MATERIAL_LIST_NONE"));

		yield return 0;

		// The confirm record is cloned once, under the base panel, and made untouchable because it
		// is display only.
		if (recordConfirmBase == null) {
			this.recordConfirmBase = MenuUtility.Clone<ItemSynthContentRecordReinforceItem>(this.tweenSelectMaterialBase.gameObject, recordSource.gameObject);
			this.recordConfirmBase.SetTouch(false);
		}

		int height = 415 + (int)MenuUtility.GetScreenAdjustHeight();
		MenuUtility.SetH(spriteSelectMaterialBase, height);

		// The page starts with no materials, so the total is 0 and RenewButtonReinforce disables
		// the button.
		this.labelSumGil.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_ITEMREINFORCE_SUM_GIL") + ":";
		this.SetSumGil(0);
		this.RenewButtonReinforce(0);

		this.state = State.SelectBase;

		this.isOpenAutoSelectReinforceBaseItem = false;

		_Log.W("ItemSynthContentSubReinforce.RunInit() E");
	}

	/// <summary>
	/// Destroys the two filter dialogs, the material list and the material waiting room with its
	/// children, then runs the base RunEnd last. recordListOutside and recordConfirmBase are not
	/// touched here.
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		_Log.W("ItemSynthContentSubReinforce.RunEnd() S");

		if (this.dialogFilterBase != null) {
			MenuUtility.Destroy(this.dialogFilterBase.gameObject);
			this.dialogFilterBase = null;
		}

		if (this.dialogFilterMaterial != null) {
			MenuUtility.Destroy(this.dialogFilterMaterial.gameObject);
			this.dialogFilterMaterial = null;
		}

		this.listAllRecordBase.Clear();
		this.listAllRecordMaterial.Clear();
		if (this.recordListMaterial != null) {
			this.recordListMaterial.End();
			MenuUtility.Destroy(this.recordListMaterial.gameObject);
			this.recordListMaterial = null;
		}
		if (this.groupRecordWaitingRoomMaterial != null) {
			MenuUtility.DestroyAllChild(this.groupRecordWaitingRoomMaterial);
			MenuUtility.Destroy(this.groupRecordWaitingRoomMaterial);
			this.groupRecordWaitingRoomMaterial = null;
		}

		yield return StartCoroutine(base.RunEnd());

		_Log.W("ItemSynthContentSubReinforce.RunEnd() E");
	}

	/// <summary>
	/// Registers a record as a base candidate and parks it under the base waiting room until
	/// filtering adds it to the visible list.
	/// </summary>
	internal void AddRecordWaitingRoomBase(ItemSynthContentRecordReinforceItem record)
	{
		this.listAllRecordBase.Add(record);
		Utility.SetParent(this.groupRecordWaitingRoom, record.gameObject);
	}

	internal void AddRecordWaitingRoomMaterial(ItemSynthContentRecordReinforceItem record)
	{
		this.listAllRecordMaterial.Add(record);
		Utility.SetParent(this.groupRecordWaitingRoomMaterial, record.gameObject);
	}

	/// <summary>
	/// Takes the equippable items or the abilities, according to the content category, and keeps
	/// those content.IsReinforce accepts, in owned-list order.
	/// </summary>
	private List<OwnedItemData> createBaseCandidateList()
	{
		var result = new List<OwnedItemData>();

		if ((this.content as ItemSynthContent).IsCategoryEquip) {
			var items = GameManager.EquippableItems.Value;
			foreach (var ownedData in items) {
				if (this.content.IsReinforce(ownedData)) {
					result.Add(ownedData);
				}
			}
		}
		else {
			var items = GameManager.Abilities.Value;
			foreach (var ownedData in items) {
				if (this.content.IsReinforce(ownedData)) {
					result.Add(ownedData);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Item materials are ordered by level, then catalysts are appended, one entry per usable copy.
	/// Equip or ability is decided by the selected base record, not by the content category.
	/// </summary>
	private List<OwnedItemData> createMaterialCandidateList()
	{
		var result = new List<OwnedItemData>();

		var sortedList = new SortedList();
		if (this.recordSelectBase.IsEquippable) {
			var items = GameManager.EquippableItems.Value;
			foreach (var ownedData in items) {
				if (this.content.IsReinforceMaterial(ownedData, this.recordSelectBase.ownedData)) {
					// The key is level * 100000 + insertion count, so keys never collide and equal
					// levels keep insertion order. Inserting level 3, level 1, level 3 gives keys
					// 300000, 100001, 300002, which sort to level 1 first and then the two level 3
					// items in order.
					var level = ownedData.level * 100000 + sortedList.Count;
					sortedList.Add(level, ownedData);
				}
			}
		}
		else {
			var items = GameManager.Abilities.Value;
			foreach (var ownedData in items) {
				if (this.content.IsReinforceMaterial(ownedData, this.recordSelectBase.ownedData)) {
					var level = ownedData.level * 100000 + sortedList.Count;
					sortedList.Add(level, ownedData);
				}
			}
		}
		for (int i = 0; i < sortedList.Count; i++) {
			var ownedData = (sortedList.GetByIndex(i) as OwnedItemData);
			result.Add(ownedData);
		}

		// Catalysts can only be added while the base still has limit-over room. remainLimitOverNum
		// is MaxLimitOver - limit_over, and stays 0 for a base that is not OwnedReinforceItemData,
		// which adds no catalyst entries.
		var ownedBase = this.recordSelectBase.ownedData;
		var rarityBase = ownedBase.itemData.commonItemData.rarityCategory;
		int remainLimitOverNum = 0;
		{
			var ownReinforceData = ownedBase as OwnedReinforceItemData;
			if (ownReinforceData != null) {
				remainLimitOverNum = ownedBase.itemData.commonItemData.MaxLimitOver - ownReinforceData.limit_over;
			}
		}
		foreach (var ownedData in this.listOwnedCatalystItem) {
			var rarity = RarityCategory.NONE;
			// Only a positive effect_value maps to a rarity; otherwise the rarity stays NONE.
			// Catalysts below the base rarity are skipped.
			int effectValue = (int)ownedData.itemData.consumableItemData.effect_value;
			if (effectValue > 0) {
				rarity = RarityCategoryExtensions.GetRarityCategory(effectValue);
			}
			if (rarity < rarityBase) {
				continue;
			}
			// The same OwnedItemData is added once per usable copy. Owning 5 with 2 slots of room
			// gives 2 entries. The cap applies to each catalyst type on its own.
			int ownNum = GameManager.GetItemCount(ownedData.itemData.id);
			if (ownNum > remainLimitOverNum) {
				ownNum = remainLimitOverNum;
			}
			for (int i = 0; i < ownNum; i++) {
				result.Add(ownedData);
			}
		}

		return result;
	}

	/// <summary>
	/// The total turns red when the user's gil is below it. The format "#,0" turns 12345 into
	/// "12,345".
	/// </summary>
	private void SetSumGil(int sumGil)
	{
		var colorStr = string.Empty;
		if (GameManager.UserData.ReferenceValue.gill < sumGil) {
			colorStr = MenuUtility.TextColorRed;
		}
		this.labelSumGilValue.text = colorStr + sumGil.ToString("#,0");
	}

	/// <summary>
	/// The button is enabled only when at least one material is selected and the user has enough
	/// gil. If the base is already at its current level max, a material must also be a consumable
	/// or share the base's master item_id. At max level with only different items selected, the
	/// button stays disabled.
	/// </summary>
	private void RenewButtonReinforce(int sumGil)
	{
		bool bl = true;
		bl = listRecordSelectMaterial.Count > 0;
		if (bl == true) {
			bl = GameManager.UserData.ReferenceValue.gill >= sumGil;
		}
		if (bl == true) {
			if (this.recordConfirmBase.LevelNow == this.recordConfirmBase.LevelMax) {
				int itemIdBase = recordConfirmBase.ownedData.item_id;

				bool befAllUpItemCheck = false;
				foreach (var recordItem in this.listRecordSelectMaterial) {
					if (recordItem.IsConsumable) {
						befAllUpItemCheck = true;
						break;
					}

					if (recordItem.ownedData.item_id == itemIdBase) {
						befAllUpItemCheck = true;
						break;
					}
				}

				bl = befAllUpItemCheck;
			}
		}

		MenuUtility.ButtonSpriteEnable(spriteButtonReinforce, bl);
	}

	/// <summary>
	/// NONE with an id of 0 tells GetLastScrollPos to use the raw position, which is also reset to
	/// 0 here.
	/// </summary>
	private void ResetLastScrollPos()
	{
		this.lastItemCategory = ItemCategory.NONE;
		this.lastOwnItemid = 0;
		this.lastScrollPos = 0.0f;
	}

	internal void SetLastScrollPos()
	{
		this.SetLastScrollPos(null);
	}

	/// <summary>
	/// Stores the current scroll position and, when a record is given, its category and owned id,
	/// so a later refresh can scroll back to that record even if filtering moves it.
	/// </summary>
	private void SetLastScrollPos(ItemSynthContentRecordReinforceItem record)
	{
		if (this.recordListOutside == null) {
			return;
		}
		ResetLastScrollPos();
		if (record != null) {
			this.lastItemCategory = record.ownedData.ItemCategory;
			this.lastOwnItemid = record.ownedData.id;
		}
		this.lastScrollPos = this.recordListOutside.ScrollPos;
	}

	/// <summary>
	/// If the remembered record is still in the list, its current top position is returned;
	/// otherwise it falls back to the stored raw scroll position.
	/// </summary>
	private float GetLastScrollPos()
	{
		float result = this.lastScrollPos;
		if (lastItemCategory != ItemCategory.NONE && this.lastOwnItemid > 0) {
			GameObject gameObj = null;
			foreach (var recordObj in recordListOutside.GetList()) {
				var recordItem = recordObj.GetComponent<ItemSynthContentRecordReinforceItem>();
				if (recordItem == null) {
					continue;
				}
				var ownedData = recordItem.ownedData;
				if (ownedData == null) {
					continue;
				}
				if (lastItemCategory == ownedData.ItemCategory && this.lastOwnItemid == ownedData.id) {
					gameObj = recordObj;
					break;
				}
			}
			if (gameObj != null) {
				var pos = recordListOutside.GetRecordPosInfo(gameObj);
				result = pos.top;
			}
		}
		return result;
	}

	/// <summary>
	/// When shown with a requested base item id, the matching record's tap coroutine is started
	/// without waiting for it, and the base list is not shown. The request id is cleared even when
	/// no record matches, so this happens only once. Hiding always hides the base list and both
	/// material panels.
	/// </summary>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		if (blIn) {
			ItemSynthContent content = this.content as ItemSynthContent;
			if (content.ReinforceOpenBaseOwnedItemId != GlobalDefinition.InvalidId) {
				var list = recordListOutside.GetList();
				foreach (var recordObj in list) {
					var record = recordObj.GetComponent<ItemSynthContentRecordReinforceItem>();
					if (record.ownedData.id == content.ReinforceOpenBaseOwnedItemId) {
						StartCoroutine(OnClickReinforceItemRecord(record));
						this.isOpenAutoSelectReinforceBaseItem = true;
						break;
					}
				}
				content.ReinforceOpenBaseOwnedItemId = GlobalDefinition.InvalidId;
			}

			if (this.isOpenAutoSelectReinforceBaseItem == false) {
				this.ReqDispBaseItemList(blIn, addDelay);
			}
		}
		else {
			this.ReqDispBaseItemList(blIn, addDelay);
			this.tweenSelectMaterialBase.ReqDisp(blIn, addDelay);
			this.tweenSelectMaterialMaterial.ReqDisp(blIn, addDelay);
		}
	}

	/// <summary>
	/// With auto-selection the page counts as shown once both material panels are in; otherwise the
	/// base list and its filter must be in.
	/// </summary>
	public override bool IsDispInEnd()
	{
		bool bl = true;
		if (this.isOpenAutoSelectReinforceBaseItem == true) {
			if (this.tweenSelectMaterialBase.IsDispInEnd() == false ||
				this.tweenSelectMaterialMaterial.IsDispInEnd() == false) {
				bl = false;
			}
			else {
				bl = true;
			}
		}
		else {
			bl = this.IsDispInEndBaseItemList();
		}
		return bl;
	}

	/// <summary>
	/// Until the base filter exists only the base class state counts; after that both the base list
	/// and its filter must be out.
	/// </summary>
	public override bool IsDispOutEnd()
	{
		bool bl = base.IsDispOutEnd();
		if (this.dialogFilterBase != null) {
			bl = IsDispOutEndBaseItemList();
		}
		return bl;
	}

	private void ReqDispBaseItemList(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);
		this.dialogFilterBase.ReqDisp(blIn, addDelay);
	}

	private bool IsDispInEndBaseItemList()
	{
		bool bl = true;
		bl = base.IsDispInEnd() && this.dialogFilterBase.IsDispInEnd();
		return bl;
	}

	private bool IsDispOutEndBaseItemList()
	{
		bool bl = true;
		bl = base.IsDispOutEnd() && this.dialogFilterBase.IsDispOutEnd();
		return bl;
	}

	private IEnumerator RunRenewListFilteringBase()
	{
		yield return StartCoroutine(RunRenewListFilteringBase(true, false));
	}

	/// <summary>
	/// Optionally hides the page and turns off bundle-sell mode. It then moves every visible record
	/// back to the waiting room, re-adds the filtered records in the filter's order, realigns,
	/// restores the scroll and shows the page again. Input is blocked throughout.
	/// </summary>
	private IEnumerator RunRenewListFilteringBase(bool isListOutIn, bool isBundleSellForceDisable)
	{
		_Log.W("ItemSynthContentSubReinforce.RunRenewListFilteringBase() S");

		content.SetControl(false);

		if (isListOutIn) {
			this.ReqDisp(false, 0.0f);
			while (!this.IsDispOutEnd()) {
				yield return 0;
			}
		}

		if (isBundleSellForceDisable && this.dialogFilterBase.IsBundleSell) {
			yield return StartCoroutine(this.dialogFilterBase.OnClickButtonBundleSellLeft());
		}

		RecordList recordList = this.recordListOutside;
		// Parking every record first means records the new filter excludes stay hidden in the
		// waiting room and are not left in the list.
		recordList.SubRecordAll(this.groupRecordWaitingRoom);
		List<ItemSynthContentRecordReinforceItem> sortedList = this.dialogFilterBase.Filtering(this.listAllRecordBase);
		foreach (ItemSynthContentRecordReinforceItem item in sortedList) {
			recordList.AddRecord(item.gameObject, false);
			item.ReqItemIconSet();
		}

		recordList.ReAlignment();
		recordListOutside.StopScroll();
		// The scroll memory is used once. A later refresh without a new SetLastScrollPos scrolls
		// to position 0.
		recordListOutside.ReqScroll(GetLastScrollPos(), 0.0f);
		this.ResetLastScrollPos();

		// The flag must be cleared before ReqDisp(true). If it were still set, ReqDisp would skip
		// the base list and IsDispInEnd would wait on the material panels instead.
		this.isOpenAutoSelectReinforceBaseItem = false;

		if (isListOutIn) {
			this.ReqDisp(true, 0.0f);
			while (!this.IsDispInEnd()) {
				yield return 0;
			}
		}

		content.RetControl();

		_Log.W("ItemSynthContentSubReinforce.RunRenewListFilteringBase() E");
	}

	private IEnumerator RunRenewListFilteringMaterial()
	{
		yield return StartCoroutine(RunRenewListFilteringMaterial(true, false));
	}

	/// <summary>
	/// Same rebuild as the base version, but it animates only the material panel and always scrolls
	/// the list back to the top.
	/// </summary>
	private IEnumerator RunRenewListFilteringMaterial(bool isListOutIn, bool isBundleSellForceDisable)
	{
		_Log.W("ItemSynthContentSubReinforce.RunRenewListFilteringMaterial() S");

		content.SetControl(false);
		var recordList = this.recordListMaterial;

		if (isListOutIn) {
			this.tweenSelectMaterialMaterial.ReqDisp(false, 0.0f);
			while (this.tweenSelectMaterialMaterial.IsDispOutEnd() == false) {
				yield return 0;
			}
		}

		if (isBundleSellForceDisable && this.dialogFilterMaterial.IsBundleSell) {
			yield return StartCoroutine(this.dialogFilterMaterial.OnClickButtonBundleSellLeft());
		}

		recordList.SubRecordAll(groupRecordWaitingRoomMaterial);
		List<ItemSynthContentRecordReinforceItem> sortedList = dialogFilterMaterial.Filtering(listAllRecordMaterial);
		foreach (ItemSynthContentRecordReinforceItem item in sortedList) {
			recordList.AddRecord(item.gameObject, false);
			item.ReqItemIconSet();
		}

		recordList.ReAlignment();
		recordList.ReqScrollMin(0.0f);

		if (isListOutIn) {
			this.tweenSelectMaterialMaterial.ReqDisp(true, 0.0f);
			while (this.tweenSelectMaterialMaterial.IsDispInEnd() == false) {
				yield return 0;
			}
		}

		content.RetControl();

		_Log.W("ItemSynthContentSubReinforce.RunRenewListFilteringMaterial() E");
	}

	/// <summary>
	/// Builds and sends the reinforce request. On success it stores the response and updates quest
	/// counters, otherwise messageRecieve stays null.
	/// </summary>
	private IEnumerator RunMessageReinforceItem()
	{
		_Log.W("ItemSynthContentSubReinforce.RunMessageReinforceItem() S");

		content.SetControl(false);

		OwnedItemData ownedDataBase = recordSelectBase.ownedData;

		this.messageRecieve = null;

		var sendData = new MessageReinforceReinforceItemExp.MessageSendData();

		sendData.base_user_item_category_id = (int)ownedDataBase.itemData.category_id;
		sendData.base_user_item_id = ownedDataBase.id;

		// Item materials are sent by owned id and catalysts by master item_id, one entry per
		// selected record, so a catalyst selected three times is sent three times.
		foreach (var recordMaterial in listRecordSelectMaterial) {
			if (recordMaterial.IsEquippable || recordMaterial.IsAbility) {
				sendData.material_user_item_ids.Add(recordMaterial.ownedData.id);
			}
		}

		foreach (var recordMaterial in listRecordSelectMaterial) {
			if (recordMaterial.IsConsumable) {
				sendData.consumable_item_ids.Add(recordMaterial.ownedData.item_id);
			}
		}

		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;

		var msg = new MessageReinforceReinforceItemExp(sendData);
		msg.isReReinforceItem = true;
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont,
			delegate (MessageResultCodeUtility.AfterExpectAction _afterAction) {
				msgAfterAction = _afterAction;

			}
		));

		// Any result other than Success, or battle bypass, leaves messageRecieve null.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
			if (NetworkDefinition.BypassForBattle == false) {
				this.messageRecieve = msg.receiveData as MessageReinforceReinforceItemExp.MessageRecieveData;

				OwnedItemData ownedOldData = ownedDataBase;
				// The limit-over gain below is the limit_over of the data returned here minus that
				// of the pre-request data. A gain from 2 to 3 adds 1 to both limit-over quest
				// counters.
				OwnedData ownedNewData = GameManager.GetPrevOwnedData(ownedOldData);

				// 強化実行回数
				int target = ownedOldData.ItemData.id;
				// A reinforce counts once overall and once for this base master item id.
				int add = 1;
				yield return StartCoroutine(QuestManager.UpdateQuestCount(
					QuestRequirementCategory.Reinforce,
					GlobalDefinition.InvalidId,
					add
				));
				yield return StartCoroutine(QuestManager.UpdateQuestCount(
					QuestRequirementCategory.ReinforceBySpecifiedItems,
					target,
					add
				));

				// 限界突破回数
				add = ((OwnedReinforceItemData)ownedNewData).limit_over - ((OwnedReinforceItemData)ownedOldData).limit_over;
				if (add > 0) {
					yield return StartCoroutine(QuestManager.UpdateQuestCount(
						QuestRequirementCategory.ReinforceLimitOver,
						GlobalDefinition.InvalidId,
						add
					));
					yield return StartCoroutine(QuestManager.UpdateQuestCount(
						QuestRequirementCategory.ReinforceLimitOverBySpecifiedItems,
						target,
						add
					));
				}
			}
		}

		content.RetControl();

		_Log.W("ItemSynthContentSubReinforce.RunMessageReinforceItem() E");
	}

	/// <summary>
	/// Hides both material panels and the content display, waits until both panels are out, then
	/// plays the base-class demo for the material count, base rarity and class points.
	/// </summary>
	private IEnumerator RunSynthDemo(MenuBgSynthDemo.DemoType demoType, int classPoint)
	{
		content.SetControl(false);
		this.tweenSelectMaterialBase.ReqDispOut();
		this.tweenSelectMaterialMaterial.ReqDisp(false, 0.0f);
		yield return StartCoroutine(content.RunChangeContentDispOut(true));
		while (this.tweenSelectMaterialBase.IsDispOutEnd() == false || this.tweenSelectMaterialMaterial.IsDispOutEnd() == false) {
			yield return 0;
		}
		yield return StartCoroutine(RunSynthDemo(demoType, listRecordSelectMaterial.Count, this.recordSelectBase.rarityCategory, classPoint));
		content.RetControl();
	}

	/// <summary>
	/// Handles taps on base and material records. A base tap opens material selection; a material
	/// tap toggles that material, checking count and level limits. Afterwards the material masks
	/// are recomputed for any tap.
	/// </summary>
	internal IEnumerator OnClickReinforceItemRecord(ItemSynthContentRecordReinforceItem record)
	{
		_Log.W("ItemSynthContentSubReinforce.OnClickReinforceItemRecord() S Name:" + record.ownedData.Name);

		this.content.SetControl(false);

		ItemSynthContent content = this.content as ItemSynthContent;

		// The content category is switched to match the tapped item before anything else, because
		// later steps depend on the content being in equip or ability mode.
		if (record.recordType == ItemSynthContentRecordReinforceItem.RecordType.Base) {
			ItemSynthContent.SynthCategory categoryContent = ItemSynthContent.SynthCategory.SynthItem;
			if (MenuUtility.IsItemEquip(record.itemData)) {
				categoryContent = ItemSynthContent.SynthCategory.Equip;
			}
			else if (MenuUtility.IsItemAbility(record.itemData)) {
				categoryContent = ItemSynthContent.SynthCategory.Ability;
			}
			content.ChangeCategory(categoryContent);

			switch (this.state) {
			case State.SelectBase:
				this.recordSelectBase = record;
				// The scroll memory is captured so a later base-list refresh can return to this
				// record.
				this.SetLastScrollPos(record);
				this.SetSumGil(0);

				this.recordConfirmBase.Init(gameObject, record.ownedData, ItemSynthContentRecordReinforceItem.RecordType.BaseSelected);
				this.recordConfirmBase.RenewDispBase(null);
				MenuUtility.SetLocalPositionXY(this.recordConfirmBase.gameObject, 0, -155);

				content.TitleAmountReqDisp(false);
				content.RightMenuReqDisp(false);

				this.ReqDispBaseItemList(false, 0.0f);
				while (this.IsDispOutEndBaseItemList() == false || content.RightMenuIsDispOutEndAll() == false || content.TitleAmountIsDispOutEnd() == false) {
					yield return 0;
				}

				// A new base invalidates the previous materials, so the lists and selection are
				// cleared before candidates are rebuilt against the new base.
				this.recordListMaterial.RemoveRecordAll();
				this.listAllRecordMaterial.Clear();
				this.listRecordSelectMaterial.Clear();

				var ownedItems = this.createMaterialCandidateList();
				foreach (var ownedItem in ownedItems) {
					var recordMaterial = MenuUtility.Clone<ItemSynthContentRecordReinforceItem>(null, recordSource.gameObject);
					recordMaterial.Init(gameObject, ownedItem, ItemSynthContentRecordReinforceItem.RecordType.Material, false);
					// Each material record shows values relative to the chosen base.
					recordMaterial.RenewDispMaterial(this.recordSelectBase.ownedData);
					this.AddRecordWaitingRoomMaterial(recordMaterial);
				}
				yield return StartCoroutine(RunRenewListFilteringMaterial(false, false));
				yield return 0;

				this.RenewButtonReinforce(0);

				content.TitleAmountChange(MenuTitleAmount.Type.SynthReinforceSelectMaterial);

				// The right-menu state is saved before it is changed, so the back button and a
				// finished reinforce can restore it.
				RightMenu rightMenu = content.rightMenu;
				rightMenuGroupIdBak = rightMenu.GetGroupId();
				rightMenuBackTypeBak = rightMenu.GetBackType();
				rightMenu.ChangeBackType(RightMenu.BackType.Prev);
				// An auto-opened selection uses GroupId; a manual base tap uses
				// GroupIdDisableForceSwitch.
				int rightMenuGroupIdNext = ItemSynthContentRightMenuReinforceExp.GroupId;
				if (isOpenAutoSelectReinforceBaseItem == false) {
					rightMenuGroupIdNext = ItemSynthContentRightMenuReinforceExp.GroupIdDisableForceSwitch;
				}
				content.RightMenuChange(rightMenuGroupIdNext);

				content.TitleAmountReqDisp(true);
				content.RightMenuReqDisp(true);

				this.tweenSelectMaterialBase.ReqDispIn();
				this.tweenSelectMaterialMaterial.ReqDisp(true, 0.0f);

				while (this.tweenSelectMaterialBase.IsDispInEnd() == false ||
					this.tweenSelectMaterialMaterial.IsDispInEnd() == false ||
					content.RightMenuIsDispInEndAll() == false ||
					content.TitleAmountIsDispInEnd() == false) {
					yield return 0;
				}

				// The first-time tutorial runs only when there is at least one material record for
				// the finger to point at.
				if (this.recordListMaterial.Count > 0 && content.GetTutorialFlag(TutorialType.Synth_ReinforceExp_MaterialSelect1) == false) {
					yield return new WaitForSeconds(0.5f);

					GameObject objMaterial = recordListMaterial.GetList()[0];
					GameObject finger = null;
					yield return StartCoroutine(MenuUtility.FingerTapCreate2(objMaterial, -340, 0, 20, 0, delegate (GameObject _obj) { finger = _obj; }));

					yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_23_00"));

					MenuUtility.Destroy(finger);

					yield return StartCoroutine(content.RunSetTutorialFlag(TutorialType.Synth_ReinforceExp_MaterialSelect1, true));
				}

				this.state = State.SelectMaterial;
				break;
			}
		}
		else if (record.recordType == ItemSynthContentRecordReinforceItem.RecordType.Material) {
			switch (this.state) {
			case State.SelectMaterial:
				bool isRemove = this.listRecordSelectMaterial.Contains(record);

				// A material that gives limit breaks is still allowed after the exp forecast has
				// reached max level.
				bool isLevelUp = (this.recordConfirmBase.GetLimitBreakNum(record) > 0);

				bool isOk = true;
				var otherRecordSelectMaterial = new List<ItemSynthContentRecordReinforceItem>();
				if (isRemove == false) {
					string strError = null;
					// When adding, the count cap is checked first, then the exp-over rule. Either
					// one shows an OK dialog and rejects the tap.
					if (this.listRecordSelectMaterial.Count >= ItemSynthContentSubReinforce.ReinforceMaterialNumMax) {
						strError = MenuUtility.GetText("C_MENU_ITEMREINFORCE_MATERIAL_NUM_OVER", ItemSynthContentSubReinforce.ReinforceMaterialNumMax);
					}
					else if (this.recordConfirmBase.IsForecastLevelMax && !isLevelUp) {
						strError = MenuUtility.GetText("C_MENU_ITEMREINFORCE_MATERIAL_EXP_OVER");
					}

					if (strError != null) {
						MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, strError);
						yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
						MenuUtility.Destroy(dialog.gameObject);
						isOk = false;
					}
				}
				else {
					// Removing a limit-break material can leave later selections useless. The
					// selection is simulated without the tapped record, then trailing records are
					// dropped one at a time while the forecast stays at max. For [A,B,C,D] with B
					// removed: [A,C,D] is at max; dropping D leaves [A,C] still at max, so D is
					// surplus; dropping C leaves [A] below max, which stops the loop.
					if (isLevelUp) {
						var listSelectMaterialTest = new List<ItemSynthContentRecordReinforceItem>(this.listRecordSelectMaterial);
						listSelectMaterialTest.Remove(record);
						this.recordConfirmBase.RenewDispBase(listSelectMaterialTest, false);
						if (this.recordConfirmBase.IsForecastLevelMax) {
							for (;;) {
								int indexRemove = listSelectMaterialTest.Count - 1;
								if (indexRemove < 0) {
									break;
								}
								var recordTmp = listSelectMaterialTest[indexRemove];
								listSelectMaterialTest.RemoveAt(indexRemove);
								this.recordConfirmBase.RenewDispBase(listSelectMaterialTest, false);
								if (this.recordConfirmBase.IsForecastLevelMax) {
									otherRecordSelectMaterial.Add(recordTmp);
								}
								else {
									break;
								}
							}
						}
					}

					// Button1 accepts removing the surplus too; any other choice cancels the whole
					// removal.
					if (otherRecordSelectMaterial.Count > 0) {
						var dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.RevokeCancel, MenuUtility.GetText("C_MENU_ITEMREINFORCE_MATERIAL_CONFIRM_SURPLUS"));
						yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
						if (dialog.result != MenuSimpleDialog.Result.Button1) {
							otherRecordSelectMaterial.Clear();
							isOk = false;
						}
						MenuUtility.Destroy(dialog.gameObject);
					}
					// The simulation redrew the confirm record, so it is redrawn from the real
					// selection before anything changes.
					this.recordConfirmBase.RenewDispBase(this.listRecordSelectMaterial);
				}

				// Every number is cleared and the selection is renumbered from 1, so removing the
				// second of three materials turns 1,2,3 into 1,2.
				if (isOk) {
					foreach (var recordMaterial in this.listAllRecordMaterial) {
						recordMaterial.SetMaterialSelectNum(0);
					}

					if (isRemove == false) {
						this.listRecordSelectMaterial.Add(record);
					}
					else {
						this.listRecordSelectMaterial.Remove(record);
						foreach (var recordOther in otherRecordSelectMaterial) {
							this.listRecordSelectMaterial.Remove(recordOther);
						}
					}
					for (int i = 0; i < this.listRecordSelectMaterial.Count; i++) {
						this.listRecordSelectMaterial[i].SetMaterialSelectNum(i + 1);
					}
					this.recordConfirmBase.RenewDispBase(this.listRecordSelectMaterial);

					// The gil total comes from the confirm record after it has been redrawn with
					// the final selection.
					int sumGil = this.recordConfirmBase.sumGil;
					this.SetSumGil(sumGil);
					this.RenewButtonReinforce(sumGil);

					if (!content.GetTutorialFlag(TutorialType.Synth_ReinforceExp_MaterialSelect2)) {
						yield return new WaitForSeconds(0.5f);

						GameObject objLevelUp = recordConfirmBase.LabelForecastLevel.gameObject;
						GameObject fingerLevelUp = MenuUtility.FingerCreate(objLevelUp, -90, -20, 10);
						yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_24_00"));
						MenuUtility.Destroy(fingerLevelUp);

						GameObject objSumGil = this.labelSumGil.gameObject;
						GameObject fingerSumGil = MenuUtility.FingerCreate(objSumGil, -90, -20, 10);
						yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_24_01"));
						MenuUtility.Destroy(fingerSumGil);

						yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_24_02"));

						GameObject objReinforce = this.spriteButtonReinforce.gameObject;
						GameObject finger = null;
						yield return StartCoroutine(MenuUtility.FingerTapCreate2(objReinforce, -120, 0, 10, 0, delegate (GameObject _obj) { finger = _obj; }));

						yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_24_03"));

						MenuUtility.Destroy(finger);

						yield return StartCoroutine(content.RunSetTutorialFlag(TutorialType.Synth_ReinforceExp_MaterialSelect2, true));
					}
				}
				break;
			}
		}

		// Masks are rebuilt from scratch. At the count cap every unselected record is masked.
		// Otherwise, at a max-level forecast, only unselected records that give no limit break are
		// masked.
		foreach (var recordMaterial in this.listAllRecordMaterial) {
			recordMaterial.SetMask(false);
		}
		bool maskIsConsumable = (this.listRecordSelectMaterial.Count >= ItemSynthContentSubReinforce.ReinforceMaterialNumMax);
		if (maskIsConsumable) {
			foreach (var recordMaterial in this.listAllRecordMaterial) {
				if (!this.listRecordSelectMaterial.Contains(recordMaterial)) {
					recordMaterial.SetMask(true);
				}
			}
		}
		else if (this.recordConfirmBase.IsForecastLevelMax) {
			foreach (var recordMaterial in this.listAllRecordMaterial) {
				if (this.recordConfirmBase.GetLimitBreakNum(recordMaterial) == 0 && !this.listRecordSelectMaterial.Contains(recordMaterial)) {
					recordMaterial.SetMask(true);
				}
			}
		}

		this.content.RetControl();

		_Log.W("ItemSynthContentSubReinforce.OnClickReinforceItemRecord() E");
	}

	/// <summary>
	/// Undoes material selection: hides the material panels, restores the title and the saved
	/// right-menu state, shows the base list, and clears the scroll memory taken when the base was
	/// tapped.
	/// </summary>
	internal IEnumerator OnRightMenuButtonBack()
	{
		_Log.W("ItemSynthContentSubReinforce.OnRightMenuButtonBack() S");

		this.content.SetControl(false);

		ItemSynthContent content = this.content as ItemSynthContent;

		content.TitleAmountReqDisp(false);
		content.RightMenuReqDisp(false);

		this.tweenSelectMaterialBase.ReqDispOut();
		this.tweenSelectMaterialMaterial.ReqDisp(false, 0.0f);

		while (this.tweenSelectMaterialBase.IsDispOutEnd() == false ||
			this.tweenSelectMaterialMaterial.IsDispOutEnd() == false ||
			content.RightMenuIsDispOutEndAll() == false ||
			content.TitleAmountIsDispOutEnd() == false) {
			yield return 0;
		}

		content.TitleAmountChange(MenuTitleAmount.Type.SynthReinforce);
		content.rightMenu.ChangeBackType(rightMenuBackTypeBak);
		content.RightMenuChange(rightMenuGroupIdBak);

		content.TitleAmountReqDisp(true);
		content.RightMenuReqDisp(true);

		this.ReqDispBaseItemList(true, 0.0f);

		while (this.IsDispInEndBaseItemList() == false || content.RightMenuIsDispInEndAll() == false) {
			yield return 0;
		}

		this.ResetLastScrollPos();

		this.state = State.SelectBase;

		this.content.RetControl();

		_Log.W("ItemSynthContentSubReinforce.OnRightMenuButtonBack() E");
	}

	/// <summary>
	/// Confirms, sends the request and shows the outcome, then refreshes the page. Input is
	/// re-enabled only while waiting on a dialog, so the dialog can take taps.
	/// </summary>
	internal IEnumerator OnClickButtonReinforce()
	{
		_Log.W("ItemSynthContentSubReinforce.OnClickButtonReinforce() S");

		this.content.SetControl(false);

		var content = this.content as ItemSynthContent;

		bool isSynth = true;
		OwnedItemData ownedItemData = this.recordSelectBase.ownedData;
		OwnedReinforceItemData ownedReinforce = ownedItemData as OwnedReinforceItemData;
		{
			ItemSynthContentDialogConfirmReinforce dialog = this.dialogConfirm;
			dialog.gameObject.SetActive(true);
			dialog.Init(ownedItemData, this.listRecordSelectMaterial);
			dialog.ReqDispIn();
			while (!dialog.IsDispInEnd()) {
				yield return 0;
			}

			if (content.GetTutorialFlag(TutorialType.Synth_ReinforceExp_Confirm) == false) {
				yield return new WaitForSeconds(0.5f);

				yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_25_00"));

				var obj = dialog.SpriteButtonReinforce.gameObject;
				GameObject finger = null;
				yield return StartCoroutine(MenuUtility.FingerTapCreate2(obj, -180, 0, 21, 60, delegate (GameObject _obj) { finger = _obj; }));

				yield return StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_SYNTH_25_01"));

				MenuUtility.Destroy(finger);

				yield return StartCoroutine(content.RunSetTutorialFlag(TutorialType.Synth_ReinforceExp_Confirm, true));
			}

			// Control is handed to the dialog only while the player chooses, and taken back before
			// it hides.
			content.SetControl(true);
			while (!dialog.IsSelectEnd()) {
				yield return 0;
			}
			content.RetControl();

			isSynth = (dialog.GetResult == ItemSynthContentDialogConfirmReinforce.Result.Reinforce);

			dialog.ReqDispOut();
			while (!dialog.IsDispOutEnd()) {
				yield return 0;
			}
		}

		if (isSynth) {
			// Quest alerts raised by the request are held until after the demo and are shown by
			// EndAlertStackAndShowAlert.
			QuestManager.StartAlertStack();

			// The before-values are captured now because the owned data may change after the
			// request; the after-values are read later by owned id and category.
			ItemCategory categoryIdBak = ownedItemData.itemData.category_id;
			int ownIdBak = ownedItemData.id;

			UserData user = GameManager.UserData.ReferenceValue;
			int userLvBefore = user.level;
			string nameBefore = ownedItemData.Name;
			int jobLevelBefore = user.job_level;
			int itemExpBefore = ownedItemData.Exp;
			int itemLvNowBefore = ownedItemData.Level;
			int itemLvMaxBefore = ownedItemData.MaxLevel;
			int limitBreakBefore = 0;
			if (ownedReinforce != null) {
				limitBreakBefore = ownedReinforce.limit_over;
			}
			int bondBefore = 0;
			// Bond abilities also record the current bond of the NPC whose id is the ability's
			// reinforcement_group_id.
			if (MenuUtility.IsBondAbility(ownedItemData)) {
				int npcId = ownedItemData.itemData.abilityData.reinforcement_group_id;
				bondBefore = GameManager.NpcStatuses.GetListItemAtType(npcId).bond;
			}

			yield return StartCoroutine(RunMessageReinforceItem());

			if (this.messageRecieve != null) {
				var demoType = MenuBgSynthDemo.DemoType.ReinforceSuccess1;
				// Maps the server's success rank to a demo; any value outside Rank1 to Rank4 keeps
				// ReinforceSuccess1.
				switch (this.messageRecieve.succeeded_level) {
				case ReinforceSuccessType.Rank1:
					demoType = MenuBgSynthDemo.DemoType.ReinforceSuccess1;
					break;
				case ReinforceSuccessType.Rank2:
					demoType = MenuBgSynthDemo.DemoType.ReinforceSuccess2;
					break;
				case ReinforceSuccessType.Rank3:
					demoType = MenuBgSynthDemo.DemoType.ReinforceSuccess3;
					break;
				case ReinforceSuccessType.Rank4:
					demoType = MenuBgSynthDemo.DemoType.ReinforceSuccess4;
					break;
				}
				yield return StartCoroutine(RunSynthDemo(demoType, this.messageRecieve.class_point));
			}

			yield return StartCoroutine(QuestManager.EndAlertStackAndShowAlert());

			if (this.messageRecieve != null) {
				var dialog = dialogResult;

				OwnedItemData ownedItemDataAfter = MenuUtility.GetOwnItemDataFromOwnItemId(ownIdBak, categoryIdBak);

				var successType = this.messageRecieve.succeeded_level;
				float successRate = this.messageRecieve.succeeded_factor;

				int jobLevelAfter		= this.messageRecieve.job_lv;
				int itemExpAfter		= ownedItemDataAfter.Exp;
				int itemLvNowAfter		= ownedItemDataAfter.Level;
				int itemLvMaxAfter		= ownedItemDataAfter.MaxLevel;
				int getClassPoint		= this.messageRecieve.class_point;

				dialog.gameObject.SetActive(true);
				dialog.Init(successType, successRate, ownedItemDataAfter, nameBefore,
					userLvBefore, jobLevelBefore, jobLevelAfter,
					itemExpBefore, itemExpAfter,
					itemLvNowBefore, itemLvNowAfter, itemLvMaxBefore, itemLvMaxAfter,
					limitBreakBefore, bondBefore, getClassPoint);
				dialog.ReqDispIn();
				while (!dialog.IsDispInEnd()) {
					yield return 0;
				}

				// The level-up sequence plays before the player can close the dialog.
				yield return StartCoroutine(dialog.RunLevelUp());
			
				content.SetControl(true);
				while (!dialog.IsDispOutEnd()) {
					yield return 0;
				}
				content.RetControl();
			}
		}

		this.content.RetControl();

		// After any confirmed reinforce, even one whose request failed, the saved right menu is
		// restored, the reinforce list is renewed and OnFinishedSynthReinforce is sent to the
		// content object.
		if (isSynth) {
			if (content != null) {
				content.rightMenu.ChangeBackType(rightMenuBackTypeBak);
				content.RightMenuChange(rightMenuGroupIdBak);
				content.RenewReinforceList();
				this.content.SendMessage("OnFinishedSynthReinforce", this);
			}
		}

		_Log.W("ItemSynthContentSubReinforce.OnClickButtonReinforce() E");
	}

	/// <summary>
	/// Called back by a filter dialog; it refreshes only the list belonging to that dialog and
	/// ignores any other sender.
	/// </summary>
	private IEnumerator OnMenuFilterSortBundleSellFiltering(MenuFilterSortBundleSell dialogFilter)
	{
		_Log.W("ItemSynthContentSubReinforce.OnMenuFilterSortBundleSellFiltering() S");

		this.content.SetControl(false);

		if (dialogFilter == this.dialogFilterBase) {
			yield return StartCoroutine(this.RunRenewListFilteringBase());
		}
		else if (dialogFilter == this.dialogFilterMaterial) {
			yield return StartCoroutine(this.RunRenewListFilteringMaterial());
		}

		this.content.RetControl();

		_Log.W("ItemSynthContentSubReinforce.OnMenuFilterSortBundleSellFiltering() E");
	}
}
