/*
 * Lets the user pick one rate-up consumable before synthesizing and previews the success rate that
 * results. Init rebuilds a scrolling list with one record per owned item of the
 * CompoundProbability category. In generate mode it also takes the base rate and failure count
 * from the recipe selected in the current ItemSynthContent. Clicks on a record come back through
 * OnClickRateUpItemRecord, which moves the selection, enables the synth button and recomputes the
 * displayed rate. The owner polls IsSelectEnd, then reads GetResult, GetRateUpItemId and
 * SuccessRateCorrect; showing the dialog again clears the result but keeps the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
internal sealed class ItemSynthContentDialogRateUpSelect : MonoBehaviour, IMenuDisp {

	internal enum Result {
		None,
		Synth,
		Cancel,
		Max,
	}


	[SerializeField] MenuTween tween;

	[SerializeField] UISprite spriteButtonSynth;

	[SerializeField] MenuDecimalSprite decimalSuccessRate;
	[SerializeField] MenuNumberSprite numberFailedCount;

	[SerializeField] GameObject recordRateUpItemSource;


	Result result = Result.None;

	RecordList recordList;

	/// <summary>
	/// The record currently selected, or null; only one stays selected because
	/// OnClickRateUpItemRecord deselects the previous record first.
	/// </summary>
	internal ItemSynthContentRecordRateUpItem selectRecordRateUpItem = null;

	/// <summary>
	/// Base success rate as a fraction, multiplied by 100 for display; Init only overwrites it in
	/// generate mode, so otherwise it keeps its last value, which starts at 0.
	/// </summary>
	float successRate = 0f;


	internal Result GetResult { get { return this.result; } }
	/// <summary>
	/// Percentage capped at 100 that includes the chosen item's bonus; it is only written while a
	/// record is selected, so it keeps its old value after the selection is cleared.
	/// </summary>
	internal float SuccessRateCorrect { get; private set; }


	internal void Init() {
		// Expects the current menu content to be an ItemSynthContent, since its atlas and generate
		// data are read below.
		ItemSynthContent content = MenuUtility.GetNowMenuContent() as ItemSynthContent;
		this.result = Result.None;
		this.selectRecordRateUpItem = null;
		if (this.recordList != null) {
			MenuUtility.Destroy(this.recordList.gameObject);
			this.recordList = null;
		}
		this.recordList = RecordList.Create(this.tween.gameObject);
		this.recordList.InitInside(this.gameObject, content.atlas, 104f, new UnityEngine.Rect(112, -128, 720, 256), new UnityEngine.Rect(346, 118, 11, 230), 22);
		MenuUtility.SetLocalPositionY(this.recordList.gameObject, 84f);

		List<int> listCategory = new List<int>(ConsumableItemDatabase.MakeCategoryList(ConsumableItemCategory.CompoundProbability));
		foreach (int consumableItemId in listCategory) {
			// Items the user holds none of get no record, so the list can be empty and the synth
			// button then stays disabled.
			if (GameManager.GetItemCount(consumableItemId) <= 0) {
				continue;
			}
			ItemSynthContentRecordRateUpItem record = MenuUtility.Clone<ItemSynthContentRecordRateUpItem>(null, this.recordRateUpItemSource.gameObject);
			record.Init(this.gameObject, consumableItemId);
			this.recordList.AddRecord(record.gameObject);
		}
		this.recordList.ReqScrollMin(0f);

		int failedCount = 0;
		if (content.IsModeGenerate) {
			this.successRate = content.subGenerate.selectRecordRecipe.successRate;
			failedCount = content.subGenerate.selectRecordRecipe.FailedCount;
		}
		this.decimalSuccessRate.Value = this.successRate * 100f;
		this.numberFailedCount.Value = failedCount;

		RenewButtonSynth();
	}


	/// <summary>
	/// Clears only the field: the record keeps its selected look and the synth button keeps its
	/// state until a later renew.
	/// </summary>
	internal void ResetSelectRecord() {
		this.selectRecordRateUpItem = null;
	}

	void RenewButtonSynth() {
		MenuUtility.ButtonSpriteEnable(this.spriteButtonSynth, this.selectRecordRateUpItem != null);
	}

	void RenewSuccessRate() {
		float rate = 0f;
		if (this.selectRecordRateUpItem != null) {
			// 選択中
			ItemData itemData = this.selectRecordRateUpItem.Data;
			// Example: a base of 0.45 gives 45; an item with effect_value 30 gives 75, and one
			// with 70 gives 115, which is cut to 100.
			rate = this.successRate * 100f + itemData.consumableItemData.effect_value;
			if (rate > 100f) {
				rate = 100f;
			}
			SuccessRateCorrect = rate;
		} else {
			// 未選択
			rate = this.successRate * 100f;
		}
		this.decimalSuccessRate.Value = rate;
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
		// A new showing clears the previous answer so IsSelectEnd waits for a fresh click; the
		// selection is not reset here.
		if (blIn) {
			this.result = Result.None;
		}
	}

	public bool IsDispInEnd() {
		return this.tween.IsDispInEnd();
	}
	public bool IsDispOutEnd() {
		return this.tween.IsDispOutEnd();
	}
	#endregion IMenuDisp 実装

	internal bool IsSelectEnd() {
		return this.result != Result.None;
	}

	internal int GetRateUpItemId() {
		// 0 is returned when no record is selected.
		int itemId = 0;
		if (this.selectRecordRateUpItem != null) {
			itemId = this.selectRecordRateUpItem.Data.id;
		}
		return itemId;
	}

	internal IEnumerator OnClickButtonSynth() {
		_Log.W("ItemSynthContentDialogRateUpSelect.OnClickButtonSynth() S");
		
		this.result = Result.Synth;

		_Log.W("ItemSynthContentDialogRateUpSelect.OnClickButtonSynth() E");

		yield break;
	}

	internal IEnumerator OnClickButtonCancel() {
		_Log.W("ItemSynthContentDialogRateUpSelect.OnClickButtonCancel() S");

		// Cancel deselects the record and disables the synth button before it stores the result.
		if (this.selectRecordRateUpItem != null) {
			this.selectRecordRateUpItem.Select(false);
		}
		this.selectRecordRateUpItem = null;
		RenewButtonSynth();
		this.result = Result.Cancel;

		_Log.W("ItemSynthContentDialogRateUpSelect.OnClickButtonCancel() E");

		yield break;
	}

	internal IEnumerator OnClickRateUpItemRecord(ItemSynthContentRecordRateUpItem record) {
		_Log.W("ItemSynthContentDialogRateUpSelect.OnClickRateUpItemRecord() S");

		// Clicking the record already selected, or one with no items left, changes nothing, but
		// the renew calls below still run.
		if (record != this.selectRecordRateUpItem && record.ItemCount > 0) {
			if (this.selectRecordRateUpItem != null) {
				this.selectRecordRateUpItem.Select(false);
			}
			record.Select(true);
			this.selectRecordRateUpItem = record;
		}

		RenewButtonSynth();
		RenewSuccessRate();

		_Log.W("ItemSynthContentDialogRateUpSelect.OnClickRateUpItemRecord() E");

		yield break;
	}
}
