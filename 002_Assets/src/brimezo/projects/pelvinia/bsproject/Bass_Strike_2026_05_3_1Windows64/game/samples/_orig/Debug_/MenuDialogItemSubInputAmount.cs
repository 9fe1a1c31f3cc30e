/*
 * Shows the quantity panel of an item buy or sell dialog. Init fills the fixed parts from the
 * dialog's selected record and lays out the panel. Renew then recomputes the totals, money and
 * holdings for the current count, branching to RenewBuy or RenewSell on dialogItem.IsBuy. The
 * count lives in buySellNum: OnClickButtonSelectNum opens a drum picker, and its confirm handler
 * checks the picked value against stack, purchase and holding limits before redrawing.
 * OnClickButton1 runs the dialog's limit checks and then opens a large or small confirmation. Each
 * of the four click coroutines disables menu control first and restores it at its end.
 */
using RAIN.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class MenuDialogItemSubInputAmount : MenuDialogItemSubBase
{
	/// <summary>
	/// Prefab path that Create loads and instantiates under the given parent.
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItemSubInputAmount";
	
	[SerializeField] private GameObject groupPanel; //!< UIのグループ
	[SerializeField] private RarityWindowSetter rarityWindow; //!< 所持武器の画像と背景
	[SerializeField] private ItemIconSetter itemIcon; //!< アイテムの画像
	[SerializeField] private GameObject groupBuySellNum; //!< UIのグループ
	[SerializeField] private GameObject groupButtonInputNum; //!< UIのグループ
	[SerializeField] private UISprite spriteLine; //!< スプライトパーツ
	[SerializeField] private GameObject groupExecButtonNormal; //!< UIのグループ
	[SerializeField] private GameObject groupBackButtonNormal; //!< UIのグループ
	[SerializeField] private GameObject groupBackButtonGacha; //!< UIのグループ
	[SerializeField] private UISprite spriteButton1; //!< スプライトパーツ
	[SerializeField] private UISprite spriteNameBase; //!< スプライトパーツ
	[SerializeField] private UILabel labelName; //!< ラベルパーツ
	[SerializeField] private UILabel labelDescription; //!< ラベルパーツ
	[SerializeField] private UILabel labelAmountNum; //!< ラベルパーツ
	[SerializeField] private UILabel labelAmountNumValue; //!< ラベルパーツ
	[SerializeField] private UILabel labelCategory; //!< ラベルパーツ
	[SerializeField] private UISprite spriteRarity; //!< スプライトパーツ
	[SerializeField] private GameObject groupPossiblePurchaseNum; //!< UIのグループ
	[SerializeField] private UILabel labelPossiblePurchaseNumValue; //!< ラベルパーツ
	[SerializeField] private GameObject groupSumPrice; //!< UIのグループ
	[SerializeField] private UISprite spriteMoneyMarkPrice; //!< スプライトパーツ
	[SerializeField] private UILabel labelBuySellPriceNumValue; //!< ラベルパーツ
	[SerializeField] private UILabel labelBuySellNumValue; //!< ラベルパーツ
	[SerializeField] private UILabel labelSumPrice; //!< ラベルパーツ
	[SerializeField] private UILabel labelSumPriceValue; //!< ラベルパーツ
	[SerializeField] private UISprite spriteMoneyMarkSumPrice; //!< スプライトパーツ
	[SerializeField] private GameObject groupOwnMoney; //!< UIのグループ
	[SerializeField] private UILabel labelOwnMoneyBefore; //!< ラベルパーツ
	[SerializeField] private UILabel labelOwnMoneyAfter; //!< ラベルパーツ
	[SerializeField] private UISprite spriteOwnMoneyMark; //!< スプライトパーツ
	[SerializeField] private GameObject groupSymbolPrice; //!< UIのグループ
	[SerializeField] private UILabel labelSymbolPrice; //!< ラベルパーツ
	[SerializeField] private UILabel labelSymbolPriceValue; //!< ラベルパーツ
	[SerializeField] private UISprite spriteMoneyMarkSymbolPrice; //!< スプライトパーツ
	[SerializeField] private GameObject groupOwnSymbol; //!< UIのグループ
	[SerializeField] private UILabel labelOwnSymbolBefore; //!< ラベルパーツ
	[SerializeField] private UILabel labelOwnSymbolAfter; //!< ラベルパーツ
	[SerializeField] private UISprite spriteOwnSymbolMark; //!< スプライトパーツ
	
	/// <summary>
	/// Count the player chose. Init resets it to 1, and only the drum picker's confirm handler
	/// changes it afterwards.
	/// </summary>
	private int buySellNum = 1; //!< 購入/売却する個数
	/// <summary>
	/// Holding after the transaction. Init seeds it from record.ItemNum, then RenewBuy or RenewSell
	/// overwrites it from dialogItem.AmountNum and the count.
	/// </summary>
	private int sumAmountNum; //!< 購入/売却した後の持ち数
	/// <summary>
	/// Created on the first count-button press and reused on later presses.
	/// </summary>
	private DrumPickerDialog drumPickerDialog; //!< ドラムピッカーダイアログ
	
	internal int			BuySellNum			{ get {return this.buySellNum;}}
	internal int			SumAmountNum		{ get {return this.sumAmountNum;}}
	
	/// <summary>
	/// Width limit passed to SetLabelName for the item name label.
	/// </summary>
	const int NameMaxW = 350;
	
	//=========================================================================================
	//!< 生成する
	internal static MenuDialogItemSubInputAmount Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubInputAmount>(parent, PREFAB_NAME);
	}
	
	//=========================================================================================
	//!< 初期化
	internal override void Init(MenuDialogItem dialogItem)
	{
		if(Debug.logPerformance) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmount.Init() S");
		base.Init(dialogItem);

		MenuRecordItemBase record = this.dialogItem.SelectRecord;

		// 個数の初期化
		this.buySellNum = 1; // 1で固定
		// This seed is replaced by the Renew call later in Init, so it only holds until then.
		this.sumAmountNum = record.ItemNum; // 実際の所持数を入れておく

		this.SetNameBase(this.spriteNameBase, record.itemData);
		// レアリティ表示のウインドウの初期化
		if(this.rarityWindow != null)
		{
			// 背景
			this.rarityWindow.SetRarity(record.itemData); // レアリティ表示のウインドウを変更
		}
		
		this.itemIcon.ReqSet(record);

		this.SetLabelName(this.labelName, NameMaxW); // ラベルの文字をアイテム名に設定
		
		string text = record.GetDescriptionForDialog();
		// Wraps the record's dialog description to a width of 540 before assigning it.
		this.labelDescription.text = MenuUtility.WrapText(text, this.labelDescription, 540);
		MenuUtility.ChangeSpriteTexture(this.spriteRarity, MenuUtility.GetRarityTextureName(record.itemData));
		// The rarity icon is hidden for consumable items and shown for everything else.
		this.spriteRarity.gameObject.SetActive(!MenuUtility.IsItemConsumable(record.itemData));
		this.labelBuySellPriceNumValue.text = MenuUtility.TextColorLightBlue + dialogItem.PriceValue.ToString("#,0");
		this.labelBuySellNumValue.text = string.Empty + this.buySellNum;

		MenuUtility.ChangeSpriteTexture(this.spriteMoneyMarkPrice,  record.StrMoneyMarkName);
		MenuUtility.ChangeSpriteTexture(this.spriteMoneyMarkSumPrice,  record.StrMoneyMarkName);
		MenuUtility.ChangeSpriteTexture(this.spriteOwnMoneyMark,  record.StrMoneyMarkName);
		// 価格部分
		Vector3 localPos = this.spriteMoneyMarkPrice.transform.localPosition;
		// Converts the rendered text width into the label's local units. The money mark is then
		// placed that width plus 5 to the left of the label's x, so a label at x=200 with width 60
		// puts the mark at 135.
		float labelW = this.labelBuySellPriceNumValue.processedTextSize.x / this.labelBuySellPriceNumValue.transform.localScale.x;
		localPos.x = this.labelBuySellPriceNumValue.transform.localPosition.x - labelW - 5;
		this.spriteMoneyMarkPrice.transform.localPosition = localPos;

		// The count button appears only for stackable items or synthesis recipes; other records
		// keep the fixed count of 1.
		bool isShowBuySellNumInput = record.IsStackable || record.IsSynthRecipe;
		this.groupButtonInputNum.SetActive(isShowBuySellNumInput);
		
		// Inside gacha content the count, totals and money rows are hidden, and the gacha back
		// button replaces both normal buttons.
		bool isMenuGachaContent = (MenuUtility.GetNowMenuContent() as GachaContent) != null;
		if(isMenuGachaContent)
		{
			this.groupBuySellNum.SetActive(false);
			this.spriteLine.gameObject.SetActive(false);

			this.groupExecButtonNormal.SetActive(false);
			this.groupBackButtonNormal.SetActive(false);
			this.groupBackButtonGacha.SetActive(true);
			
			this.groupSumPrice.SetActive(false);
			this.groupOwnMoney.SetActive(false);
		}
		else
		{
			this.groupExecButtonNormal.SetActive(true);
			this.groupBackButtonNormal.SetActive(true);
			this.groupBackButtonGacha.SetActive(false);
		}
		
		// Runs after the groups are toggled, so the buy or sell branch can override visibility,
		// for example by hiding the symbol groups when buying.
		this.Renew(); // 毎フレーム回すのは大変なので、必要なときに情報を更新する
		
		// シンボル購入/売却毎に合計を表示
		int priceSymbolSum = this.buySellNum * this.dialogItem.PriceSymbolValue;

		RarityCategory rarityCategory = MenuUtility.GetRarityCategory(record.itemData);
		// The symbol rows get room only when the rarity category reaches the sell minimum and the
		// symbol price is positive. With addH=80, the panel rises 40+20=60, the rarity window
		// grows by 80 and drops 40, and every button moves down 80.
		if(rarityCategory >= GameManager.GetSellSymbolRarityCategoryMin() && priceSymbolSum > 0) {
			int addH = 80;
			Vector3 pos = this.groupPanel.transform.localPosition;
			pos.y += addH / 2 + addH / 4;
			this.groupPanel.transform.localPosition = pos;
			this.rarityWindow.Height += addH;
			pos = this.rarityWindow.transform.localPosition;
			pos.y -= addH / 2;
			this.rarityWindow.transform.localPosition = pos;
			
			// ここから、ボタンを下へ移動
			pos = this.groupExecButtonNormal.transform.localPosition;
			pos.y -= addH;
			this.groupExecButtonNormal.transform.localPosition = pos;
			pos = this.groupBackButtonNormal.transform.localPosition;
			pos.y -= addH;
			this.groupBackButtonNormal.transform.localPosition = pos;
			pos = this.groupBackButtonGacha.transform.localPosition;
			pos.y -= addH;
			this.groupBackButtonGacha.transform.localPosition = pos;
		} else {
			// Otherwise both symbol rows stay hidden and the layout keeps its prefab positions.
			this.groupSymbolPrice.SetActive(false);
			this.groupOwnSymbol.SetActive(false);
		}
		if(Debug.logPerformance) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmount.Init() E");
	}

	//=========================================================================================
	//!< 更新
	internal override void Renew()
	{
		base.Renew(); // スクリプトの更新.
		
		// IsBuy alone selects the branch; both branches rewrite the count label, button sprite and
		// money rows.
		if(this.dialogItem.IsBuy)
		{
			this.RenewBuy(); // 買う場合の更新
		}
		else
		{
			this.RenewSell(); // 売る場合の更新
		}
	}
	
	private void RenewBuy()
	{
		MenuRecordItemBase record = this.dialogItem.SelectRecord;
		
		// 値
		int buyItemNum		= record.shopItemData.quantity;
		int ownItemNum		= this.dialogItem.AmountNum;
		int buyItemPrice	= this.dialogItem.PriceValue;
		
		// 購入後の持ち数
		this.sumAmountNum = ownItemNum + this.buySellNum * buyItemNum;

		// 購入合計値段
		int sumPrice = this.buySellNum * buyItemPrice;
		
		// ラベルへ反映
		this.labelAmountNumValue.text			= this.GetStrAmountNum(ownItemNum); // 現在値

		// Buying always shows the held amount instead of the category, which RenewSell may swap
		// for recipes.
		this.labelCategory.gameObject.SetActive(false); // 購入の場合はカテゴリーの表示は不要
		this.labelAmountNum.gameObject.SetActive(true);
		this.labelAmountNumValue.gameObject.SetActive(true);

		this.labelBuySellNumValue.text			= string.Empty + this.buySellNum;

		// Only the symbol shop sub-scene gets the exchange button sprite; every other case,
		// including a non-shop content, shows the buy sprite.
		ShopContent shopContent = MenuUtility.GetNowMenuContent() as ShopContent;
		if(shopContent != null && shopContent.IsNowSubSceneShopSymbol()) {
			// シンボルショップ
			MenuUtility.ChangeSpriteTexture(this.spriteButton1, "ButtonExchange");
		} else {
			MenuUtility.ChangeSpriteTexture(this.spriteButton1, "ButtonBuy");
		}
		
		this.labelSumPrice.text					= MenuUtility.GetText("C_MENU_DIALOG_ITEM_SUBTOTAL");
		this.labelSumPriceValue.text			= MenuUtility.TextColorLightYellow + sumPrice.ToString("#,0");

		long beforeMoney = dialogItem.BeforeMoney;
		this.labelOwnMoneyBefore.text			= beforeMoney.ToString("#,0");
		// Kept as long so the subtraction uses the wide money type. A negative remainder, meaning
		// the player cannot afford the count, is coloured red.
		long afterMoney = beforeMoney - sumPrice;
		string colorStr = string.Empty;
		if(afterMoney < 0)
			colorStr = MenuUtility.TextColorRed;
		this.labelOwnMoneyAfter.text			= colorStr + afterMoney.ToString("#,0");

		// 購入予定個数
		int possiblePurchaseNum = record.PossiblePurchaseNum;
		string colorPossiblePurchaseNum = string.Empty;
		// Zero or negative remaining purchases are shown in red. The group itself is visible only
		// when the record has a purchase limit.
		if (possiblePurchaseNum <= 0) {
			colorPossiblePurchaseNum = MenuUtility.TextColorRed;
		}
		this.labelPossiblePurchaseNumValue.text = colorPossiblePurchaseNum+possiblePurchaseNum;

		// 表示のオンオフ
		this.groupPossiblePurchaseNum.SetActive(record.IsPurchaseLimit);
		// Purchases never show the symbol rows, regardless of what Init decided.
		this.groupSymbolPrice.SetActive(false); // 不要になったので非表示
		this.groupOwnSymbol.SetActive(false); // 不要になったので非表示
	}
	
	private void RenewSell()
	{
		MenuRecordItemBase record = this.dialogItem.SelectRecord;
		bool isSynthRecipe = record.IsSynthRecipe;
		
		// 値
		int ownItemNum			= this.dialogItem.AmountNum;
		int sellItemPrice		= this.dialogItem.PriceValue;
		int priceSymbolValue    = this.dialogItem.PriceSymbolValue;
		SymbolType priceSymbolType    = this.dialogItem.PriceSymbolType;
		
		// 売却後の持ち数
		this.sumAmountNum = ownItemNum - this.buySellNum;

		// 売却合計値段
		int sumPrice = this.buySellNum * sellItemPrice;
		int sumPriceSymbol = this.buySellNum * priceSymbolValue;
		
		// ラベルへ反映

		// 合成レシピだったら、カテゴリーを表示
		if(isSynthRecipe)
		{
			this.labelCategory.text = record.StrCategoryName;
		}
		else
		{
			this.labelAmountNumValue.text	= this.GetStrAmountNum(ownItemNum); // 現在値
		}
		
		this.labelCategory.gameObject.SetActive(isSynthRecipe); // 合成レシピの場合はカテゴリーの表示
		this.labelAmountNum.gameObject.SetActive(!isSynthRecipe);
		this.labelAmountNumValue.gameObject.SetActive(!isSynthRecipe);
		
		this.labelBuySellNumValue.text			= string.Empty + this.buySellNum;
		MenuUtility.ChangeSpriteTexture(this.spriteButton1, "ButtonSell");

		this.labelSumPrice.text					= MenuUtility.GetText("C_MENU_BUYSELL_SELL_PRICE");
		this.labelSumPriceValue.text			= MenuUtility.TextColorLightYellow + sumPrice.ToString("#,0");
		this.labelSymbolPrice.text				= MenuUtility.GetText("C_MENU_BUYSELL_SELL_SYMBOL_PRICE") + MenuUtility.GetText ("C_MENU_COMMON_CORON");
		this.labelSymbolPriceValue.text			= MenuUtility.TextColorLightYellow + sumPriceSymbol.ToString("#,0");

		long beforeMoney = dialogItem.BeforeMoney;
		this.labelOwnMoneyBefore.text			= beforeMoney.ToString("#,0");
		// Proceeds above MAX_GILL are clamped for display and coloured yellow, so the player sees
		// the cap that will apply.
		long afterMoney = beforeMoney + sumPrice;
		long maxMoney = Database<GameConstantDatabase, GameConstantData>.Get("MAX_GILL").LongValue;
		string colorStr = string.Empty;
		if(afterMoney > maxMoney) {
			afterMoney = maxMoney;
			colorStr = MenuUtility.TextColorYellow;
		}
		this.labelOwnMoneyAfter.text			= colorStr + afterMoney.ToString("#,0");

		// シンボル購入/売却毎に合計を表示
		int beforeStacSymbol = this.dialogItem.BeforeSymbol;
		this.labelOwnSymbolBefore.text = beforeStacSymbol.ToString("#,0");
		// Unlike money, the symbol total is not clamped; exceeding MAX_STACK_COUNT only turns it
		// yellow.
		int afterStacSymbol = beforeStacSymbol+sumPriceSymbol;
		int maxStacSymbol = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
		string stackColorStr = string.Empty;
		if(afterStacSymbol > maxStacSymbol) {
			stackColorStr = MenuUtility.TextColorYellow;
		}
		this.labelOwnSymbolAfter.text = stackColorStr + afterStacSymbol.ToString("#,0");

		string spriteMarkName = string.Empty;
		// Only Silver, Gold and Agito have mark sprites; any other symbol type leaves both mark
		// sprites as they were.
		if(priceSymbolType == SymbolType.Silver) {
			spriteMarkName = "MarkSilverSymbol";
		} else if(priceSymbolType == SymbolType.Gold) {
			spriteMarkName = "MarkGoldSymbol";
		} else if(priceSymbolType == SymbolType.Agito) {
			spriteMarkName = "MarkAgitoSymbol";
		}
		if(!string.IsNullOrEmpty(spriteMarkName)) {
		MenuUtility.ChangeSpriteTexture(this.spriteMoneyMarkSymbolPrice, spriteMarkName);
		MenuUtility.ChangeSpriteTexture(this.spriteOwnSymbolMark, spriteMarkName);
		}

		// 表示のオンオフ
		this.groupPossiblePurchaseNum.gameObject.SetActive(false);
	}
	
	//=========================================================================================
	//!< 他の表示への呼び出し処理(ここにアニメーションの処理を記述する)
	public override void ReqDisp(bool blIn, float addDelay)
	{
		// Sets the slide-in position only when showing: -90 on x normally, 0 inside gacha content.
		// When hiding, the previous position is kept.
		if(blIn)
		{
			float offsetX = -90f;
			MenuContentBase content = MenuUtility.GetNowMenuContent();
			if(content is GachaContent) {
				offsetX = 0f;
			}

			this.menuTween.DispPos = new Vector3(offsetX, 0f, 0f);
		}

		// Refreshes the labels before the base animation starts, so the panel appears with current
		// values.
		this.Renew(); // 表示更新
		base.ReqDisp(blIn, addDelay);
	}
	
	//=========================================================================================
	//!< 購入/売却するを選択を選択
	internal IEnumerator OnClickButton1()
	{
		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmount.OnClickButton1() S");

		// コントロール変化
		MenuContentBase menu = this.dialogItem.MenuContent;
		menu.SetControl(false); // ここでタッチを拒否しないと、通信中のダブルクリックや、遷移に時間のかかる項目をすり抜けてしまう

		//================================
		// 上限チェック＝通信
		bool isError = false;
		// The dialog's check reports through the callback, which copies its result into isError.
		// The symbol stack check runs only if the first check passed.
		yield return StartCoroutine(this.dialogItem.RunCheckStackAmountAndPurchaseLimitAndPurchaseDailyLimit (IsError => { isError = IsError; }));
		if(!isError) {
			//================================
			// スタックのオーバー(売却側)に合計が引っかかったら、
			yield return StartCoroutine(this.dialogItem.RunCheckSellBeforeSymbolStackLimit ( IsError => { isError = IsError; } )); // 売却の場合だけシンボル所持数チェック
		}
		// On any error nothing further opens, but control is still returned below.
		if(!isError) {
			bool  isBuy      = this.dialogItem.IsBuy;
			bool  isEquip    = this.dialogItem.SelectRecord.IsEquippable; // 装備可能か
			bool  isBoxEx    = this.dialogItem.SelectRecord.IsBoxExtension; // 入手時ボックス増設か
			// Because && binds tighter than ||, a purchase of an equippable or box-extension item
			// gets the large confirmation. Sales and other purchases get the small one.
			if(isBuy && isEquip || isBuy && isBoxEx)
			{
				this.dialogItem.subConfirmBuySellL.ReqDispIn();
				while(this.dialogItem.subConfirmBuySellL.IsDispInEnd() == false)
				{
					yield return MenuDefs.EndOfFrame;
				}
			}
			else
			{
				this.dialogItem.subConfirmBuySellS.ReqDispIn();
				while(this.dialogItem.subConfirmBuySellS.IsDispInEnd() == false)
				{
					yield return MenuDefs.EndOfFrame;
				}
			}
		}
		// Reached on every path, error or not, so touch input is never left disabled.
		menu.RetControl(); //コントロールを戻す

		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmount.OnClickButton1() E");
	}
	// 個数選択ボタン
	internal IEnumerator OnClickButtonSelectNum()
	{
		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmountSubInputAmount.OnClickButtonSelectNum() S");
		
		// コントロール変化
		MenuContentBase menu = this.dialogItem.MenuContent;
		menu.SetControl(false); // ここでタッチを拒否しないと、通信中のダブルクリックや、遷移に時間のかかる項目をすり抜けてしまう

		// ドラムピッカー生成
		if(this.drumPickerDialog == null)
		{
			// Parented under the menu's panel root rather than this panel.
			this.drumPickerDialog = DrumPickerDialog.Create(menu.panelRoot.gameObject);
		}

		// ドラムピッカー表示
		bool isSynthRecipe = this.dialogItem.SelectRecord.IsSynthRecipe;
		// Purchases use BuyAmount unless the record is a synthesis recipe. Sales pick the picker
		// width from the current holding.
		DrumPickerDialog.Type dType = DrumPickerDialog.Type.BuyAmount;
		if(!this.dialogItem.IsBuy)
		{
			// 売却
			if(this.dialogItem.AmountNum < 100) // 所持数が100未満の場合
			{
				dType = DrumPickerDialog.Type.SellAmount; // 2桁
			}
			else
			{
				dType = DrumPickerDialog.Type.SellAmount4Digit; // 4桁
			}
		}
		else
		{
			// 購入
			if(isSynthRecipe == true)
			{
				dType = DrumPickerDialog.Type.BuyAmountRecipe; // 合成品
			}
		}
		// Re-initialised on every press, so the picker type follows the record and direction
		// currently shown.
		this.drumPickerDialog.Init(this.gameObject, dType);
		yield return MenuDefs.EndOfFrame;
		
		// 表示を待つ
		this.drumPickerDialog.ReqDispIn();
		while(this.drumPickerDialog.IsDispInEnd() == false)
		{
			yield return MenuDefs.EndOfFrame;
		}

		menu.RetControl(); //コントロールを戻す
		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmountSubInputAmount.OnClickButtonSelectNum() E");
	}
	// ドラムピッカーの決定
	internal IEnumerator OnClickDrumPickerDialogButton1()
	{
		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmountSubInputAmount.OnClickDrumPickerDialogButton1() S");
		
		// コントロール変化
		MenuContentBase menu = this.dialogItem.MenuContent;
		menu.SetControl(false); // ここでタッチを拒否しないと、通信中のダブルクリックや、遷移に時間のかかる項目をすり抜けてしまう
		
		// Takes the picker's current value as the new count before any validation.
		this.buySellNum = this.drumPickerDialog.GetNowValue();

		// Values below 1 become 1 with no message and skip the limit checks.
		if(this.buySellNum < 1) // 1未満はありえないので、補正
		{
			this.buySellNum = 1;

		} else {
			int ownNum = this.dialogItem.AmountNum;
			MenuRecordItemBase record = this.dialogItem.SelectRecord;
			// Records without shop data count each unit as one item.
			int quantity = 1;
			if(record.shopItemData != null) {
				quantity = record.shopItemData.quantity;
			}
			string errorMessage = null;
			if(this.dialogItem.IsBuy)
			{
				if(record.IsStackable) {
					// スタックオーバー
					int maxStackCount = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue; // スタックの上限
					// Integer division gives the most whole units that fit under the stack limit.
					// If the limit were 99, with 90 owned and a quantity of 4, (99-90)/4 = 2, so
					// picking 3 shows the message with 2.
					int canBuyCount = (maxStackCount - ownNum) / quantity;
					if(this.buySellNum > canBuyCount) {
						// A holding already above the limit would give a negative count, so the
						// message shows 0 instead.
						canBuyCount = System.Math.Max(canBuyCount, 0);
						errorMessage = MenuUtility.GetText("C_MENU_BUYSELL_BUY_NUM_STACK_OVER", canBuyCount);
					}
				}
				// Checked after the stack rule, so when both fail the purchase-limit message
				// replaces the stack message. On purchase the count itself is left as picked.
				if (record.IsPurchaseLimit) {
					int possiblePurchaseNum = record.PossiblePurchaseNum;
					if (this.buySellNum > possiblePurchaseNum) {
						errorMessage = MenuUtility.GetText ("C_MENU_BUYSELL_BUY_NUM_LIMIT_OVER", possiblePurchaseNum);
					}
				}
			}
			else
			{
				// 現在の持ち数を上限にしておく
				if(this.buySellNum > ownNum) {
					errorMessage = MenuUtility.GetText("C_MENU_BUYSELL_SELL_NUM_OVER", ownNum);
					// A sale over the holding is clamped to the holding, as well as showing the
					// message.
					this.buySellNum = ownNum;
				}
			}
			if(errorMessage != null) {
				// The message dialog is shown, waited on and destroyed while the picker is still
				// open. The frame waits come before showing and after destroying it.
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(errorMessage);
				yield return MenuDefs.EndOfFrame;
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog)); // 他のダイアログを待たないとえらーになってしまう
				MenuUtility.Destroy(dialog.gameObject);
				yield return MenuDefs.EndOfFrame;
			}
		}

		// 表示を更新
		this.Renew();
			
		// ドラムピッカー非表示
		this.drumPickerDialog.ReqDispOut();
		while(this.drumPickerDialog.IsDispOutEnd() == false)
		{
			yield return MenuDefs.EndOfFrame;
		}

		menu.RetControl(); //コントロールを戻す
		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmountSubInputAmount.OnClickDrumPickerDialogButton1() E");
	}
	
	// ドラムピッカーのキャンセル
	internal IEnumerator OnClickDrumPickerDialogButton2()
	{
		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmountSubInputAmount.OnClickDrumPickerDialogButton2() S");
		
		// コントロール変化
		MenuContentBase menu = this.dialogItem.MenuContent;
		menu.SetControl(false); // ここでタッチを拒否しないと、通信中のダブルクリックや、遷移に時間のかかる項目をすり抜けてしまう
		
		// ドラムピッカー非表示
		this.drumPickerDialog.ReqDispOut();
		while(this.drumPickerDialog.IsDispOutEnd() == false)
		{
			yield return MenuDefs.EndOfFrame;
		}

		menu.RetControl(); //コントロールを戻す
		if(Debug.logMenu) Debug.LogWithTimestamp ("MenuDialogItemSubInputAmountSubInputAmount.OnClickDrumPickerDialogButton2() E");
	}
}
