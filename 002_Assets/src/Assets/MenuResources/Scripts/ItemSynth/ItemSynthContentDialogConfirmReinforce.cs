/*
 * Builds a confirmation dialog for reinforcing an owned item. Init clones one summary record from
 * a template into the panel and reads the experience and gil totals that the record computes from
 * the chosen materials. It uses those totals to fill the labels and to set the state of the
 * reinforce button. The owning menu shows and hides the dialog through the IMenuDisp methods,
 * which forward to the tween, and polls IsSelectEnd until one of the two click handlers stores a
 * Result; GetResult then tells which button was pressed. Init is the only place the result goes
 * back to None, so it must run before each showing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class ItemSynthContentDialogConfirmReinforce : MonoBehaviour, IMenuDisp {

	internal enum Result {
		None,
		Reinforce,
		Cancel,
		Max,
	}

	[SerializeField] MenuTween tween;
	[SerializeField] WindowSetter window;

	[SerializeField] UIPanel panelRecordParent;
	[SerializeField] UILabel labelTitle;
	[SerializeField] UILabel labelSumExp;
	[SerializeField] UILabel labelSumExpValue;
	[SerializeField] UILabel labelSumGil;
	[SerializeField] UILabel labelSumGilValue;
	[SerializeField] UILabel labelDescription;

	[SerializeField] UISprite spriteButtonReinforce;
	
	[SerializeField] ItemSynthContentRecordReinforceItem recordSource;

	Result result = Result.None;

	/// <summary>
	/// Clone made by Init, kept so the next Init can destroy it first; this leaves only one summary
	/// record under the panel.
	/// </summary>
	ItemSynthContentRecordReinforceItem record;


	internal Result GetResult { get { return this.result; } }

	internal UISprite SpriteButtonReinforce { get { return this.spriteButtonReinforce; } }


	internal void Init(OwnedItemData ownedData, List<ItemSynthContentRecordReinforceItem> listRecordMaterial) {
		this.result = Result.None;
		this.labelTitle.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_ITEMREINFORCE_DIALOG_CONFIRM_TITLE");

		bool gillLack = false;
		int sumExp = 0;
		int sumGil = 0;
		if (this.record != null) {
			MenuUtility.Destroy(this.record.gameObject);
			this.record = null;
		}
		this.record = MenuUtility.Clone<ItemSynthContentRecordReinforceItem>(this.panelRecordParent.gameObject, this.recordSource.gameObject);
		MenuUtility.SetLocalPositionXY(this.record.gameObject, 0f, 115f);
		this.record.Init(null, ownedData, ItemSynthContentRecordReinforceItem.RecordType.BaseConfirm);
		this.record.RenewDispBase(listRecordMaterial);
		this.record.SetTouch(false);
		// The totals are read after RenewDispBase, so the record has to receive the material list
		// before they are taken.
		sumExp = this.record.sumExp;
		sumGil = this.record.sumGil;
		// Gil is short only when the user's gill is strictly below the cost; holding 5,000 against
		// a cost of 5,000 still counts as enough.
		gillLack = GameManager.UserData.ReferenceValue.gill < sumGil;
		// The window is widened when the record shows its limit-break display.
		int ww = 692;
		if (this.record.IsDispLimitBreak) {
			ww = 760;
		}
		this.window.Width = ww;

		this.labelSumExp.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_ITEMREINFORCE_SUM_EXP") + ":";
		this.labelSumExpValue.text = "" + sumExp;

		this.labelSumGil.text = MenuUtility.TextColorLightYellow + MenuUtility.GetText("C_MENU_ITEMREINFORCE_SUM_GIL") + ":";
		string cr = "";
		if (gillLack) {
			cr = MenuUtility.TextColorRed;
		}
		// Formatted with thousands separators, so 12345 becomes 12,345, and prefixed with red when
		// gil is short.
		this.labelSumGilValue.text = cr + sumGil.ToString("#,0");

		string descriptionText = "";
		// The description stays empty unless the current menu content is an ItemSynthContent,
		// whose category name goes into the text.
		ItemSynthContent itemSynth = MenuUtility.GetNowMenuContent() as ItemSynthContent;
		if (itemSynth != null) {
			descriptionText = MenuUtility.TextColorRed + MenuUtility.GetText("C_MENU_ITEMREINFORCE_DIALOG_CONFIRM_DESCRIPTION", itemSynth.categoryName);
		}
		this.labelDescription.text = descriptionText;

		// The reinforce button sprite is enabled only when gil is not short.
		MenuUtility.ButtonSpriteEnable(this.spriteButtonReinforce, !gillLack);
		// The tweened object is left inactive once setup is done.
		this.tween.gameObject.SetActive(false);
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
		// True once either button handler has run; only Init clears it.
		return this.result != Result.None;
	}

	/// <summary>
	/// Coroutine with no wait: it records the choice and ends at once.
	/// </summary>
	internal IEnumerator OnClickButtonReinforce() {
		_Log.W("ItemSynthContentDialogConfirmReinforce.OnClickButtonReinforce() S");

		this.result = Result.Reinforce;

		_Log.W("ItemSynthContentDialogConfirmReinforce.OnClickButtonReinforce() E");

		yield break;
	}

	internal IEnumerator OnClickButtonCancel() {
		_Log.W("ItemSynthContentDialogConfirmReinforce.OnClickButtonCancel() S");

		this.result = Result.Cancel;

		_Log.W("ItemSynthContentDialogConfirmReinforce.OnClickButtonCancel() E");

		yield break;
	}
}
