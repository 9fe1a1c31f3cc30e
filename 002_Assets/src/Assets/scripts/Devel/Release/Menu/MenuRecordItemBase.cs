using UnityEngine;

/// <summary>
/// アイテム共通レコード基底クラス.
/// </summary>
[System.Serializable]
internal class MenuRecordItemBase : MenuRecordBase
{
	/// <summary>
	/// 名前最大幅.
	/// </summary>
	private static readonly float NameMaxW = 410f;

	/// <summary>
	/// ベース.
	/// </summary>
	[SerializeField]
	protected UISprite spriteBase;

	/// <summary>
	/// アイテムアイコン設定.
	/// </summary>
	[SerializeField]
	protected ItemIconSetter itemIcon;

	/// <summary>
	/// 名前.
	/// </summary>
	[SerializeField]
	protected UILabel labelName;

	/// <summary>
	/// 報酬情報.
	/// </summary>
	internal ItemData itemData;

	/// <summary>
	/// 所持情報.
	/// </summary>
	internal OwnedItemData ownedData;

	/// <summary>
	/// ショップ販売情報.
	/// </summary>
	internal ShopItemData shopItemData;

	/// <summary>
	/// プレミアムパック情報.
	/// </summary>
	internal PremiumItemData premiumItemData;

	/// <summary>
	/// ギルドポイント情報.
	/// </summary>
	internal GuildPointData guildPointData;

	/// <summary>
	/// 支払い方法種別.
	/// </summary>
	private PaymentMethodType paymentMethod = PaymentMethodType.Gill;

	/// <summary>
	/// 支払い方法名.
	/// </summary>
	private string strMoneyMarkName;

	/// <summary>
	/// 購入金額.
	/// </summary>
	private int buyPrice;

	/// <summary>
	/// 購入金額(割引価格).
	/// </summary>
	private int buyPriceDiscount;

	/// <summary>
	/// 売却金額.
	/// </summary>
	private int sellPrice = -1;

	/// <summary>
	/// 売却金額シンボル.
	/// </summary>
	private int sellSymbolPrice = -1;

	/// <summary>
	/// 売却金額シンボル種類.
	/// </summary>
	private SymbolType sellSymbolType = SymbolType.Non;

	/// <summary>
	/// 名前(レベルや上限値があれば付けられていてもいい).
	/// </summary>
	internal string StrName
	{
		// The label is read first because Init writes the owned, shop or premium name into it, so
		// that name wins over the catalogue name. Without a label, or before Init, it falls back
		// to itemData, then to empty.
		get
		{
			// UILabel
			if (labelName != null)
			{
				return labelName.text;
			}
			// データ情報
			if (itemData != null)
			{
				return itemData.name;
			}
			// 空文字
			return string.Empty;
		}
	}

	/// <summary>
	/// レベルと上限値.
	/// </summary>
	internal virtual string StrLvPerMax
	{
		get { return string.Empty; }
	}

	/// <summary>
	/// 現在のレベル値.
	/// </summary>
	internal virtual int LevelNow
	{
		get { return 0; }
	}

	/// <summary>
	/// レベル上限値.
	/// </summary>
	internal virtual int LevelMax
	{
		get { return 0; }
	}

	/// <summary>
	/// 装備コスト値.
	/// </summary>
	internal virtual int AbilityCost
	{
		get { return 0; }
	}

	/// <summary>
	/// レアリティカテゴリ.
	/// </summary>
	internal RarityCategory RarityCategory
	{
		// Requires itemData. There is no null check here, unlike StrName.
		get { return itemData.commonItemData.rarityCategory; }
	}

	/// <summary>
	/// 所持数.
	/// </summary>
	internal int ItemNum { get { return itemNum; } }

	/// <summary>
	/// 所持数.
	/// </summary>
	private int itemNum;

	/// <summary>
	/// 支払い方法種別.
	/// </summary>
	internal PaymentMethodType PaymentMethod
	{
		get { return paymentMethod; }
	}

	/// <summary>
	/// 支払い方法名.
	/// </summary>
	internal string StrMoneyMarkName
	{
		get { return strMoneyMarkName; }
	}

	/// <summary>
	/// 購入金額.
	/// </summary>
	internal int BuyPrice
	{
		get { return buyPrice; }
	}

	/// <summary>
	/// 購入金額(割引価格).
	/// </summary>
	internal int BuyPriceDiscount
	{
		get { return buyPriceDiscount; }
	}

	/// <summary>
	/// 売却金額.
	/// </summary>
	internal int SellPrice
	{
		get { return sellPrice; }
	}

	/// <summary>
	/// 売却金額シンボル.
	/// </summary>
	internal int SellSymbolPrice
	{
		get { return sellSymbolPrice; }
	}

	/// <summary>
	/// 売却金額シンボル種類.
	/// </summary>
	internal SymbolType SellSymbolType
	{
		get { return sellSymbolType; }
	}

	/// <summary>
	/// ショップ販売情報:購入上限数.
	/// </summary>
	private int PurchaseLimit
	{
		get { return purchaseLimit; }
	}

	/// <summary>
	/// ショップ販売情報:現在の購入済み数.
	/// </summary>
	internal int PurchaseTotal
	{
		get { return purchaseTotal; }
	}

	/// <summary>
	/// ショップ販売情報:現在の購入可能数.
	/// </summary>
	internal int PossiblePurchaseNum
	{
		get { return possiblePurchaseNum; }
	}

	/// <summary>
	/// ショップ販売情報:購入上限値が存在しているかどうか.
	/// </summary>
	internal bool IsPurchaseLimit
	{
		get { return isPurchaseLimit; }
	}

	/// <summary>
	/// 装備可能品かどうか.
	/// </summary>
	internal bool IsDispEquip
	{
		get { return isDispEquip; }
	}

	/// <summary>
	/// 売却可能かどうか.
	/// </summary>
	internal bool IsSellable
	{
		// sellPrice -1 is the "not sellable" sentinel set by Init. An item flagged isDispEquip is
		// never sellable, even when it has a price.
		get { return (SellPrice >= 0) && !isDispEquip; }
	}

	/// <summary>
	/// まとめて持てるかどうか.
	/// </summary>
	internal bool IsStackable
	{
		get { return isStackable; }
	}

	/// <summary>
	/// 所持データか.
	/// </summary>
	internal bool IsOwned
	{
		get { return ownedData != null; }
	}

	/// <summary>
	/// ショップデータか.
	/// </summary>
	internal bool IsShop
	{
		get { return shopItemData != null; }
	}

	/// <summary>
	/// プレミアムパックデータか.
	/// </summary>
	internal bool IsPremium
	{
		get { return premiumItemData != null; }
	}

	/// <summary>
	/// ギルドポイントデータか.
	/// </summary>
	internal bool IsGuild
	{
		get { return guildPointData != null; }
	}

	/// <summary>
	/// 消耗品か.
	/// </summary>
	internal bool IsConsumable
	{
		// These category checks read itemData directly, so they need a record initialised with
		// item data.
		get { return itemData.category_id == ItemCategory.Consumable; }
	}

	/// <summary>
	/// 素材か.
	/// </summary>
	internal bool IsMaterial
	{
		get { return itemData.category_id == ItemCategory.Material; }
	}

	/// <summary>
	/// 装備品か.
	/// </summary>
	internal bool IsEquippable
	{
		get { return itemData.category_id == ItemCategory.Equippable; }
	}

	/// <summary>
	/// 装備アビリティか.
	/// </summary>
	internal bool IsAbility
	{
		get { return itemData.category_id == ItemCategory.Ability; }
	}

	/// <summary>
	/// 絆アビリティか.
	/// </summary>
	internal bool IsAbilityBond
	{
		// IsAbility is tested first so abilityData is only read for ability items.
		get { return IsAbility && itemData.abilityData.category_id == AbilityCategory.SummonNpc; }
	}

	/// <summary>
	/// アイテム合成レシピか.
	/// </summary>
	internal bool IsSynthRecipe
	{
		get { return itemData.category_id == ItemCategory.ItemSynthRecipe; }
	}

	/// <summary>
	/// ハウスか.
	/// </summary>
	internal bool IsHouse
	{
		get { return itemData.category_id == ItemCategory.House; }
	}

	/// <summary>
	/// 現在ハウスとして設置されているか.
	/// </summary>
	internal bool IsHouseEquipped
	{
		// IsHouse short-circuits, so the house lookup only runs for house items.
		get { return IsHouse && GameManager.UserData.ReferenceValue.house.IsEquipped(ownedData); }
	}

	/// <summary>
	/// 使用可能か.
	/// </summary>
	internal bool IsUseable { get { return isUseable; } }

	/// <summary>
	/// 副武器強化素材か.
	/// </summary>
	internal bool IsReinforcementCatalyst
	{
		// IsConsumable guards the read of consumableItemData.
		get { return IsConsumable && itemData.consumableItemData.category_id == ConsumableItemCategory.ReinforcementCatalyst; }
	}

	/// <summary>
	/// 回復アイテム.
	/// </summary>
	internal bool IsRecover { get { return isRecover; } }

	/// <summary>
	/// 回復アイテム(行動力)かどうか.
	/// </summary>
	internal bool IsRecoverAction { get { return isRecoverAction; } }

	/// <summary>
	/// 回復アイテム(救助拠点の行動力)かどうか.
	/// </summary>
	private bool isRecoverRescue = false;

	/// <summary>
	/// 回復アイテム(救助拠点の行動力)かどうか.
	/// </summary>
	internal bool IsRecoverRescue { get { return isRecoverRescue; } }

	/// <summary>
	/// 回復アイテム(交易拠点の行動力)かどうか.
	/// </summary>
	internal bool IsRecoverTrade { get { return isRecoverTrade; } }

	/// <summary>
	/// ボックス拡張アイテム.
	/// </summary>
	internal bool IsBoxExtension { get { return isBoxExtension; } }

	/// <summary>
	/// アイテムボックス拡張.
	/// </summary>
	internal bool IsBoxExtensionItem { get { return isBoxExtensionItem; } }

	/// <summary>
	/// アビリティボックス拡張.
	/// </summary>
	internal bool IsBoxExtensionAbility { get { return isBoxExtensionAbility; } }

	/// <summary>
	/// デッキ枠拡張.
	/// </summary>
	internal bool IsBoxExtensionDeck { get { return isBoxExtensionDeck; } }

	/// <summary>
	/// ボックス拡張アイテム(最大値).
	/// </summary>
	internal bool IsBoxExtensionFull { get { return isBoxExtensionFull; } }

	/// <summary>
	/// ボックス拡張アイテム(加算数).
	/// </summary>
	internal int BoxAddNum { get { return boxAddNum; } }

	/// <summary>
	/// ボックス拡張アイテム(最大数).
	/// </summary>
	internal int BoxMaxNum { get { return boxMaxNum; } }

	/// <summary>
	/// ビジュアル変更アイテム.
	/// </summary>
	internal bool IsLooksChange { get { return isLooksChange; } }

	/// <summary>
	/// ビジュアル変更アイテム(初期化).
	/// </summary>
	internal bool IsJobChange { get { return isJobChange; } }

	/// <summary>
	/// ブーストアイテム.
	/// </summary>
	internal bool IsBoost { get { return isBoost; } }

	/// <summary>
	/// 経験値ブーストアイテム.
	/// </summary>
	internal bool IsBoostExp { get { return isBoostExp; } }

	/// <summary>
	/// ギルブーストアイテム.
	/// </summary>
	internal bool IsBoostGill { get { return isBoostGill; } }

	/// <summary>
	/// クラスポイントブーストアイテム.
	/// </summary>
	internal bool IsBoostClassPoint { get { return isBoostClassPoint; } }

	/// <summary>
	/// 商品カテゴリー名.
	/// </summary>
	internal string StrCategoryName { get { return strCategoryName; } }

	/// <summary>
	/// ショップ販売情報:購入上限数.
	/// </summary>
	private int purchaseLimit = 0;

	/// <summary>
	/// ショップ販売情報:現在の購入済み数.
	/// </summary>
	private int purchaseTotal = 0;

	/// <summary>
	/// ショップ販売情報:現在の購入可能数.
	/// </summary>
	private int possiblePurchaseNum = 0;

	/// <summary>
	/// ショップ販売情報:購入上限値が存在しているかどうか.
	/// </summary>
	private bool isPurchaseLimit = false;

	/// <summary>
	/// 装備可能品かどうか.
	/// </summary>
	protected bool isDispEquip = false;

	/// <summary>
	/// まとめて持てるかどうか.
	/// </summary>
	private bool isStackable = false;

	/// <summary>
	/// 使用可能かどうか.
	/// </summary>
	private bool isUseable = false;

	/// <summary>
	/// 回復アイテム(行動力)かどうか.
	/// </summary>
	private bool isRecoverAction = false;

	/// <summary>
	/// 回復アイテムかどうか.
	/// </summary>
	private bool isRecover = false;

	/// <summary>
	/// 回復アイテム(交易拠点の行動力)かどうか.
	/// </summary>
	private bool isRecoverTrade = false;

	/// <summary>
	/// ボックス拡張アイテムかどうか.
	/// </summary>
	private bool isBoxExtension = false;

	/// <summary>
	/// ボックス拡張アイテムかどうか.
	/// </summary>
	private bool isBoxExtensionItem = false;

	/// <summary>
	/// ボックス拡張アイテムかどうか.
	/// </summary>
	private bool isBoxExtensionAbility = false;

	/// <summary>
	/// ボックス拡張アイテムかどうか.
	/// </summary>
	private bool isBoxExtensionDeck = false;

	/// <summary>
	/// ボックス拡張アイテム(最大値).
	/// </summary>
	private bool isBoxExtensionFull = false;

	/// <summary>
	/// ボックス拡張アイテム(加算数).
	/// </summary>
	private int boxAddNum = 0;

	/// <summary>
	/// ボックス拡張アイテム(最大数).
	/// </summary>
	private int boxMaxNum = 0;

	/// <summary>
	/// ビジュアル変更アイテム.
	/// </summary>
	private bool isLooksChange = false;

	/// <summary>
	/// ビジュアル変更アイテム(初期化).
	/// </summary>
	private bool isJobChange = false;

	/// <summary>
	/// ブーストアイテムアイテムかどうか.
	/// </summary>
	private bool isBoost = false;

	/// <summary>
	/// 経験値ブーストアイテム.
	/// </summary>
	private bool isBoostExp = false;

	/// <summary>
	/// ギルブーストアイテム.
	/// </summary>
	private bool isBoostGill = false;

	/// <summary>
	/// クラスポイントブーストアイテム.
	/// </summary>
	private bool isBoostClassPoint = false;

	/// <summary>
	/// 商品カテゴリー名.
	/// </summary>
	private string strCategoryName = null;

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="clickEventTarget">The click event target.</param>
	internal virtual void Init(DataBasis data, GameObject clickEventTarget)
	{
		// 情報設定
		Init(data, clickEventTarget, true);
	}

	/// <summary>
	/// 情報を設定します.
	/// </summary>
	/// <param name="data">The data.</param>
	/// <param name="clickEventTarget">The click event target.</param>
	/// <param name="reqItemIconSet">アイテムアイコンをリクエストしますか？.</param>
	internal virtual void Init(DataBasis data, GameObject clickEventTarget, bool reqItemIconSet)
	{
		// 共通レコード初期化
		base.Init(clickEventTarget);

		// 情報の初期化
		itemData = null;
		// Every field is reset because a record can be initialised again with different data.
		// Without the reset, flags and prices from the previous item would carry over.
		ownedData = null;
		shopItemData = null;
		premiumItemData = null;
		guildPointData = null;
		paymentMethod = PaymentMethodType.Gill;
		strMoneyMarkName = null;
		buyPrice = 0;
		buyPriceDiscount = 0;
		sellPrice = -1;
		sellSymbolPrice = -1;
		sellSymbolType = SymbolType.Non;
		purchaseLimit = 0;
		purchaseTotal = 0;
		possiblePurchaseNum = 0;
		isPurchaseLimit = false;
		isDispEquip = false;
		isStackable = false;
		isUseable = false;
		isRecover = false;
		isRecoverAction = false;
		isRecoverRescue = false;
		isRecoverTrade = false;
		isBoxExtension = false;
		isBoxExtensionItem = false;
		isBoxExtensionAbility = false;
		isBoxExtensionDeck = false;
		isBoxExtensionFull = false;
		boxAddNum = 0;
		boxMaxNum = 0;
		isLooksChange = false;
		isJobChange = false;
		isBoost = false;
		isBoostExp = false;
		isBoostGill = false;
		isBoostClassPoint = false;
		itemNum = 0;
		strCategoryName = null;

		// 情報の種類を取得(DataBasisから派生)
		itemData = data as ItemData;
		// Each cast is null when data is not that type. For a wrapper type, itemData is null here
		// and is replaced below from the wrapper. If several wrappers matched, the later one would
		// win.
		ownedData = data as OwnedItemData;
		shopItemData = data as ShopItemData;
		premiumItemData = data as PremiumItemData;
		guildPointData = data as GuildPointData;

		// 所持データか
		if (IsOwned)
		{
			// 所持データから所持品のデータを設定
			itemData = ownedData.itemData;
		}

		// ショップデータか
		if (IsShop)
		{
			// ショップ販売内容から所持品のデータを設定
			itemData = shopItemData.itemData;
		}

		// プレミアムパックデータか
		if (IsPremium)
		{
			// プレミアムパック販売内容から所持品のデータを設定
			itemData = premiumItemData.itemData;
		}

		// ギルドポイントデータか
		if (IsGuild)
		{
			// ギルドポイント交換所から所持品のデータを設定
			itemData = guildPointData.itemData;
		}

		// 所持品のデータが存在しているか
		if (itemData != null)
		{
			// アイテムをまとめて持てるかどうか
			isStackable = MenuUtility.IsItemStackable(itemData);

			// 消耗品か
			if (itemData.consumableItemData != null)
			{
				// 消耗品種類でチェック
				ConsumableItemCategory cat = itemData.consumableItemData.category_id;
				// These flags stay false for non-consumables because the reset above already
				// cleared them.
				isRecoverAction = cat == ConsumableItemCategory.RecoverActionPoint;
                isRecoverRescue = cat == ConsumableItemCategory.RecoverRescueActionPoint;
                isRecoverTrade = cat == ConsumableItemCategory.RecoverTradeActionPoint;
                isRecover = isRecoverAction | isRecoverRescue | isRecoverTrade;
				isBoxExtensionItem = cat == ConsumableItemCategory.ItemBoxExtension;
				isBoxExtensionAbility = cat == ConsumableItemCategory.AbilityBoxExtension;
                isBoxExtensionDeck = cat == ConsumableItemCategory.DeckExtension;
				isBoxExtension = isBoxExtensionItem | isBoxExtensionAbility | isBoxExtensionDeck;
				isLooksChange = cat == ConsumableItemCategory.LooksChange;
				// Job change is found by item id, not by consumable category, so it can be true
				// alongside any category.
				isJobChange = RaidJobDatabase.GetChangeJob(itemData.id) != null;
				isBoostExp = cat == ConsumableItemCategory.BoostExp;
				isBoostGill = cat == ConsumableItemCategory.BoostGill;
				isBoostClassPoint = cat == ConsumableItemCategory.BoostClassPoint;
				isBoost = isBoostExp | isBoostGill | isBoostClassPoint;
				// isUseable must list every usable flag. A new usable category needs adding here
				// as well as above.
				isUseable = isBoxExtension || isRecoverAction || isRecoverRescue || isRecoverTrade || isLooksChange || isJobChange || isBoostExp || isBoostGill || isBoostClassPoint;
			}

			// ボックス拡張アイテムか
			if (isBoxExtension)
			{
				// ボックス拡張アイテムによって、加算数を取得
				if (isBoxExtensionItem)
				{
					// Adder and maximum come from game constants by key. They must be set before
					// RenewBoxExtensionFull, which compares against boxMaxNum.
					boxAddNum = GameConstantDatabase.Get("ITEM_BOX_EXTENSION_BY_CRYSTAL").IntValue;
					boxMaxNum = GameConstantDatabase.Get("MAX_ITEM_BOX_NUM").IntValue;
				}
				else if (isBoxExtensionAbility)
				{
					boxAddNum = GameConstantDatabase.Get("ABILITY_BOX_EXTENSION_BY_CRYSTAL").IntValue;
					boxMaxNum = GameConstantDatabase.Get("MAX_ABILITY_BOX_NUM").IntValue;
				}
				else if (isBoxExtensionDeck)
				{
					boxAddNum = GameConstantDatabase.Get("DECK_EXTENSION_BY_CRYSTAL").IntValue;
					boxMaxNum = GameConstantDatabase.Get("MAX_DECK_NUM").IntValue;
				}

				// ボックス拡張アイテム最大値更新
				RenewBoxExtensionFull();
			}

			// 通貨の表示最適化のため支払い方法の種別を画面表示用に変換
			paymentMethod = PaymentMethodType.Gill;
			// Shop rows take the type from the shop data. Premium packs always use Crystal.
			// Everything else stays Gill.
			if (IsShop)
			{
				paymentMethod = shopItemData.GetPaymentMethodType();
			}
			else if (IsPremium)
			{
				// プレミアムは課金石で購入
				paymentMethod = PaymentMethodType.Crystal;
			}

			// Crystal is the default mark. Any payment type not matched below, Crystal included,
			// shows "MarkCrystal".
			strMoneyMarkName = "MarkCrystal";
			if (paymentMethod == PaymentMethodType.Gill)
				strMoneyMarkName = "MarkGil";

			if (paymentMethod == PaymentMethodType.FriendPoint)
				strMoneyMarkName = "MarkFriend";

			if (paymentMethod == PaymentMethodType.Exp)
				strMoneyMarkName = "MarkPurchaseExp";

			if (paymentMethod == PaymentMethodType.SilverSymbol)
				strMoneyMarkName = "MarkSilverSymbol";

			if (paymentMethod == PaymentMethodType.GoldSymbol)
				strMoneyMarkName = "MarkGoldSymbol";

			if (paymentMethod == PaymentMethodType.AgitoSymbol)
				strMoneyMarkName = "MarkAgitoSymbol";

			if (IsShop)
			{
				// 支払い方法と表示する支払金額を取得する
				if (isBoxExtension)
				{
					// ボックス拡張アイテム
					buyPrice = shopItemData.GetBuyPrice(paymentMethod);
					buyPriceDiscount = shopItemData.GetBuyPriceDiscount(paymentMethod);
				}
				else
				{
					// 通常アイテム
					buyPrice = shopItemData.GetBuyPrice(paymentMethod);
					buyPriceDiscount = shopItemData.GetBuyPriceDiscount(paymentMethod);
				}
			}
			else if (IsPremium)
			{
				// 支払い金額を設定(プレミアムパックは課金石で購入)
				buyPrice = premiumItemData.price;
			}

			// 売却金額無し
			sellPrice = -1;

			// 売却可能チェック
			if (itemData.commonItemData.can_sell == Bool.True)
			{
				// 所持データ情報があるか
				if (ownedData != null)
				{
					// 所持データ情報から売却金額を取得
					sellPrice = ownedData.SellPrice;
				}
				else
				{
					// 販売アイテムから売却金額を取得
					sellPrice = itemData.commonItemData.sell_price;
				}
			}

			// 売却金額シンボル無し
			sellSymbolPrice = -1;

			// 売却可能チェック
			if (itemData.commonItemData.can_sell == Bool.True)
			{
				// 販売アイテムから売却金額を取得
				sellSymbolPrice = itemData.commonItemData.sell_symbol_count;
				// The symbol type is only set for sellable items. Otherwise it keeps Non from the
				// reset.
				sellSymbolType = itemData.commonItemData.sell_symbol_type;
			}

			// ショップデータか.
			purchaseLimit = 0;
			// A limit of 0 or less means unlimited, and isPurchaseLimit stays false.
			if (IsShop)
			{
				// 販売制限数を設定
				purchaseLimit = shopItemData.limit_cnt;
			}

			// 購入上限値が0より大きいか
			isPurchaseLimit = purchaseLimit > 0;
		}

		// アイテムアイコン設定処理リクエストフラグによって処理
		if (reqItemIconSet)
		{
			// アイテムアイコン設定処理リクエスト
			ReqItemIconSet();
		}

		// アイテム名の設定
		if (labelName != null)
		{
			// Name priority is owned, then shop, then premium, then catalogue name. Empty is used
			// when there is no item data.
			string name = (itemData != null) ? itemData.name : string.Empty;

			// アイテム名取得
			if (IsOwned)
			{
				name = ownedData.Name;
			}
			else if (IsShop)
			{
				name = shopItemData.name;
			}
			else if (IsPremium)
			{
				name = premiumItemData.name;
			}

			// アイテム名設定
			labelName.text = name;

			// 名前の幅調整
			if (IsShop || IsPremium)
			{
				// Only shop and premium names are squeezed horizontally to fit NameMaxW (410).
				MenuUtility.AdjustLabelScaleX(labelName, NameMaxW);
			}
		}

		// 商品カテゴリー名を設定
		string categoryName = string.Empty;
		if (itemData != null)
		{
			categoryName = MenuUtility.GetCategoryElementName(itemData);
		}

		// Left empty when there is no item data.
		strCategoryName = categoryName;
	}

	/// <summary>
	/// アイテムアイコン設定処理リクエスト
	/// </summary>
	internal void ReqItemIconSet()
	{
		// 設定完了?
		if (!itemIcon.IsLoaded)
		{
			// 購入情報によって、情報を設定
			if (IsShop)
			{
				// Does nothing once the icon reports loaded. The source order is shop, then
				// premium, then plain item data.
				itemIcon.ReqSet(shopItemData);	// ショップ
			}
			else if (IsPremium)
			{
				itemIcon.ReqSet(premiumItemData);	// プレミアムパック
			}
			else
			{
				itemIcon.ReqSet(itemData);	// 装備
			}
		}
	}

	/// <summary>
	/// 説明文を得る.
	/// </summary>
	/// <returns>説明文</returns>
	internal string GetDescription()
	{
		// itemData is read first even when shop or premium text replaces it, so item data must be
		// present.
		string desc = itemData.commonItemData.description;
		// プレミアムパックまたはショップの場合は説明文を設定
		if (IsShop == true)
		{
			desc = shopItemData.description;
		}
		else if (IsPremium == true)
		{
			desc = premiumItemData.description;
		}
		return desc;
	}

	/// <summary>
	/// ダイアログ用の説明文を得る.
	/// </summary>
	/// <returns>説明文</returns>
	internal string GetDescriptionForDialog()
	{
		string desc = GetDescription();
		// ショップならダイアログ用の説明を返す
		if (IsShop == true)
		{
			// For shop rows the dialog text replaces the result of GetDescription.
			desc = shopItemData.DescriptionForDialog;
		}
		return desc;
	}

	/// <summary>
	/// 所持数を更新します.
	/// </summary>
	/// <param name="itemNum">The item num.</param>
	internal virtual void RenewItemNum(int itemNum)
	{
		// 所持数緒更新
		this.itemNum = itemNum;
	}

	/// <summary>
	/// 所持数を更新します.
	/// </summary>
	internal virtual void RenewItemNum()
	{
		// 所持数のデフォルト値
		itemNum = 0;

		// Stackable items and shop rows count by item id. A non-stackable owned item counts 1 if
		// it still exists. Any other row counts 0.
		if (isStackable == true)
		{
			// アイテムをまとめ広げできる場合、所持数をアイテムの「IDから取得」
			if (itemData != null)
			{
				itemNum = GameManager.GetItemCount(itemData.id);
			}
		}
		else if (IsShop == true && itemData != null)
		{
			// アイテムの販売時、所持数をアイテムの「IDから取得」
			itemNum = GameManager.GetItemCount(itemData.id);
		}
		else if (IsOwned == true)
		{
			// アイテムをまとめ広げできない場合、存在チェックする
			ItemData data = MenuUtility.GetItemDataFromOwnItemId(ownedData.id, ownedData.itemData.category_id);
			// Looked up by the owned instance id and category to confirm the item is still held.
			if (data != null)
			{
				// 存在している場合、所持数を「１」に設定
				itemNum = 1;
			}
			else
			{
				// 存在しない場合、所持データの情報を削除
				ownedData = null;
			}
		}
	}

	/// <summary>
	/// ボックス拡張アイテム最大判定更新
	/// </summary>
	internal void RenewBoxExtensionFull()
	{
		// Reads live user data, so call this again after a box or deck expansion to refresh the
		// flag.
		UserData userData = GameManager.UserData.ReferenceValue;

        // num stays 0 for a non-expansion item. With boxMaxNum also 0, the result is full (0 >=
        // 0).
        int num = 0;

        // アイテムボックス拡張
		if (isBoxExtensionItem)
		{
			num = userData.item_box_num;
        }
		else if (isBoxExtensionAbility)
		{
			num = userData.ability_box_num;
        }
		else if (isBoxExtensionDeck)
		{
			// Example: deck_num 10 with MAX_DECK_NUM 10 gives full. A value of 9 gives not full.
			num = userData.deck_num;
        }

		// ユーザデータの所持数と最大値の比較
		isBoxExtensionFull = (num >= boxMaxNum);
    }

	/// <summary>
	/// ショップ購入可能数更新
	/// </summary>
	internal virtual void RenewPossiblePurchaseNum()
	{
		// 購入済み数
		purchaseTotal = 0;
		// Non-shop rows keep purchaseTotal and purchaseLimit at 0, so the possible count is 0.
		if (IsShop)
		{
			// 購入済み数を取得
			purchaseTotal = GameManager.ItemPurchases.GetListItemAtType(shopItemData.id).total_count;
		}

		// 購入可能数更新
		possiblePurchaseNum = purchaseLimit - purchaseTotal;
	}
}
