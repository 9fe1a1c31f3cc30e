/*
 * Base class for the sub-panels of an item dialog. It keeps the parent MenuDialogItem and a
 * MenuTween, and passes show and hide requests to the tween. It also formats name labels, rarity
 * name backgrounds and counts that turn light yellow at a limit and red above it. Init must run
 * before the helpers, because they read the parent's SelectRecord, amounts and saved user data.
 * Subclasses can override Init, ReqDisp, Renew and OnClickButtonBack.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// メニューダイアログ アイテム サブ基底クラス.
/// </summary>
[Serializable]
class MenuDialogItemSubBase : MonoBehaviour, IMenuDisp
{

	[SerializeField]
	protected MenuTween menuTween;

	protected MenuDialogItem dialogItem;	// 親ダイアログ
	/// <summary>
	/// Ordered by rarity; SetNameBase picks an entry using the rarity value minus 1.
	/// </summary>
	private string[] nameBaseNameData = new string[]
	{
		"PanelNameBaseCommon",
		"PanelNameBaseUncommon",
		"PanelNameBaseRare",
		"PanelNameBaseSRare",
		"PanelNameBaseSSRare"
	};

	/// <summary>
	/// 初期化.
	/// </summary>
	virtual internal void Init(MenuDialogItem dialogItem)
	{
		_Log.W("MenuDialogItemSubBase.Init() S");
		this.dialogItem = dialogItem;
		// The panel stays hidden until a display request shows it.
		menuTween.gameObject.SetActive(false);
		_Log.W("MenuDialogItemSubBase.Init() E");
	}

	#region IMenuDisp

	/// <summary>
	/// On 表示.
	/// </summary>
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	/// <summary>
	/// On 表示.
	/// </summary>
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	/// <summary>
	/// Off 表示.
	/// </summary>
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	/// <summary>
	/// Off 表示.
	/// </summary>
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}

	/// <summary>
	/// 表示.
	/// </summary>
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}
	/// <summary>
	/// 表示.
	/// </summary>
	virtual public void ReqDisp(bool blIn, float addDelay)
	{
		// The delay is passed on to the tween, unlike the overloads that use 0.
		menuTween.ReqDisp(blIn, addDelay);
	}

	/// <summary>
	/// IN表示終了確認.
	/// </summary>
	public bool IsDispInEnd()
	{
		bool isEnd = menuTween.IsDispInEnd();
		return isEnd;
	}

	/// <summary>
	/// OUT表示終了確認.
	/// </summary>
	public bool IsDispOutEnd()
	{
		bool isEnd = menuTween.IsDispOutEnd();
		return isEnd;
	}
	#endregion

	/// <summary>
	/// 表示更新.
	/// </summary>
	virtual internal void Renew()
	{
	}

	/// <summary>
	/// 表示更新:名称ベース設定.
	/// </summary>
	protected void SetNameBase(UISprite spriteNameBase, ItemData itemData)
	{
		RarityCategory category = MenuUtility.GetRarityCategory(itemData);

		// E.g. rarity value 3 gives index 2, the Rare base; values below 1 or above 5 fall back to
		// Common.
		int nameBaseIndex = (int)category - 1;
		if (nameBaseIndex < 0 || nameBaseIndex >= nameBaseNameData.Length) {
			nameBaseIndex = 0;
		}
			
		MenuUtility.ChangeSpriteTexture(spriteNameBase, nameBaseNameData[nameBaseIndex]);
	}

	/// <summary>
	/// 表示更新:品名.
	/// </summary>
	protected void SetLabelName(UILabel labelName, string text, float maxW)
	{
		// 表示値
		MenuRecordItemBase dispData = dialogItem.SelectRecord;

		labelName.text = text;

		// Only shop, premium and boost records are squeezed to maxW; other names keep their label
		// scale.
		if (
		    dispData.IsShop ||
		    dispData.IsPremium ||
		    dispData.IsBoost) {
			MenuUtility.AdjustLabelScaleX(labelName, maxW);
		}
	}
	/// <summary>
	/// 表示更新:品名.
	/// </summary>
	protected void SetLabelName(UILabel labelName, float maxW)
	{
		// 表示値
		MenuRecordItemBase dispData = dialogItem.SelectRecord;

		SetLabelName(labelName, dispData.StrName, maxW);
	}

	/// <summary>
	/// メニュートゥイーン用IN出力分岐設定.
	/// </summary>
	internal void SetMenuTweenInDir(MenuTween.Dir dir)
	{
		menuTween.InDir = dir;
	}
	/// <summary>
	/// メニュートゥイーン用OUT出力分岐設定.
	/// </summary>
	internal void SetMenuTweenOutDir(MenuTween.Dir dir)
	{
		menuTween.OutDir = dir;
	}

	/// <summary>
	/// 個数文字列取得.
	/// </summary>
	internal string GetStrAmountNum(int dispAmountNum)
	{
		string strNum = string.Empty;

		// 表示値
		MenuRecordItemBase dispData = dialogItem.SelectRecord;
		
		bool isOver = false;		// 上限値に合致
		bool isError = false;		// 上限値超え

		// The synth-recipe check below uses the saved copy's item box size.
		UserData userBak = dialogItem.userDataBak;
		int nowAmountNum = dialogItem.AmountNum;
		
		// Stackable items are checked against MAX_STACK_COUNT, e.g. with a maximum of 99, 99 is
		// light yellow and 100 is red.
		if (dispData.IsStackable) {									// 個数表示
			int maxNum =  Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;

			isOver = (dispAmountNum == maxNum);
			isError = (dispAmountNum > maxNum);
		}
		else if (dispData.IsSynthRecipe) {							// 個数表示(合成専用：素材+レシピ)
			int maxNum = userBak.item_box_num;
			int curNum =
				GameManager.MaterialItems.ListItemCount +
				GameManager.ItemSynthRecipes.ListItemCount;

			// Projects box use after the change, e.g. 95 used, 2 now and 7 shown gives 7 - 2 + 95
			// = 100, which is light yellow in a box of 100.
			int sendNum = dispAmountNum - nowAmountNum + curNum;

			isOver = (sendNum == maxNum);
			isError = (sendNum > maxNum);
		}
		
		// 色設定
		string color = MenuUtility.TextColorWhite;
		if (isOver) {				// 上限
			color = MenuUtility.TextColorLightYellow;
		}
		// Red overrides light yellow; records that are neither stackable nor synth recipes always
		// show white.
		if (isError) {				// 超過
			color = MenuUtility.TextColorRed;
		}
		
		// 値表示
		strNum = color + dispAmountNum;

		return strNum;
	}

	/// <summary>
	/// 使用前Num文字列取得.
	/// </summary>
	internal string GetStrUseBeforeNum()
	{
		string strNum = MenuUtility.TextColorWhite;
		
		int useBeforeNum = dialogItem.UseBeforeNum;
		int useMaxNum = dialogItem.UseMaxNum;
		// Red when nothing is left to use (0 or less) or the value already exceeds the maximum.
		if (useBeforeNum <= 0 || useBeforeNum > useMaxNum) {	// 警告
			strNum = MenuUtility.TextColorRed;
		}
		// Boost records show a percentage from GetBoostPercentNum instead of the raw number.
		if (dialogItem.SelectRecord != null && dialogItem.SelectRecord.IsBoost) {
			strNum += MenuUtility.GetText("C_MENU_COMMON_PERCENT_NUM", new System.Object[] {MenuUtility.GetBoostPercentNum(useBeforeNum)});
		}
		else {
			strNum += useBeforeNum;
		}
		
		return strNum;
	}

	/// <summary>
	/// 使用後Num文字列取得.
	/// </summary>
	internal string GetStrUseAfterNum()
	{
		// 色設定
		string strNum = MenuUtility.TextColorWhite;
		
		int useAfterNum = dialogItem.UseAfterNum;
		int useMaxNum = dialogItem.UseMaxNum;
		// Light yellow exactly at the maximum, red above it; the colour code goes before the
		// value.
		if (useAfterNum == useMaxNum) {							// 警告
			strNum = MenuUtility.TextColorLightYellow;
		} else if (useAfterNum > useMaxNum) {
			strNum = MenuUtility.TextColorRed;
		}
		
		if (dialogItem.SelectRecord != null && dialogItem.SelectRecord.IsBoost) {
			strNum += MenuUtility.GetText("C_MENU_COMMON_PERCENT_NUM", new System.Object[] {MenuUtility.GetBoostPercentNum(useAfterNum)});
		}
		else {
			strNum += useAfterNum;
		}
		
		return strNum;
	}

	#region ButtonCallBack
	/// <summary>
	/// 戻るボタンクリックイベント.
	/// </summary>
	virtual internal IEnumerator OnClickButtonBack()
	{
		// ダイアログ終了
		yield return StartCoroutine(dialogItem.RunDispOutAllEnd());
	}

	#endregion
}
