/*
 * Drives one small slot button in the deck screen that holds up to the deck's slot capacity of
 * ability icons. Init records the slot index, finds the button, and copies the non-null icons into
 * the list that DeckMakeAbilityChainInside later borrows. RenewDisp lazily builds an item icon and
 * a slot-type sprite, shows the first ability, and classifies all abilities into SlotType. A click
 * is forwarded by SendMessage to a configured target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
 * アビリティを入れるだけのスロットです。
 */
[System.Serializable]
internal sealed class DeckMakeAbilityChainOutside : MonoBehaviour {

	/// <summary>
	/// Local position of the generated item icon; auto-ability slots use a slightly different X.
	/// </summary>
	private static readonly float AbilityIconBasePosX = -30f;
	private static readonly float AbilityIconBasePosY = 0f;
	private static readonly float AutoAbilityIconBasePosX = -33f;
	private static readonly float AutoAbilityIconBasePosY = 0f;

	[SerializeField]
	private GameObject clickEventTarget;
	[SerializeField]
	private bool isAutoAbility;
	[SerializeField]
	private UIAtlas slotTypeAtlas;

	/// <summary>
	/// Owned here; DeckMakeAbilityChainInside reparents these same icon objects while it displays
	/// the slot.
	/// </summary>
	private List<DeckMakeAbilityIcon> listAbilityIcon = new List<DeckMakeAbilityIcon>();
	private ItemIconSetter itemIcon;
	private MenuButtonSetterSimple button;
	private UISprite spriteSlotType;
	//スロット全体(ability & Chain)のindex
	internal int chainIndex = 0;

	internal List<DeckMakeAbilityIcon> ListAbilityIcon {
		get {
			return listAbilityIcon;
		}
	}

	internal bool IsAutoAbility() {
		return isAutoAbility; 
	}
	
	/// <summary>
	/// Assigned only when RenewDisp finds at least one icon; an empty slot keeps the previous
	/// value.
	/// </summary>
	internal AbilitySlotType SlotType {
		get;
		private set;
	}

	internal void Init(DeckMakeAbilityIcon[] abilityArray, int chainIndex) {
		this.chainIndex = chainIndex;
		{
			button = null;
			// The first MenuButtonSetterSimple among the children, inactive ones included, becomes
			// the parent for the generated widgets.
			MenuButtonSetterSimple[] componentsInChild = this.gameObject.GetComponentsInChildren<MenuButtonSetterSimple>(true);
			if (componentsInChild.Length > 0) {
				button = componentsInChild[0];
			}
		}

		listAbilityIcon.Clear();

		// Only the first min(capacity, array length) entries are read and nulls are dropped: with
		// capacity 3 and an array [a, null, b, c], the list becomes [a, b].
		int capacity = DeckData.GetSlotAbilityCapacity();
		if (abilityArray.Length < capacity) {
			capacity = abilityArray.Length;
		}
		
		for (int idx = 0; idx < capacity; idx++) {
			if (abilityArray[idx] != null) {
				listAbilityIcon.Add(abilityArray[idx]);
			}
		}

		//表示関連の更新
		RenewDisp();
	}

	private void RenewDisp() {
		
		// Works on a null-free copy, so index 0 is always a real icon when the count is positive.
		List<DeckMakeAbilityIcon> listExists = new List<DeckMakeAbilityIcon>();
		for (int idx = 0; idx < listAbilityIcon.Count; idx++) {
			if (listAbilityIcon[idx] != null) {
				listExists.Add(listAbilityIcon[idx]);
			}
		}

		//アビリティアイコンの親に使うオブジェクト
		GameObject objIconBase = this.gameObject;
		if (button != null) {
			objIconBase = button.gameObject;
		}

		float posx = AbilityIconBasePosX;
		float posy = AbilityIconBasePosY;
		if (isAutoAbility) {
			posx = AutoAbilityIconBasePosX;
			posy = AutoAbilityIconBasePosY;
		}

		// Created once and reused; position and scale are fixed at creation, so a later change of
		// isAutoAbility does not move it.
		if (itemIcon == null) {
			GameObject goicon = Utility.NewGameObject(objIconBase);
			goicon.name = "ItemIcon";
			itemIcon = goicon.AddComponent<ItemIconSetter>();
			MenuUtility.SetLocalPositionXYZ(goicon, posx, posy, 0f);
			MenuUtility.SetLocalScaleXY(goicon, 0.638f, 0.638f);
		}
		if (spriteSlotType == null) {
			GameObject gslot = Utility.NewGameObject(objIconBase);
			gslot.name = "Sprite (SlotType)";
			MenuUtility.SetLocalPositionXYZ(gslot, 30f, posy, 0f);
			//テクスチャは後から変更予定なので、ここではアトラスを設定しません
			spriteSlotType = gslot.AddComponent<UISprite>();
			// Depth 2 keeps this sprite below the rarity circle, which uses depth 3.
			spriteSlotType.depth = 2;
		}

		bool active = (listExists.Count > 0);
		if (active) {
			DeckMakeAbilityIcon deckAbilityIcon = listExists[0];
			// The slot's face is the first icon's ability.
			itemIcon.ReqSet(deckAbilityIcon.OwnAbilityData.itemData.abilityData, ItemIcon.IconSuffixType.onMenuWithRarity);
			{
				Ability ab = itemIcon.ability;
				// The rarity circle is added only once; an existing frameCircle is left untouched.
				if (ab != null && ab.frameCircle == null) {
					ab.AddRarityCircle();
					ab.frameCircle.depth = 3;
				}
			}

			Ability[] abilities = new Ability[listExists.Count];
			for (int idx = 0; idx < listExists.Count; idx++) {
				abilities[idx] = listExists[idx].ability;
			}

			// The slot type is derived from every ability in the slot, not just the displayed one.
			SlotType = AbilitySlotClassifier.ClaasifyTheSlot(abilities);
			
			MenuUtility.ChangeSpriteAtlas(spriteSlotType, slotTypeAtlas, "uiAbilityButton" + SlotType.GetName());
		}
		itemIcon.gameObject.SetActive(active);
		// For auto-ability slots the type sprite stays hidden even when icons exist.
		spriteSlotType.gameObject.SetActive(active && !isAutoAbility);
	}

	internal void OnClick() {
		if (clickEventTarget != null) {
			// The target needs a method named OnClickAbilitySlot to receive this slot.
			clickEventTarget.SendMessage("OnClickAbilitySlot", this);
		}
	}
}
