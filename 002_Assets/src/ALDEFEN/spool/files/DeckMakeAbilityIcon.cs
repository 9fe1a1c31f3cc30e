/*
 * Controls one owned-ability icon with its level and cost numbers. Create instantiates the prefab
 * under a parent, copies the parent's layer, and runs Init, which stores the owned data, computes
 * the cost and fills the item icon and numbers. Most properties read through the stored data, so
 * they are usable only after Init. ChangeParent hides the level and cost groups after a move, and
 * the next LateUpdate shows them again.
 */
using UnityEngine;
using System;

/**
 * 所持アビリティ一覧で表示する一項目を表すアイコンの制御。
 * 所持アビリティ一覧で、スクロールで表示が切り替わる一項目分です。
 * OwnAbilityData.cs にあるのは所持しているアビリティ自体のデータ
 */
public class DeckMakeAbilityIcon : MonoBehaviour {
	[SerializeField]
	private ItemIconSetter itemIcon;
	[SerializeField]
	private GameObject groupLv;
	[SerializeField]
	private GameObject groupCost;
	[SerializeField]
	private MenuNumberSprite numberLv;
	[SerializeField]
	private MenuNumberSprite numberCost;


	/// <summary>
	/// Set only by Init; the property getters that read it would throw before that.
	/// </summary>
	private OwnedAbilityData ownAbilityData;
	private int cost;

	/// <summary>
	/// Starts false, so the first LateUpdate switches the level and cost groups on.
	/// </summary>
	private bool dispCostLv = false;
	
	internal static readonly string FILE_NAME = "DeckMakeAbilityIcon";

	internal OwnedAbilityData OwnAbilityData {
		get {
			return ownAbilityData;
		}
	}
	
	internal AbilityData abilityData {
		get {
			return ownAbilityData.itemData.abilityData;
		}
	}
	
	internal int OwnId {
		get {
			return ownAbilityData.id;
		}
	}

	internal int ItemId {
		get {
			return ownAbilityData.item_id;
		}
	}

	internal string Name {
		get {
			return ownAbilityData.Name;
		}
	}

	internal AbilityCategory CategoryId {
		get {
			return ownAbilityData.itemData.abilityData.category_id;
		}
	}

	internal AbilityElement ElementId {
		get {
			return ownAbilityData.itemData.abilityData.element_type;
		}
	}

	internal WeaponCategory WeaponCategoryId {
		get {
			return ownAbilityData.itemData.abilityData.weapon_category;
		}
	}

	internal int Level {
		get {
			return ownAbilityData.level;
		}
	}

	internal int Cost {
		get {
			return cost;
		}
	}

	internal Ability ability {
		get {
			return itemIcon.ability;
		}
	}

	/// <summary>
	/// Runs synchronously: onFinished receives the icon before Create returns.
	/// </summary>
	internal static void Create(DeckMakeAdditionalContent additionalContent, OwnedAbilityData data, GameObject parent, Action<DeckMakeAbilityIcon> onFinished) {
		// Instantiate -->
		DeckMakeAbilityIcon abilityIcon = null;
		abilityIcon = Utility.Instantiate<DeckMakeAbilityIcon>(parent, additionalContent.prefabAbilityIcon);

		if (parent != null) {
			Utility.SetLayerRecursively(abilityIcon.gameObject, parent.layer);
		}

		// 表示初期化処理
		abilityIcon.Init(data);

		if (onFinished != null) {
			onFinished.Invoke(abilityIcon);
		}
	}

	private void Init(OwnedAbilityData data) {
		ownAbilityData = data;
		// The cost is computed once from the ability and level; a later level change does not
		// update it.
		cost = BattleParameterAbility.CreateCost(data.itemData.abilityData, data.level);

		itemIcon.ReqSet(data.itemData.abilityData, ItemIcon.IconSuffixType.onMenuWithRarity);

		{
			Ability ab = itemIcon.ability;
			if (ab != null && ab.frameCircle == null) {
				ab.AddRarityCircle();
				ab.frameCircle.depth = 3;
			}
		}
		numberLv.Value = data.level;
		numberCost.Value = cost;
	}
	
	/// <summary>
	/// The parent must not be null, since its layer is read. Calling ParentHasChanged on every
	/// child widget, inactive ones included, makes them recompute against the new parent.
	/// </summary>
	internal void ChangeParent(GameObject parent) {
		Utility.SetParent(parent, this.gameObject);
		Utility.SetLayerRecursively(this.gameObject, parent.layer);

		UIWidget[] widgets = this.gameObject.GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in widgets) {
			widget.ParentHasChanged();
		}

		//親が変わると「ability_frame」隊が場所情報を掴みなおすため、配置が狂ったタイミングで修正をかける。
		//スクロールで見えてくるタイミングでは「ability_frame」が狂ったまま
		//DispCostLvをfalse(初回描画しない)にすると、反映されない、
		DispCostLv(false);
	}

	private void LateUpdate() {
		// Restores the groups one LateUpdate after ChangeParent hid them, so they reappear once
		// the widgets have settled.
		if (!dispCostLv) {
			DispCostLv(true);
		}
	}

	private void DispCostLv(bool isDisp) {
		groupLv.gameObject.SetActive(isDisp);
		groupCost.gameObject.SetActive(isDisp);
		dispCostLv = isDisp;
	}
}
