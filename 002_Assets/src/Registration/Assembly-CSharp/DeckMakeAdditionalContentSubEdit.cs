/*
 * Runs the edit screen where owned abilities are dragged between an unused-ability list and the
 * slots of a deck's ability chains. Deck contents live in deckAbilityIdx as abilityIcons indexes
 * plus one. Each edit changes that grid, recomputes cost, writes the grid into the GameManager
 * deck list through UpdateCurrentDeck and redraws the chains and the list. While icon control is
 * enabled, Update turns pointer input (or scripted tutorial input) into tap and move state, then
 * advances a status machine that animates drops back, or places, swaps or removes abilities after
 * validation checks. RunInit builds the icons and index lists that everything else reads; RunEnd
 * saves a changed deck and destroys the icons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal class DeckMakeAdditionalContentSubEdit : MenuContentSubBase {
	/// <summary>
	/// Hit radii are compared against the world-space distance times 320. For example, a distance
	/// of 0.15 gives 48, which hits a chain slot icon (under 52.5) but misses an unused-list icon
	/// (not under 42).
	/// </summary>
	internal static float ABILITY_ICON_HIT_RADIUS = 52.5f;
	internal static float ABILITY_ICON_HIT_RADIUS_S = 42f;
	[SerializeField]
	private DeckMakeAdditionalContent additionalContent;
	[SerializeField]
	private Camera baseCamera;
	[SerializeField]
	private GameObject groupAbilityIconWaitingRoom;
	[SerializeField]
	private MenuTween tweenChain;
	[SerializeField]
	private MenuTween tweenPleaseSelect;
	[SerializeField]
	private UILabel labelDeckStrength;
	[SerializeField]
	private DeckMakeAbilityChainOutside[] chainOutside;
	[SerializeField]
	private DeckMakeAbilityChainInside chainInside;
	[SerializeField]
	private DeckMakeUnusedAbilityList unusedAbilityList;
	[SerializeField]
	private DeckMakeDialogAbilityDescription dialogAbilityDescription;
	[SerializeField]
	private UIPanel panelAbilityIconControl;
	/// <summary>
	/// Captured at the end of RunInit. RunEnd uses initStyleEmpty to decide on the extra
	/// current-deck save, and UpdateCurrentDeck compares against initDeckData to decide whether
	/// anything changed.
	/// </summary>
	private bool initStyleEmpty;
	private DeckData initDeckData;
	private MenuTween tweenAbilityIconControl;
	/// <summary>
	/// Created once by RunInit through a coroutine callback, then reused. RunEnd destroys it and
	/// sets it to null, so the next RunInit creates it again.
	/// </summary>
	private DeckMakeAbilitySelectCursor cursor;
	private bool isSelectingAutoAbilitySlot;
	internal int strength;
	/// <summary>
	/// costNow is the summed Cost of every icon placed in the chains; costMax is the character's
	/// ability cost limit. Both are refreshed only by RenewCostValue.
	/// </summary>
	internal int costNow;
	internal int costMax;
	/// <summary>
	/// One icon per owned ability (or per tutorial ability). Every index stored in the lists and in
	/// deckAbilityIdx points into this array.
	/// </summary>
	private DeckMakeAbilityIcon[] abilityIcons;
	/// <summary>
	/// Sorted index lists into abilityIcons. Unused holds all icons not placed in a chain. Normal
	/// and Auto hold the unused icons that can be shown in the list for normal or auto chains, and
	/// the active filter can narrow them further.
	/// </summary>
	private int[] abilityIconIdxUnused;
	private int[] abilityIconIdxNormal;
	private int[] abilityIconIdxAuto;
	/// <summary>
	/// One row per chain, one entry per slot. Each value is an abilityIcons index plus one, so 0
	/// means empty and a row like [4,1,0,0,0] holds icons 3 and 0. Edits keep the occupied entries
	/// packed at the front of a row.
	/// </summary>
	private int[][] deckAbilityIdx = new int[5][]{new int[5], new int[5], new int[5], new int[5], new int[5]};
	internal bool enableControlAbilityIcon;
	/// <summary>
	/// Drives UpdateControlAbilityIcon. Anything other than None means a drag or drop is in
	/// progress, which IsIconControl reports.
	/// </summary>
	private DeckMakeAdditionalContentSubEdit.IconControlStatus iconControlStatus;
	/// <summary>
	/// Last icon picked by a tap, or the icon pushed out of a slot by SetAbility.
	/// RenewDispUnusedAbilityList drops it back to the waiting room when it is shown in neither the
	/// chain nor the list.
	/// </summary>
	private DeckMakeAbilityIcon selectingAbility;
	/// <summary>
	/// True from ButtonDown on an icon until ButtonUp. The Move states only resolve a drop once
	/// this is false.
	/// </summary>
	private bool isTap;
	/// <summary>
	/// tapAbility is what the pointer went down on. moveAbility is set once the press continues as
	/// a drag, and EndMoveAbility clears it after the drop is resolved.
	/// </summary>
	private DeckMakeAdditionalContentSubEdit.ActionAbility tapAbility;
	private DeckMakeAdditionalContentSubEdit.ActionAbility moveAbility;
	/// <summary>
	/// Set on ButtonDown for unused-list icons. The MoveAbility drop then shows a warning dialog
	/// but still places the ability.
	/// </summary>
	private bool isDefferentWeaponCategory;
	private bool isTutorial;
	/// <summary>
	/// GetInputType and GetTapWorldPos return these instead of real mouse input while isTutorial is
	/// set, so RunTutorial can drive a drag through the normal input path.
	/// </summary>
	private DeckMakeAdditionalContentSubEdit.InputType tutorialInputType;
	private Vector3 tutorialInputPos = Vector3.zero;
	internal bool IsSelectingAutoAbilitySlot {
		get {
			return this.isSelectingAutoAbilitySlot;
		}
	}
	/// <summary>
	/// The order matters. The filter callback and the cursor must exist before Clear and
	/// InitDeckInfo call RenewDisp, and the emptiness flag and deck snapshot are taken only after
	/// the grid is loaded. The tutorial path skips both, because RunEnd never saves in the
	/// tutorial.
	/// </summary>
	internal override IEnumerator RunInit() {
		yield return (object)this.StartCoroutine(base.RunInit());
		this.isTutorial = GameManager.GetTutorialState(TutorialType.StyleEdit_StyleEditContent) != -1;
		DeckMakeDialogFilter filter = this.additionalContent.filter;
		this.isSelectingAutoAbilitySlot = false;
		filter.Init(DeckMakeDialogFilter.Mode.Edit);
		// Changing the filter dialog calls RenewDisp, which rebuilds the Normal or Auto list from
		// the unused indexes.
		filter.Filtering = new DeckMakeDialogFilter.DelegateFiltering(this.RenewDisp);
		string strTitle;
		if (this.isTutorial) {
			strTitle = MenuUtility.GetText("C_TUTORIAL_STYLEMAKE_EDIT_STYLENAME");
		} else {
			strTitle = GameManager.Decks.GetListItemAtType(this.additionalContent.CurrentDeckId).name;
		}
		this.content.titleAmount.SetTitleText(strTitle, -5f, 35, 40);
		// The coroutine hands the new cursor back through the callback, so this.cursor is only set
		// after the yield returns.
		if (this.cursor == null) {
			yield return (object)this.StartCoroutine(DeckMakeAbilitySelectCursor.Create(this.additionalContent, this.gameObject, (Action<DeckMakeAbilitySelectCursor>)delegate(DeckMakeAbilitySelectCursor _cursor) {
				this.cursor = _cursor;
			}));
		}
		this.cursor.SetTargetAbilityIcon(null);
		this.dialogAbilityDescription.Change(null);
		this.ResetControlAbilityIcon();
		this.Clear();
		if (this.isTutorial) {
			yield return (object)this.StartCoroutine(this.InitDeckInfo_Tutorial());
		} else {
			yield return (object)this.StartCoroutine(this.InitDeckInfo());
			// Checked after InitDeckInfo has filled deckAbilityIdx. True only if the deck loaded
			// with no ability in any slot.
			this.initStyleEmpty = this.IsCurrentStyleEmpty();
			this.initDeckData = GameManager.Decks.GetListItemAtType(this.additionalContent.CurrentDeckId);
		}
		this.dialogAbilityDescription.Init();
		this.dialogAbilityDescription.Open();
	}
	/// <summary>
	/// UpdateCurrentDeck writes the grid into the deck list and returns whether it differs from the
	/// RunInit snapshot. Only a changed deck is saved. A deck that was empty when the screen opened
	/// is also saved as the current deck.
	/// </summary>
	internal override IEnumerator RunEnd() {
		if (!this.isTutorial) {
			bool isEdit = this.UpdateCurrentDeck();
			if (isEdit) {
				int deckId = this.additionalContent.CurrentDeckId;
				DeckData deckData = GameManager.Decks.GetListItemAtType(deckId);
				yield return (object)this.StartCoroutine(this.additionalContent.RunDeckSave(deckData, false, null));
				if (this.initStyleEmpty) {
					yield return (object)this.StartCoroutine(this.additionalContent.RunSaveCurrentDeck(deckId));
				}
			}
		}
		this.Clear();
		if (this.cursor != null) {
			MenuUtility.Destroy(this.cursor.gameObject);
			this.cursor = null;
		}
		// Icons are created per RunInit, so they are destroyed here. The next RunInit builds a new
		// array.
		DeckMakeAbilityIcon[] array = this.abilityIcons;
		foreach (DeckMakeAbilityIcon abilityIcon in array) {
			MenuUtility.Destroy(abilityIcon.gameObject);
		}
		yield return (object)this.StartCoroutine(base.RunEnd());
	}
	/// <summary>
	/// Runs icon control first so the cursor effect reflects this frame's drag. The effect is shown
	/// when no icon is targeted, or when the cursor is inside the unused list's clip range.
	/// </summary>
	private void Update() {
		bool flag = this.UpdateControlAbilityIcon();
		if (this.cursor != null) {
			bool flag2 = true;
			if (this.cursor.TargetAbilityIcon != null) {
				flag2 = this.unusedAbilityList.IsClipRange(this.cursor.transform.position);
			}
			this.cursor.SetEffectActive(flag2);
		}
	}
	/// <summary>
	/// Hiding also hides the inside chain view and the unused list. Showing only brings in the
	/// outside chains (plus the prompt outside the tutorial), because the inside view opens later
	/// through OnClickAbilitySlot.
	/// </summary>
	public override void ReqDisp(bool blIn, float addDelay) {
		this.ReqDispChainOutside(blIn);
		if (!this.isTutorial) {
			this.tweenPleaseSelect.ReqDisp(blIn, addDelay);
		}
		if (!blIn) {
			this.ReqDispChainInside(blIn);
			this.unusedAbilityList.ReqDispOut();
		}
	}
	public override bool IsDispInEnd() {
		bool flag = this.tweenChain.IsDispInEnd() | this.tweenPleaseSelect.IsDispInEnd();
		return flag;
	}
	/// <summary>
	/// Combines the tweens with a non-short-circuit OR, so every IsDispOutEnd call is made.
	/// </summary>
	public override bool IsDispOutEnd() {
		bool flag = this.tweenChain.IsDispOutEnd() | this.tweenPleaseSelect.IsDispOutEnd() | this.unusedAbilityList.IsDispOutEnd();
		return flag;
	}
	/// <summary>
	/// The panel alpha is first set to the opposite end (0 when showing, 1 when hiding) and then
	/// tweened to the target over 0.2 seconds, so each call fades fully in or out.
	/// </summary>
	private void ReqDispChainOutside(bool isDisp) {
		float num = 0f;
		if (isDisp) {
			num = 1f;
		}
		UIPanel component = this.tweenChain.gameObject.GetComponent<UIPanel>();
		component.alpha = 1f - num;
		TweenAlpha.Begin(component.gameObject, 0.2f, num);
		this.tweenChain.ReqDisp(isDisp);
	}
	private void ReqDispChainInside(bool isDisp) {
		// Clears the cursor target and the description only when showing, so the inside view
		// always opens with nothing selected.
		if (isDisp) {
			this.cursor.SetTargetAbilityIcon(null);
			this.dialogAbilityDescription.Change(null);
		}
		this.chainInside.ReqDisp(isDisp);
		this.dialogAbilityDescription.ReqDisp(isDisp);
		// The MenuTween is fetched on first use and then cached.
		if (this.tweenAbilityIconControl == null) {
			this.tweenAbilityIconControl = this.panelAbilityIconControl.gameObject.GetComponent<MenuTween>();
		}
		this.tweenAbilityIconControl.ReqDisp(isDisp);
	}
	private void SetStrength(int strength) {
		this.strength = strength;
		this.labelDeckStrength.text = string.Empty + strength;
		this.chainInside.SetStrength(this.strength);
	}
	/// <summary>
	/// Scans all five entries of each chain row up to the slot capacity. Entries of 0 become -1 and
	/// are skipped, and so are null icons. For example, rows [2,0,…] and [5,1,…] with costs 3, 4
	/// and 2 give costNow 9.
	/// </summary>
	private void RenewCostValue() {
		this.costMax = BattleParameterCharacter.Create().ability_cost_plus;
		this.costNow = 0;
		int slotCapacity = DeckData.GetSlotCapacity();
		for (int i = 0; i < slotCapacity; i++) {
			for (int j = 0; j < 5; j++) {
				int num = this.deckAbilityIdx[i][j] - 1;
				if (num >= 0 && this.abilityIcons[num] != null) {
					this.costNow += this.abilityIcons[num].Cost;
				}
			}
		}
		this.content.TitleAmountSetDeckCost(this.costNow, this.costMax);
		this.content.TitleAmountRenew();
	}
	/// <summary>
	/// Zeros every slot of the grid. It does not touch the unused index lists, which SetHaveAbility
	/// rebuilds.
	/// </summary>
	private void Clear() {
		for (int i = 0; i < this.deckAbilityIdx.Length; i++) {
			for (int j = 0; j < this.deckAbilityIdx[i].Length; j++) {
				this.deckAbilityIdx[i][j] = 0;
			}
		}
		this.unusedAbilityList.ClearAll();
	}
	/// <summary>
	/// Icon creation hands each icon back through a callback that stores it at the loop index. The
	/// saved deck's editSlots are then mapped to icon indexes, up to 5 per chain. An ownId with no
	/// matching icon gives -1 and is stored as 0, an empty slot. After that come strength, cost,
	/// the index lists and the display.
	/// </summary>
	internal IEnumerator InitDeckInfo() {
		List<OwnedAbilityData> ownList = GameManager.Abilities.Value;
		int len = ownList.Count;
		this.abilityIcons = new DeckMakeAbilityIcon[len];
		int i = 0;
		while (i < len) {
			OwnedAbilityData data = ownList[i];
			DeckMakeAbilityIcon.Create(this.additionalContent, data, this.groupAbilityIconWaitingRoom, delegate(DeckMakeAbilityIcon _abilityIcons) {
				this.abilityIcons[i] = _abilityIcons;
			});
			i++;
		}
		DeckData deckData = GameManager.Decks.GetListItemAtType(this.additionalContent.CurrentDeckId);
		int chainNum = DeckData.GetSlotCapacity();
		i = 0;
		while (i < chainNum) {
			// Chains past 5 entries are cut off because each grid row has only 5 slots.
			int cnt = deckData.editSlots[i].user_ability_ids.Count;
			if (cnt > 5) {
				cnt = 5;
			}
			int j = 0;
			while (j < cnt) {
				int idx = this.GetIndex(deckData.editSlots[i].user_ability_ids[j]);
				this.deckAbilityIdx[i][j] = idx + 1;
				j++;
			}
			i++;
		}
		this.SetStrength(deckData.strength);
		this.RenewCostValue();
		this.SetHaveAbility();
		this.RenewDisp();
		yield break;
	}
	/// <summary>
	/// Builds icons from a fixed list of item ids, with owned ids 1 to 5, instead of the player's
	/// abilities. Then it fills slot 0 of every chain except the last with icons 0, 1, 2 and so on,
	/// and leaves the last chain empty. With a capacity of 5, icon 4 stays unused; RunTutorial
	/// later drags the first displayed unused icon into a chain.
	/// </summary>
	private IEnumerator InitDeckInfo_Tutorial() {
		int[] tutorialAbilityData = new int[] {
			51101,
			51201,
			51301,
			54001,
			52001
		};
		int num = tutorialAbilityData.Length;
		this.abilityIcons = new DeckMakeAbilityIcon[num];
		int i = 0;
		while (i < num) {
			int itemId = tutorialAbilityData[i];
			OwnedAbilityData data = new OwnedAbilityData(i + 1, itemId, 1);
			DeckMakeAbilityIcon.Create(this.additionalContent, data, this.groupAbilityIconWaitingRoom, delegate(DeckMakeAbilityIcon _abilityIcons) {
				this.abilityIcons[i] = _abilityIcons;
			});
			i++;
		}
		int chainNum = DeckData.GetSlotCapacity();
		i = 0;
		while (i < chainNum - 1) {
			this.deckAbilityIdx[i][0] = i + 1;
			i++;
		}
		// Clears only slot 0 of the last chain. Clear in RunInit has already zeroed the rest of
		// the grid.
		this.deckAbilityIdx[chainNum - 1][0] = 0;
		this.SetStrength(19);
		this.RenewCostValue();
		this.SetHaveAbility();
		this.RenewDisp();
		yield break;
	}
	/// <summary>
	/// Works on a clone of the stored deck, so the stored entry changes only through
	/// UpdateListItem. Grid row i goes to deck slot i+1, except the last row, which goes to
	/// AUTO_SLOT_INDEX; with a capacity of 5, rows 0–3 become slots 1–4. Each slot list is rebuilt
	/// from owned ids up to the first empty entry. Correct and Recalc run before strength is read
	/// back. The return value tells whether the result differs from the RunInit snapshot.
	/// </summary>
	private bool UpdateCurrentDeck() {
		if (this.isTutorial) {
			return false;
		}
		int slotCapacity = DeckData.GetSlotCapacity();
		int num = DeckData.GetSlotAbilityCapacity();
		if (num > 5) {
			num = 5;
		}
		DeckData deckData = GameManager.Decks.GetListItemAtType(this.additionalContent.CurrentDeckId).Clone() as DeckData;
		for (int i = 0; i < slotCapacity; i++) {
			int index;
			if (i == slotCapacity - 1) {
				index = DeckData.AUTO_SLOT_INDEX;
			} else {
				index = i + 1;
			}
			List<int> user_ability_ids = deckData.slots[index].user_ability_ids;
			user_ability_ids.Clear();
			for (int j = 0; j < num; j++) {
				int num2 = this.deckAbilityIdx[i][j] - 1;
				// Stops at the first empty entry. Edits keep occupied entries packed at the front,
				// so nothing is lost.
				if (num2 < 0) {
					break;
				}
				int ownId = this.abilityIcons[num2].OwnId;
				user_ability_ids.Add(ownId);
			}
		}
		deckData.Correct();
		deckData.Recalc();
		this.SetStrength(deckData.strength);
		GameManager.Decks.UpdateListItem(deckData);
		bool flag = !this.initDeckData.Equals(deckData);
		return flag;
	}
	/// <summary>
	/// Starts all three lists with every icon index. Normal then drops categoryID 6 and 100, and
	/// Auto keeps only categoryID 6. Last, every index placed in the grid is removed from all
	/// three. Removal is done after iterating so the copied lists are not changed while they are
	/// enumerated.
	/// </summary>
	private void SetHaveAbility() {
		int num = this.abilityIcons.Length;
		this.abilityIconIdxUnused = new int[num];
		this.abilityIconIdxNormal = new int[num];
		this.abilityIconIdxAuto = new int[num];
		for (int i = 0; i < num; i++) {
			this.abilityIconIdxUnused[i] = i;
			this.abilityIconIdxNormal[i] = i;
			this.abilityIconIdxAuto[i] = i;
		}
		List<int> list = new List<int>();
		list.Clear();
		List<int> list2 = new List<int>(this.abilityIconIdxNormal);
		foreach (int num2 in list2) {
			Ability ability = this.abilityIcons[num2].ability;
			if (ability.categoryID == 6 || ability.categoryID == 100) {
				list.Add(num2);
			}
		}
		foreach (int item in list) {
			list2.Remove(item);
		}
		this.abilityIconIdxNormal = list2.ToArray();
		list.Clear();
		List<int> list3 = new List<int>(this.abilityIconIdxAuto);
		foreach (int num3 in list3) {
			Ability ability2 = this.abilityIcons[num3].ability;
			if (ability2.categoryID != 6) {
				list.Add(num3);
			}
		}
		foreach (int item2 in list) {
			list3.Remove(item2);
		}
		this.abilityIconIdxAuto = list3.ToArray();
		int slotCapacity = DeckData.GetSlotCapacity();
		int slotAbilityCapacity = DeckData.GetSlotAbilityCapacity();
		// Scans only up to the slot ability capacity per row, while RenewCostValue and
		// IsCurrentStyleEmpty scan all 5.
		for (int k = 0; k < slotCapacity; k++) {
			for (int l = 0; l < slotAbilityCapacity; l++) {
				int num4 = this.deckAbilityIdx[k][l] - 1;
				if (num4 >= 0) {
					this.RemoveAbilityIndex(num4);
				}
			}
		}
	}
	/// <summary>
	/// Removes the first match of idx from each of the three lists. Lists that do not contain it
	/// are left as they are.
	/// </summary>
	private void RemoveAbilityIndex(int idx) {
		for (int i = 0; i < this.abilityIconIdxUnused.Length; i++) {
			if (this.abilityIconIdxUnused[i] == idx) {
				List<int> list = new List<int>(this.abilityIconIdxUnused);
				list.RemoveAt(i);
				this.abilityIconIdxUnused = list.ToArray();
				break;
			}
		}
		for (int j = 0; j < this.abilityIconIdxNormal.Length; j++) {
			if (this.abilityIconIdxNormal[j] == idx) {
				List<int> list2 = new List<int>(this.abilityIconIdxNormal);
				list2.RemoveAt(j);
				this.abilityIconIdxNormal = list2.ToArray();
				break;
			}
		}
		for (int k = 0; k < this.abilityIconIdxAuto.Length; k++) {
			if (this.abilityIconIdxAuto[k] == idx) {
				List<int> list3 = new List<int>(this.abilityIconIdxAuto);
				list3.RemoveAt(k);
				this.abilityIconIdxAuto = list3.ToArray();
				break;
			}
		}
	}
	/// <summary>
	/// Linear search by owned id. Returns -1 when no icon matches, which callers add one to and
	/// store as an empty slot.
	/// </summary>
	private int GetIndex(int ownId) {
		for (int i = 0; i < this.abilityIcons.Length; i++) {
			if (ownId == this.abilityIcons[i].OwnId) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Finds by reference equality against the icon array, returning -1 when the icon is not in it.
	/// </summary>
	private int GetIndex(DeckMakeAbilityIcon abilityIcon) {
		for (int i = 0; i < this.abilityIcons.Length; i++) {
			if (abilityIcon == this.abilityIcons[i]) {
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// True only when every entry of all 5 rows is 0.
	/// </summary>
	internal bool IsCurrentStyleEmpty() {
		bool result = true;
		for (int i = 0; i < this.deckAbilityIdx.Length; i++) {
			for (int j = 0; j < this.deckAbilityIdx[i].Length; j++) {
				if (this.deckAbilityIdx[i][j] > 0) {
					result = false;
				}
			}
		}
		return result;
	}
	private void RenewDisp() {
		this.RenewDisp(true);
	}
	/// <summary>
	/// With filtering, the filter result over the unused indexes replaces the Auto list when an
	/// auto chain is open, or the Normal list otherwise. Either way the list is cleared, then the
	/// chains, the unused list and the icon tints are redrawn in that order.
	/// </summary>
	private void RenewDisp(bool blFiltering) {
		if (blFiltering) {
			List<int> list = this.additionalContent.filter.FilteringByAbilityIndex(this.abilityIcons, this.abilityIconIdxUnused, this.isSelectingAutoAbilitySlot);
			if (this.isSelectingAutoAbilitySlot) {
				this.abilityIconIdxAuto = list.ToArray();
			} else {
				this.abilityIconIdxNormal = list.ToArray();
			}
		}
		this.unusedAbilityList.ClearAll();
		this.RenewDispChain();
		this.RenewDispUnusedAbilityList();
		this.RenewDispAbilityIcon();
	}
	/// <summary>
	/// Each outside chain gets an array the size of the slot capacity, with nulls for empty
	/// entries. The inside view is redrawn afterwards.
	/// </summary>
	private void RenewDispChain() {
		int slotAbilityCapacity = DeckData.GetSlotAbilityCapacity();
		for (int i = 0; i < this.chainOutside.Length; i++) {
			DeckMakeAbilityIcon[] array = new DeckMakeAbilityIcon[slotAbilityCapacity];
			for (int j = 0; j < slotAbilityCapacity; j++) {
				if (this.deckAbilityIdx[i][j] > 0) {
					int num = this.deckAbilityIdx[i][j] - 1;
					array[j] = this.abilityIcons[num];
				}
			}
			this.chainOutside[i].Init(array, i);
		}
		this.chainInside.RenewDisp();
	}
	/// <summary>
	/// Shows the Auto list for auto chains and the Normal list otherwise. A selected icon that
	/// ended up in neither the open chain nor the visible list is parked back in the waiting room,
	/// and the selection is cleared.
	/// </summary>
	private void RenewDispUnusedAbilityList() {
		DeckMakeAbilityIcon[] array = null;
		if (this.isSelectingAutoAbilitySlot) {
			int num = this.abilityIconIdxAuto.Length;
			array = new DeckMakeAbilityIcon[num];
			for (int i = 0; i < num; i++) {
				int num2 = this.abilityIconIdxAuto[i];
				array[i] = this.abilityIcons[num2];
			}
		} else {
			int num3 = this.abilityIconIdxNormal.Length;
			array = new DeckMakeAbilityIcon[num3];
			for (int j = 0; j < num3; j++) {
				int num4 = this.abilityIconIdxNormal[j];
				array[j] = this.abilityIcons[num4];
			}
		}
		this.unusedAbilityList.Init(array);
		if (this.selectingAbility != null) {
			List<DeckMakeAbilityIcon> listAbilityIcon = this.chainInside.ListAbilityIcon;
			List<DeckMakeAbilityIcon> displayAbilityList = this.unusedAbilityList.GetDisplayAbilityList();
			if (listAbilityIcon != null && !listAbilityIcon.Contains(this.selectingAbility) && displayAbilityList != null && !displayAbilityList.Contains(this.selectingAbility)) {
				this.selectingAbility.ChangeParent(this.groupAbilityIconWaitingRoom);
				this.selectingAbility = null;
				this.cursor.SetTargetAbilityIcon(null);
				this.dialogAbilityDescription.Change(null);
			}
		}
		this.RenewOpenDescription();
	}
	/// <summary>
	/// Closes and reopens the description when it is open, or opens and closes it when it is
	/// closed. The dialog refreshes and ends in the same open state it had before.
	/// </summary>
	internal void RenewOpenDescription() {
		if (this.dialogAbilityDescription.IsOpen) {
			this.dialogAbilityDescription.Close();
			this.dialogAbilityDescription.Open();
		} else {
			this.dialogAbilityDescription.Open();
			this.dialogAbilityDescription.Close();
		}
	}
	/// <summary>
	/// Chain icons and frames are set to half brightness while costNow exceeds costMax, and to full
	/// otherwise. Icons in the unused list are always reset to full brightness.
	/// </summary>
	private void RenewDispAbilityIcon() {
		int num = this.chainOutside.Length;
		float num2 = 1f;
		if (this.costNow > this.costMax) {
			num2 = 0.5f;
		}
		for (int i = num - 1; i >= 0; i--) {
			List<DeckMakeAbilityIcon> listAbilityIcon = this.chainOutside[i].ListAbilityIcon;
			for (int j = listAbilityIcon.Count - 1; j >= 0; j--) {
				DeckMakeAbilityIcon deckMakeAbilityIcon = listAbilityIcon[j];
				if (!(deckMakeAbilityIcon == null)) {
					Ability ability = deckMakeAbilityIcon.ability;
					if (!(ability == null)) {
						MenuUtility.SetColorRGB(ability.icon, num2, num2, num2);
						if (ability.frameCircle != null) {
							MenuUtility.SetColorRGB(ability.frameCircle, num2, num2, num2);
						}
					}
				}
			}
		}
		List<DeckMakeAbilityIcon> displayAbilityList = this.unusedAbilityList.GetDisplayAbilityList();
		foreach (DeckMakeAbilityIcon item in displayAbilityList) {
			Ability ability2 = item.ability;
			if (!(ability2 == null)) {
				float num3 = 1f;
				MenuUtility.SetColorRGB(ability2.icon, num3, num3, num3);
				if (ability2.frameCircle != null) {
					MenuUtility.SetColorRGB(ability2.frameCircle, num3, num3, num3);
				}
			}
		}
	}
	private void ResetControlAbilityIcon() {
		this.enableControlAbilityIcon = false;
		this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
		this.selectingAbility = null;
		this.isTap = false;
		this.tapAbility = null;
		this.moveAbility = null;
		this.isDefferentWeaponCategory = false;
	}
	internal bool IsIconControl() {
		return this.iconControlStatus != DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
	}
	/// <summary>
	/// Does nothing and returns false while control is off, a dialog is up, or the inside chain or
	/// the unused list is still tweening in. Otherwise it reads input, then runs at most one step
	/// of the status machine per frame and returns true.
	/// </summary>
	private bool UpdateControlAbilityIcon() {
		if (!this.enableControlAbilityIcon || this.additionalContent.IsDispDialog || !this.chainInside.IsDispInEnd() || !this.unusedAbilityList.IsDispInEnd()) {
			return false;
		}
		this.InputAbilityActionCheck();
		switch (this.iconControlStatus) {
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.None:
			break;
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.MoveSlot:
			// A dragged slot icon is resolved on release. Over the unused list it is removed
			// (SetSlot). Over another slot of the open chain the two are swapped (SwitchAbility).
			// Anywhere else it glides back (RetSlot).
			if (!this.isTap) {
				if (this.IsUntapUnusedAbilityList()) {
					this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.SetSlot;
					break;
				}
				this.moveAbility.slotAbilityIndexPrev = this.moveAbility.slotAbilityIndex;
				this.moveAbility.slotAbilityIndex = this.GetAbilityIndexUntapAbilityInsideAbilityIcon();
				if (this.moveAbility.slotAbilityIndex >= 0) {
					this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.SwitchAbility;
					break;
				}
				this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.RetSlot;
			}
			break;
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.RetSlot:
			if (this.MoveAbilityToPos(this.moveAbility.retPos)) {
				SoundUtility.PlaySE("ABILITY_SLOT_EDIT_ABILITY_EQUIP");
				this.RenewDispChain();
				this.EndMoveAbility();
				this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
			}
			break;
		// Shifts the rest of the row left over the removed slot and clears the last entry. For
		// example, [3,7,2,0,0] with slot 1 removed becomes [3,2,0,0,0], and icon 6 returns to the
		// unused lists.
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.SetSlot: {
			int chainIndex = this.chainInside.GetChainIndex();
			int slotAbilityIndex = this.moveAbility.slotAbilityIndex;
			int num = this.deckAbilityIdx[chainIndex][slotAbilityIndex] - 1;
			for (int i = slotAbilityIndex; i < 4; i++) {
				this.deckAbilityIdx[chainIndex][i] = this.deckAbilityIdx[chainIndex][i + 1];
			}
			this.deckAbilityIdx[chainIndex][4] = 0;
			this.AddUnusedAbilityList(num);
			this.EndMoveAbility();
			this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
			this.RenewCostValue();
			this.UpdateCurrentDeck();
			this.RenewDisp();
			break;
		}
		// A list icon dropped on a slot is checked in order. Cost over, a SummonNpc sharing the
		// chain, or a duplicate make it return instantly. An unavailable bond or a different
		// weapon category shows a dialog but still places it. A drop outside any slot glides back.
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.MoveAbility:
			if (!this.isTap) {
				this.moveAbility.slotAbilityIndexPrev = this.moveAbility.slotAbilityIndex;
				this.moveAbility.slotAbilityIndex = this.GetAbilityIndexUntapAbilityInsideAbilityIcon();
				if (this.moveAbility.slotAbilityIndex >= 0) {
					if (this.IsCostOver()) {
						if (!this.isTutorial) {
							this.StartCoroutine(this.additionalContent.RunDispCostOverDialog());
						}
						this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.RetAbilityQuick;
					} else if (this.IsSetBondOtherSameSlot()) {
						this.StartCoroutine(this.additionalContent.RunDispDialog(MenuUtility.GetText("C_MENU_DECKMAKE_DIALOG_BOND_ABILITY")));
						this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.RetAbilityQuick;
					} else if (this.IsSetBondUnavailable()) {
						this.StartCoroutine(this.additionalContent.RunDispDialog(MenuUtility.GetText("C_MENU_DECKMAKE_DIALOG_BOND_ABILITY_DISABLE", new object[] {
							this.moveAbility.abilityIcon.abilityData.name
						})));
						this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.SetAbility;
					} else if (this.isDefferentWeaponCategory) {
						this.StartCoroutine(this.additionalContent.RunDispDialog(MenuUtility.GetText("C_MENU_DECKMAKE_DIALOG_DIFFERENT_WEAPON")));
						this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.SetAbility;
					} else if (this.IsSetDuplication()) {
						this.StartCoroutine(this.additionalContent.RunDispDialog(MenuUtility.GetText("C_MENU_DECKMAKE_DIALOG_DUPLICATION")));
						this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.RetAbilityQuick;
					} else {
						this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.SetAbility;
					}
				} else {
					this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.RetAbility;
				}
			}
			break;
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.RetAbility:
			// Moves halfway toward the return point each frame and redraws the list only once it
			// has arrived.
			if (this.MoveAbilityToPos(this.moveAbility.retPos)) {
				this.RenewDispUnusedAbilityList();
				this.EndMoveAbility();
				this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
			}
			break;
		// Snaps the icon straight back without animation.
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.RetAbilityQuick: {
			this.UpdateMoveAbility(this.moveAbility.retPos);
			this.RenewDispUnusedAbilityList();
			this.EndMoveAbility();
			this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
			break;
		}
		// An occupant of the target slot is sent back to the unused lists and becomes the
		// selection. For an empty target, the first empty entry is used so the row stays packed.
		// For example, dropping on slot 4 of [3,0,0,0,0] writes slot 1.
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.SetAbility: {
			SoundUtility.PlaySE("ABILITY_SLOT_EDIT_ABILITY_EQUIP");
			int chainIndex2 = this.chainInside.GetChainIndex();
			int slotAbilityIndex2 = this.moveAbility.slotAbilityIndex;
			int index = this.GetIndex(this.moveAbility.abilityIcon);
			int num2 = this.deckAbilityIdx[chainIndex2][slotAbilityIndex2] - 1;
			if (num2 >= 0) {
				this.AddUnusedAbilityList(num2);
				this.selectingAbility = this.abilityIcons[num2];
			} else {
				int[] array = this.deckAbilityIdx[chainIndex2];
				for (int j = 0; j < array.Length; j++) {
					if (array[j] == 0) {
						slotAbilityIndex2 = j;
						break;
					}
				}
			}
			this.deckAbilityIdx[chainIndex2][slotAbilityIndex2] = index + 1;
			this.RemoveUnusedAbilityList(index);
			this.EndMoveAbility();
			this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
			this.RenewCostValue();
			this.UpdateCurrentDeck();
			this.RenewDisp();
			this.cursor.SetTargetAbilityIcon(null);
			this.dialogAbilityDescription.Change(null);
			break;
		}
		// Swaps the values at the drag's start and drop slots. If the drop slot was empty, a gap
		// is left, so each empty entry pulls in the next occupied one. For example, slot 0 of
		// [3,7,0,0,0] dropped on slot 3 gives [0,7,0,3,0] and then [7,3,0,0,0].
		case DeckMakeAdditionalContentSubEdit.IconControlStatus.SwitchAbility: {
			SoundUtility.PlaySE("ABILITY_SLOT_EDIT_ABILITY_EQUIP");
			int chainIndex3 = this.chainInside.GetChainIndex();
			int slotAbilityIndexPrev = this.moveAbility.slotAbilityIndexPrev;
			int slotAbilityIndex3 = this.moveAbility.slotAbilityIndex;
			int index2 = this.GetIndex(this.moveAbility.abilityIcon);
			int num3 = this.deckAbilityIdx[chainIndex3][slotAbilityIndex3] - 1;
			this.deckAbilityIdx[chainIndex3][slotAbilityIndexPrev] = num3 + 1;
			this.deckAbilityIdx[chainIndex3][slotAbilityIndex3] = index2 + 1;
			if (num3 <= -1) {
				for (int l = 0; l < this.deckAbilityIdx[chainIndex3].Length - 1; l++) {
					if (this.deckAbilityIdx[chainIndex3][l] <= 0) {
						for (int m = l + 1; m < this.deckAbilityIdx[chainIndex3].Length; m++) {
							if (this.deckAbilityIdx[chainIndex3][m] > 0) {
								this.deckAbilityIdx[chainIndex3][l] = this.deckAbilityIdx[chainIndex3][m];
								this.deckAbilityIdx[chainIndex3][m] = 0;
								break;
							}
						}
					}
				}
			}
			this.EndMoveAbility();
			this.RenewDisp();
			this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.None;
			this.RenewCostValue();
			this.UpdateCurrentDeck();
			break;
		}
		}
		return true;
	}
	/// <summary>
	/// Input steps drive tap and drag state. Down picks the icon under the pointer and selects it.
	/// The first held frame with a picked icon starts the drag, and later held frames move it. Up
	/// clears the tap, and list dragging is turned back on only when no drag is pending.
	/// </summary>
	private void InputAbilityActionCheck() {
		DeckMakeAdditionalContentSubEdit.InputType inputType = this.GetInputType();
		UIPanel panelRoot = this.additionalContent.panelRoot;
		if (inputType == DeckMakeAdditionalContentSubEdit.InputType.ButtonDown) {
			if (this.tapAbility == null) {
				this.tapAbility = this.GetTapAbility();
				if (this.tapAbility != null) {
					SoundUtility.PlaySE("ABILITY_SLOT_EDIT_ABILITY_SELECT");
					this.isTap = true;
					int index = this.GetIndex(this.tapAbility.abilityIcon);
					DeckMakeAbilityIcon abilityIcon = this.abilityIcons[index];
					this.selectingAbility = abilityIcon;
					this.cursor.SetTargetAbilityIcon(abilityIcon);
					this.dialogAbilityDescription.Change(abilityIcon);
					if (this.tapAbility.type == DeckMakeAdditionalContentSubEdit.AbilityInsetSide.Unused) {
						// For list icons, a mismatch means the ability names a weapon category
						// above None that differs from the equipped weapon's category.
						int itemId = GameManager.UserData.Value.equipment.weapon_item_id;
						OwnedItemData ownItemDataFromOwnItemId = MenuUtility.GetOwnItemDataFromOwnItemId(itemId, ItemCategory.Equippable);
						WeaponCategory weaponCategory = ownItemDataFromOwnItemId.ItemData.equippableItemData.weapon_category;
						WeaponCategory weapon_category = abilityIcon.abilityData.weapon_category;
						this.isDefferentWeaponCategory = (weapon_category > WeaponCategory.None && weaponCategory != weapon_category);
					}
				}
			}
		} else if (inputType == DeckMakeAdditionalContentSubEdit.InputType.Button) {
			if (this.moveAbility != null) {
				Vector3 tapWorldPos = this.GetTapWorldPos();
				// Keeps the dragged icon one unit in front of the root panel in z while it follows
				// the pointer.
				Vector3 setPos = new Vector3(tapWorldPos.x, tapWorldPos.y, panelRoot.gameObject.transform.position.z - 1f);
				this.UpdateMoveAbility(setPos);
			} else if (this.tapAbility != null) {
				SoundUtility.PlaySE("MENU_SYSTEM_SCROLL_TOUCH");
				Vector3 tapWorldPos2 = this.GetTapWorldPos();
				Vector3 setPos2 = new Vector3(tapWorldPos2.x, tapWorldPos2.y, panelRoot.gameObject.transform.position.z - 1f);
				this.StartMoveAbility(this.tapAbility, setPos2);
				this.unusedAbilityList.SetDragEnable(false);
				if (this.moveAbility.type == DeckMakeAdditionalContentSubEdit.AbilityInsetSide.Slot) {
					this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.MoveSlot;
				} else {
					this.iconControlStatus = DeckMakeAdditionalContentSubEdit.IconControlStatus.MoveAbility;
				}
			}
		} else if (inputType == DeckMakeAdditionalContentSubEdit.InputType.ButtonUp) {
			SoundUtility.PlaySE("MENU_SYSTEM_SCROLL_RELEASE");
			this.tapAbility = null;
			this.isTap = false;
			if (this.moveAbility == null) {
				this.unusedAbilityList.SetDragEnable(true);
			}
		}
	}
	/// <summary>
	/// Adds the index to Unused and to either Auto (categoryID 6) or Normal, re-sorting each list
	/// so the list order stays by icon index. Categories left out of Normal by SetHaveAbility, such
	/// as 100, go to Normal here.
	/// </summary>
	private void AddUnusedAbilityList(int idx) {
		List<int> list = new List<int>(this.abilityIconIdxUnused);
		list.Add(idx);
		list.Sort();
		this.abilityIconIdxUnused = list.ToArray();
		Ability ability = this.abilityIcons[idx].ability;
		if (ability.categoryID == 6) {
			List<int> list2 = new List<int>(this.abilityIconIdxAuto);
			list2.Add(idx);
			list2.Sort();
			this.abilityIconIdxAuto = list2.ToArray();
		} else {
			List<int> list3 = new List<int>(this.abilityIconIdxNormal);
			list3.Add(idx);
			list3.Sort();
			this.abilityIconIdxNormal = list3.ToArray();
		}
	}
	/// <summary>
	/// Outside the tutorial, only mouse button 0 is read, checking down, then held, then up.
	/// </summary>
	private DeckMakeAdditionalContentSubEdit.InputType GetInputType() {
		DeckMakeAdditionalContentSubEdit.InputType result = DeckMakeAdditionalContentSubEdit.InputType.None;
		if (this.isTutorial) {
			result = this.tutorialInputType;
		} else if (Input.GetMouseButtonDown(0)) {
			result = DeckMakeAdditionalContentSubEdit.InputType.ButtonDown;
		} else if (Input.GetMouseButton(0)) {
			result = DeckMakeAdditionalContentSubEdit.InputType.Button;
		} else if (Input.GetMouseButtonUp(0)) {
			result = DeckMakeAdditionalContentSubEdit.InputType.ButtonUp;
		}
		return result;
	}
	private Vector3 GetTapWorldPos() {
		Vector3 result;
		if (this.isTutorial) {
			result = this.tutorialInputPos;
		} else {
			result = this.baseCamera.ScreenToWorldPoint(Input.mousePosition);
		}
		return result;
	}
	/// <summary>
	/// Chain slot icons are tested first with the larger radius, and the first hit also records its
	/// slot index. List icons are tested only when the pointer is inside the list's clip range, so
	/// icons scrolled out of view cannot be picked. Returns null when nothing is hit.
	/// </summary>
	private DeckMakeAdditionalContentSubEdit.ActionAbility GetTapAbility() {
		Vector3 tapWorldPos = this.GetTapWorldPos();
		float x = tapWorldPos.x;
		float y = tapWorldPos.y;
		List<DeckMakeAbilityIcon> listAbilityIcon = this.chainInside.ListAbilityIcon;
		if (listAbilityIcon != null) {
			for (int i = 0; i < listAbilityIcon.Count; i++) {
				DeckMakeAbilityIcon deckMakeAbilityIcon = listAbilityIcon[i];
				if (!(deckMakeAbilityIcon == null)) {
					float length = this.GetLength(x, y, deckMakeAbilityIcon.transform.position.x, deckMakeAbilityIcon.transform.position.y);
					float num = length * 320f;
					if (num < DeckMakeAdditionalContentSubEdit.ABILITY_ICON_HIT_RADIUS) {
						return new DeckMakeAdditionalContentSubEdit.ActionAbility {
							abilityIcon = deckMakeAbilityIcon,
							type = DeckMakeAdditionalContentSubEdit.AbilityInsetSide.Slot,
							retPos = deckMakeAbilityIcon.transform.position,
							slotAbilityIndexPrev = 0,
							slotAbilityIndex = i
						};
					}
				}
			}
		}
		if (this.unusedAbilityList.IsClipRange(tapWorldPos)) {
			List<DeckMakeAbilityIcon> displayAbilityList = this.unusedAbilityList.GetDisplayAbilityList();
			if (displayAbilityList != null) {
				for (int j = 0; j < displayAbilityList.Count; j++) {
					DeckMakeAbilityIcon deckMakeAbilityIcon2 = displayAbilityList[j];
					if (!(deckMakeAbilityIcon2 == null)) {
						float length2 = this.GetLength(x, y, deckMakeAbilityIcon2.transform.position.x, deckMakeAbilityIcon2.transform.position.y);
						float num2 = length2 * 320f;
						if (num2 < DeckMakeAdditionalContentSubEdit.ABILITY_ICON_HIT_RADIUS_S) {
							return new DeckMakeAdditionalContentSubEdit.ActionAbility {
								abilityIcon = deckMakeAbilityIcon2,
								type = DeckMakeAdditionalContentSubEdit.AbilityInsetSide.Unused,
								retPos = deckMakeAbilityIcon2.transform.position
							};
						}
					}
				}
			}
		}
		return null;
	}
	/// <summary>
	/// Plain 2D Euclidean distance. The z values are ignored.
	/// </summary>
	private float GetLength(float px1, float py1, float px2, float py2) {
		float num = px1 - px2;
		float num2 = py1 - py2;
		float result = Mathf.Sqrt(num * num + num2 * num2);
		return result;
	}
	/// <summary>
	/// Counterpart of AddUnusedAbilityList. It chooses Auto or Normal by the same categoryID 6
	/// test, so an index is removed from the list it was added to.
	/// </summary>
	private void RemoveUnusedAbilityList(int idx) {
		List<int> list = new List<int>(this.abilityIconIdxUnused);
		list.Remove(idx);
		list.Sort();
		this.abilityIconIdxUnused = list.ToArray();
		Ability ability = this.abilityIcons[idx].ability;
		if (ability.categoryID == 6) {
			List<int> list2 = new List<int>(this.abilityIconIdxAuto);
			list2.Remove(idx);
			list2.Sort();
			this.abilityIconIdxAuto = list2.ToArray();
		} else {
			List<int> list3 = new List<int>(this.abilityIconIdxNormal);
			list3.Remove(idx);
			list3.Sort();
			this.abilityIconIdxNormal = list3.ToArray();
		}
	}
	private bool IsUntapUnusedAbilityList() {
		Vector3 tapWorldPos = this.GetTapWorldPos();
		return this.unusedAbilityList.IsClipRange(tapWorldPos);
	}
	/// <summary>
	/// Returns the index of the inside-chain slot under the pointer, or a negative value on a miss,
	/// which the Move states treat as dropped outside.
	/// </summary>
	private int GetAbilityIndexUntapAbilityInsideAbilityIcon() {
		Vector3 tapWorldPos = this.GetTapWorldPos();
		return this.chainInside.GetHitAbilityIconIndex(tapWorldPos.x, tapWorldPos.y, DeckMakeAdditionalContentSubEdit.ABILITY_ICON_HIT_RADIUS);
	}
	/// <summary>
	/// Moves the icon half the remaining distance each call, and returns true once both axes are
	/// within 0.05, after snapping to the target. An offset of 0.4 takes four halving frames (0.2,
	/// 0.1, 0.05, 0.025) and snaps on the fifth. With no drag active it reports done at once.
	/// </summary>
	private bool MoveAbilityToPos(Vector3 pos) {
		if (this.moveAbility != null) {
			float num = pos.x - this.moveAbility.abilityIcon.gameObject.transform.position.x;
			float num2 = pos.y - this.moveAbility.abilityIcon.gameObject.transform.position.y;
			if (Mathf.Abs(num) < 0.05f && Mathf.Abs(num2) < 0.05f) {
				this.UpdateMoveAbility(pos);
				return true;
			}
			Vector3 b = new Vector3(num / 2f, num2 / 2f, 0f);
			Vector3 setPos = this.moveAbility.abilityIcon.gameObject.transform.position + b;
			this.UpdateMoveAbility(setPos);
			return false;
		}
		return true;
	}
	/// <summary>
	/// After reparenting to the control panel, the local position is corrected by fixed offsets for
	/// slot icons, or by the list panel position plus the current scroll for list icons, so the
	/// icon does not jump when it changes parent.
	/// </summary>
	private void StartMoveAbility(DeckMakeAdditionalContentSubEdit.ActionAbility ability, Vector3 setPos) {
		this.moveAbility = ability;
		this.moveAbility.abilityIcon.gameObject.transform.position = setPos;
		this.moveAbility.abilityIcon.ChangeParent(this.panelAbilityIconControl.gameObject);
		Vector3 localPosition = this.moveAbility.abilityIcon.transform.localPosition;
		if (this.moveAbility.type == DeckMakeAdditionalContentSubEdit.AbilityInsetSide.Slot) {
			MenuUtility.SetLocalPositionXY(this.moveAbility.abilityIcon.gameObject, localPosition.x - 102f - 277f, localPosition.y + 172f);
		} else {
			MenuUtility.SetLocalPositionXY(this.moveAbility.abilityIcon.gameObject, localPosition.x + DeckMakeUnusedAbilityList.PanelPosX, localPosition.y + DeckMakeUnusedAbilityList.PanelPosY + this.unusedAbilityList.GetScrollPos);
		}
	}
	private void UpdateMoveAbility(Vector3 setPos) {
		this.moveAbility.abilityIcon.gameObject.transform.position = setPos;
	}
	private void EndMoveAbility() {
		this.moveAbility = null;
	}
	/// <summary>
	/// Projects the total cost as if the dragged icon were placed, replacing the target's occupant.
	/// For example, with costNow 10 and costMax 12, a cost-4 icon on a cost-3 occupant gives 11
	/// (allowed), but on an empty slot gives 14 (over).
	/// </summary>
	private bool IsCostOver() {
		int slotAbilityIndex = this.moveAbility.slotAbilityIndex;
		int chainIndex = this.chainInside.GetChainIndex();
		int cost = this.moveAbility.abilityIcon.Cost;
		int[] array = this.deckAbilityIdx[chainIndex];
		int num = this.costNow;
		int num2 = array[slotAbilityIndex] - 1;
		if (num2 >= 0) {
			int cost2 = this.abilityIcons[num2].Cost;
			num = num - cost2 + cost;
		} else {
			num += cost;
		}
		return num > this.costMax;
	}
	/// <summary>
	/// True when the dragged ability is Heal or Buff and another occupied slot in the open chain
	/// holds MagicAttack, PhysicalAttack or Debuff, or the reverse. The target slot itself is not
	/// counted.
	/// </summary>
	private bool IsSetHealAttackSameSlot() {
		int slotAbilityIndex = this.moveAbility.slotAbilityIndex;
		int chainIndex = this.chainInside.GetChainIndex();
		AbilityCategory category_id = this.moveAbility.abilityIcon.CategoryId;
		int[] array = this.deckAbilityIdx[chainIndex];
		for (int i = 0; i < array.Length; i++) {
			int num = array[i] - 1;
			if (i != slotAbilityIndex && num >= 0) {
				AbilityCategory category_id2 = this.abilityIcons[num].abilityData.category_id;
				if ((category_id == AbilityCategory.Heal || category_id == AbilityCategory.Buff) && (category_id2 == AbilityCategory.MagicAttack || category_id2 == AbilityCategory.PhysicalAttack || category_id2 == AbilityCategory.Debuff)) {
					return true;
				}
				if ((category_id == AbilityCategory.MagicAttack || category_id == AbilityCategory.PhysicalAttack || category_id == AbilityCategory.Debuff) && (category_id2 == AbilityCategory.Heal || category_id2 == AbilityCategory.Buff)) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// True when the dragged ability is SummonNpc and the chain has any other occupied slot, or
	/// when some other occupied slot holds a SummonNpc. The target slot is not counted, so
	/// replacing the only occupant is allowed.
	/// </summary>
	private bool IsSetBondOtherSameSlot() {
		int slotAbilityIndex = this.moveAbility.slotAbilityIndex;
		int chainIndex = this.chainInside.GetChainIndex();
		AbilityCategory category_id = this.moveAbility.abilityIcon.CategoryId;
		int[] array = this.deckAbilityIdx[chainIndex];
		for (int i = 0; i < array.Length; i++) {
			int num = array[i] - 1;
			if (i != slotAbilityIndex && num >= 0) {
				AbilityCategory category_id2 = this.abilityIcons[num].abilityData.category_id;
				if (category_id == AbilityCategory.SummonNpc || category_id2 == AbilityCategory.SummonNpc) {
					return true;
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Only SummonNpc abilities with a nonzero bond NPC id are checked, against the player's
	/// current episode.
	/// </summary>
	private bool IsSetBondUnavailable() {
		bool result = false;
		AbilityCategory categoryId = this.moveAbility.abilityIcon.CategoryId;
		if (categoryId == AbilityCategory.SummonNpc) {
			int bondNpcId = this.moveAbility.abilityIcon.abilityData.GetBondNpcId();
			if (bondNpcId != 0) {
				int episode_id = GameManager.UserData.ReferenceValue.episode_id;
				result = !EpisodeStatusDatabase.IsEnableBondAbility(episode_id, bondNpcId);
			}
		}
		return result;
	}
	/// <summary>
	/// Applies to one fixed item id only. True when another occupied slot in the open chain, other
	/// than the target slot, already holds that same item.
	/// </summary>
	private bool IsSetDuplication() {
		int slotAbilityIndex = this.moveAbility.slotAbilityIndex;
		int num = 56018;
		if (this.moveAbility.abilityIcon.ItemId == num) {
			int chainIndex = this.chainInside.GetChainIndex();
			int[] array = this.deckAbilityIdx[chainIndex];
			for (int i = 0; i < array.Length; i++) {
				int num2 = array[i] - 1;
				if (i != slotAbilityIndex && num2 >= 0) {
					int itemId = this.abilityIcons[num2].ItemId;
					if (itemId == num) {
						return true;
					}
				}
			}
		}
		return false;
	}
	/// <summary>
	/// Only runs in the tutorial, and reports false otherwise. It plays navigation text, opens
	/// chain 0, then fakes a drag of the first list icon to chain slot 1 by setting
	/// tutorialInputType and tutorialInputPos, which the normal input handling reads. Icon control
	/// is enabled just for the drag and then restored. It then closes the chain, points at the save
	/// button and records the tutorial as done.
	/// </summary>
	internal IEnumerator RunTutorial(MenuUtility.DelegateBool delegateBool) {
		if (!this.isTutorial) {
			delegateBool(false);
			yield break;
		}
		this.additionalContent.SetControl(false);
		GameObject objFinger = null;
		UIPanel panelRoot = this.additionalContent.panelRoot;
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_TEXT01"));
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_TEXT02"));
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_TEXT03"));
		objFinger = MenuUtility.FingerTapCreate(this.chainOutside[0].gameObject, -80f, 0f);
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_TEXT04"));
		MenuUtility.Destroy(objFinger);
		yield return (object)this.StartCoroutine(this.OnClickAbilitySlot(this.chainOutside[0]));
		yield return (object)new WaitForSeconds(0.1f);
		List<DeckMakeAbilityIcon> listAbilityIconUnused = this.unusedAbilityList.GetDisplayAbilityList();
		objFinger = MenuUtility.FingerLineMoveCreate(panelRoot.gameObject, this.chainInside.GetWorldPosition(0), this.chainInside.GetWorldPosition(4));
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_CHAIN_TEXT01"));
		MenuUtility.Destroy(objFinger);
		objFinger = MenuUtility.FingerLineMoveCreate(panelRoot.gameObject, listAbilityIconUnused[0].ability.transform.position, this.chainInside.GetWorldPosition(1));
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_CHAIN_TEXT02"));
		MenuUtility.Destroy(objFinger);
		bool enableControlAbilityIconBak = this.enableControlAbilityIcon;
		this.enableControlAbilityIcon = true;
		this.tutorialInputPos = listAbilityIconUnused[0].ability.transform.position;
		// ButtonDown is held for 0.2 seconds across several frames. tapAbility is only picked on
		// the first one, because later frames see it already set.
		this.tutorialInputType = DeckMakeAdditionalContentSubEdit.InputType.ButtonDown;
		yield return (object)new WaitForSeconds(0.2f);
		this.tutorialInputType = DeckMakeAdditionalContentSubEdit.InputType.Button;
		float moveTime = 1f;
		Vector3 moveStartPos = this.tutorialInputPos;
		Vector3 moveEndPos = this.chainInside.GetWorldPosition(1);
		float tutorialInputElapsedTime = 0f;
		// Moves the fake pointer linearly from the icon to slot 1 over one second. At 0.5 seconds
		// it is halfway, and it may overshoot slightly on the last frame.
		while (tutorialInputElapsedTime <= moveTime) {
			tutorialInputElapsedTime += Time.deltaTime;
			float moveRatio = tutorialInputElapsedTime / moveTime;
			Vector3 moveVec = (moveEndPos - moveStartPos) * moveRatio;
			this.tutorialInputPos = moveStartPos + moveVec;
			yield return null;
		}
		yield return (object)new WaitForSeconds(0.1f);
		this.tutorialInputType = DeckMakeAdditionalContentSubEdit.InputType.ButtonUp;
		yield return (object)new WaitForSeconds(0.1f);
		this.tutorialInputType = DeckMakeAdditionalContentSubEdit.InputType.None;
		// Strength is set directly here, not read back from a saved deck.
		this.SetStrength(33);
		this.enableControlAbilityIcon = enableControlAbilityIconBak;
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_CHAIN_TEXT03"));
		objFinger = MenuUtility.FingerCreate(this.content.titleAmount.gameObject, 250f, -50f);
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_CHAIN_TEXT04"));
		MenuUtility.Destroy(objFinger);
		objFinger = MenuUtility.FingerLineMoveCreate(panelRoot.gameObject, this.chainInside.GetWorldPosition(1), this.unusedAbilityList.transform.position);
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_CHAIN_TEXT05"));
		MenuUtility.Destroy(objFinger);
		objFinger = MenuUtility.FingerTapCreate(this.chainInside.GetEditEndButtonObject(), -130f, 0f);
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_CHAIN_TEXT06"));
		MenuUtility.Destroy(objFinger);
		yield return (object)this.StartCoroutine(this.OnClickSlotEditEnd());
		yield return (object)new WaitForSeconds(0.1f);
		RightMenu.ButtonData buttonData = this.additionalContent.rightMenu.FindButton("DeckSelect", 0);
		objFinger = MenuUtility.FingerTapCreate(buttonData.rightMenuButton.menuTween.gameObject, -120f, 0f);
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_STYLE_SAVE_TEXT1"));
		MenuUtility.Destroy(objFinger);
		yield return (object)this.StartCoroutine(MenuUtility.RunNavigation("C_TUTORIAL_STYLEMAKE_EDIT_STYLE_SAVE_TEXT2"));
		yield return (object)this.StartCoroutine(GameManager.SaveTutorialStateProcess(TutorialType.StyleEdit_StyleEditContent, -1, null));
		this.additionalContent.RetControl();
		delegateBool(true);
	}
	/// <summary>
	/// Locks menu control, switches the filter to auto or normal mode to match the chain, and hides
	/// the prompt. It then swaps the outside chains for the inside view of the chosen chain and
	/// brings in the unused list, waiting for each tween before returning control.
	/// </summary>
	private IEnumerator OnClickAbilitySlot(DeckMakeAbilityChainOutside chainOutside) {
		_Log.W("DeckMakeAdditionalContent.OnClickAbilitySlot() S name:" + chainOutside.gameObject.name);
		this.additionalContent.SetControl(false);
		this.isSelectingAutoAbilitySlot = chainOutside.IsAutoAbility();
		DeckMakeDialogFilter.Mode mode = DeckMakeDialogFilter.Mode.Edit;
		if (this.isSelectingAutoAbilitySlot) {
			mode = DeckMakeDialogFilter.Mode.EditAuto;
		}
		this.additionalContent.filter.Init(mode);
		this.ResetControlAbilityIcon();
		this.tweenPleaseSelect.ReqDispOut();
		while (!this.tweenPleaseSelect.IsDispOutEnd()) {
			yield return (object)0;
		}
		this.ReqDispChainOutside(false);
		this.chainInside.Init(chainOutside, this.strength);
		this.ReqDispChainInside(true);
		yield return (object)new WaitForSeconds(0.05f);
		this.RenewDispUnusedAbilityList();
		// Re-tints only when over budget, to show the chain icons dimmed as soon as the inside
		// view opens.
		if (this.costNow > this.costMax) {
			this.RenewDispAbilityIcon();
		}
		this.unusedAbilityList.ReqDisp(true);
		this.RenewOpenDescription();
		this.unusedAbilityList.RenewDisp(0f);
		while (!this.unusedAbilityList.IsDispInEnd()) {
			yield return (object)0;
		}
		yield return (object)new WaitForSeconds(0.1f);
		this.additionalContent.RetControl();
		_Log.W("DeckMakeAdditionalContent.OnClickAbilitySlot() E");
	}
	/// <summary>
	/// Reverses OnClickAbilitySlot. The chains are shown again and the inside view and the list are
	/// hidden. After the list finishes hiding it is redrawn, and the prompt returns outside the
	/// tutorial. The auto-slot flag is cleared only at the end.
	/// </summary>
	private IEnumerator OnClickSlotEditEnd() {
		this.additionalContent.SetControl(false);
		this.ReqDispChainOutside(true);
		this.ReqDispChainInside(false);
		this.unusedAbilityList.ReqDisp(false);
		while (!this.unusedAbilityList.IsDispOutEnd()) {
			yield return (object)0;
		}
		yield return (object)new WaitForSeconds(0.1f);
		this.unusedAbilityList.RenewDisp();
		if (!this.isTutorial) {
			this.tweenPleaseSelect.ReqDispIn();
			while (!this.tweenPleaseSelect.IsDispInEnd()) {
				yield return (object)0;
			}
		}
		this.isSelectingAutoAbilitySlot = false;
		this.additionalContent.RetControl();
	}

	/// <summary>
	/// Tells where a tapped icon came from: the unused list or a chain slot.
	/// </summary>
	private enum AbilityInsetSide {
		Unused,
		Slot
	}

	/// <summary>
	/// Move states wait for release, the Ret states return an icon, and the Set and Switch states
	/// apply an edit. Each resolving state returns to None.
	/// </summary>
	private enum IconControlStatus {
		None,
		MoveSlot,
		MoveAbility,
		SetSlot,
		SetAbility,
		RetSlot,
		RetAbility,
		RetAbilityQuick,
		SwitchAbility
	}

	/// <summary>
	/// Drag record. retPos is the icon's world position when it was tapped and is used to return
	/// it. slotAbilityIndex is the tapped chain slot, updated to the drop slot on release, and
	/// slotAbilityIndexPrev keeps the tapped slot for swaps.
	/// </summary>
	private class ActionAbility {
		internal DeckMakeAdditionalContentSubEdit.AbilityInsetSide type;
		internal DeckMakeAbilityIcon abilityIcon;
		internal Vector3 retPos;
		internal int slotAbilityIndex;
		internal int slotAbilityIndexPrev = -1;
	}

	/// <summary>
	/// Per-frame pointer phase, as read from the mouse or set by the tutorial.
	/// </summary>
	private enum InputType {
		None,
		ButtonDown,
		Button,
		ButtonUp
	}
}
