/*
 * Fills one dialog page for a selected item, showing purchase figures or sale-and-use figures
 * depending on the owning dialog's IsBuy flag. Init sets the fixed parts once (name, icon, rarity,
 * description, money marks) and then calls Renew. ReqDisp also calls Renew each time the page is
 * shown, so the labels, button groups and boost timer are rebuilt from the dialog's current
 * values. Both renew paths reduce the buttons to one integer state, 0 to 3, and each state turns
 * on exactly one of four button groups. The click coroutines lock the menu content, hand over to
 * the next dialog step and then release the lock.
 */
using UnityEngine;
using System.Collections;

/* ----------------------------------------------------------------------------------- */
//CLASS   : MenuDialogItemSubChooseToDo
/* ----------------------------------------------------------------------------------- */
// 概　要：アイテムダイアログ、「売る・買う」選択
/* ----------------------------------------------------------------------------------- */
[System.Serializable]
internal sealed class MenuDialogItemSubChooseToDo : MenuDialogItemSubBase
{
	/* ------------------------------------------------------- */
	// PRIVATE						: 表示用プレハブパス
	/* ------------------------------------------------------- */
	internal static readonly string PREFAB_NAME	= "Menu/Common/MenuDialogItem/MenuDialogItemSubChooseToDo";
	private static readonly float NameMaxW		= 360f;

	/// <summary>
	/// Instantiates the prefab at PREFAB_NAME under parent and returns its component. Renew reads
	/// dialogItem, which is only available after Init, so Init has to run before the page is
	/// renewed or shown.
	/// </summary>
	internal static MenuDialogItemSubChooseToDo Create( GameObject parent )
	{
		return MenuUtility.CreateFromPrefab<MenuDialogItemSubChooseToDo>(parent,PREFAB_NAME);
	}

	[SerializeField]
	private RarityWindowSetter rarityWindow = null;

	[SerializeField]
	private ItemIconSetter itemIcon = null;

	// 名前（背景とか）
	[SerializeField]
	private UISprite	spriteNameBase;

	// 名前
	[SerializeField]
	private UILabel		labelName;

	// 所持数ラベル
	[SerializeField]
	private UILabel		labelAmountNum;

	// 所持数
	[SerializeField]
	private UILabel		labelAmountNumValue;

	// カテゴリ名
	[SerializeField]
	private UILabel		labelCategory;

	// 追加説明文
	[SerializeField]
	private UILabel		labelDescription;

	// レアリティスプライト
	[SerializeField]
	private UISprite	spriteRarity;

	// デイリースプライト
	[SerializeField]
	private UISprite	spriteDaily;

	// 売値 タイトル・金額
	[SerializeField]
	private GameObject	groupInfoPrice;
	[SerializeField]
	private UILabel		labelInfoPriceTitle;
	[SerializeField]
	private UILabel		labelInfoPriceValue;

	// 1個売る場合の売値 少数の場合もこちらを使う
	[SerializeField]
	private GameObject	groupInfoPriceOne;
	[SerializeField]
	private UILabel		labelInfoPriceOneTitle;
	[SerializeField]
	private UILabel		labelInfoPriceOneValueBefore;
	[SerializeField]
	private UILabel		labelInfoPriceOneValueAfter;

	// すべて売る場合の売値
	[SerializeField]
	private GameObject	groupInfoPriceAll;
	[SerializeField]
	private UILabel		labelInfoPriceAllTitle;
	[SerializeField]
	private UILabel		labelInfoPriceAllValueBefore;
	[SerializeField]
	private UILabel		labelInfoPriceAllValueAfter;

	// エメラルド売値
	[SerializeField]
	private GameObject	groupInfoPriceSymbol;
	[SerializeField]
	private UILabel		labelInfoPriceSymbolTitle;
	[SerializeField]
	private UILabel		labelInfoPriceSymbolValueBefore;
	[SerializeField]
	private UILabel		labelInfoPriceSymbolValueAfter;
	[SerializeField]
	private UISprite	spriteInfoPriceSymbolMark;

	[SerializeField]
	private UILabel		labelDontSell;					// アイテムが売れない事を示すラベル

	[SerializeField]
	private GameObject	groupInfoUpper;					// すべて残す・1個売る部分情報
	[SerializeField]
	private GameObject	groupInfoLower;					// アイテムが使えるかどうか部分情報
	[SerializeField]
	private UISprite	spriteLine;						// ライン
	[SerializeField]
	private UILabel		labelMessage;					// メッセージ

	[SerializeField]
	private GameObject	groupInfoUse;					// 使用制限情報
	[SerializeField]
	private UILabel		labelInfoUseValue;

	[SerializeField]
	private UILabel		labelRecipeFailureNum;			// レシピの失敗回数
	[SerializeField]
	private UILabel		labelRecipeSynthSuccessRate;	// レシピの成功率

	// 下部ボタン
	[SerializeField]
	private GameObject	groupButtonSingle;				// シングルボタン
	[SerializeField]
	private GameObject	groupButtonDoubleBuySell;		// ダブル売る買うボタン
	[SerializeField]
	private GameObject	groupButtonDoubleUse;			// ダブルについて使うボタン
	[SerializeField]
	private GameObject	groupButtonTripple;				// トリプルボタン
	[SerializeField]
	private UISprite	spriteButtonDoubleBuySell;		// ダブル売る買うボタンスプライト
	[SerializeField]
	private UISprite	spriteButtonTrippleBuySell;		// トリプル売る買うボタンスプライト
	[SerializeField]
	private MenuButtonSetterSimple	buttonDoubleUse;	// ダブル専用ボタン
	[SerializeField]
	private MenuButtonSetterSimple	buttonTrippleUse;	// トリプル専用ボタン
	[SerializeField]
	private UISprite	spriteButtonDoubleUse;			// ダブル専用ボタンスプライト
	[SerializeField]
	private UISprite	spriteButtonTrippleUse;			// トリプル専用ボタンスプライト

	[SerializeField]
	private UISprite	spriteMoneyMark1;				// マネーマーク
	[SerializeField]
	private UISprite	spriteMoneyMark2;				// マネーマーク
	[SerializeField]
	private UISprite	spriteMoneyMark3;				// マネーマーク

	/// <summary>
	/// Created lazily by RenewSell while the selected record is an active boost item, and destroyed
	/// there otherwise. Keeping it across Renew calls means at most one timer hangs under the use
	/// label.
	/// </summary>
	private MenuBoostTimer boostTimer;

	/* ------------------------------------------------------- */
	// Inisialize
	/* ------------------------------------------------------- */
	internal override void Init( MenuDialogItem dialogItem )
	{
		_Log.W("MenuDialogItemSubChooseToDo.Init() S");

		// Must come first, because the lines below read this.dialogItem.SelectRecord.
		base.Init( dialogItem );

		MenuRecordItemBase item		= this.dialogItem.SelectRecord;

		// 名前を設定
		SetNameBase		( spriteNameBase, item.itemData );
		rarityWindow.SetRarity	( item.itemData );
		itemIcon.ReqSet			( item );
		SetLabelName	( labelName,NameMaxW );

		// テロップ
		string description	= item.GetDescriptionForDialog();
		// House descriptions are assigned unchanged. Every other category is passed through
		// MenuUtility.WrapText with the label and a width of 540.
		if ( item.itemData.category_id == ItemCategory.House )
		{
			labelDescription.text	= description;
		}
		else
		{
			labelDescription.text	= MenuUtility.WrapText( description, labelDescription, 540 );
		}

		MenuUtility.ChangeSpriteTexture( spriteRarity, MenuUtility.GetRarityTextureName(item.itemData) );
		// The rarity sprite is hidden for consumable items. Because of the && short-circuit, the
		// daily flag is only read from consumableItemData when the category is Consumable.
		spriteRarity.gameObject.SetActive(!MenuUtility.IsItemConsumable( item.itemData ));
		spriteDaily.gameObject.SetActive( item.itemData.category_id == ItemCategory.Consumable && item.itemData.consumableItemData.daily.GetSystemBool() );

		// All three money mark sprites take the same texture name from the record, so every price
		// row shows the same currency mark.
		MenuUtility.ChangeSpriteTexture( spriteMoneyMark1, item.StrMoneyMarkName );
		MenuUtility.ChangeSpriteTexture( spriteMoneyMark2, item.StrMoneyMarkName );
		MenuUtility.ChangeSpriteTexture( spriteMoneyMark3, item.StrMoneyMarkName );

		// ガチャコンテンツか
		bool blGacha = ( MenuUtility.GetNowMenuContent() as GachaContent );
		if( blGacha )
		{
			// ダイアログ上部テキストを非表示
			groupInfoUpper.SetActive( false );
			groupInfoLower.SetActive( false );

			// ラインを非表示
			spriteLine.gameObject.SetActive( false );
		}

		Renew();

		_Log.W("MenuDialogItemSubChooseToDo.Init() E");
	}

	/* ------------------------------------------------------- */
	// Renew
	/* ------------------------------------------------------- */
	internal override void Renew()
	{
		base.Renew();

		// Chooses the mode. Both branches rewrite the shared labels and button groups, which is
		// why Renew can be called repeatedly.
		if( dialogItem.IsBuy )
		{
			// 購入時
			RenewBuy();
		}
		else
		{
			// 売却時
			RenewSell();
		}
	}

	/* ------------------------------------------------------- */
	// RenewBuy
	/* ------------------------------------------------------- */
	private void RenewBuy()
	{
		MenuRecordItemBase record	= dialogItem.SelectRecord;
		int amountNum				= dialogItem.AmountNum;
		int price					= dialogItem.PriceValue;

		// コロン
		string stCori			= MenuUtility.GetText( "C_MENU_COMMON_CORON" );

		// エメラルドで売値初期化
		string stPrice;

		// 購入前のお金
		long beforeMoney	= dialogItem.BeforeMoney;
		// Example: with 1,000 before and a price of 300, 700 is shown. With a price of 1,200 the
		// result is -200, which is shown in red further down, and the buy button group is not
		// offered.
		long afterMoney		= beforeMoney - price;

		// ボタン表示用のステート（0:シングル 1:ダブル売る買う 2:ダブル使う 3:トリプル）
		bool blGacha	= ( MenuUtility.GetNowMenuContent() as GachaContent );
		// Only states 0 (single) and 1 (double buy/sell) occur in buy mode. Gacha forces 0, and a
		// price that cannot be afforded also leaves 0.
		int buttonState	= 0;
		if( blGacha )
		{
			// ガチャダイアログ中なら単体のみを表示させる
			buttonState	= 0;
		}
		else if( afterMoney >= 0 )
		{
			// 購入できるのでダブル売る買うボタン
			buttonState	= 1;
		}

		// カテゴリを取得
		ItemCategory category	= record.itemData.category_id;

		// マテリアルか消費アイテム
		bool blMatCon	= ( category == ItemCategory.Consumable || category == ItemCategory.Material );

		// 現在持ってる数
		labelAmountNum.text			= MenuUtility.GetText( "C_MENU_COMMON_OWNED_NUM" );
		// The base class's GetStrAmountNum formats the count here, while RenewSell uses plain
		// concatenation.
		labelAmountNumValue.text	= GetStrAmountNum( amountNum );

		// カテゴリ表示
		labelCategory.text			= record.StrCategoryName;

		// Exactly one of the owned count or the category name is visible: the count for
		// consumables and materials, the category for everything else.
		labelAmountNum.gameObject.SetActive( blMatCon );
		labelAmountNumValue.gameObject.SetActive( blMatCon );
		labelCategory.gameObject.SetActive( !blMatCon );

		// ラベル表示
		labelInfoPriceTitle.text		= MenuUtility.GetText( "C_MENU_COMMON_PRICE" );
		// The "#,0" format inserts group separators of the current culture, for example 12345
		// becomes 12,345.
		labelInfoPriceValue.text		= price.ToString("#,0");

		// １個の場合
		labelInfoPriceOneTitle.text			= MenuUtility.GetText( "C_MENU_DIALOG_ITEM_BUY_ONE" ) + stCori;
		labelInfoPriceOneValueBefore.text	= beforeMoney.ToString("#,0");

		// 購入後金額
		stPrice = afterMoney.ToString("#,0");
		if( afterMoney < 0 )
		{
			// 赤色で表示
			stPrice = MenuUtility.TextColorRed + stPrice;
		}
		labelInfoPriceOneValueAfter.text	= stPrice;

		// エメラルドで売れない
		labelDontSell.text	= string.Empty;

		// メッセージ
		string stMessage;
		// Prefixes the item name through one text key, then appends the buy question from another.
		stMessage	= MenuUtility.GetText( "C_MENU_BUYSELL_ITEM_WO", record.StrName );
		stMessage	+= MenuUtility.GetText( "C_MENU_DIALOG_ITEM_BUY?" );

		labelMessage.text	= stMessage;

		// The string is reused as a sprite name, and both the double and triple buy/sell buttons
		// get the same texture.
		stMessage	= "ButtonBuy";
		MenuUtility.ChangeSpriteTexture( spriteButtonDoubleBuySell,  stMessage, 187, 75 );
		MenuUtility.ChangeSpriteTexture( spriteButtonTrippleBuySell, stMessage, 187, 75 );

		groupButtonSingle.SetActive( (buttonState==0) );
		groupButtonDoubleBuySell.SetActive( (buttonState==1) );
		groupButtonDoubleUse.SetActive( (buttonState==2) );
		groupButtonTripple.SetActive( (buttonState==3) );

		// In buy mode only the price and the one-item rows are shown. The all-items, symbol and
		// use rows are hidden.
		groupInfoUse.SetActive( false );
		groupInfoPrice.SetActive( true );
		groupInfoPriceOne.SetActive( true );
		groupInfoPriceAll.SetActive( false );
		groupInfoPriceSymbol.SetActive( false );

		// groupInfoLower sits at -115 when a message is present and moves to -95 when the message
		// label is empty. RenewSell repeats the same rule.
		float posY	= -115f;
		if( string.IsNullOrEmpty( labelMessage.text ) )
		{
			// cantで上記の組み直しした際に表記の位置がズレたので処理を合わせる
			posY = -95f;
		}

		MenuUtility.SetLocalPositionY( groupInfoLower, posY );
	}

	/* ------------------------------------------------------- */
	// RenewSell
	/* ------------------------------------------------------- */
	private void RenewSell()
	{
		// 合成装備かどうか
		bool blitemSynth = ( MenuUtility.GetNowMenuContent() as ItemSynthContent );

		MenuRecordItemBase record	= dialogItem.SelectRecord;
		int amountNum				= dialogItem.AmountNum;
		int price					= dialogItem.PriceValue;

		// 売れるかどうかを確認
		bool blCanSell	= record.IsSellable && (!blitemSynth);

		// 個数
		bool	blStackable		= record.IsStackable;

		// 使えるかどうかを確認
		bool blCanUse	= record.IsUseable && (!record.IsBoxExtensionFull) && (!blitemSynth);

		// 家具かどうか
		bool blHouse = record.IsHouse;

		// 家に設置されているかどうか
		bool blEquipped	= GameManager.UserData.ReferenceValue.house.IsEquipped( record.ownedData );

		// コロン
		string stCori			= MenuUtility.GetText( "C_MENU_COMMON_CORON" );

		string stDS;

		// ブーストアイテムかどうか
		bool blBoostItem = false;
		// The boost flag needs all of these: IsBoost, consumable data present, and IsUseBoostItem
		// true for its category. It later drives the timer, the message and the disabled use
		// buttons.
		if( record.IsBoost && record.itemData.consumableItemData != null )
		{
			UserBoostCategory ubc = record.itemData.consumableItemData.GetUserBoostCategory();
			if( MenuUtility.IsUseBoostItem( ubc ) )
			{
				blBoostItem = true;
			}
		}

		// 転職用データ
		RaidJobData currentJobData = null;
		RaidJobData targetJobData = null;
		// The current job comes from the raid status job_id and the target job from the item id.
		// When they match, the item cannot be used, and the target name is later shown in red.
		if( record.IsJobChange )
		{
			currentJobData = RaidJobDatabase.Get( (int)GameManager.RaidStatusData.ReferenceValue.user_raid.job_id );
			targetJobData = RaidJobDatabase.GetChangeJob( record.itemData.id );
			if( currentJobData.id == targetJobData.id )
			{
				//同職の場合はpapiにリクエストしない
				blCanUse = false;
			}
		}

		// カテゴリを取得
		ItemCategory category	= record.itemData.category_id;

		// マテリアルか消費アイテム
		bool blMatCon	= ( category == ItemCategory.Consumable || category == ItemCategory.Material );

		// 現在持ってる数
		labelAmountNum.text			= MenuUtility.GetText( "C_MENU_COMMON_OWNED_NUM" );
		labelAmountNumValue.text	= "" + amountNum;

		// カテゴリ表示
		labelCategory.text			= record.StrCategoryName;

		labelAmountNum.gameObject.SetActive( blMatCon );
		labelAmountNumValue.gameObject.SetActive( blMatCon );
		labelCategory.gameObject.SetActive( !blMatCon );

		// 上側
		stDS		= string.Empty;
		// Outside synthesis selection, an unsellable item shows the no-sell notice. During
		// synthesis the notice stays empty even though blCanSell is false.
		if( !blCanSell && !blitemSynth )
		{
			stDS	= MenuUtility.GetText( "C_MENU_DIALOG_ITEM_NO_SELL" );
		}
		labelDontSell.text			= stDS;

		// メッセージ
		string stMessage;
		// Priority order: synthesis clears the message; furniture gets a place or remove text
		// depending on whether it is placed; usable items get the use prompt; everything else,
		// including items that are sellable but not usable, ends with an empty message.
		if( blitemSynth )
		{
			// 素材選択中なら説明文を消す
			labelMessage.text		= string.Empty;
		}
		else if( blHouse )
		{
			// 家に設置されているかどうかでところてん式のテキストを返すように変更
			if( blEquipped )
			{
				stMessage	= MenuUtility.GetText( "C_MENU_BUYSELL_UNLOCATION", record.StrName );
			}
			else
			{
				stMessage	= MenuUtility.GetText( "C_MENU_BUYSELL_LOCATION", record.StrName );
			}
			labelMessage.text			= stMessage;
		}
		else if( blCanSell || blCanUse )
		{
			stMessage				= string.Empty;
			if( blCanUse )
			{
				stMessage		= MenuUtility.GetText( "C_MENU_BUYSELL_ITEM_WO", record.StrName );
				stMessage		+= MenuUtility.GetText( "C_MENU_DIALOG_ITEM_USE?" );

				stMessage		+= " ";

				if( blBoostItem )
				{
					UserBoostCategory ubc = record.itemData.consumableItemData.GetUserBoostCategory();
					// This is an assignment, not an append, so for an active boost item the boost
					// text replaces the whole use prompt.
					stMessage	= MenuUtility.GetText( "C_MENU_BUYSELL_END_USE_NO_BOOST", ubc.GetNameText() );
				}
			}
			labelMessage.text		= stMessage;
		}
		else
		{
			labelMessage.text			= string.Empty;
		}

		// 合成レシピ用
		bool blSynthRecipe = record.IsSynthRecipe;
		// Example: probability 30, failure 70, increment 2, max 10 and 7 failures give an
		// increment of 14, which is capped to 10. The rate is 0.3 + 0.10 = 0.4, so "40.0" is
		// shown.
		if( blSynthRecipe )
		{
			OwnedItemSynthRecipeData recipe = record.ownedData as OwnedItemSynthRecipeData;
			if( recipe != null )
			{
				int failedCount = recipe.failed_count;

				string stSuccessRate;
				ItemSynthRecipeData data = ItemSynthRecipeDatabase.Get( record.ownedData.item_id );
				float increment = data.probability_increment * failedCount;
				// Caps the accumulated bonus at probability_increment_max, however many failures
				// have been recorded.
				if( increment > data.probability_increment_max )
				{
					increment = data.probability_increment_max;
				}
				float successRate = 0;
				// When both weights are 0 the base rate stays 0, so only the failure bonus counts,
				// and the division by zero is avoided.
				int allProb = data.probability + data.probability_failure;
				if( allProb != 0 )
				{
					successRate = ( (float)data.probability / (float)allProb );
				}
				// The increment is treated as percentage points, so 10 adds 0.10 before the 0..1
				// clamp.
				successRate += ( increment / 100 );
				successRate = Mathf.Clamp( successRate, 0f, 1f );
				successRate *= 100f;
				int	d0,d1;
				// InvariantCulture guarantees '.' as the separator, so Split yields two parts.
				// Only the first decimal digit is kept, without rounding: 33.3333 becomes "33.3".
				string[] stFloat = (string.Format( System.Globalization.CultureInfo.InvariantCulture, "{0:F9}", successRate )).Split( '.' );
				d0 = int.Parse( stFloat[0] );
				d1 = int.Parse( stFloat[1].Substring(0,1) );

				stSuccessRate = string.Empty + d0 + "." + d1;

				labelRecipeFailureNum.text = MenuUtility.GetText(
					"C_MENU_DIALOG_ITEM_RECIPE_FAILED_NUM", failedCount
				);
				labelRecipeSynthSuccessRate.text = MenuUtility.GetText(
					"C_MENU_DIALOG_ITEM_RECIPE_SUCCESS_RATE", stSuccessRate
				);
			}
		}
		// Visibility follows IsSynthRecipe alone. The texts are only rewritten when the owned data
		// casts to OwnedItemSynthRecipeData.
		labelRecipeFailureNum.gameObject.SetActive( blSynthRecipe );
		labelRecipeSynthSuccessRate.gameObject.SetActive( blSynthRecipe );

		// 所持エメラルド
		long beforeMoney	= dialogItem.BeforeMoney;

		long	maxMoney;
		// The game constant read here caps the money results shown after a sale.
		maxMoney = Database<GameConstantDatabase,GameConstantData>.Get( "MAX_GILL" ).LongValue;

		// 使用系
		string stUseBefore, stUseAfter;

		long afterMoney;
		// The use line shows three kinds of pairs. Job change shows the current job and the target
		// job. Furniture shows the currently visible item of that house category and either the
		// default item (when removing) or this item (when placing). Any other item shows the base
		// class's before and after values.
		if( record.IsJobChange )
		{
			// 転職の場合は職業の情報を表示
			stUseBefore		= currentJobData.name;
			stUseAfter		= targetJobData.name;
			//↑色を判別しないとわかりにくいので判別で変更
			if( blCanUse == false )
			{
				stUseAfter		= MenuUtility.TextColorRed + stUseAfter;
			}
		}
		else if( blHouse )
		{
			// 家具の場合は別情報を表示
			HouseItemData equipped	= GameManager.UserData.ReferenceValue.house.GetVisibleItemData( record.itemData.houseItemData.house_category_id );
			stUseBefore		= equipped.name;
			if( record.itemData.houseItemData != null )
			{
				if( blEquipped )
				{
					// 外す場合はデフォルトにもどる
					HouseItemData def	= GameManager.UserData.ReferenceValue.house.GetDefaultItemData( record.itemData.houseItemData.house_category_id );
					stUseAfter	= def.name;
				}
				else
				{
					stUseAfter	= record.itemData.houseItemData.name;
				}
			}
			else
			{
				stUseAfter		= "";
			}
		}
		else
		{
			// 使用時の変化量
			stUseBefore		= GetStrUseBeforeNum();
			stUseAfter		= GetStrUseAfterNum();
		}
		// The before part is followed by TextColorWhite, so a red or other color prefix on
		// stUseAfter does not leak back into the before part.
		labelInfoUseValue.text					= dialogItem.StrInfoEffectTitle + stUseBefore + MenuUtility.TextColorWhite + " → " + stUseAfter;

		// boostがついているならタイマー表示にしておく
		if( blBoostItem )
		{
			// The timer is created once, parented next to the use label at x = -160 with the same
			// depth. Its callback calls Renew so the page refreshes when it fires.
			if( boostTimer == null )
			{
				UserBoostCategory ubc = record.itemData.consumableItemData.GetUserBoostCategory();
				UserBoostData ubd = MenuUtility.GetUseItemBoostData( ubc );
				boostTimer = MenuUtility.CreateBoostTimer( labelInfoUseValue.transform.parent.gameObject,
					ubd, spriteRarity.atlas, new Vector3(-160,0,0), labelInfoUseValue.depth, delegate()
					{
						// 今回使っているのでリニューし直す
						Renew();
					}
				);
			}

			// The timer takes the place of the use text, so the label is emptied.
			labelInfoUseValue.text = string.Empty;
		}
		//ブーストアイテムを使用していない時はタイマーを表示しないようにしておく
		else if( boostTimer != null )
		{
			// Destroying the timer and nulling the field lets a later boost item create a fresh
			// timer.
			GameObject.Destroy( boostTimer.gameObject );
			boostTimer = null;
		}

		// 上側

		labelInfoPriceTitle.text		= MenuUtility.GetText( "C_MENU_COMMON_SELL_PRICE" );
		labelInfoPriceValue.text		= price.ToString("#,0");

		// １個の場合
		labelInfoPriceOneTitle.text			= MenuUtility.GetText( "C_MENU_DIALOG_ITEM_SELL_ONE" ) + stCori;

		// 所持金
		labelInfoPriceOneValueBefore.text	= beforeMoney.ToString("#,0");
		// 所持金＋販売額
		afterMoney	= beforeMoney + price;
		string afterColorStr = string.Empty;
		if( afterMoney > maxMoney )
		{
			afterMoney = maxMoney;
			// 得られるエメラルドが最大を超える場合は黄色表示
			afterColorStr = MenuUtility.TextColorYellow;
		}
		labelInfoPriceOneValueAfter.text	= afterColorStr + afterMoney.ToString("#,0");

		// 全部売る
		labelInfoPriceAllTitle.text					= MenuUtility.GetText( "C_MENU_DIALOG_ITEM_SELL_ALL" ) + stCori;
		// 所持金
		labelInfoPriceAllValueBefore.text	= beforeMoney.ToString("#,0");
		// 所持金＋販売額
		afterMoney	= beforeMoney + ( price * amountNum );
		string allAfterColorStr = string.Empty;
		if( afterMoney > maxMoney )
		{
			afterMoney = maxMoney;
			// 得られるエメラルドが最大を超える場合は黄色表示
			allAfterColorStr = MenuUtility.TextColorYellow;
		}
		labelInfoPriceAllValueAfter.text	= allAfterColorStr + afterMoney.ToString("#,0");

		// シンボル売値
		int priceSymbol		= dialogItem.PriceSymbolValue;

		// エメラルド
		int beforeEmerlard	= dialogItem.BeforeSymbol;
		// Unlike money, the symbol total shown is the raw sum. Exceeding MAX_STACK_COUNT only
		// turns it yellow.
		int maxEmerald		= Database<GameConstantDatabase,GameConstantData>.Get( "MAX_STACK_COUNT" ).IntValue;
		labelInfoPriceSymbolTitle.text					= MenuUtility.GetText( "C_MENU_BUYSELL_SELL_SYMBOL_PRICE" ) + stCori;

		// 所持金
		labelInfoPriceSymbolValueBefore.text			= beforeEmerlard.ToString("#,0");

		// 所持金＋販売額
		int afterEmerald	= beforeEmerlard + priceSymbol;
		string stAfterColor = string.Empty;
		if( afterEmerald > maxEmerald )
		{
			stAfterColor = MenuUtility.TextColorYellow;
		}
		labelInfoPriceSymbolValueAfter.text				= stAfterColor + afterEmerald.ToString("#,0");

		// 売却時のエメラルドのマーク表示
		string stSp	= string.Empty;
		// Only the Silver, Gold and Agito types change the mark sprite. Any other type leaves the
		// previous texture in place.
		if( record.SellSymbolType == SymbolType.Silver )
		{
			stSp = "MarkSilverSymbol";
		}
		else if( record.SellSymbolType == SymbolType.Gold )
		{
			stSp = "MarkGoldSymbol";
		}
		else if( record.SellSymbolType == SymbolType.Agito)
		{
			stSp	= "MarkAgitoSymbol";
		}

		if( !string.IsNullOrEmpty( stSp ) )
		{
			MenuUtility.ChangeSpriteTexture( spriteInfoPriceSymbolMark, stSp );
		}

		MenuUtility.ChangeSpriteTexture( spriteButtonDoubleBuySell, "ButtonSellNon", 187, 75 );
		MenuUtility.ChangeSpriteTexture( spriteButtonTrippleBuySell, "ButtonSellNon", 187, 75 );

		// ガチャコンテンツ
		bool blGachaContent = ( MenuUtility.GetNowMenuContent() as GachaContent );

		// Outside gacha, the state depends on sellability and use. Sellable with a use or
		// furniture action gives 3 (triple). Sellable alone gives 1. Not sellable but usable or
		// furniture gives 2. Neither gives 0. Gacha always gives 0.
		int groupState = 0;
		if( blGachaContent )
		{
			groupState = 0;
		}
		else
		{
			if( blCanSell )
			{
				if( ( blHouse ) || ( blCanUse ) )
				{
					groupState = 3;
				}
				else
				{
					groupState = 1;
				}
			}
			else
			{
				if( blHouse || blCanUse )
				{
					groupState = 2;
				}
				else
				{
					groupState = 0;
				}
			}
		}

		groupButtonSingle.SetActive( ( groupState == 0 ) );
		groupButtonDoubleBuySell.SetActive( ( groupState == 1 ) );
		groupButtonDoubleUse.SetActive( ( groupState == 2 ) );
		groupButtonTripple.SetActive( ( groupState == 3 ) );

		// 下
		// ブーストアイテム使用中は使うボタンを押せないようにする
		bool blTouch = true;
		if( blBoostItem )
		{
			blTouch = false;
		}
		buttonDoubleUse.SetTouch( blTouch );
		buttonTrippleUse.SetTouch( blTouch );
		spriteButtonDoubleUse.color = blTouch ? Color.white : Color.gray;

		// Unplaced furniture shows the place texture. Placed furniture shows the take-off texture,
		// sized for both buttons from the double button's width and height.
		if ( blHouse )
		{
			if ( !GameManager.UserData.ReferenceValue.house.IsEquipped(record.ownedData) )
			{
				MenuUtility.ChangeSpriteTexture( spriteButtonDoubleUse, "ButtonLocate" );
				MenuUtility.ChangeSpriteTexture( spriteButtonTrippleUse, "ButtonLocate" );
			}
			else
			{
				MenuUtility.ChangeSpriteTexture( spriteButtonDoubleUse, "uiButtonTakeoff", spriteButtonDoubleUse.width, spriteButtonDoubleUse.height );
				MenuUtility.ChangeSpriteTexture( spriteButtonTrippleUse, "uiButtonTakeoff", spriteButtonDoubleUse.width, spriteButtonDoubleUse.height );
			}
		}
		spriteButtonTrippleUse.color = blTouch ? Color.white : Color.gray;

		// Infoの表示非表示
		groupInfoUse.SetActive( ( blCanUse && !record.IsLooksChange )||( blHouse ) );
        groupInfoPrice.SetActive( blCanSell );
        groupInfoPriceOne.SetActive( blCanSell );
        groupInfoPriceAll.SetActive( ( blCanSell && blStackable ) );

		bool blSw = false;
		if( record.SellSymbolPrice > 0 )
		{
			blSw = true;
		}
		groupInfoPriceSymbol.SetActive( ( blCanSell && ( !blStackable && blSw ) ) );

		float posY	= -115f;
		if( string.IsNullOrEmpty( labelMessage.text ) )
		{
			// cantで上記の組み直しした際に表記の位置がズレたので処理を合わせる
			posY = -95f;
		}

		MenuUtility.SetLocalPositionY( groupInfoLower, posY );
	}

	/* ------------------------------------------------------- */
	// ReqDisp
	/* ------------------------------------------------------- */
	public override void ReqDisp( bool blIn, float addDelay )
	{
		// On show, the display position is x = -90, or 0 inside gacha. Renew runs on both show and
		// hide, before the base class starts the tween.
		if( blIn )
		{
			float posX = -90f;
			MenuContentBase menuCont = MenuUtility.GetNowMenuContent();
			if( menuCont is GachaContent )
			{
				posX = 0f;
			}
			menuTween.DispPos = new Vector3( posX, 0f, 0f );
		}

		// リニューを入れないとブーストアイテムの色々なものが残ってしまうので必要
		Renew();

		base.ReqDisp( blIn, addDelay );
	}

	/* ------------------------------------------------------- */
	// OnClickButtonBuySell
	/* ------------------------------------------------------- */
	internal IEnumerator OnClickButtonBuySell()
	{
		// Locks the menu content, waits until this page has finished hiding, then opens the amount
		// input for stackable items or the sell confirmation for single items. The lock is
		// released only after the next page has finished showing.
		_Log.W("MenuDialogItemSubChooseToDo.OnClickButtonBuySell() S");

		// 親に禁止をかけてもらう
		MenuContentBase menuContent	= dialogItem.MenuContent;
		menuContent.SetControl( false );

		MenuRecordItemBase record	= dialogItem.SelectRecord;
		bool	blStackable			= record.IsStackable;

		ReqDispOut();
		while( !IsDispOutEnd() ) yield return 0;

		// 個数アリ
		if( blStackable )
		{
			MenuDialogItemSubBase dialog	= dialogItem.subInputAmount;
			dialog.ReqDispIn();
			while( !dialog.IsDispInEnd() ) yield return 0;
		}
		// 個数なし
		else
		{
			bool isError = false;
			// The lambda copies the check result into isError. The confirmation opens only when
			// the stack-limit check reports no error, and otherwise this page stays hidden.
			yield return StartCoroutine( dialogItem.RunCheckSellBeforeSymbolStackLimit( (bool _isError) => { isError = _isError; } ) );
			if( isError == false )
			{
				dialogItem.subConfirmBuySellS.ReqDispIn();
				while( !dialogItem.subConfirmBuySellS.IsDispInEnd() ) yield return 0;
			}
		}

		// 使用禁止解除
		menuContent.RetControl();

		_Log.W("MenuDialogItemSubChooseToDo.OnClickButtonBuySell() E");
	}

	/* ------------------------------------------------------- */
	// OnClickButtonUse
	/* ------------------------------------------------------- */
	internal IEnumerator OnClickButtonUse()
	{
		// Keeps the menu content locked for the whole RunUseItem coroutine and releases it only
		// after the coroutine has completed.
		_Log.W("MenuDialogItemSubChooseToDo.OnClickButtonUse() S");

		// 親に禁止をかけてもらう
		MenuContentBase menuContent	= dialogItem.MenuContent;
		menuContent.SetControl( false );

		// エフェクトを再生
		yield return StartCoroutine( dialogItem.RunUseItem() );

		// 使用禁止解除
		menuContent.RetControl();

		_Log.W("MenuDialogItemSubChooseToDo.OnClickButtonUse() E");
	}
}
