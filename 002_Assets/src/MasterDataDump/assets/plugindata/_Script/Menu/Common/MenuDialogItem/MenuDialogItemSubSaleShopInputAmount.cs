/*
 * Lets the player choose how many units of a sale-shop item to buy, and shows the price and the
 * discount the choice brings. Init fills the parts that do not change with the count, such as the
 * icon, name, first description line, rarity, unit price and money marks. It saves the resting
 * position of the crystal mark, then calls Renew. Renew goes through RenewBuy to recompute the
 * owned count after buying, the subtotal, the money before and after, the daily limit, the time
 * left and the discount digits from buyNum. buyNum is shared state: it starts at 1 and is changed
 * only by the drum-picker confirm handler, which clamps it to stack, purchase and daily limits.
 * The execute handler runs limit checks and then opens the large or small confirm dialog on
 * dialogItem. Update refreshes the time label every frame.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 特売購入 購入個数入力ダイアログ
/// </summary>
[System.Serializable]
internal sealed class MenuDialogItemSubSaleShopInputAmount : MenuDialogItemSubBase
{
#region define

	/// <summary>
	/// Prefab path that Create passes to MenuUtility.CreateFromPrefab.
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubSaleShopInputAmount";
	
    /// <summary>アイテム名最大幅.</summary>
    private static readonly float NameMaxW = 350f;

    /// <summary>特売の値下げ文字の数字の幅.</summary>
    private static readonly float SaleTextNumberSpanW = 45f;

#endregion

#region active member

	/// <summary>アイコン.</summary>
	[SerializeField]
	private ItemIconSetter itemIcon;
	
	/// <summary>購入数などの入力ボタンをまとめたグループ.</summary>
	[SerializeField]
	private GameObject groupButtonInputNum;

	/// <summary>実行ボタンのグループ.</summary>
	[SerializeField]
	private GameObject groupExecButtonNormal;
	
	/// <summary>戻るボタンのグループ.</summary>
	[SerializeField]
	private GameObject groupBackButtonNormal;
	
	/// <summary>アイテム名ラベル.</summary>
	[SerializeField]
	private UILabel labelName;

	/// <summary>アイテム説明ラベル.</summary>
	[SerializeField]
	private UILabel labelDescription;

	/// <summary>アイテム所持数ラベル（装備品のみ表示）.</summary>
	[SerializeField]
	private UILabel labelAmountNum;

	/// <summary>アイテム所持数ラベル（値）.</summary>
	[SerializeField]
	private UILabel labelAmountNumValue;

	/// <summary>カテゴリ.</summary>
	[SerializeField]
	private UILabel labelCategory;
	
	/// <summary>レア度スプライト.</summary>
	[SerializeField]
	private UISprite spriteRarity;

	/// <summary>購入可能数のグループ.</summary>
	[SerializeField]
	private GameObject groupPossiblePurchaseNum;

	/// <summary>購入可能数ラベル（値）.</summary>
	[SerializeField]
	private UILabel labelPossiblePurchaseNumValue;

	/// <summary>価格のマネーマーク.</summary>
	[SerializeField]
	private UISprite spriteMoneyMarkPrice;
	
	/// <summary>価格ラベル（値）.</summary>
	[SerializeField]
	private UILabel labelBuyPriceNumValue;

	/// <summary>個数ラベル（値）.</summary>
	[SerializeField]
	private UILabel labelBuyNumValue;

	/// <summary>小計ラベル.</summary>
	[SerializeField]
	private UILabel labelSumPrice;
	
	/// <summary>小計ラベル（値）.</summary>
	[SerializeField]
	private UILabel labelSumPriceValue;

	/// <summary>小計のマネーマーク.</summary>
	[SerializeField]
	private UISprite spriteMoneyMarkSumPrice;
	
	/// <summary>所持金ラベル（値）手持ち.</summary>
	[SerializeField]
	private UILabel labelOwnMoneyBefore;

	/// <summary>所持金ラベル（値）あとで.</summary>
	[SerializeField]
	private UILabel labelOwnMoneyAfter;
	
	/// <summary>所持金のマネーマーク.</summary>
	[SerializeField]
	private UISprite spriteOwnMoneyMark;

	/// <summary>購入可能時間ラベル（値）.</summary>
	[SerializeField]
	private UILabel labelPossiblePurchaseTimeValue;

	/// <summary>特売で表示される値下げ金額のグループ.</summary>
	[SerializeField]
	private GameObject groupSaleText;
	
	/// <summary>値下げ文字のクリスタルマーク.</summary>
	[SerializeField]
	private UISprite spriteSaleTextCrystalMark;
	
	/// <summary>値下げ文字の数字.</summary>
	[SerializeField]
	private UISprite[] spriteSaleTextNum = new UISprite[0];

#endregion active member

#region member
	
	/// <summary>小計の計算で使用.</summary>
	private int sumAmountNum;
	
	/// <summary>購入個数.</summary>
	private int buyNum = 1;
	
	/// <summary>
	/// Created on the first OnClickButtonSelectNum and reused on later openings.
	/// </summary>
	private DrumPickerDialog drumPickerDialog;
	
	/// <summary>値下げクリスタルマーク初期位置.</summary>
	private Vector3 saleTextCrystalMarkInitPos = new Vector3();
#endregion member

#region static

	/// <summary>
	/// Builds this dialog from PREFAB_NAME under parent and returns its component.
	/// </summary>
	internal static MenuDialogItemSubSaleShopInputAmount Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubSaleShopInputAmount>(parent, PREFAB_NAME);
	}

#endregion static

#region アクセサ

	/// <summary>
	/// 任意購入個数.
	/// </summary>
	internal int BuyNum {
		get {
			return buyNum;
		}
	}
	
	/// <summary>
	/// 小計の計算にてはじき出した個数を返します.
	/// </summary>
	internal int SumAmountNum {
		// Owned count plus the units bought, as recomputed by RenewBuy; it changes only when Renew
		// runs.
		get {
			return sumAmountNum;
		}
	}

#endregion アクセサ

#region System MonoBehaviour

	
	
#endregion System MonoBehaviour

#region public method

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="dialogItem">ダイアログアイテム</param>
	internal override void Init(MenuDialogItem dialogItem)
	{
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.Init() S");

		base.Init(dialogItem);

		// 選択アイテム情報を取得
		MenuRecordItemBase record = this.dialogItem.SelectRecord;

		// 初期化
		buyNum = 1;
		// Provisional value; the Renew call at the end of Init overwrites it through RenewBuy.
		sumAmountNum = record.ItemNum;	// 希望の装備品所持数

		// アイコン
		itemIcon.ReqSet(record);

		// アイテム名
		SetLabelName(labelName, NameMaxW);

		// アイテム説明
		string description = record.GetDescriptionForDialog();
		// Wrapped to width 540, then cut at the first line break, whether a literal backslash-n or
		// a real newline, so only one line shows.
		description = MenuUtility.WrapText(description, labelDescription, 540);
		labelDescription.text = description.Split(new string[]{"\\n", "\n"}, System.StringSplitOptions.None)[0];	// 改行を除く
		
		// レアリティ
		MenuUtility.ChangeSpriteTexture(spriteRarity, MenuUtility.GetRarityTextureName(record.itemData));
		// Consumables hide the rarity sprite even though its texture was just set.
		spriteRarity.gameObject.SetActive(MenuUtility.IsItemConsumable(record.itemData) == false);
		
		labelBuyPriceNumValue.text = MenuUtility.TextColorYellow + dialogItem.PriceValue.ToString("#,0");
		labelBuyNumValue.text = "" + buyNum;

		// マネーマーク
		MenuUtility.ChangeSpriteTexture(spriteMoneyMarkPrice, record.StrMoneyMarkName);
		MenuUtility.ChangeSpriteTexture(spriteMoneyMarkSumPrice, record.StrMoneyMarkName);
		MenuUtility.ChangeSpriteTexture(spriteOwnMoneyMark, record.StrMoneyMarkName);
		
		// 価格ラベルの位置をラベルの値長さに追従させる
		Vector3 localPos = spriteMoneyMarkPrice.transform.localPosition;
		// The text width is divided by the label's scale to turn it into local units, so it can be
		// compared with localPosition.
		float valueLabelTextWidth = labelBuyPriceNumValue.processedTextSize.x / labelBuyPriceNumValue.transform.localScale.x;
		// Puts the mark 5 units left of the price text, e.g. label x 200 with width 80 gives x =
		// 115; this assumes the label grows leftward from its x.
		localPos.x = labelBuyPriceNumValue.transform.localPosition.x - valueLabelTextWidth - 5f;
		spriteMoneyMarkPrice.transform.localPosition = localPos;
		
		// The count-input buttons appear only for stackable items or synth recipes; other items
		// stay at a count of 1.
		bool isStackable = record.IsStackable || record.IsSynthRecipe;
		groupButtonInputNum.SetActive(isStackable);
		groupExecButtonNormal.SetActive(true);
		groupBackButtonNormal.SetActive(true);

		// 値下げの文字の座標を取る
		saleTextCrystalMarkInitPos = spriteSaleTextCrystalMark.transform.localPosition;

		// 再描画
		Renew();
		
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.Init() E");
	}

	/// <summary>
	/// <see cref="MenuDialogItemSubSaleShopInputAmount.Renew()"/>.
	/// </summary>
	internal override void Renew()
	{
		base.Renew();

		// ショップ情報は特売のみ対応とする
		if (dialogItem.IsBuy == false) {
        	// This only logs; RenewBuy still runs with the buy layout.
        	Debug.LogError("MenuDialogItemSubSaleShopInputAmount は、特売購入時のみ使えます");
		}
		RenewBuy();
	}

	/// <summary>特売購入.</summary>
	private void RenewBuy()
	{
		MenuRecordItemBase record = dialogItem.SelectRecord;

		int shopItemQuantity = record.shopItemData.quantity;
		int amountNum = dialogItem.AmountNum;
		int priceValue = dialogItem.PriceValue;
	
		// Example: owning 20 with a pack of 5 and buyNum 3 gives 20 + 15 = 35.
		sumAmountNum = amountNum + buyNum * shopItemQuantity;
		int totalPrice = buyNum * priceValue;

		labelAmountNumValue.text = GetStrAmountNum(amountNum);

		// カテゴリ
		labelCategory.gameObject.SetActive(false);

		// アイテム所持数（装備品のみ表示）
		labelAmountNum.gameObject.SetActive(true);
		labelAmountNumValue.gameObject.SetActive(true);
		
		labelBuyNumValue.text = string.Empty + buyNum;

		labelSumPrice.text = MenuUtility.GetText("C_MENU_DIALOG_ITEM_SUBTOTAL");
		labelSumPriceValue.text = MenuUtility.TextColorLightYellow + totalPrice.ToString("#,0");

		long ownMoneyBefore = dialogItem.BeforeMoney;
		labelOwnMoneyBefore.text = ownMoneyBefore.ToString("#,0");
		
		// Example: 1,000 held minus a 1,200 total gives -200, shown in red.
		long ownMoneyAfter = ownMoneyBefore - totalPrice;
		string moneyCol = string.Empty;
		if (ownMoneyAfter < 0) {
			moneyCol = MenuUtility.TextColorRed;
		}
		labelOwnMoneyAfter.text = moneyCol + ownMoneyAfter.ToString("#,0");
		
		// 購入可能数ラベル
		MenuRecordSaleItem saleItem = record as MenuRecordSaleItem;
		// The record is read as a MenuRecordSaleItem to get the remaining daily purchases.
		string possiblePurchaseNumValue = MenuUtility.GetText("C_MENU_SALE_SHOP_POSSIBLE_PURCHASE_NUM", saleItem.PossibleDailyPurchaseNum);
		labelPossiblePurchaseNumValue.text = possiblePurchaseNumValue;

		// 1日の購入制限がある場合のみ表示
		groupPossiblePurchaseNum.SetActive(saleItem.IsDailyPurchaseLimit);

		// Update also calls this every frame, so the time shown keeps counting.
		RenewPossiblePurchaseTime();     // 購入可能時間ラベル
		
		RenewSaleText(record);          // 値下げ文字
	}

	/// <summary>
	/// 購入可能時間ラベル
	/// </summary>
	private void RenewPossiblePurchaseTime()
	{
		MenuRecordSaleItem saleItem = dialogItem.SelectRecord as MenuRecordSaleItem;

		string possiblePurchaseTimeValue = saleItem.MakePossiblePurchaseTimeString();
		
		labelPossiblePurchaseTimeValue.text = possiblePurchaseTimeValue;
	}
	
	/// <summary>
	/// 値下げ文字
	/// </summary>
	/// <param name="record">アイテムデータ</param>
	private void RenewSaleText(MenuRecordItemBase record)
	{
		if (spriteSaleTextCrystalMark == null || groupSaleText == null)
		{
			return;
		}
		// The layout always uses at least three digit sprites, so fewer than three leaves the sale
		// text untouched.
		if(spriteSaleTextNum.Length < 3)
		{
			return;
		}
		
		// 値下げ金額を計算（クリスタルの定価と特売価格の差額 × 購入数）
		// ※現在、クリスタルでの販売のみをサポートしています。
		if (record.shopItemData == null)
		{
			return;
		}
		
		long saleValue = 0;
		long saleValueMax3 = 0;

		// A discount exists only when crystal_discount is nonzero and differs from crystal;
		// otherwise this logs and returns, leaving the previous digits in place.
		if (record.shopItemData.crystal != record.shopItemData.crystal_discount && record.shopItemData.crystal_discount != 0)
		{
			// Example: crystal 500, discount 300 and buyNum 2 give (500 − 300) × 2 = 400.
			saleValue = (record.shopItemData.crystal - record.shopItemData.crystal_discount) * buyNum;
			saleValueMax3 = saleValue;
		}
		else
		{
			Debug.LogError("クリスタルでの特売金額が指定されていません。クリスタル支払以外の特売は現在出来ません");
			
			return;
		}

		// 数字のテクスチャ名
		string saleNumName = "SaleTextLNom";
		
		// １の位から順に値下げの文字を表示
		int i = 0;
		// Writes digits from the ones place upward, always at least three and more while value
		// remains, up to the sprite count. Example: 400 fills 0, 0, 4 with i = 3; 1250 fills 0, 5,
		// 2, 1 with i = 4.
		for (; i < spriteSaleTextNum.Length && (i < 3 || saleValue != 0); i++)
		{	
			// 値下げ金額を表示
			MenuUtility.ChangeSpriteTexture(spriteSaleTextNum[i], saleNumName + (saleValue % 10));
			saleValue /= 10;
			
			// 表示
			spriteSaleTextNum[i].gameObject.SetActive(true);

			// 3桁目は100以上の場合のみ表示
			if (i == 2)
			{
				// Below 100 the third digit is a leading zero and is hidden, e.g. 40 shows "40".
				// The first two digits always show, so 5 shows "05".
				spriteSaleTextNum[i].gameObject.SetActive(saleValueMax3 >= 100);
			}
		}

		// 値下げのオブジェクトのX座標を調整
		Vector3 saleTextLocalPos = groupSaleText.transform.localPosition;
		// Each digit beyond three widens the text by 45 units. With four digits adjustX = 45, so
		// the group moves +22.5 and the crystal mark moves −22.5 from its saved spot; three digits
		// give no shift.
		float adjustX = SaleTextNumberSpanW * (i - 3);
		groupSaleText.transform.localPosition= new Vector3(adjustX / 2f, saleTextLocalPos.y, saleTextLocalPos.z);
		spriteSaleTextCrystalMark.transform.localPosition = new Vector3(saleTextCrystalMarkInitPos.x - adjustX / 2f, saleTextCrystalMarkInitPos.y, saleTextCrystalMarkInitPos.z);

		// 余った値下げの文字を非表示
		for (; i < spriteSaleTextNum.Length; i++)
		{
			if (spriteSaleTextNum[i] != null)
			{
				spriteSaleTextNum[i].gameObject.SetActive(false);
			}
		}
	
		// A value still nonzero here means the discount has more digits than there are sprites.
		if (saleValue != 0)
		{
			Debug.LogError("値下げ価格が全桁表示できていません");
		}
	}
		
	/// <summary>
	/// 毎フレーム購入可能時間を更新.
	/// </summary>
	private void Update()
	{
		// Runs every frame while this component is active, keeping the time-left label current.
		RenewPossiblePurchaseTime();
	}

	
	
#endregion public method

#region private method

	
	
#endregion private method

#region public field

#endregion public field

#region active field

#endregion active field

#region field

#endregion field

#region static event handler

	/// <summary>
	/// 実行ボタン クリック.
	/// </summary>
	internal IEnumerator OnClickButton1()
	{
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickButton1() S");
		
		// 操作無効
		MenuContentBase menuContent = dialogItem.MenuContent;
		menuContent.SetControl(false);
		
		bool isBuy = false;
		bool isEquip = false;
		bool isBoxExtension = false;
		
		// チェック処理
		bool isError = false;
		// The check coroutine reports failure through the callback; when it fails, no confirm
		// dialog opens.
		yield return StartCoroutine(dialogItem.RunCheckStackAmountAndPurchaseLimitAndPurchaseDailyLimit(
			(_isError) => isError = _isError));
			
		if (isError == false) {
			isBuy = dialogItem.IsBuy;
			isEquip = dialogItem.SelectRecord.IsEquippable;
			isBoxExtension = dialogItem.SelectRecord.IsBoxExtension;
			
			// 確認ダイアログを表示
			if ((isBuy == false && isEquip) || (isBuy == true && isBoxExtension)) {
				dialogItem.subConfirmBuySellL.ReqDispIn();
				while (dialogItem.subConfirmBuySellL.IsDispInEnd() == false)
				{
					yield return 0;
				}
			} else {
				dialogItem.subConfirmBuySellS.ReqDispIn();
				while (dialogItem.subConfirmBuySellS.IsDispInEnd() == false)
				{
					yield return 0;
				}
			}
		}
		
		// 操作有効
		menuContent.RetControl();
		
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickButton1() E");
	}
	
	/// <summary>
	/// 数量変更ボタン クリック.
	/// </summary>
	internal IEnumerator OnClickButtonSelectNum()
	{
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickButtonSelectNum() S");
		
		// 操作無効
		MenuContentBase menuContent = dialogItem.MenuContent;
		menuContent.SetControl(false);
		
		if (drumPickerDialog == null)
		{
			drumPickerDialog = DrumPickerDialog.Create(menuContent.panelRoot.gameObject);
		}
		
		bool isSynthRecipe = dialogItem.SelectRecord.IsSynthRecipe;
		// The picker type is chosen by context: selling, buying a synth recipe, or an ordinary
		// buy.
		DrumPickerDialog.Type dlgType = DrumPickerDialog.Type.BuyAmount;
		if (!dialogItem.IsBuy) {
			dlgType = DrumPickerDialog.Type.SellAmount;
		}
		else if (isSynthRecipe) {
			dlgType = DrumPickerDialog.Type.BuyAmountRecipe;
		}
		drumPickerDialog.Init(this.gameObject, dlgType);
		// Waits one frame after Init before requesting the show animation.
		yield return 0;
		
		drumPickerDialog.ReqDispIn();
		while (drumPickerDialog.IsDispInEnd() == false)
		{
			yield return 0;
		}
		
		// 操作有効
		menuContent.RetControl();
		
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickButtonSelectNum() E");
	}
	
	/// <summary>
	/// 数量選択ピッカーの実行ボタンをクリック
	/// </summary>
	internal IEnumerator OnClickDrumPickerDialogButton1()
	{
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickDrumPickerDialogButton1() S");
		
		// 操作無効
		MenuContentBase menuContent = dialogItem.MenuContent;
		menuContent.SetControl(false);
		
		// 値を取得して反映
		buyNum = drumPickerDialog.GetNowValue();
		// A picker value below 1 becomes 1 without a message.
		if (buyNum < 1)
		{
			// 0個の購入は意味がないので1個にする
			buyNum = 1;
		}
		else
		{	
			int amountNum = dialogItem.AmountNum;
			MenuRecordItemBase record = dialogItem.SelectRecord;

			int shopItemQuantity = 1;
			if (record.shopItemData != null) {
				shopItemQuantity = record.shopItemData.quantity;
			}
			string check_err = null;
			int check_num = 0;
			
			// 購入
			if (dialogItem.IsBuy == true)
			{	
				// check_num starts above buyNum, so the first limit exceeded always wins. A later
				// limit replaces it only if it is no larger, so the smallest cap and its message
				// are what remain.
				check_num = buyNum + 1;
				if (record.IsStackable)
				{
					int MAX_STACK_COUNT = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
					// Units that still fit under the stack cap, e.g. cap 99, owned 40, pack 10
					// gives (99 − 40) / 10 = 5. Choosing 7 clamps to 5, and a negative room clamps
					// to 0.
					int check_stack_num = (MAX_STACK_COUNT - amountNum) / shopItemQuantity;
					if (buyNum > check_stack_num)
					{
						check_stack_num = Math.Max(check_stack_num, 0);
						check_err = MenuUtility.GetText("C_MENU_BUYSELL_BUY_NUM_STACK_OVER", check_stack_num);
						check_num = check_stack_num;
					}
				}
				if (record.IsPurchaseLimit)
				{
					int check_purchase_limit = record.PossiblePurchaseNum;
					if (buyNum > check_purchase_limit && check_purchase_limit <= check_num)
					{
						check_err = MenuUtility.GetText("C_MENU_BUYSELL_BUY_NUM_LIMIT_OVER", check_purchase_limit);
						check_num = check_purchase_limit;
					}
				}
				MenuRecordSaleItem saleItem = record as MenuRecordSaleItem;
				if (saleItem != null && saleItem.IsDailyPurchaseLimit)
				{
					int check_daily_limit = saleItem.PossibleDailyPurchaseNum;
					if (buyNum > check_daily_limit && check_daily_limit <= check_num)
					{
						check_err = MenuUtility.GetText("C_MENU_BUYSELL_BUY_NUM_DAILY_LIMIT_OVER", check_daily_limit);
						check_num = check_daily_limit;
					}
				}
			}
			// 売却（特売では使用しない）
			else
			{
				Debug.LogError("MenuDialogItemSubSaleShopInputAmount を使えるのは特売購入時のみです");
			}
			
			// エラーが出るなら表示
			if (check_err != null)
			{
				// The chosen count is replaced by the winning cap before the error dialog shows,
				// and the dialog is destroyed once it closes.
				buyNum = check_num;
				MenuSimpleDialog dlgError = MenuSimpleDialog.Create(check_err);
				yield return 0;
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dlgError));
				MenuUtility.Destroy(dlgError.gameObject);
				yield return 0;
			}
		}
		
		// Redraws after any clamping so the subtotal, money after purchase and discount digits
		// match the final buyNum.
		Renew();
		
		// ピッカーを閉じる
		drumPickerDialog.ReqDispOut();
		while (drumPickerDialog.IsDispOutEnd() == false)
		{
			yield return 0;
		}
		
		// 操作有効
		menuContent.RetControl();
		
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickDrumPickerDialogButton1() E");
	}
	
	/// <summary>
	/// 数量選択ピッカーの戻るボタンをクリック
	/// </summary>
	internal IEnumerator OnClickDrumPickerDialogButton2()
	{
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickDrumPickerDialogButton2() S");
		
		// 操作無効
		MenuContentBase menuContent = dialogItem.MenuContent;
		menuContent.SetControl(false);
		
		// ピッカーを閉じる
		drumPickerDialog.ReqDispOut();
		while (drumPickerDialog.IsDispOutEnd() == false)
		{
			yield return 0;
		}
		
		// 操作有効
		menuContent.RetControl();
		
		Debug.Log("MenuDialogItemSubSaleShopInputAmount.OnClickDrumPickerDialogButton2() E");
	}
#endregion static event handler

}
