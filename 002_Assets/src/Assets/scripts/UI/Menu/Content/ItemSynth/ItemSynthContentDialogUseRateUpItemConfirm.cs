/*
 * Drives the confirmation dialog shown before a synthesis that uses a success-rate-up item. Init
 * resets the result, shows the item's icon and name, and shows a rate made of the selected
 * recipe's rate plus the item's effect value. The button coroutines only store a Result, which the
 * owner reads by polling IsSelectEnd and GetResult. Showing and hiding are passed to the tween.
 * Init must run before each use, because it is the only place the result goes back to None.
 */
using UnityEngine;
using System.Collections;

//=========================================================================
// 合成画面確認しようとしてるＵＩの管理

[System.Serializable]
internal sealed class ItemSynthContentDialogUseRateUpItemConfirm : MonoBehaviour, IMenuDisp {

	[SerializeField] private MenuTween tween;	//!< Ｕｉ遷移管理クラス
	[SerializeField] private UISprite spriteDecide;	//!< 決定ボタン
	[SerializeField] private MenuDecimalSprite decimalSuccessRate;	//!< 成功率
	[SerializeField] private ItemIconSetter itemIcon;	//!< 画像
	[SerializeField] private UILabel labelRateUpItemName;
	[SerializeField] private UILabel labelConfirm;	//!< 確認文言
	private Result result = Result.None;	//!< 処理結果
	
	/// <summary>
	/// 処理結果種別
	/// </summary>
	internal enum Result {
		None,					// < 選択中
		Synth,					// < はい
		Cancel,					// < いいえ
		Max,
	}
	

	/// <summary>
	/// 処理結果を返す
	/// </summary>
	internal Result GetResult {
		get { return this.result; }
	}
	
	
	/// <summary>
	/// UI初期化
	/// </summary>
	internal void Init(int itemId) {

		// The current menu content must be an ItemSynthContent; otherwise the cast gives null and
		// reading IsModeGenerate throws.
		ItemSynthContent content = MenuUtility.GetNowMenuContent() as ItemSynthContent;
		// Reset so that a dialog used again does not report the previous choice at once through
		// IsSelectEnd.
		result = Result.None;

		ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
		itemIcon.ReqSet(itemData);
		itemIcon.RenewDispFrame(true);
		labelRateUpItemName.text = itemData.name;

		///========================================
		/// ガチャレシピかレシピからの生成かで細かく差分があるのでそこを取得する
		float successRate = 0.0f;
		string spriteName = "uiButtonSynthesis";
		string confirmStr = string.Empty;
		// Outside generate mode the base rate stays 0 and the confirm text stays empty, so the
		// shown rate is the item's effect value alone.
		if (content.IsModeGenerate) {
			spriteName = "uiButtonSynthesis";						///< レシピからの生成なら「合成する」
			// The recipe rate is scaled by 100 so it is in the same percentage units as
			// effect_value: 0.45 gives 45, plus an effect of 10 gives 55.
			successRate = content.subGenerate.selectRecordRecipe.successRate * 100.0f;
			confirmStr = TextDatabase.Change("C_MENU_ITEMSYNTH_RATE_UP_ITEM_CONFIRM1");	///< 「合成しますか？」
		}
		/// 合成確率アップ値を加算する
		successRate += itemData.consumableItemData.effect_value;
		// Keeps the display within 0 to 100: 95 plus 10 shows 100.
		successRate = Mathf.Clamp(successRate, 0.0f, 100.0f);
		this.decimalSuccessRate.Value = successRate;

		/// 「合成する」のテクスチャを設定
		MenuUtility.ChangeSpriteTexture(this.spriteDecide, spriteName);
		
		/// 確認文言セット
		labelConfirm.text = confirmStr;
	}
	

	/// <summary>
	/// Uiの画面遷移処理の司令塔
	/// </summary>
	public void ReqDispIn() {
		this.ReqDisp(true);
	}

	public void ReqDispIn(float addDelay) {
		this.ReqDisp(true, addDelay);
	}

	public void ReqDispOut() {
		this.ReqDisp(false);
	}

	public void ReqDispOut(float addDelay) {
		this.ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn) {
		this.ReqDisp(blIn, 0.0f);
	}

	/// <summary>
	/// All the display overloads end here, with an added delay of 0 when none is given.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay) {
		this.tween.ReqDisp(blIn, addDelay);
	}

	public bool IsDispInEnd() {
		return this.tween.IsDispInEnd();
	}

	public bool IsDispOutEnd() {
		return this.tween.IsDispOutEnd();
	}

	/// <summary>
	/// 選択終了しているかどうか
	/// </summary>
	internal bool IsSelectEnd() {
		// Any choice other than None, either Synth or Cancel, ends the selection.
		return (this.result != Result.None);
	}

	/// <summary>
	/// [はい] ボタン
	/// </summary>
	internal IEnumerator OnClickButtonSynth() {
		// The coroutine sets the result and ends on its first step without waiting a frame.
		_Log.W("ItemSynthContentDialogUseRateUpItemConfirm.OnClickButtonSynth() S");
		
		/// 「はい」
		this.result = Result.Synth;

		_Log.W("ItemSynthContentDialogUseRateUpItemConfirm.OnClickButtonSynth() E");
		yield break;
	}
	
	
	/// <summary>
	/// [いいえ] ボタン
	/// </summary>
	internal IEnumerator OnClickButtonCancel() {
		// Like the synth button, this only stores the choice, and the owner reacts to it.
		_Log.W("ItemSynthContentDialogUseRateUpItemConfirm.OnClickButtonCancel() S");

		/// 「いいえ」
		this.result = Result.Cancel;
		
		_Log.W("ItemSynthContentDialogUseRateUpItemConfirm.OnClickButtonCancel() E");
		yield break;
	}
}
