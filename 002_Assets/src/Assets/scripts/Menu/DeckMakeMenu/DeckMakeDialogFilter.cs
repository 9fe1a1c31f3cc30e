/*
 * Runs the filter-and-sort dialog for ability icons during deck editing. Checkboxes choose which
 * ability categories, attack elements and weapon types pass, and a popup list picks one of eight
 * sort orders. Init stores the display mode and greys out the checkboxes that do not apply to it.
 * The sort handlers change sortType and refresh the label and the popup highlight.
 * FilteringByAbilityIndex reads the checkbox state and sortType and returns the surviving icon
 * indices in order. The apply button runs the Filtering callback, then closes the dialog through
 * the shared tween and waits for the close animation to finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// フィルター & ソート ダイアログ
/// </summary>
internal class DeckMakeDialogFilter : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// Owner of the menu input lock: the apply handler releases control with SetControl(false)
	/// while the dialog closes and gets it back with RetControl afterwards.
	/// </summary>
	[SerializeField]
	private DeckMakeAdditionalContent additionalContent;
	[SerializeField]
	private MenuTween tween;				// アニメーション

	/// <summary>
	/// Indexed by the Checkbox enum value, so it needs at least Checkbox.Max entries laid out in
	/// that enum's order.
	/// </summary>
	[SerializeField]
	private UICheckbox[] checkBoxArray;
	[SerializeField]
	private UILabel labelSortOrder;
	[SerializeField]
	private GameObject objectSortOrderList;
	/// <summary>
	/// One background per sort button, indexed by SortType value; UpdateSortOrderList relies on the
	/// two orders matching.
	/// </summary>
	[SerializeField]
	private UISprite[] spriteSortOrderBGs;

	// 表示モード
	private Mode mode;

	/// <summary>
	/// Init does not reset this field, so the last chosen order is kept when the dialog is
	/// initialised again.
	/// </summary>
	private SortType sortType = SortType.GetLate;

	/// <summary>
	/// Lets the sort arrow toggle the popup list; every path that hides the list clears it.
	/// </summary>
	private bool isOpenSortOrderList = false;

	// 表示モード
	internal enum Mode
	{
		Edit,								// 編集(フィルターがかかる)
		EditAuto,							// 編集(自動) (フィルターがかかる)
		List,								// リスト(フィルターがかかる)
		Max,								// ※使用しない
		Ability,							// 絆(自動)アビリティ枠の選択
	};
	// ソートタイプ
	private enum SortType
	{
		GetEarly,							// 取得順(古い順)
		GetLate,							// 取得順(新しい順)
		RarityHigh,							// レアリティ順(高い順)
		RarityLow,							// レアリティ順(低い順)
		CostHigh,							// コスト順(高い順)
		CostLow,							// コスト順(低い順)
		LevelHigh,							// レベル順(高い順)
		LevelLow,							// レベル順(低い順)
		Max,								// ※使用しない
	};
	// チェックボックス
	private enum Checkbox
	{
		DispAll,							// 全て表示
		MagicAttackAll,						// マジック 攻撃 all
		MagicAttackNon,						// マジック 攻撃 無属性
		MagicAttackFire,					// マジック 攻撃 火
		MagicAttackIce,						// マジック 攻撃 水
		MagicAttackThunder,					// マジック 攻撃 雷
		MagicAttackWind,					// マジック 攻撃 風
		MagicAttackLight,					// マジック 攻撃 光
		MagicAttackDark,					// マジック 攻撃 闇
		MagicBuff,							// マジック バフ
		MagicDebuff,						// マジック デバフ
		MagicHeal,							// マジック 回復
		Bond,								// 絆
		WeaponAll,							// 武器種別 all
		WeaponSword,						// 武器種別 剣
		WeaponMagicGun,						// 武器種別 魔法銃
		WeaponSpear,						// 武器種別 槍
		Auto,								// 自動
		Max,								// ※使用しない
	};
	/// <summary>
	/// Availability of each checkbox, set by SetEnableChackbox. isCheck needs both this flag and
	/// the ticked state, so a greyed-out box that is still ticked never lets anything through.
	/// </summary>
	private bool[] checkBoxEnable = new bool[(int)Checkbox.Max];

	// 各種内部データ
	private string[] SortOrderLabelKeys =
	{
		"C_MENU_DECKMAKE_SORT_ORDER_GET_EARLY",
		"C_MENU_DECKMAKE_SORT_ORDER_GET_LATE",
		"C_MENU_DECKMAKE_SORT_ORDER_RARITY_HIGH",
		"C_MENU_DECKMAKE_SORT_ORDER_RARITY_LOW",
		"C_MENU_DECKMAKE_SORT_ORDER_COST_HIGH",
		"C_MENU_DECKMAKE_SORT_ORDER_COST_LOW",
		"C_MENU_DECKMAKE_SORT_ORDER_LEVEL_HIGH",
		"C_MENU_DECKMAKE_SORT_ORDER_LEVEL_LOW",
	};

	/// <summary>
	/// 委譲
	/// </summary>
	internal DelegateFiltering Filtering { get; set; }
	/// <summary>
	/// Set by the owner and invoked by the apply button before the dialog closes; if it is null,
	/// apply only closes the dialog.
	/// </summary>
	internal delegate void DelegateFiltering();

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="mode">モード</param>
	internal void Init(Mode mode)
	{
		_Log.W("DeckMakeDialogFilter.Init() mode:" + mode);
		// モード
		this.mode = mode;

		// 並び順
		UpdateSortOrder();

		// 並び順(リスト)
		UpdateSortOrderList();
		
		// チェックボックスの状態
		for (Checkbox i = Checkbox.DispAll; i < Checkbox.Max; ++i)
		{
			// The Auto box is usable in every mode except Edit, and every other box is usable in
			// every mode except EditAuto. So EditAuto leaves only Auto usable, Edit disables only
			// Auto, and List and Ability enable all boxes. The Auto box is shown only in List
			// mode.
			if (i == Checkbox.Auto)
			{
				SetEnableChackbox(i, (mode != Mode.Edit));
			}
			else
			{
				SetEnableChackbox(i, (mode != Mode.EditAuto));
			}
		}

		// 自動はリストモードでのみ出す
		checkBoxArray[(int)Checkbox.Auto].gameObject.SetActive(mode == Mode.List);
	}

	/// <summary>
	/// チェックボックスの状態
	/// </summary>
	private void SetEnableChackbox(Checkbox checkboxId, bool isEnable)
	{
		UICheckbox checkBox = this.checkBoxArray[(int)checkboxId];
		this.checkBoxEnable[(int)checkboxId] = isEnable;
		// The RGB value passed for every widget is 1.0 when enabled and 0.5 when disabled; each
		// widget keeps its own alpha.
		float v = 1.0f;
		if (!isEnable)
		{
			v = 0.5f;
		}
		// Passing true also collects inactive children, so parts that are hidden now are dimmed as
		// well.
		UIWidget[] componentsInChildren = checkBox.gameObject.GetComponentsInChildren<UIWidget>(true);
		for (int i = 0; i < componentsInChildren.Length; ++i)
		{
			UIWidget target = componentsInChildren[i];
			MenuUtility.SetColorRGBA(target, v, v, v, target.color.a);
		}
		// Turning off the collider stops clicks on a disabled box; a box without a collider is
		// only dimmed.
		BoxCollider component = checkBox.gameObject.GetComponent<BoxCollider>();
		if (component != null) component.enabled = isEnable;
	}

	/// <summary>
	/// フィルタリング(アビリティのIndex)
	/// </summary>
	internal List<int> FilteringByAbilityIndex(DeckMakeAbilityIcon[] myAllAbility, int[] arrTargetIndex, bool isAutoAbilitySlot)
	{
		// 候補にあがったもののみ返す
		List<int> filterList = new List<int>();
		filterList.Clear();

		// Keyed by the index into myAllAbility, and that index is what the method returns. A
		// repeated index in arrTargetIndex makes Dictionary.Add throw.
		Dictionary<int, DeckMakeAbilityIcon> dictAbilityIcons = new Dictionary<int, DeckMakeAbilityIcon>();
		for (int i = 0; i < arrTargetIndex.Length; ++i)
		{
			int _index = arrTargetIndex[i];
			DeckMakeAbilityIcon _abilityIcon = myAllAbility[_index];
			// Slot rule: an auto slot accepts only Auto-category abilities, and any other slot
			// rejects them. Whatever is left must also pass the checkbox test.
			Ability tmpAbility = _abilityIcon.ability;

			// 絆(自動)
			var isBondAbilitySlot = (tmpAbility.categoryID == (int)AbilityCategory.Auto);

			// 自動アビリティスロットで絆(自動) は通過
			if (isAutoAbilitySlot && !isBondAbilitySlot)
				continue;

			// 自動アビリティスロットでない時, 絆(自動) はスキップ
			if (!isAutoAbilitySlot && isBondAbilitySlot)
				continue;

			if (IsEnableAbility(_abilityIcon))
			{
				dictAbilityIcons.Add(_index, _abilityIcon);
			}
		}

		// ソート
		var listAbilityIcons = new List<KeyValuePair<int, DeckMakeAbilityIcon>>(dictAbilityIcons);
		// The cost, level and rarity orders break ties by ItemId in the same direction as the main
		// key. The two acquisition orders compare OwnId alone. Example for CostLow: costs 3 and 3
		// with ItemIds 10 and 7 put ItemId 7 first, and cost 2 comes before both.
		switch (sortType)
		{
		case SortType.GetEarly:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpAbilityOwnId = abilityIcon1.Value.OwnId - abilityIcon2.Value.OwnId;
				return cmpAbilityOwnId;
			});
			break;
		case SortType.GetLate:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpAbilityOwnId = abilityIcon2.Value.OwnId - abilityIcon1.Value.OwnId;
				return cmpAbilityOwnId;
			});
			break;
		case SortType.CostLow:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpCost = abilityIcon1.Value.Cost - abilityIcon2.Value.Cost;
				if (cmpCost == 0)
					cmpCost = abilityIcon1.Value.ItemId - abilityIcon2.Value.ItemId;
				return cmpCost;
			});
			break;
		case SortType.CostHigh:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpCost = abilityIcon2.Value.Cost - abilityIcon1.Value.Cost;
				if (cmpCost == 0)
					cmpCost = abilityIcon2.Value.ItemId - abilityIcon1.Value.ItemId;
				return cmpCost;
			});
			break;
		case SortType.LevelLow:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpLevel = abilityIcon1.Value.Level - abilityIcon2.Value.Level;
				if (cmpLevel == 0)
					cmpLevel = abilityIcon1.Value.ItemId - abilityIcon2.Value.ItemId;
				return cmpLevel;
			});
			break;
		case SortType.LevelHigh:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpLevel = abilityIcon2.Value.Level - abilityIcon1.Value.Level;
				if (cmpLevel == 0)
					cmpLevel = abilityIcon2.Value.ItemId - abilityIcon1.Value.ItemId;
				return cmpLevel;
			});
			break;
		case SortType.RarityLow:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpRarity = (int)abilityIcon1.Value.ability.rarity - (int)abilityIcon2.Value.ability.rarity;
				if (cmpRarity == 0)
					cmpRarity = abilityIcon1.Value.ItemId - abilityIcon2.Value.ItemId;
				return cmpRarity;
			});
			break;
		case SortType.RarityHigh:
			listAbilityIcons.Sort((abilityIcon1, abilityIcon2) => {
				var cmpRarity = (int)abilityIcon2.Value.ability.rarity - (int)abilityIcon1.Value.ability.rarity;
				if (cmpRarity == 0)
					cmpRarity = abilityIcon2.Value.ItemId - abilityIcon1.Value.ItemId;
				return cmpRarity;
			});
			break;
		}

		// The result is the myAllAbility indices in display order; if no icon passes, the list is
		// empty.
		foreach (var abilityIcon in listAbilityIcons)
		{
			filterList.Add(abilityIcon.Key);
		}

		return filterList;
	}

	/// <summary>
	/// アビリティが有効か判定 
	/// </summary>
	private bool IsEnableAbility(DeckMakeAbilityIcon abilityIcon)
	{
		bool isEnable = IsEnableAbility(
			abilityIcon.CategoryId, abilityIcon.ElementId, abilityIcon.WeaponCategoryId);
		return isEnable;
	}
	private bool IsEnableAbility(
		AbilityCategory categoryId, AbilityElement elementType, WeaponCategory weaponId)
	{
		// The tests are ORed together. Each block runs only while flag is still false, so the
		// first ticked box that matches accepts the ability. The DispAll, MagicAttackAll and
		// WeaponAll boxes are not read here; they act only by ticking their groups through the
		// OnActivate handlers.
		bool flag = false;

		// マジック 攻撃 
		if ((!flag) && (categoryId == AbilityCategory.MagicAttack)) {
			// 無属性
			if (!flag && isCheck(Checkbox.MagicAttackNon)) {
				// The no-element box also lets the Cut, Penetration and Shock elements through.
				flag = 
					(elementType == AbilityElement.Non) ||
						(elementType == AbilityElement.Cut) ||
						(elementType == AbilityElement.Penetration) ||
						(elementType == AbilityElement.Shock);
			}
			// 火
			if (!flag && isCheck(Checkbox.MagicAttackFire)) {
				flag = (elementType == AbilityElement.Fire);
			}
			// 水
			if (!flag && isCheck(Checkbox.MagicAttackIce)) {
				flag = (elementType == AbilityElement.Ice);
			}
			// 雷
			if (!flag && isCheck(Checkbox.MagicAttackThunder)) {
				flag = (elementType == AbilityElement.Thunder);
			}
			// 風
			if (!flag && isCheck(Checkbox.MagicAttackWind)) {
				flag = (elementType == AbilityElement.Wind);
			}
			// 光
			if (!flag && isCheck(Checkbox.MagicAttackLight)) {
				flag = (elementType == AbilityElement.Light);
			}
			// 闇
			if (!flag && isCheck(Checkbox.MagicAttackDark)) {
				flag = (elementType == AbilityElement.Dark);
			}
		}

		// マジック バフ
		if (!flag && isCheck(Checkbox.MagicBuff)) {
			// The Buff, Debuff, Heal and Bond boxes test only the category, whatever the element
			// or weapon.
			flag = (categoryId == AbilityCategory.Buff);
		}
		
		// マジック デバフ
		if (!flag && isCheck(Checkbox.MagicDebuff)) {
			flag = (categoryId == AbilityCategory.Debuff);
		}
		
		// マジック 回復
		if (!flag && isCheck(Checkbox.MagicHeal)) {
			flag = (categoryId == AbilityCategory.Heal);
		}

		// 絆 
		if (!flag && isCheck(Checkbox.Bond)) {
			flag = (categoryId == AbilityCategory.SummonNpc);
		}

		// 武器種別 
		if ((!flag) && (categoryId == AbilityCategory.PhysicalAttack)) {
			// Any ticked weapon box also accepts physical attacks whose weapon category is Non.
			if (!flag && isCheck(Checkbox.WeaponSword)) {
				flag = (weaponId == WeaponCategory.Non) || (weaponId == WeaponCategory.Sword);
			}
			// 魔法銃
			if (!flag && isCheck(Checkbox.WeaponMagicGun)) {
				flag = (weaponId == WeaponCategory.Non) || (weaponId == WeaponCategory.MagicalGun);
			}
			if (!flag && isCheck(Checkbox.WeaponSpear)) {
				flag = (weaponId == WeaponCategory.Non) || (weaponId == WeaponCategory.Spear);
			}
		}
		
		// 自動
		if (!flag && (categoryId == AbilityCategory.Auto)) {
			// In EditAuto mode Auto-category abilities always pass; in other modes they need the
			// Auto box to be enabled and ticked.
			flag = ((this.mode == Mode.EditAuto) || this.isCheck(Checkbox.Auto));
		}

		return flag;
	}

	private bool isCheck(Checkbox checkboxId)
	{
		bool isChecked = this.checkBoxEnable[(int)checkboxId] && this.checkBoxArray[(int)checkboxId].isChecked;
		return isChecked;
	}

	/// <summary>
	/// 並び順リスト 開く 
	/// </summary>
	private void OpenSortOrderList()
	{
		objectSortOrderList.SetActive(true);
		isOpenSortOrderList = true;
	}

	/// <summary>
	/// 並び順リスト 閉じる 
	/// </summary>
	private void CloseSortOrderList()
	{
		objectSortOrderList.SetActive(false);
		isOpenSortOrderList = false;
	}

	private void UpdateSortOrder()
	{
		// SortType is used directly as the index into SortOrderLabelKeys, so that array must list
		// its keys in the enum order.
		string labelKey = SortOrderLabelKeys[(int)this.sortType];
		this.labelSortOrder.text = MenuUtility.GetText(labelKey);
	}

	private void UpdateSortOrderList()
	{
		// The current order's button turns blue and all the others turn gray.
		for (int i = 0; i < this.spriteSortOrderBGs.Length; ++i) 
		{
			if (i != (int)this.sortType) 
			{
				MenuUtility.ChangeSpriteTexture(this.spriteSortOrderBGs[i], "SortingButtonGray");
			} else 
			{
				MenuUtility.ChangeSpriteTexture(this.spriteSortOrderBGs[i], "SortingButtonBlue");
			}
		}
	}

	/// <summary>
	/// 表示要求(画面In)
	/// </summary>
	public void ReqDispIn() {
		ReqDisp(true);
	}
	/// <summary>
	/// 表示要求(画面In)
	/// </summary>
	public void ReqDispIn(float addDelay) {
		ReqDisp(true, addDelay);
	}

	/// <summary>
	/// 表示要求(画面Out)
	/// </summary>
	public void ReqDispOut() {
		ReqDisp(false);
	}
	/// <summary>
	/// 表示要求(画面Out)
	/// </summary>
	public void ReqDispOut(float addDelay) {
		ReqDisp(false, addDelay);
	}

	/// <summary>
	/// 表示要求(画面In or Out)
	/// </summary>
	public void ReqDisp(bool blIn) {
		ReqDisp(blIn, 0.0f);
	}
	/// <summary>
	/// 表示要求(画面In or Out)
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay) {
		// Every display overload ends here, and the ones without a delay pass 0.
		this.tween.ReqDisp(blIn, addDelay);
	}

	/// <summary>
	/// 表示要求の終了待ち(画面In完了まち)
	/// </summary>
	public bool IsDispInEnd() {
		bool isEnd = this.tween.IsDispInEnd();
		return isEnd;
	}
	/// <summary>
	/// 表示要求の終了待ち(画面Out完了まち)
	/// </summary>
	public bool IsDispOutEnd() {
		bool isEnd = this.tween.IsDispOutEnd();
		return isEnd;
	}

	/// <summary>
	/// 設定 
	/// </summary>
	internal IEnumerator OnClickFiliteringButton()
	{
		// Input stays locked until the close animation has finished.
		additionalContent.SetControl(false);

		// The callback runs while the checkboxes and sortType still hold the state the user chose.
		if (Filtering != null) Filtering();

		// ソート並び順
		CloseSortOrderList();

		// 閉じてアニメーション終わるの待つ
		ReqDispOut();
		// Checks once per frame until the tween reports that the close has finished.
		while (!this.IsDispOutEnd())
		{
			yield return 0;
		}

		additionalContent.RetControl();
	}

	/// <summary>
	/// ウィンドウの右上のバツボタン
	/// </summary>
	internal IEnumerator OnClickFilterWindowClose()
	{
		// ソート並び順
		CloseSortOrderList();

		// 閉じてアニメーション終わるの待つ
		ReqDispOut();
		// Unlike apply, the close button neither runs Filtering nor locks input. Ticked boxes and
		// the sort order are kept and take effect at the next apply.
		while (!this.IsDispOutEnd())
		{
			yield return 0;
		}
	}

	/// <summary>
	/// 並び順矢印 
	/// </summary>
	internal IEnumerator OnClickSortArrow()
	{
		// The arrow toggles the popup based on the tracked flag.
		if (!isOpenSortOrderList)
		{
			OpenSortOrderList();
		} else
		{
			CloseSortOrderList();
		}
		yield break;
	}

	/// <summary>
	/// 並び順 取得順(古い順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderGetEarly()
	{
		// Every sort handler sets the type, closes the popup, then refreshes the label text and
		// the button highlights.
		sortType = SortType.GetEarly;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	/// <summary>
	/// 並び順 取得順(新しい順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderGetLate()
	{
		sortType = SortType.GetLate;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	/// <summary>
	/// 並び順 コスト(低い順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderCostLow()
	{
		sortType = SortType.CostLow;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	/// <summary>
	/// 並び順 コスト(高い順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderCostHigh()
	{
		sortType = SortType.CostHigh;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	/// <summary>
	/// 並び順 レベル(低い順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderLevelLow()
	{
		sortType = SortType.LevelLow;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	/// <summary>
	/// 並び順 レベル(高い順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderLevelHigh()
	{
		sortType = SortType.LevelHigh;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	/// <summary>
	/// 並び順 レアリティ(低い順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderRarityLow()
	{
		sortType = SortType.RarityLow;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	/// <summary>
	/// 並び順 レアリティ(高い順) 
	/// </summary>
	internal IEnumerator OnClickSortOrderRarityHgih()
	{
		sortType = SortType.RarityHigh;
		CloseSortOrderList();
		UpdateSortOrder();
		UpdateSortOrderList();
		yield break;
	}

	// 「全て表示」のチェックが外れたらそれ以外のチェックも外れる
	//  OnActivateイベントメソッド
	private void OnActivateDispAll(bool isChecked)
	{
		// Ticks or unticks every box, including Auto and boxes that are disabled; isCheck ignores
		// the ticked state of disabled boxes.
		for (int number = 0; number < (int)Checkbox.Max; ++number) {
			this.checkBoxArray[number].isChecked = isChecked;
		}
	}

	// 「マジック:攻撃全て」「マジック:攻撃」のチェックが外れたら「マジック:攻撃全て」「マジック:攻撃」も外れる
	//  OnActivateイベントメソッド
	private void OnActivateMagickAttackAll(bool isChecked)
	{
		// The range follows enum order from MagicAttackAll to MagicAttackDark, so inserting enum
		// entries would shift which boxes it covers.
		for (int number = (int)Checkbox.MagicAttackAll; number <= (int)Checkbox.MagicAttackDark; ++number) {
			this.checkBoxArray[number].isChecked = isChecked;
		}
	}

	// 「武器：全て」「武器：大剣」のチェックが外れたら「武器：全て」「武器：大剣」も外れる
	//  OnActivateイベントメソッド
	private void OnActivateWeaponkAll(bool isChecked)
	{
		// The range follows enum order from WeaponAll through WeaponSpear.
		for (int number = (int)Checkbox.WeaponAll; number <= (int)Checkbox.WeaponSpear; ++number) {
			this.checkBoxArray[number].isChecked = isChecked;
		}
	}
}
