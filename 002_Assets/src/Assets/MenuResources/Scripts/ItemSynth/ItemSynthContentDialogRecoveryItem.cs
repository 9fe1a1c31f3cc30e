/*
 * Shows a dialog for recovering the materials that a failed synthesis takes, in one of three
 * modes: paying crystals, using a recovery item, or a shop panel. Init uses the mode to decide
 * which groups are visible and fills the cost or item labels. In generate mode of the current
 * ItemSynthContent it lists every recipe material with the count lost on failure; otherwise it
 * shows the first material chosen for reinforcement. The up and down arrow coroutines scroll that
 * material list one row at a time while holding menu control. The back button marks the dialog
 * finished and starts hiding it, and the owner detects this through IsSelectEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class ItemSynthContentDialogRecoveryItem : MonoBehaviour, IMenuDisp {

	internal enum Mode {
		Crystal,
		Item,
		Shop,
		Max,
	}

	/// <summary>
	/// Row height of the lost-material list and also the distance each arrow click scrolls, so one
	/// click moves exactly one row.
	/// </summary>
	static readonly float RecordMaterialCellH = 40f;

	[SerializeField] MenuTween tween;
	[SerializeField] UILabel labelUseCrystal;
	[SerializeField] UILabel labelRecoveryItemName;
	[SerializeField] ItemIconSetter iconSetterRecoveryItem;

	[SerializeField] GameObject objectRecovery;
	[SerializeField] GameObject objectShop;
	[SerializeField] GameObject groupRecoveryItem;		// クリスタルがない場合の画画面
	[SerializeField] GameObject groupRecoveryCrystal;	// クリスタルがある場合の画画面
	[SerializeField] GameObject groupReinforceMaterialItem;	// 失敗時に減る素材を表示
	[SerializeField] UISprite spriteRecoveryListBase;

	[SerializeField] ItemSynthContentRecordMaterial recordMaterialSource;
	[SerializeField] ItemSynthContentRecordReinforceItem recordReinforceItemSource;

	GameObject eventTarget = null;

	RecordList recordListLostMaterial = null;

	/// <summary>
	/// Set by the back button and cleared by Init; IsSelectEnd reports it.
	/// </summary>
	bool isPressButton = false;


	internal Mode DialogMode { get; private set; }

	/// <summary>
	/// Count of recipe slots that hold a material; Init sets it only in generate mode and leaves it
	/// unchanged in other modes.
	/// </summary>
	internal int materialNum = 0;

	internal void Init(GameObject target, Mode mode) {
		this.eventTarget = target;
		this.isPressButton = false;
		DialogMode = mode;
		ItemSynthContent content = MenuUtility.GetNowMenuContent() as ItemSynthContent;

		this.objectShop.SetActive(mode == Mode.Shop);
		this.objectRecovery.SetActive(mode != Mode.Shop);
		// Shop mode only toggles the two top objects and touches none of the labels or lists
		// below.
		if (mode != Mode.Shop) {
			this.groupRecoveryCrystal.SetActive(mode == Mode.Crystal);
			this.groupRecoveryItem.SetActive(mode != Mode.Crystal);

			if (mode == Mode.Crystal) {
				GameConstantData constantData = Database<GameConstantDatabase, GameConstantData>.Get("CRYSTAL_FOR_MATERIAL_ITEM_RECOVERY");
				// The crystal cost comes from a game constant and is formatted with thousands
				// separators.
				this.labelUseCrystal.text = MenuUtility.GetText("C_MENU_ITEMSYNTH_RESULT_RECOVER_TITLE2", constantData.IntValue.ToString("#,0"));

			} else {
				// Item mode shows whichever recovery item id the synth content currently reports.
				ItemData itemData = Database<ItemDatabase, ItemData>.Get(content.UseRecoveryItemId);
				this.iconSetterRecoveryItem.ReqSet(itemData.id);
				this.iconSetterRecoveryItem.RenewDispFrame(true);
				this.labelRecoveryItemName.text = itemData.name;
			}

			// 素材情報をリスト表示
			if (this.recordListLostMaterial != null) {
				MenuUtility.Destroy(this.recordListLostMaterial.gameObject);
				this.recordListLostMaterial = null;
			}

			// Generate mode shows the scrolling list and its backing sprite; the other modes show
			// only the single-material group.
			this.spriteRecoveryListBase.gameObject.SetActive(content.IsModeGenerate);
			this.groupReinforceMaterialItem.SetActive(!content.IsModeGenerate);

			if (content.IsModeGenerate) {
				// 失敗時に減る素材を表示
				if (this.recordListLostMaterial != null) {
					MenuUtility.Destroy(this.recordListLostMaterial.gameObject);
					this.recordListLostMaterial = null;
				}
				this.recordListLostMaterial = RecordList.Create(this.objectRecovery);
				this.recordListLostMaterial.InitInside(this.gameObject, content.atlas, RecordMaterialCellH, new UnityEngine.Rect(234, -48, 500, 116), new UnityEngine.Rect(260, 45, 11, 110), 21);
				MenuUtility.SetLocalPositionY(this.recordListLostMaterial.gameObject, 16f);

				ItemSynthContentRecordRecipe recordRecipe = content.subGenerate.selectRecordRecipe;
				int[,] materialNumArray = recordRecipe.materialNumArray;
				ItemSynthRecipeData itemSynthRecipeData = recordRecipe.recipeData;
				this.materialNum = 0;
				// The loop reads six slots and skips the null ones, so a recipe that uses slots 0,
				// 1 and 3 gives materialNum 3 and three rows.
				for (int i = 0; i < 6; ++i) {
					ItemData materialItemData = itemSynthRecipeData.itemDataMaterial[i];
					if (materialItemData != null) {
						this.materialNum++;
						// Column 0 of the recipe's material array is passed as the count lost on
						// failure.
						int NLost = materialNumArray[i, 0];
						ItemSynthContentRecordMaterial recordMateial = MenuUtility.Clone<ItemSynthContentRecordMaterial>(null, this.recordMaterialSource.gameObject);
						recordMateial.InitMaterialFailure(materialItemData, NLost);
						this.recordListLostMaterial.AddRecord(recordMateial.gameObject);
					}
				}
			} else {
				// 減る素材1つを表示
				MenuUtility.DestroyAllChild(this.groupReinforceMaterialItem);
				ItemSynthContentRecordReinforceItem recordReinforce = MenuUtility.Clone<ItemSynthContentRecordReinforceItem>(this.groupReinforceMaterialItem, this.recordReinforceItemSource.gameObject);
				// Only the first selected material is shown, so the selection list must hold at
				// least one entry.
				recordReinforce.Init(null, content.subReinforce.listRecordSelectMaterial[0].ownedData, ItemSynthContentRecordReinforceItem.RecordType.Material);
				MenuUtility.SetLocalPositionXYZ(recordReinforce.gameObject, 0f, 0f, 0f);
				// The record is display only, so its button is disabled.
				MenuUtility.ButtonEnable(recordReinforce.gameObject, false);
			}
		}
	}

	#region IMenuDisp 実装

	public void ReqDispIn() {
		ReqDisp(true);
	}
	public void ReqDispIn(float addDelay) {
		ReqDisp(true, addDelay);
	}
	public void ReqDispOut() {
		ReqDisp(false);
	}
	public void ReqDispOut(float addDelay) {
		ReqDisp(false, addDelay);
	}
	public void ReqDisp(bool blIn) {
		ReqDisp(blIn, 0f);
	}
	public void ReqDisp(bool blIn, float addDelay) {
		this.tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd() {
		return this.tween.IsDispInEnd();
	}
	public bool IsDispOutEnd() {
		return this.tween.IsDispOutEnd();
	}
	#endregion IMenuDisp 実装

	internal bool IsSelectEnd() {
		return this.isPressButton;
	}

	void OnClickButtonBack() {
		// Hiding starts at once; the owner waits on IsSelectEnd and the out tween.
		this.isPressButton = true;
		ReqDispOut();
	}

	internal IEnumerator OnClickUpArrow() {
		// Menu input is switched off while the scroll runs and given back when IsScroll turns
		// false; the list exists only after a generate-mode Init.
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		this.recordListLostMaterial.ReqScroll(this.recordListLostMaterial.ScrollPos - RecordMaterialCellH, 0.066666666f);
		while (this.recordListLostMaterial.IsScroll) {
			yield return 0;
		}
		content.RetControl();
	}
	internal IEnumerator OnClickDownArrow() {
		MenuContentBase content = MenuUtility.GetNowMenuContent();
		content.SetControl(false);
		// Adding one row height scrolls down; the up arrow subtracts the same amount.
		this.recordListLostMaterial.ReqScroll(this.recordListLostMaterial.ScrollPos + RecordMaterialCellH, 0.066666666f);
		while (this.recordListLostMaterial.IsScroll) {
			yield return 0;
		}
		content.RetControl();
	}
}
