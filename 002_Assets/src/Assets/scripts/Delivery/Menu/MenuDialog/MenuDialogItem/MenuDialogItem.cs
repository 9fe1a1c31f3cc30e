/*
 * Drives the per-item dialog for one selected item record in shop and item-box menus. RunInit
 * builds child sub-panels under this GameObject and fills the price, balance and before/after/max
 * preview values that the panels read back through the properties. It then calls Init(this) on
 * each panel and dresses the preview avatar in the item. ReqDisp, IsDispInEnd and IsDispOutEnd
 * pick the one panel to tween with the same branch order (equip, ability, buy, sell), so the three
 * must change together. The action coroutines send server messages through MenuMessage and report
 * to eventTarget with SendMessage; the use, equip and synth paths close through RunDispOutAllEnd,
 * which tweens every panel out and destroys the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Central hub for the sub-panels: each panel receives this instance in Init and reads the computed
/// values through the getters below, so those values must be set before any Init call.
/// </summary>
[System.Serializable]
internal sealed class MenuDialogItem : MonoBehaviour, IMenuDisp {

	/// <summary>
	/// Resource path passed to MenuUtility.CreateFromPrefab by Create.
	/// </summary>
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogItem/MenuDialogItem";	// プレハブ名

	// ----------------------------------------------------------------------------
	// 変数
	// ----------------------------------------------------------------------------
	private MenuContentBase menuContent;
	/// <summary>
	/// Receiver of the SendMessage notifications (end, buy, sell, synth, use) and the object
	/// searched for item-box or shop content components; when null, no notification is sent and no
	/// refresh hook runs.
	/// </summary>
	private GameObject eventTarget = null;//親のContent

	// 共通
	private bool isBuy = false;
	/// <summary>
	/// Chooses the sale-shop variants of the input-amount, small confirm and end panels, and makes
	/// a purchase use the discounted price.
	/// </summary>
	private bool isSaleShop = false;
	/// <summary>
	/// Reset to empty on each RunInit and set only for the action-point, box-extension, job-change
	/// and boost cases.
	/// </summary>
	private string strInfoEffectTitle;
	/// <summary>
	/// Paired with useAfterNum and useMaxNum below; RunInit clamps useAfterNum so it never exceeds
	/// useMaxNum.
	/// </summary>
	private int useBeforeNum = 0;//上限まで残り
	private int useAfterNum = 0;//変化後の数値
	private int useMaxNum = 0;	//最大
	/// <summary>
	/// Purchase price (discounted when isSaleShop) when buying, or sell price when selling.
	/// </summary>
	private int priceValue = 0;
	/// <summary>
	/// Copied from record.ItemNum; the stack-limit check subtracts it from the stack maximum to get
	/// the room left.
	/// </summary>
	private int amountNum = 0;
	
	// 購入前所持数
	private long beforeMoney = 0;
	// 売却前所持売却素材数
	private int priceSymbolValue = 0;
	/// <summary>
	/// Left at SymbolType.Non on a purchase, in which case beforeSymbol stays at its previous
	/// value.
	/// </summary>
	private SymbolType priceSymbolType = SymbolType.Non;
	private int beforeSymbol = 0;
	
	// 購入Owned
	private OwnedConsumableItemData buyOwnedDataUseable = null;
	/// <summary>
	/// Cleared at the start of the result handling in RunBuySell and filled from the first entry of
	/// the purchase response list that matches the item kind.
	/// </summary>
	private OwnedEquippableItemData buyOwnedDataEquippable = null;
	/// <summary>
	/// Filled from a purchase response for house items, which also writes it into
	/// selectRecord.ownedData.
	/// </summary>
	private OwnedHouseItemData buyOwnedDataHouse = null;

	// MenuRecord
	private MenuRecordItemBase selectRecord = null;//選んだアイテムVO
	
	// --------------------------------------
	internal AvatarInformation avatarInfo;

	//選択Item
	internal MenuDialogItemSubChooseToDo subChooseToDo = null;
	/// <summary>
	/// Created only when the record's category is Equippable; otherwise stays null and is skipped
	/// by the null-checked loops.
	/// </summary>
	internal MenuDialogItemSubChooseToDoEquip subChooseToDoEquip = null;
	/// <summary>
	/// Created only when the record's category is Ability.
	/// </summary>
	internal MenuDialogItemSubChooseToDoAbility subChooseToDoAbility = null;
	// 入力Item
	internal MenuDialogItemSubBase subInputAmount = null;
	/// <summary>
	/// RunInit sets exactly one of this and subInputAmountSaleShop, and subInputAmount points at
	/// the same object.
	/// </summary>
	internal MenuDialogItemSubInputAmount subInputAmountNormal = null;
	/// <summary>
	/// Used in place of subInputAmountNormal when the dialog was initialised for a sale shop.
	/// </summary>
	internal MenuDialogItemSubSaleShopInputAmount subInputAmountSaleShop = null;
	// 確認Item
	internal MenuDialogItemSubConfirmBuySellL subConfirmBuySellL = null;
	/// <summary>
	/// Typed as the base class because it holds either the normal or the sale-shop small-confirm
	/// panel.
	/// </summary>
	internal MenuDialogItemSubBase subConfirmBuySellS = null;
	// 終了Item
	internal MenuDialogItemSubEndBuyUnuseable subEndBuyUnuseable = null;
	/// <summary>
	/// Also reused by RunUseOrEquipOrLocate to show the result of using or equipping, and hidden by
	/// the no-need path of RunUseItem.
	/// </summary>
	internal MenuDialogItemSubEndBuyUseable   subEndBuyUseable = null;

	/// <summary>
	/// Taken from GameManager.UserData.Value in RunInit, while the counts are read through
	/// ReferenceValue.
	/// </summary>
	internal UserData userDataBak = null;

	// ----------------------------------------------------------------------------
	// プロパティ
	// ----------------------------------------------------------------------------
	//親のContent
	internal MenuContentBase MenuContent {
		get {
			return this.menuContent;
		}
	}

	/// <summary>
	/// True when the record is a shop or premium entry; every branch that separates buying from
	/// selling reads this.
	/// </summary>
	internal bool IsBuy {
		get {
			return this.isBuy;
		}
	}

	internal bool IsSaleShop {
		get {
			return this.isSaleShop;
		}
	}

	internal string StrInfoEffectTitle	{
		get {
			return this.strInfoEffectTitle;
		}
	}

	internal int UseBeforeNum {
		get {
			return this.useBeforeNum;
		}
	}

	internal int UseAfterNum {
		get {
			return this.useAfterNum;
		}
	}

	internal int UseMaxNum {
		get {
			return this.useMaxNum;
		}
	}

	internal int PriceValue {
		get {
			return this.priceValue;
		}
	}

	internal int AmountNum {
		get {
			return this.amountNum;
		}
	}


	/// <summary>
	/// Balance of the record's payment method at RunInit time; it keeps its previous value (0 on a
	/// fresh component) for a method not listed there.
	/// </summary>
	internal long BeforeMoney {
		get {
			return this.beforeMoney;
		}
	}

	internal int PriceSymbolValue {
		get {
			return this.priceSymbolValue;
		}
	}

	internal SymbolType PriceSymbolType {
		get {
			return this.priceSymbolType;
		}
	}
	
	internal int BeforeSymbol {
		get {
			return this.beforeSymbol;
		}
	}

	internal OwnedConsumableItemData BuyOwnedDataUseable {
		get {
			return this.buyOwnedDataUseable;
		}
	}
	
	internal OwnedEquippableItemData BuyOwnedDataEquippable {
		get {
			return this.buyOwnedDataEquippable;
		}
	}
	
	internal OwnedHouseItemData BuyOwnedDataHouse {
		get {
			return this.buyOwnedDataHouse;
		}
	}

	//選んだアイテムVO
	internal MenuRecordItemBase SelectRecord {
		get {
			return this.selectRecord;
		}
	}

	// 入力された購入・売却数を取得する
	internal int SubInputAmountBuySellNum {
		// Depends on RunInit having created one of the two input panels; before that the fallback
		// branch dereferences a null panel.
		get {
			if (this.subInputAmountNormal != null) { 
				return this.subInputAmountNormal.BuySellNum;
			} else { 
				return this.subInputAmountSaleShop.BuyNum;
			}
		}
	}
	
	// 入力された合計所持数を取得する
	internal int SubInputAmountSumAmountNum {
		// Same fallback as SubInputAmountBuySellNum; the total itself is computed by the input
		// panel.
		get {
			if (this.subInputAmountNormal != null) { 
				return this.subInputAmountNormal.SumAmountNum;
			} else { 
				return this.subInputAmountSaleShop.SumAmountNum;
			}
		}
	}

	// ----------------------------------------------------------------------------
	// 生成
	// ----------------------------------------------------------------------------
	/// <summary>
	/// 生成処理.
	/// </summary>
	internal static MenuDialogItem Create(GameObject parent){
		// Instantiates the prefab under parent and returns its component; RunInit must run to
		// completion before any display or action call.
		return MenuUtility.CreateFromPrefab<MenuDialogItem>(parent, PREFAB_NAME);
	}

	// ----------------------------------------------------------------------------
	// 初期化
	// ----------------------------------------------------------------------------
	internal IEnumerator RunInit(MenuRecordItemBase record, MenuContentBase menuContent, GameObject eventTarget){
		// Overload for non-sale-shop callers.
		return RunInit(record, menuContent, eventTarget, false);
	}


	/// <summary>
	/// 初期化処理.
	/// </summary>
	/// <param name="record">Record.</param>
	/// <param name="menuContent"></param>
	/// <param name="eventTarget">Event target.</param>
	internal IEnumerator RunInit(MenuRecordItemBase record, MenuContentBase menuContent, GameObject eventTarget, bool isSaleShop){
		// Order matters: references are stored first, the panels are created, the numeric state is
		// computed, and only then is each panel initialised, because panels read that state in
		// Init. The coroutine then waits a frame and renders the avatar, so callers should yield
		// on it before calling ReqDisp.
		_Log.W ("MenuDialogItem.RunInit() S");
		ItemCategory itemCategory = record.itemData.category_id;
		// An unlisted category only logs an error; initialisation continues with the same steps.
		if (!	(  itemCategory == ItemCategory.Consumable		|| itemCategory == ItemCategory.Material
		        || itemCategory == ItemCategory.Equippable		|| itemCategory == ItemCategory.Ability || itemCategory == ItemCategory.ItemSynthRecipe
                || itemCategory == ItemCategory.House) ) {
			// 未対応のItemCategory
            Debug.LogError("未対応の ItemCategory です。 ItemCategory:" + itemCategory);
		}

		this.menuContent = menuContent;
		this.eventTarget = eventTarget;//生成したクラス
		// Kept for the whole life of the dialog; the display selectors and all action coroutines
		// branch on this record.
		this.selectRecord = record;
		this.isSaleShop = isSaleShop;
	
		bool blIsEquip = itemCategory == ItemCategory.Equippable;
		bool blIsAbility = itemCategory == ItemCategory.Ability;

		// Every sub-panel is parented to this dialog's own GameObject, so destroying it in End
		// removes all of them.
		GameObject objParent = gameObject;

		//サブ項目の制御
		if (this.subChooseToDo == null) {
			// The null checks make a repeated RunInit reuse existing panels and only re-run Init;
			// a second call with a different isSaleShop keeps the panel variants from the first
			// call.
			this.subChooseToDo = MenuDialogItemSubChooseToDo.Create (objParent);
		}

		if (blIsEquip) {
			if (this.subChooseToDoEquip == null) {
				this.subChooseToDoEquip = MenuDialogItemSubChooseToDoEquip.Create (objParent);
			}
		}
		
		if (blIsAbility) {
			if (this.subChooseToDoAbility == null) {
				this.subChooseToDoAbility = MenuDialogItemSubChooseToDoAbility.Create (objParent);
			}
		}
		
		// A single guard covers both input variants because subInputAmount is set in both
		// branches.
		if (this.subInputAmount == null) {
			if (!isSaleShop) {
				this.subInputAmountNormal = MenuDialogItemSubInputAmount.Create (objParent);
				this.subInputAmount = this.subInputAmountNormal;
			} else { 
				this.subInputAmountSaleShop = MenuDialogItemSubSaleShopInputAmount.Create (objParent);
				this.subInputAmount = this.subInputAmountSaleShop;
			}
		}

		if (subConfirmBuySellL == null) {
			this.subConfirmBuySellL = MenuDialogItemSubConfirmBuySellL.Create (objParent);
		}

		if (subConfirmBuySellS == null) {
			if (!isSaleShop) {
				this.subConfirmBuySellS = MenuDialogItemSubConfirmBuySellS.Create (objParent);
			} else { 
				this.subConfirmBuySellS = MenuDialogItemSubSaleShopConfirmBuySellS.Create (objParent);
			}
		}

		if (subEndBuyUnuseable == null) {
			// The end panels use their sale-shop factory when isSaleShop is set.
			this.subEndBuyUnuseable = isSaleShop ? MenuDialogItemSubEndBuyUnuseable.CreateForSaleShop (objParent) : MenuDialogItemSubEndBuyUnuseable.Create (objParent);
		}
		
		if (subEndBuyUseable == null) {
			this.subEndBuyUseable = isSaleShop ? MenuDialogItemSubEndBuyUseable.CreateForSaleShop (objParent) : MenuDialogItemSubEndBuyUseable.Create (objParent);
		}

		// UserDataのバックアップ
		this.userDataBak = GameManager.UserData.Value;

		// 所持数取得
		UserData useData = GameManager.UserData.ReferenceValue;
		
		// 購入と売却を分ける
		this.isBuy = record.IsShop || record.IsPremium;

		// Reads the balance for the record's payment method; symbol balances come from GameManager
		// rather than UserData.
		PaymentMethodType paymentMethod = record.PaymentMethod;
		if (paymentMethod == PaymentMethodType.Crystal) {
			this.beforeMoney = useData.TotalCrystal;	// クリスタルは無料+有料の合計
		} else if (paymentMethod == PaymentMethodType.Gill) {
			this.beforeMoney = useData.gill;
		} else if (paymentMethod == PaymentMethodType.FriendPoint) {
			this.beforeMoney = useData.friend_point;
		} else if (paymentMethod == PaymentMethodType.Exp) {
			this.beforeMoney = useData.PurchaseExp;
		} else if (paymentMethod == PaymentMethodType.SilverSymbol) {
			this.beforeMoney = GameManager.GetSilverSymbolCount();
		} else if (paymentMethod == PaymentMethodType.GoldSymbol) {
			this.beforeMoney = GameManager.GetGoldSymbolCount();
		} else if (paymentMethod == PaymentMethodType.AgitoSymbol) {
			this.beforeMoney = GameManager.GetAgitoSymbolCount();
		}

		// A purchase takes the discounted price in a sale shop and the normal price otherwise; a
		// sale also records the symbol payout and the player's current symbol count for that type.
		if (isBuy) {
			// 購入
			if (isSaleShop) {
				this.priceValue = record.BuyPriceDiscount;	// セールショップ価格
			} else {
				this.priceValue = record.BuyPrice;
			}
		} else {
			// 売却
			this.priceValue = record.SellPrice;
			this.priceSymbolValue = record.SellSymbolPrice;
			this.priceSymbolType = record.SellSymbolType;
			if (this.priceSymbolType == SymbolType.Silver) {
				// The symbol count is narrowed to int for display in the sell panels.
				beforeSymbol = (int)GameManager.GetSilverSymbolCount();
			}else if (this.priceSymbolType == SymbolType.Gold) {
				beforeSymbol = (int)GameManager.GetGoldSymbolCount();
			}else if (this.priceSymbolType == SymbolType.Agito) {
				beforeSymbol = (int)GameManager.GetAgitoSymbolCount();
			}
		}
		
		// Owned count of the selected item, also the base for the ticket previews below.
		this.amountNum = record.ItemNum;

		// UseNum
		string strColon = MenuUtility.GetText ("C_MENU_COMMON_CORON");
		// Reset so a repeated RunInit does not keep the title from a previous item.
		this.strInfoEffectTitle = string.Empty;
		
		// Recovery items restore a percentage of the maximum, rounded up. Example: max 55,
		// effect_value 50, so 55*50/100 = 27.5 becomes 28; with 40 current, after is 68, then
		// clamped to 55 below.
		if (record.IsRecoverAction) {
			// 行動力
			this.useMaxNum = useData.MaxActionPoint;
			this.useBeforeNum = useData.ActionPoint;
			
			float effectValue = record.itemData.consumableItemData.effect_value;	// 回復割合
			int effectNum = MenuUtility.CeilToInt(this.useMaxNum * effectValue / 100.0f); 	// 変化値(小数点以下切り上げ)
			this.useAfterNum = this.useBeforeNum + effectNum;
			
			// Only the action-point branch gets a title; the rescue and trade branches leave it
			// empty.
			this.strInfoEffectTitle = "ACT" + strColon;
		}else if (record.IsRecoverRescue) {
			// 救助ポイント
			this.useMaxNum = useData.MaxRescueActionPoint;
			this.useBeforeNum = useData.RescueActionPoint;
			
			float effectValue = record.itemData.consumableItemData.effect_value;	// 回復割合
			int effectNum = MenuUtility.CeilToInt(this.useMaxNum * effectValue / 100.0f); 	// 変化値(小数点以下切り上げ)
			// Same percentage formula as the action-point case, applied to the rescue maximum.
			this.useAfterNum = this.useBeforeNum + effectNum;
		}else if (record.IsRecoverTrade) {
			// 売買力
			this.useMaxNum = useData.MaxTradeActionPoint;
			this.useBeforeNum = useData.TradeActionPoint;
			
			float effectValue = record.itemData.consumableItemData.effect_value;	// 回復割合
			int effectNum = MenuUtility.CeilToInt(this.useMaxNum * effectValue / 100.0f); 	// 変化値(小数点以下切り上げ)
			// Same percentage formula, applied to the trade maximum.
			this.useAfterNum = this.useBeforeNum + effectNum;
		}else if (record.IsBoxExtensionItem) {
			// 施設アイテムボックス容量拡張
			this.useMaxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ITEM_BOX_NUM").IntValue;
			this.useBeforeNum = useData.item_box_num;
			this.useAfterNum = useData.item_box_num + record.BoxAddNum;

			this.strInfoEffectTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_ITEMBOX");
		}else if (record.IsBoxExtensionAbility) {
			// 施設能力ボックス容量拡張
			this.useMaxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_ABILITY_BOX_NUM").IntValue;
			this.useBeforeNum = useData.ability_box_num;
			// Same preview for ability-box capacity.
			this.useAfterNum = useData.ability_box_num + record.BoxAddNum;

			this.strInfoEffectTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_ABILITY");
		}else if (record.IsBoxExtensionDeck) {
			// 施設スタイルボックス容量拡張
			this.useMaxNum = Database<GameConstantDatabase, GameConstantData>.Get("MAX_DECK_NUM").IntValue;
			this.useBeforeNum = useData.deck_num;
			// Same preview for deck count.
			this.useAfterNum = useData.deck_num + record.BoxAddNum;

			this.strInfoEffectTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_ERROR_EXTENSION_INFO_TITLE_STYLE");
		}else if (record.IsLooksChange) {
			// ルックス変更チケット
			this.useBeforeNum = amountNum;
			// Ticket preview shows one fewer ticket; max is set to the same value so the clamp
			// below changes nothing. Example: 3 owned gives 3 to 2.
			this.useAfterNum = amountNum - 1;
			this.useMaxNum = this.useAfterNum;
		}else if (record.IsJobChange) {
			// ジョブチェンジチケット
			this.useBeforeNum = amountNum;
			// Same one-fewer preview as the looks-change ticket.
			this.useAfterNum = amountNum - 1;
			this.useMaxNum = this.useAfterNum;

			this.strInfoEffectTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_INFO_EFFECT_TITLE_JOB") + strColon;
		}else if (record.IsBoost && record.itemData.consumableItemData != null) {
			// ブーストアイテム
			this.useBeforeNum = (int)MenuUtility.GetBoostTotalFactorCategory(record.itemData.consumableItemData.GetUserBoostCategory());

			this.useAfterNum = this.useBeforeNum + record.itemData.consumableItemData.GetBoostFactor();
			this.useMaxNum = this.useAfterNum;

			// The title embeds the boost category's display name before the colon.
			this.strInfoEffectTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_INFO_EFFECT_TITLE_BOOST",
			                                              record.itemData.consumableItemData.GetUserBoostCategory().GetNameText()) + strColon;
		}

		// UseAfterNumはUseMaxNumを超えないようにしておく
		if (this.useAfterNum > this.useMaxNum) {
			// When no branch above matched, all three values keep what they held before (0 on a
			// fresh component), so the clamp leaves them unchanged.
			this.useAfterNum = this.useMaxNum;
		}

		// Panels are initialised only after all state above is set; an uncreated panel (equip or
		// ability chooser for other categories) is skipped.
		if (this.subChooseToDo != null) {
			this.subChooseToDo.Init(this);
		}
		if (this.subChooseToDoEquip != null) {
			this.subChooseToDoEquip.Init(this);
		}
		if (this.subChooseToDoAbility != null) {
			this.subChooseToDoAbility.Init(this);
		}
		if (this.subInputAmount != null) {
			this.subInputAmount.Init(this);
		}
		if (this.subConfirmBuySellL != null) {
			this.subConfirmBuySellL.Init(this);
		}
		if (this.subConfirmBuySellS != null) {
			this.subConfirmBuySellS.Init(this);	
		}
		if (this.subEndBuyUnuseable != null) {
			this.subEndBuyUnuseable.Init(this);	
		}
		if (this.subEndBuyUseable != null) {
			this.subEndBuyUseable.Init(this);	
		}

		// One frame passes before the avatar is built.
		yield return 0;

		// アバターをスロット上に配置する
		this.avatarInfo = CreateFittingAvatarInfo();
		yield return StartCoroutine( menuContent.RunRenewAvatar(0 , this.avatarInfo) );
		this.menuContent.SetAvatarVisibleWeapon(0); // ※再ロードしていそうなのでここで呼ぶことにする
		yield return 0;

		_Log.W ("MenuDialogItem.RunInit() E");
	}

	/// <summary>
	/// 終了.
	/// </summary>
	private void End() {
		// The end notification is sent before Destroy so the receiver can still read this
		// component; Unity performs the Destroy at the end of the frame.
		if (eventTarget != null) {
			eventTarget.SendMessage("OnMenuDialogItemEnd", this, SendMessageOptions.DontRequireReceiver);
		}

		Destroy(this.gameObject);
	}

	// アバターを着せる対象のデータを作成
	private AvatarInformation CreateFittingAvatarInfo() {
		// CharMakeData で着せたい情報を着せていく
		CharMakeData workCharMakeData = null;
		{
			// Builds a working character description from the player's current look and equipment,
			// then overrides one part with the selected item.
			UserData userData = GameManager.UserData.ReferenceValue;
			List<OwnedFigureItemData> figureItems = GameManager.FigureItems.ReferenceValue;
			List<OwnedEquippableItemData> equipItems = GameManager.EquippableItems.ReferenceValue;
			workCharMakeData = CharMakeData.Create( userData, figureItems, equipItems );

			// この UI における着替えさせたい「装備」を把握
			MenuRecordItemBase record = this.selectRecord;
			// Stays 0 when the record has no equippable data, so no branch below matches,
			// equipmentPart stays 0, and the player's current look is returned unchanged.
			EquippableItemCategory equipCategoryId = 0;
			if (record.itemData.equippableItemData != null) {
				equipCategoryId = record.itemData.equippableItemData.category_id;
			}
			_Log.W("CreateFittingAvatarInfo() equipCategoryId:" + equipCategoryId);

			bool hideHeadgear = false;
			EquipmentPart equipmentPart = 0;
			// Each wearable category maps to its equipment part; hat, glasses and mask also set
			// hideHeadgear, while weapon and clothes materials return null so no avatar is
			// dressed.
			if (equipCategoryId == EquippableItemCategory.Weapon) {
				equipmentPart = EquipmentPart.Weapon;
			} else if (equipCategoryId == EquippableItemCategory.Clothes) {
				equipmentPart = EquipmentPart.Clothes;
			} else if (equipCategoryId == EquippableItemCategory.Hat) {
				equipmentPart = EquipmentPart.Hat;
				hideHeadgear = true;
			} else if (equipCategoryId == EquippableItemCategory.Glasses) {
				equipmentPart = EquipmentPart.Glasses;
				hideHeadgear = true;
			} else if (equipCategoryId == EquippableItemCategory.Mask) {
				equipmentPart = EquipmentPart.Mask;
				hideHeadgear = true;
			} else if (equipCategoryId == EquippableItemCategory.Ring) {
				equipmentPart = EquipmentPart.Ring;
			} else if (equipCategoryId == EquippableItemCategory.Pendant) {
				equipmentPart = EquipmentPart.Pendant;
			} else if (equipCategoryId == EquippableItemCategory.WeaponMaterial) {
				// 補修材料は着せない
				return null;
			} else if (equipCategoryId == EquippableItemCategory.ClothesMaterial) {
				// 補修材料は着せない
				return null;
			}

			if (equipmentPart != 0) {
				// 帽子やゴーグルのときは武器の装備も外す
				if( hideHeadgear != false ) {
					// For head items the weapon slot is cleared, so the preview shows the head
					// item without a weapon.
					workCharMakeData.SetEquipment(EquipmentPart.Weapon, 0);
				}
				// The item id is put into the chosen slot and UpdateWorkAvatar rebuilds
				// avatarInformation from the edited data.
				workCharMakeData.SetEquipment(equipmentPart, record.itemData.id);
				workCharMakeData.UpdateWorkAvatar();
			}
		}

		return workCharMakeData.avatarInformation;
	}

	// ----------------------------------------------------------------------------
	// モーション関係
	// ----------------------------------------------------------------------------
	/// <summary>
	/// イン.
	/// </summary>
	public void ReqDispIn() {
		// ReqDispIn, ReqDispOut and ReqDisp(bool) all funnel into ReqDisp(bool, float) with a
		// delay of 0 unless one is given.
		this.ReqDisp(true);
	}
	public void ReqDispIn(float addDelay) {
		this.ReqDisp(true, addDelay);
	}

	/// <summary>
	/// アウト.
	/// </summary>
	public void ReqDispOut() {
		this.ReqDisp(false);
	}
	public void ReqDispOut(float addDelay) {
		this.ReqDisp(false, addDelay);
	}
	
	/// <summary>
	/// INかOUTか.
	/// </summary>
	public void ReqDisp(bool blIn) {
		this.ReqDisp (blIn, 0.0f);
	}
	
	/// <summary>
	/// Picks a single panel to tween. Equippable and ability records go to their choosers whether
	/// bought or sold. A purchase shows the small confirm for box extensions, the amount input for
	/// stackable or synth-recipe items, and the small confirm otherwise. Example: buying a
	/// stackable consumable opens the amount input; buying a single weapon opens the equip chooser
	/// because that check comes first.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay) {
		_Log.W ("MenuDialogItem.ReqDisp() S in:" + blIn);

		// 呼ぶメソッドを変える
		
		bool blIsEquip    = this.selectRecord.IsEquippable; //装備アイテム
		bool blIsAbility  = this.selectRecord.IsAbility;    //能力アイテム
		bool blIsSynth    = this.selectRecord.IsSynthRecipe;//合成レシピ
		bool blIsStackable= this.selectRecord.IsStackable;	//重ね合わせ可能
		bool blIsUseable  = this.selectRecord.IsUseable;	//使用可能か
		bool blIsSellable = this.selectRecord.IsSellable;   //売却可能か
		bool blIsBoxExtension = this.selectRecord.IsBoxExtension;   // 拡築拡張アイテムか
		
		if (blIsEquip) {
			this.subChooseToDoEquip.ReqDisp (blIn, addDelay);
			
		} else if (blIsAbility) {
			this.subChooseToDoAbility.ReqDisp (blIn, addDelay);

		} else if (this.isBuy) {
			// 購入
			if (blIsBoxExtension) {
				// ボックス拡張アイテム
				this.subConfirmBuySellS.ReqDisp (blIn, addDelay);
			} else if (blIsStackable || blIsSynth){
				// 半透明黒が出る
				this.subInputAmount.ReqDisp (blIn, addDelay);
			} else {
				this.subConfirmBuySellS.ReqDisp (blIn, addDelay);
			}
		} else {
			// 売却関連
			MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
			// The local shadows the field and inspects the menu content that is active now; on the
			// synth screen a sale never shows the amount input.
			bool isSynthContet = menuContent as ItemSynthContent != null;	// 合成画面では数量選択を表示しない
			// 売却に数量の選択が必要かどうか
			if( (isSynthContet == false) && blIsStackable && blIsSellable && (blIsUseable == false) ) {
				// 半透明黒が出る
				this.subInputAmount.ReqDisp (blIn, addDelay);
			}else{
				this.subChooseToDo.ReqDisp (blIn, addDelay);
			}
		}
		_Log.W ("MenuDialogItem.ReqDisp() E");
	}

	/// <summary>
	/// IN完了取得.
	/// </summary>
	/// <returns><c>true</c>, if disp in end was ised, <c>false</c> otherwise.</returns>
	public bool IsDispInEnd() {
		// 呼ぶメソッド
		bool blIsEnd = true;

		// Must mirror the branch order of ReqDisp exactly; a mismatch would poll a panel that was
		// never tweened in and could wait forever.
		bool blIsEquip    = this.selectRecord.IsEquippable; //装備アイテム
		bool blIsAbility  = this.selectRecord.IsAbility;    //能力アイテム
		bool blIsSynth    = this.selectRecord.IsSynthRecipe;//合成レシピ
		bool blIsStackable= this.selectRecord.IsStackable;	//重ね合わせ可能
		bool blIsUseable  = this.selectRecord.IsUseable;	//使用可能か
		bool blIsSellable = this.selectRecord.IsSellable;   //売却可能か
		bool blIsBoxExtension = this.selectRecord.IsBoxExtension;   // 拡築拡張アイテムか

		if (blIsEquip) {
			blIsEnd = this.subChooseToDoEquip.IsDispInEnd();
		} else if (blIsAbility) {
			blIsEnd = subChooseToDoAbility.IsDispInEnd();
		} else if (this.isBuy) {
			if (blIsBoxExtension) {
				// ボックス拡張アイテム
				blIsEnd = this.subConfirmBuySellS.IsDispInEnd();
			} else if (blIsStackable || blIsSynth) {
				blIsEnd = subInputAmount.IsDispInEnd();
			} else {
				blIsEnd = this.subConfirmBuySellS.IsDispInEnd();
			}				
		} else {
			// 売却関連
			MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
			bool isSynthContet = menuContent as ItemSynthContent != null;	// 合成画面では数量選択を表示しない
			// 売却に数量の選択が必要かどうか
			if( (isSynthContet == false) && blIsStackable && blIsSellable && (blIsUseable == false)) {
				// 半透明黒が出る
				blIsEnd = this.subInputAmount.IsDispInEnd();
			}else{
				blIsEnd = this.subChooseToDo.IsDispInEnd();
			}
		}
		return blIsEnd;
	}
	
	/// <summary>
	/// アウト完了取得.
	/// </summary>
	/// <returns><c>true</c>, if disp out end was ised, <c>false</c> otherwise.</returns>
	public bool IsDispOutEnd() {
		// 呼ぶメソッド
		bool blIsEnd = true;
		
		// Same branch order as ReqDisp and IsDispInEnd, checking the out tween instead.
		bool blIsEquip    = this.selectRecord.IsEquippable; //装備アイテム
		bool blIsAbility  = this.selectRecord.IsAbility;    //能力アイテム
		bool blIsSynth    = this.selectRecord.IsSynthRecipe;//合成レシピ
		bool blIsStackable= this.selectRecord.IsStackable;	//重ね合わせ可能
		bool blIsUseable  = this.selectRecord.IsUseable;	//使用可能か
		bool blIsSellable = this.selectRecord.IsSellable;   //売却可能か
		bool blIsBoxExtension = this.selectRecord.IsBoxExtension;   // 拡築拡張アイテムか
		
		if (blIsEquip) {
			blIsEnd = this.subChooseToDoEquip.IsDispOutEnd();
		} else if (blIsAbility) {
			blIsEnd = subChooseToDoAbility.IsDispOutEnd();
		} else if (this.isBuy) {
			if (blIsBoxExtension) {
				// ボックス拡張アイテム
				blIsEnd = this.subConfirmBuySellS.IsDispOutEnd();
			} else if (blIsStackable || blIsSynth) {
				//1以外も可能なら選択サブ項目開かせる
				blIsEnd = this.subInputAmount.IsDispOutEnd();
			} else {
				//1以上があるはずなのでイエス・ノーで表示させる
				blIsEnd = this.subConfirmBuySellS.IsDispOutEnd();
			}
		} else {
			// 売却関連
			MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
			bool isSynthContet = menuContent as ItemSynthContent != null;	// 合成画面では数量選択を表示しない
			// 売却に数量の選択が必要かどうか
			if ((isSynthContet == false) && blIsStackable && blIsSellable && (blIsUseable == false)) {
				blIsEnd = this.subInputAmount.IsDispOutEnd();
			} else {
				blIsEnd = this.subChooseToDo.IsDispOutEnd();
			}
		}

		return blIsEnd;
	}
	
	/// <summary>
	/// アウト完了.
	/// </summary>
	internal IEnumerator RunDispOutAllEnd() {
		// Terminal step of the dialog: control is taken from the menu, every existing panel is
		// tweened out whether or not it was shown, the end is polled each frame, control is handed
		// back, and End destroys the dialog.
		_Log.W ("MenuDialogItem.RunDispOutAllEnd() S");

		this.menuContent.SetControl(false);
		
		// OUT
		if (subChooseToDoEquip != null) {
			this.subChooseToDoEquip.ReqDispOut();
		}
		if (subChooseToDoAbility != null) {
			this.subChooseToDoAbility.ReqDispOut();
		}
		if (this.subChooseToDo != null) {
			this.subChooseToDo.ReqDispOut();
		}
		if (this.subInputAmount != null) {
			this.subInputAmount.ReqDispOut();
		}
		if (this.subConfirmBuySellL != null) {
			this.subConfirmBuySellL.ReqDispOut();
		}
		if (this.subConfirmBuySellS != null) {
			this.subConfirmBuySellS.ReqDispOut();	
		}
		if (this.subEndBuyUnuseable != null) {
			this.subEndBuyUnuseable.ReqDispOut();	
		}
		if (this.subEndBuyUseable != null) {
			this.subEndBuyUseable.ReqDispOut();	
		}
		
		if (eventTarget != null) {
			// Sent as soon as the out tweens start, before they finish.
			eventTarget.SendMessage("OnMenuDialogItemTweenEndOutStartAll",
			                        this, SendMessageOptions.DontRequireReceiver);
		}
		
		// Polls once per frame until every panel reports its out tween finished.
		while(IsDispOutAllEnd() == false) {
			yield return 0;
		}
		
		// あとしまつ
		this.menuContent.RetControl();
		_Log.W ("MenuDialogItem.RunDispOutAllEnd() E");
		this.End();
	}
	
	
	/// <summary>
	/// すべてのアウト完了.
	/// </summary>
	private bool IsDispOutAllEnd() {
		// OUT
		bool blIsEnd = true;

		// ANDs the out state of each panel; a null panel counts as finished, so with no panels the
		// result is true.
		if (subChooseToDoEquip != null) {
			blIsEnd &= subChooseToDoEquip.IsDispOutEnd();
		}
		if (subChooseToDoAbility != null) {
			blIsEnd &= subChooseToDoAbility.IsDispOutEnd();
		}
		if (this.subChooseToDo != null) {
			blIsEnd &= this.subChooseToDo.IsDispOutEnd();
		}
		if (this.subInputAmount != null) {
			blIsEnd &= this.subInputAmount.IsDispOutEnd();
		}
		if (this.subConfirmBuySellL != null) {
			blIsEnd &= this.subConfirmBuySellL.IsDispOutEnd();
		}
		if (this.subConfirmBuySellS != null) {
			blIsEnd &= this.subConfirmBuySellS.IsDispOutEnd();		
		}
		if (this.subEndBuyUnuseable != null) {
			blIsEnd &= this.subEndBuyUnuseable.IsDispOutEnd();		
		}
		if (this.subEndBuyUseable != null) {
			blIsEnd &= this.subEndBuyUseable.IsDispOutEnd();		
		}

		return blIsEnd;
	}


	// ----------------------------------------------------------------------------
	// 押された時の各処理
	// ----------------------------------------------------------------------------
	/// <summary>
	/// メニュー内容の更新
	/// </summary>
	private void RenewMenuContent() {
		// Refreshes the title counts and the three chooser panels after a change in owned items;
		// the input, confirm and end panels are not renewed here.
		if (this.menuContent != null) {
			this.menuContent.TitleAmountRenew();

			if (subChooseToDoEquip != null) {
				this.subChooseToDoEquip.Renew();
			}
			if (subChooseToDoAbility != null) {
				this.subChooseToDoAbility.Renew();
			}
			if (this.subChooseToDo != null) {
				this.subChooseToDo.Renew();
			}
		}
	}
	
	// ----------------------------------------------------------------------------
	/**
	 *  購入と売却
	 */
	// ----------------------------------------------------------------------------
	internal IEnumerator RunBuySell(MenuUtility.DelegateIsError delegateIsError) {

		// The amount is read once from the input panel before the checks and reused for every
		// message below.
		int buySellNum = SubInputAmountBuySellNum;

		// 購入条件のチェック
		if (isBuy) {
			// レベル制限
			{
				var isError = false;
				// Each check shows its own error dialog and reports through a callback into a
				// captured local; the first failure reports an error and stops, so later checks
				// and the server call are skipped.
				yield return StartCoroutine( RunCheckPurchaseLevel((bool _isError) => {
					isError = _isError;
				}) );
				if( isError ) {
					
					delegateIsError(true);
					yield break;
				}
			}
			// スタック上限・購入上限・1日の購入上限
			{
				var isError = false;
				yield return StartCoroutine( RunCheckStackAmountAndPurchaseLimitAndPurchaseDailyLimit((bool _isError) => {
					isError = _isError;
				}) );
				if( isError ) {
					
					delegateIsError(true);
					yield break;
				}
			}
			// 所持金が足りるかどうか
			{
				var isError = false;
				// Any status other than NonError counts as not enough money.
				yield return StartCoroutine( MenuDialogItemError.RunCheckOwnMoney(selectRecord, buySellNum, (MenuDialogItemError.Status _result) => {
					isError = (_result != MenuDialogItemError.Status.NonError);
				}) );
				if( isError ) {
					
					delegateIsError(true);
					yield break;
				}
			}
			// ボックスの容量が足りるかどうか
			var content = MenuUtility.GetNowMenuContent();
			{
				var isError = false;
				// Runs on the menu content active now and passes the text keys for the item-box
				// and ability-box over messages.
				yield return StartCoroutine( content.RunCheckBoxOver("C_MENU_CAN_NOT_ACTION_SHOP_ITEMBOX", "C_MENU_CAN_NOT_ACTION_SHOP_ABILITYBOX", (bool _isError) => {
					isError = _isError;
				}) );
				if( isError ) {
					
					delegateIsError(true);
					yield break;
				}
			}
		}

		// Selling a record without ownedData leaves msg null, so nothing is sent, the result stays
		// Non, and the caller is told it failed.
		MenuMessageBase msg = null;
		string eventFuncName = null;

		if (this.isBuy) {
			// 購入パケット発射待ち
			msg = new MessageShopPurchase(
				new MessageShopPurchase.MessageSendData{ shop_item_id = selectRecord.shopItemData.id , count = buySellNum, payment_method = selectRecord.PaymentMethod }
			);
			// Method name later sent to eventTarget once the purchase succeeds.
			eventFuncName = "OnMenuDialogItemBuy";
		} else {
			if (this.selectRecord.ownedData != null) {
				// 売却パケット発射待ち
				MessageItemSellItem.MessageSendData sendData = new MessageItemSellItem.MessageSendData{ sell_items = new List<ItemSellData>() };
				ItemSellData itemSellData = new ItemSellData();
				itemSellData.category_id = this.selectRecord.itemData.category_id;
				// A sale is identified by the owned instance id, one entry with the chosen count.
				itemSellData.id = this.selectRecord.ownedData.id;
				itemSellData.item_count = buySellNum;
				sendData.sell_items.Add(itemSellData);
				msg = new MessageItemSellItem(sendData);
				eventFuncName = "OnMenuDialogItemSell";
			}
		}
		// メッセージ送信
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		if(msg != null)
		{
			// Both purchase and sale messages are sent with keepActionPoint set.
			msg.keepActionPoint = true;
			// ErrorAction.Cont is passed and the outcome is read back through the callback into
			// msgAfterAction.
			yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont
			                                            , (MessageResultCodeUtility.AfterExpectAction _afterAction) => {
				msgAfterAction = _afterAction;
			}));

			if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
				// The reinforce list is rebuilt whenever the server call succeeds, for both buying
				// and selling.
				this.menuContent.RenewReinforceList();
			}
		}
		
		bool errorIsSupported = false;
		// Only the equippable and consumable results are cleared here; the house result is
		// replaced only when a house purchase returns one.
		buyOwnedDataEquippable = null;
		buyOwnedDataUseable = null;
		if(msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
		{
			// Only a purchase response carries new owned data; a sale skips this block.
			MessageShopPurchase msgShopPurchase = msg as MessageShopPurchase;
			if (msgShopPurchase != null) {
				MessageShopPurchase.MessageRecieveData recieveData = msgShopPurchase.recv as MessageShopPurchase.MessageRecieveData;
				if (recieveData != null) {
					// Takes the first entry of the list matching the item kind. A house purchase
					// also becomes selectRecord.ownedData, which RunUseItem later reads for its id
					// when placing it.
					if (selectRecord.IsUseable && recieveData.user_consumable_item_stacks != null && 0 < recieveData.user_consumable_item_stacks.Count) {
						buyOwnedDataUseable = recieveData.user_consumable_item_stacks[0];
					}else if (selectRecord.IsEquippable && recieveData.user_equippable_items != null && 0 < recieveData.user_equippable_items.Count) {
						buyOwnedDataEquippable = recieveData.user_equippable_items[0];
					}else if (selectRecord.IsHouse && recieveData.user_house_items != null && 0 < recieveData.user_house_items.Count) {
						buyOwnedDataHouse = recieveData.user_house_items[0];
						selectRecord.ownedData = buyOwnedDataHouse;
					}

					// 購入成功
					if (recieveData.shop_day_limit_item_count != null) {
						ShopItemDayLimitPurchaseData shopDayLimitItemCountData = recieveData.shop_day_limit_item_count;
						MenuRecordSaleItem saleRecord = selectRecord as MenuRecordSaleItem;
						if (saleRecord != null && saleRecord.DiscountShopItemData.id == shopDayLimitItemCountData.shop_item_id) {
							// サーバからの返却値で更新
							saleRecord.DiscountShopItemData.user_day_count = shopDayLimitItemCountData.item_cnt;
						}
					}
				}
			}

			//購入成功時のウィンドウ表示
			//消費系、装備系の場合、表示後に使用・装備するかの確認ウィンドウを表示したいのでここで初期化してしまう
			bool isBuyUseable = this.IsBuy && (selectRecord.IsEquippable || selectRecord.IsUseable || selectRecord.IsHouse);
			// Purchases of equippable, useable or house items get the end panel that offers using
			// or equipping next; other purchases and every sale get the other end panel. The panel
			// is re-initialised so it sees the owned data just stored.
			if (isBuyUseable) {
				this.subEndBuyUseable.Init(this);
				this.subEndBuyUseable.ReqDispIn();
				while (this.subEndBuyUseable.IsDispInEnd() == false) {
					yield return 0;
				}
			} else {
				this.subEndBuyUnuseable.Init(this);
				this.subEndBuyUnuseable.ReqDispIn();
				while (this.subEndBuyUnuseable.IsDispInEnd() == false) {
					yield return 0;
				}
			}

			//告知メソッド実行
			if (eventTarget != null && eventFuncName != null) {
				// eventTarget is notified only after the end panel has finished tweening in.
				eventTarget.SendMessage(eventFuncName, this, SendMessageOptions.DontRequireReceiver);
			}
			
			this.RenewMenuContent();
		} else if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorSupport && this.isBuy) {
			// 回避成功したエラーが購入失敗で、特定エラー
			var buyMsg = msg as MessageShopPurchase;
			if( buyMsg != null ) {
				// The schedule-change notice is started without waiting on it, so this coroutine
				// goes on to report success to the caller while that notice is shown.
				if( buyMsg.isErrorPossiblySaleScheduleChanged ) {
					errorIsSupported = true;
					// 特殊なエラー告知を出す
					StartCoroutine(RunDispBuyErrorBySaleUpdate());
					
					//告知メソッド実行
					if (eventTarget != null) {
						eventTarget.SendMessage("OnMenuDialogItemBuyFailedBySaleScheduleChanged", this, SendMessageOptions.DontRequireReceiver);
					}
					
					this.RenewMenuContent();
				}
			}
		}

		if( delegateIsError != null ) {
			// Success means a Success result, or ErrorSupport that was handled as a schedule
			// change; ErrorSupport for any other reason is reported as an error.
			bool isSuccess = (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success)
							|| ((msgAfterAction == MessageResultCodeUtility.AfterExpectAction.ErrorSupport) && errorIsSupported);
			delegateIsError(! isSuccess);
		}
		
	}

	
	// ----------------------------------------------------------------------------
	/**
	 *  使用または装備解除の処理
	 */
	// ----------------------------------------------------------------------------
	internal IEnumerator RunUseItem() {
		// Builds the server message for using or toggling the item. If using it would have no
		// effect, a message text is chosen instead; the looks-change ticket runs its own dialog
		// and sets neither.
		_Log.W ("MenuDialogItem.RunUseItem() S");
		
		MenuMessageBase msg = null;
		int itemId = this.selectRecord.itemData.id;

		// 使っても効果がない場合は何もしない
		string strNoNeedUse = null;
		UserData userData = GameManager.UserData.ReferenceValue;
		RequestMethodType method = RequestMethodType.Item;
		
		// Recovery items are sent only while the point is below its maximum; at the maximum the
		// no-need text is used.
		if (selectRecord.IsRecoverAction) {
			// 行動力回復
			if (userData.ActionPoint < userData.MaxActionPoint) {
				msg = new MessageRecoveryRecoverActionPoint(method, itemId);
			} else {
				strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_NEED");
			}
		}else if (selectRecord.IsRecoverRescue) {
			// 救助ポイント回復
			if (userData.RescueActionPoint < userData.MaxRescueActionPoint) {
				msg = new MessageRecoveryRecoverRescueActionPoint(method, itemId);
			} else {
				strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_NEED");
			}
		}else if (selectRecord.IsRecoverTrade) {
			// 売買力回復
			if (userData.TradeActionPoint < userData.MaxTradeActionPoint) {
				msg = new MessageRecoveryRecoverTradeActionPoint(method, itemId);
			} else {
				strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_NEED");
			}
		}else if (selectRecord.IsBoxExtensionItem) {
			// 施設アイテムボックス容量拡張
			if (userData.item_box_num < Database<GameConstantDatabase, GameConstantData>.Get("MAX_ITEM_BOX_NUM").IntValue) {
				msg = new MessageItemExtendItemBox(method, itemId);
			} else {
				strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_EXTENTION");
			}
		}else if (selectRecord.IsBoxExtensionAbility) {
			// 施設能力ボックス容量拡張
			if (userData.ability_box_num < Database<GameConstantDatabase, GameConstantData>.Get("MAX_ABILITY_BOX_NUM").IntValue) {
				msg = new MessageAbilityExtendAbilityBox(method, itemId);
			} else {
				strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_EXTENTION");
			}
		}else if (selectRecord.IsBoxExtensionDeck) {
			// 施設スタイルボックス容量拡張
			if (userData.deck_num < Database<GameConstantDatabase, GameConstantData>.Get("MAX_DECK_NUM").IntValue) {
				msg = new MessageDeckExtendDeck(method, itemId);
			} else {
				strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_EXTENTION");
			}
		}else if (selectRecord.IsLooksChange) {
			// ルックス変更チケット
			this.menuContent.SetControl(false);
			LooksChangeDialogAdditionalContent.Type extensionType = LooksChangeDialogAdditionalContent.Type.ItemBox;
			yield return StartCoroutine( LooksChangeDialogAdditionalContent.Run(this.gameObject
			                                                                  , extensionType
			                                                                  , itemId
			                                                                  , this.gameObject
			                                                                  , null
			                                                                  , (LooksChangeDialogAdditionalContent.Status _status) => {
				if(_status == LooksChangeDialogAdditionalContent.Status.Cancel){	StartCoroutine(RunDispOutAllEnd());	}
			}));
			this.menuContent.RetControl();
		}else if (selectRecord.IsJobChange) {
			// ジョブチェンジチケット
			RaidJobData jobDataBefore = Database<RaidJobDatabase, RaidJobData>.Get((int)GameManager.RaidStatusData.ReferenceValue.user_raid.job_id);
			// The ticket is sent only when the job it changes to differs from the player's current
			// job.
			RaidJobData jobDataAfter = RaidJobDatabase.GetChangeJob(itemId);

			// 使わなくて良い場合は使わない
			if (jobDataBefore.id != jobDataAfter.id) {
				msg = new MessageUserChangeJob(itemId);
			} else {
				strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_NEED");
			}
		}else if (selectRecord.IsBoost) {
			// ブーストアイテム
			bool isUseEnable = true;

			if (this.selectRecord.itemData.consumableItemData != null) {
				// When MenuUtility.IsUseBoostItem returns true for the item's category, use is
				// refused with a message naming that category; when there is no consumable data,
				// the message is sent.
				isUseEnable = ! MenuUtility.IsUseBoostItem(this.selectRecord.itemData.consumableItemData.GetUserBoostCategory());
			}

			if (isUseEnable) {
				msg = new MessageUserBoostParameter(itemId);
			} else {
				if (this.selectRecord.itemData.consumableItemData != null) {
					strNoNeedUse = MenuUtility.GetText("C_MENU_BUYSELL_END_USE_NO_BOOST",
					                                   this.selectRecord.itemData.consumableItemData.GetUserBoostCategory().GetNameText());
				}
			}
		}else if (selectRecord.IsHouse) {
			// 家具（拡築系も含む）
			HouseData house = GameManager.UserData.Value.house;
			
			// Toggles placement: an equipped house item clears its category slot (id 0), otherwise
			// the slot gets the owned instance id. The house object is edited before the save
			// message is sent.
			if (selectRecord.IsHouseEquipped) {
				house.Set(selectRecord.itemData.houseItemData.house_category_id, 0);	// 外すだけなのでIDは0でいい
				
				// 設置時に家具カテゴリを装備解除→全アイテム解除で場所不明になるのを阻止
				if(GameManager.LastHouseLocate == selectRecord.itemData.houseItemData.house_category_id){
					GameManager.LastHouseLocate = HouseItemCategory.NOP;	// 一つ外しだったら不明で
				} // 複数装備していた場合は前回情報をキープしておく
			} else {
				house.Set(selectRecord.itemData.houseItemData.house_category_id, selectRecord.ownedData.id);
				// Placing a house item records its category as the last placed location.
				GameManager.LastHouseLocate = selectRecord.itemData.houseItemData.house_category_id;	// そのまま前回情報に
			}
			msg = new MessageUserSaveHouse(house);
		}

		// パケット送信可能な行動だった場合に以下通信処理
		if (msg != null) {
			// IsHouseEquipped is passed as the undress flag, so the result panel can show a
			// removal instead of a placement.
			yield return StartCoroutine( RunUseOrEquipOrLocate(	msg,
			                                                  	selectRecord.itemData.category_id,
			                                                  	selectRecord.IsHouseEquipped,
			                                                  	MenuUtility.GetText("C_MENU_BUYSELL_END_USE_ERROR")
			));

		}else if (strNoNeedUse != null) {
			// No-need path: the end panel is hidden, eventTarget is given its refresh hook, the
			// menu and avatar are renewed, the notice is shown, and the dialog closes.
			this.menuContent.SetControl(false);

			// 「つかった！」のダイアログを非表示にし、
			this.subEndBuyUseable.ReqDispOut();
			while (this.subEndBuyUseable.IsDispOutEnd() == false) {
				yield return 0;
			}
			// メニューを破棄する
			if (this.eventTarget != null) {
				// An item-box handler takes precedence over a shop handler when eventTarget has
				// both components.
				ItemBoxContentSubBase itemBoxContentSub = this.eventTarget.GetComponent<ItemBoxContentSubBase>();
				ShopContentSubBase shopContentSub = this.eventTarget.GetComponent<ShopContentSubBase>();
				if (itemBoxContentSub != null) {
					yield return StartCoroutine(itemBoxContentSub.OnMenuDialogItemUse());
				} else if (shopContentSub != null) {
					yield return StartCoroutine(shopContentSub.OnMenuDialogItemUse());
				}
			}

			//更新
			this.RenewMenuContent();
			yield return StartCoroutine(this.menuContent.RunRenewAvatar());
			this.menuContent.SetAvatarVisibleWeapon(0);

			// 使う必要がない旨を告知
			var dialog = MenuSimpleDialog.Create( strNoNeedUse );
			// One frame passes between creating the simple dialog and running it, the same pattern
			// used by every dialog in this class.
			yield return 0;
			yield return StartCoroutine( MenuSimpleDialog.RunDisp(dialog) );
			MenuUtility.Destroy( dialog.gameObject );
			yield return 0;
			this.menuContent.RetControl();

			yield return StartCoroutine( RunDispOutAllEnd() );
		}
		
		_Log.W ("MenuDialogItem.RunUseItem() E");
	}

	/// <summary>
	/// The equipment save goes through the shared use/equip flow, which also closes the dialog.
	/// </summary>
	internal IEnumerator RunChangeEquip(EquipmentData equipmentData, bool isEquipUndress) {
		// 装備変更リクエスト送信
		MessageUserSaveEquipment msg = new MessageUserSaveEquipment(equipmentData);
		
		// サーバ通信＆告知
		yield return StartCoroutine( RunUseOrEquipOrLocate(
			msg,
			ItemCategory.Equippable,
			isEquipUndress,
			MenuUtility.GetText("C_MENU_BUYSELL_END_EQUIP_ERROR")
		));
		
		// 装備変更クエスト
		if (msg.changedEquip) {
			// The change-equipment quest counter is advanced by 1 only when the message reports
			// that equipment changed.
			yield return StartCoroutine(QuestManager.UpdateQuestCount(QuestRequirementCategory.ChangeEquipment, QuestDetailCategory.Equipment, 1));
		}
	}

	/// <summary>
	/// アイテム使用か装備着替え処理
	/// 消費系は呼び出し元に演出を作ってもらう、装備系はちょっと特殊
	/// </summary>
	private IEnumerator RunUseOrEquipOrLocate(MenuMessageBase msg, ItemCategory itemCategory, bool isEquipUndress, string strError) {
		// Control is taken away for the whole flow: send, hide the end panel, let eventTarget
		// refresh, renew the menu, optionally show the result and wait for OK, then close with
		// RunDispOutAllEnd.
		_Log.W ("MenuDialogItem.RunUseOrEquip() S");

		this.menuContent.SetControl(false);

		// メッセージ送信
		MessageResultCodeUtility.AfterExpectAction msgAfterAction = MessageResultCodeUtility.AfterExpectAction.Non;
		msg.keepActionPoint = true;
		// Passes strError as the message text for a failed call; the outcome comes back through
		// the callback.
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Cont
			, null, null, strError
			, (MessageResultCodeUtility.AfterExpectAction _afterAction) => {
				msgAfterAction = _afterAction;
			}));

		// 成功した際の処理 (リストから減らす)
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success && itemCategory == ItemCategory.Equippable) {
			// 装備ならば再構築(消費の場合は呼び出し元の処理に任せる)
			this.menuContent.RenewReinforceList();
		} 

		// 消費系アイテムの場合は親Objectから消しておく
		// 装備系も呼び出し部分にて残すのではなく消すようにする
		// 使う瞬間にしか判定しないので消してよい
		this.subEndBuyUseable.ReqDispOut();
		// The end panel is hidden in every outcome before eventTarget refreshes its lists.
		while (this.subEndBuyUseable.IsDispOutEnd() == false) {
			yield return 0;
		}

		// イベント呼び出し元を参照し、選んだものの情報を更新する
		if (this.eventTarget != null) {
			// Same handler lookup as the no-need path of RunUseItem; an item-box handler wins when
			// both are present.
			ItemBoxContentSubBase itemBoxContentSub = this.eventTarget.GetComponent<ItemBoxContentSubBase>();
			ShopContentSubBase    shopContentSub    = this.eventTarget.GetComponent<ShopContentSubBase>();
			if (itemBoxContentSub != null) {
				yield return StartCoroutine(itemBoxContentSub.OnMenuDialogItemUse());
			} else if (shopContentSub != null) {				
				yield return StartCoroutine(shopContentSub.OnMenuDialogItemUse());
			}
		}

		// 子側のクラスにて選択情報からデータ持ってる→新データでデータ更新
		this.RenewMenuContent();
		
		// On success the end panel switches to its used or equipped state. Input is enabled only
		// while waiting for OK, and the panel is hidden again after OK.
		if (msgAfterAction == MessageResultCodeUtility.AfterExpectAction.Success) {
			// 使い終わり処理実行。呼び出し元も消える カーソル処理もあるので非表示処理まで実行
			this.subEndBuyUseable.ChangeUseEnd(itemCategory, isEquipUndress);
			this.subEndBuyUseable.ReqDispIn();

			while (this.subEndBuyUseable.IsDispInEnd() == false) {
				yield return 0;
			}

			// OK が押されるまで待つ
			this.menuContent.SetControl(true);
			while(this.subEndBuyUseable.IsUseOk == false){
				yield return 0;
			}
			this.menuContent.RetControl();

			this.subEndBuyUseable.ReqDispOut();
			while (this.subEndBuyUseable.IsDispOutEnd() == false) {
				yield return 0;
			}
			yield return 0;
		}

		this.menuContent.RetControl();

		// The dialog closes whether the server call succeeded or not.
		yield return StartCoroutine( RunDispOutAllEnd() );

		_Log.W ("MenuDialogItem.RunUseOrEquip() E");
	}

	/// <summary>
	/// Notifies eventTarget to go to synthesis, then closes the dialog.
	/// </summary>
	internal IEnumerator RunGotoSynth() {
		this.menuContent.SetControl(false);

		if (this.eventTarget != null) {
			this.eventTarget.SendMessage("OnMenuDialogItemSynth", this, SendMessageOptions.DontRequireReceiver);
		}

		this.menuContent.RetControl();

		yield return StartCoroutine( RunDispOutAllEnd() );
	}

	// ----------------------------------------------------------------------------
	/**
	 *  購入エラー時に購入に関わる条件が更新されていた場合の告知
	 */
	// ----------------------------------------------------------------------------
	internal IEnumerator RunDispBuyErrorBySaleUpdate () {

		// Shows an OK-type notice that the sale schedule changed, then closes the whole dialog.
		this.menuContent.SetControl(false);
		
		// 購入失敗の告知を表示
		string str = MenuUtility.GetText("C_MENU_SALE_SHOP_ERROR_FAILED_TO_BUY_DUE_TO_SCHEDULE_CHANGED");
		var dialog = MenuSimpleDialog.Create( MenuSimpleDialog.Type.Ok, str );
		yield return 0;
		yield return StartCoroutine( MenuSimpleDialog.RunDisp(dialog) );
		
		this.menuContent.RetControl();
		
		yield return StartCoroutine(RunDispOutAllEnd());
	}
	
	// ----------------------------------------------------------------------------
	/**
	 *  購入数の条件をチェックし、エラーならエラー表示。
	 */
	// ----------------------------------------------------------------------------
	internal IEnumerator RunCheckStackAmountAndPurchaseLimitAndPurchaseDailyLimit (MenuUtility.DelegateIsError delegateIsError) {
		// Three limits are checked against the chosen amount: total owned over the stack maximum,
		// purchase limit, and daily purchase limit for sale-shop records; each applies only to a
		// purchase.
		bool isStackable = selectRecord.IsStackable;
		int stackMax = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
		bool isBuyLimit = selectRecord.IsPurchaseLimit;
		int buyMaxNum = selectRecord.PossiblePurchaseNum;
		MenuRecordSaleItem saleRecord = selectRecord as MenuRecordSaleItem;
		bool isBuyDailyLimit = false;
		int buyDailyMaxNum = 0;
		if (saleRecord != null) {
			isBuyDailyLimit = saleRecord.IsDailyPurchaseLimit;
			buyDailyMaxNum = saleRecord.PossibleDailyPurchaseNum;
		}
		bool isError = (isStackable && isBuy && SubInputAmountSumAmountNum > stackMax)
			|| (isBuyLimit && isBuy && SubInputAmountBuySellNum > buyMaxNum)
			|| (isBuyDailyLimit && isBuy && SubInputAmountBuySellNum > buyDailyMaxNum);
		
		if (isError) {
			// Example: stack max 99, owned 90, pack quantity 5, buying 3. Room is (99-90)/5 = 1
			// pack, so the stack excess is 3-1 = 2. With a purchase limit of 10, its excess is -7;
			// inactive limits get -9999999, so they never win. A quantity of 0 would make this
			// division throw.
			int quantity = 1;
			if (selectRecord.shopItemData != null) {
				quantity = selectRecord.shopItemData.quantity;
			}
			// 1Packに入った数量を考慮する
			int packMaxNum = (stackMax - AmountNum) / quantity;
			int excessStackNum = (isStackable) ? (SubInputAmountBuySellNum - packMaxNum) : -9999999;
			int excessPurchaseNum = (isBuyLimit) ? (SubInputAmountBuySellNum - buyMaxNum) : -9999999;
			int excessDailyPurchaseNum = (isBuyDailyLimit) ? (SubInputAmountBuySellNum - buyDailyMaxNum) : -9999999;

			int maxBuyNum = 0;
			string textKey = "";
			// The stack message is chosen only when its excess is strictly greater than both
			// others; between the purchase and daily limits a tie goes to the purchase limit. With
			// a stack limit the message shows the stack maximum itself, not the remaining room.
			if (excessStackNum > excessPurchaseNum
				&& excessStackNum > excessDailyPurchaseNum)	{
				maxBuyNum = stackMax;
				textKey = "C_MENU_DIALOG_ITEM_BUY_STACK_OVER_ERROR_DESCRIPTION";
			} else if (excessPurchaseNum >= excessDailyPurchaseNum) {
				maxBuyNum = buyMaxNum;
				textKey = "C_MENU_DIALOG_ITEM_BUY_LIMIT_OVER_ERROR_DESCRIPTION";
			} else {
				maxBuyNum = buyDailyMaxNum;
				textKey = "C_MENU_DIALOG_ITEM_BUY_DAILY_LIMIT_OVER_ERROR_DESCRIPTION";
			}
			
			string strName = selectRecord.StrName;
			// Shop records take the name from the shop's item data instead of StrName.
			if (selectRecord.IsShop) {
				strName = selectRecord.shopItemData.itemData.name;	// ショップのアイテム名を参照
			}
			var strDescription = MenuUtility.GetText(textKey, new object[]{ strName, maxBuyNum });
			var dialog = MenuSimpleDialog.Create( strDescription );
			var strTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_BUY_STACK_OVER_ERROR_TITLE");
			// The title label is placed with the same fixed position and size values in all the
			// error dialogs here.
			dialog.AddLabel( strTitle, 0f, 150f, 60, 65 );
			yield return 0;
			yield return StartCoroutine( MenuSimpleDialog.RunDisp(dialog) );
			MenuUtility.Destroy( dialog.gameObject );
			yield return 0;
		}

		// The callback runs once, after any error dialog has closed, with false when no limit was
		// exceeded.
		delegateIsError(isError);
	}

	// ----------------------------------------------------------------------------
	/**
	 *  売却で素材の所持数が上限を超える場合はエラー表示。
	 */
	// ----------------------------------------------------------------------------
	internal IEnumerator RunCheckSellBeforeSymbolStackLimit (MenuUtility.DelegateIsError delegateIsError) {
		// Finds the symbol payout for the item's category only when that data exists, can be sold,
		// and is at or above the minimum rarity GameManager gives for symbol payouts; otherwise
		// the count stays 0 and no check fails.
		int stackMax = Database<GameConstantDatabase, GameConstantData>.Get("MAX_STACK_COUNT").IntValue;
		ItemData itemData = selectRecord.itemData;
		int sell_symbol_count = 0;
		SymbolType sell_symbol_type = SymbolType.Non;
		if( itemData.category_id == ItemCategory.Consumable ) {
			if( ( itemData.commonItemData != null ) && ( itemData.commonItemData.can_sell == Bool.True ) && ( GameManager.GetSellSymbolRarityCategoryMin() <= itemData.commonItemData.rarityCategory ) ) {
				sell_symbol_count = itemData.commonItemData.sell_symbol_count;
				sell_symbol_type = itemData.commonItemData.sell_symbol_type;
			}
		}else if( itemData.category_id == ItemCategory.Equippable ) {
			if (( itemData.equippableItemData != null ) && ( itemData.equippableItemData.can_sell == Bool.True ) && ( GameManager.GetSellSymbolRarityCategoryMin() <= itemData.equippableItemData.rarityCategory ) ) {
				sell_symbol_count = itemData.equippableItemData.sell_symbol_count;
				sell_symbol_type = itemData.equippableItemData.sell_symbol_type;
			}
		}else if( itemData.category_id == ItemCategory.Ability ) {
			if( ( itemData.abilityData != null ) && ( itemData.abilityData.can_sell == Bool.True ) && ( GameManager.GetSellSymbolRarityCategoryMin() <= itemData.abilityData.rarityCategory ) ) {
				sell_symbol_count = itemData.abilityData.sell_symbol_count;
				sell_symbol_type = itemData.abilityData.sell_symbol_type;
			}
		}else if( itemData.category_id == ItemCategory.Material ) {
			if( ( itemData.materialItemData != null ) && ( itemData.materialItemData.can_sell == Bool.True ) && ( GameManager.GetSellSymbolRarityCategoryMin() <= itemData.materialItemData.rarityCategory ) ) {
				sell_symbol_count = itemData.materialItemData.sell_symbol_count;
				sell_symbol_type = itemData.materialItemData.sell_symbol_type;
			}
		}else if( itemData.category_id == ItemCategory.ItemSynthRecipe ) {
			if( ( itemData.itemSynthRecipeData != null ) && ( itemData.itemSynthRecipeData.can_sell == Bool.True ) && ( GameManager.GetSellSymbolRarityCategoryMin() <= itemData.itemSynthRecipeData.rarityCategory ) ) {
				sell_symbol_count = itemData.itemSynthRecipeData.sell_symbol_count;
				sell_symbol_type = itemData.itemSynthRecipeData.sell_symbol_type;
			}
		}else if( itemData.category_id == ItemCategory.House ) {
			if( ( itemData.houseItemData != null ) && ( itemData.houseItemData.can_sell == Bool.True ) && ( GameManager.GetSellSymbolRarityCategoryMin() <= itemData.houseItemData.rarityCategory ) ) {
				sell_symbol_count = itemData.houseItemData.sell_symbol_count;
				sell_symbol_type = itemData.houseItemData.sell_symbol_type;
			}
		}

		bool isError = false;
		string itemName = string.Empty;
		// Payout is per-item symbols times the chosen amount. Example: 95 silver owned, 2 per
		// item, selling 3 gives 95+6 = 101, which is an error against a maximum of 99.
		int sell_count = sell_symbol_count * SubInputAmountBuySellNum;
		if( sell_symbol_type == SymbolType.Silver ) {
			if( ( GameManager.GetSilverSymbolCount() + sell_count ) > stackMax ) {
				isError = true;
				itemName = MenuUtility.GetText( "C_PARAMETER_PAYMENT_METHOD_TYPE_SILVER_SYMBOL" );
			}
		}else if( sell_symbol_type == SymbolType.Gold ) {
			if( ( GameManager.GetGoldSymbolCount() + sell_count ) > stackMax ) {
				isError = true;
				itemName = MenuUtility.GetText( "C_PARAMETER_PAYMENT_METHOD_TYPE_GOLD_SYMBOL" );
			}
		}else if( sell_symbol_type == SymbolType.Agito ) {
			if( ( GameManager.GetAgitoSymbolCount() + sell_count ) > stackMax ) {
				isError = true;
				itemName = MenuUtility.GetText( "C_PARAMETER_PAYMENT_METHOD_TYPE_AGITO_SYMBOL" );
			}
		}

		if( isError ) {
			// The message reuses the purchase stack-over description with the symbol's name and
			// the stack maximum, under the sell title.
			int maxBuyNum = stackMax;
			string textKey = "C_MENU_DIALOG_ITEM_BUY_STACK_OVER_ERROR_DESCRIPTION";
			var strDescription = MenuUtility.GetText(textKey, new object[]{ itemName, maxBuyNum });
			var dialog = MenuSimpleDialog.Create( strDescription );
			var strTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_SELL_STACK_OVER_ERROR_TITLE");
			dialog.AddLabel( strTitle, 0f, 150f, 60, 65 );
			yield return 0;
			yield return StartCoroutine( MenuSimpleDialog.RunDisp(dialog) );
			MenuUtility.Destroy( dialog.gameObject );
			yield return 0;
		}

		delegateIsError(isError);
	}

	// ----------------------------------------------------------------------------
	/**
	 *  購入時のレベル制限チェック
	 */
	// ----------------------------------------------------------------------------
	internal IEnumerator RunCheckPurchaseLevel (MenuUtility.DelegateIsError delegateIsError) {
		// shopItemData is read without a null check, so the record must be a shop entry; a
		// limit_level of 0 means no level requirement.
		int buyNeedLevel = selectRecord.shopItemData.limit_level;
		bool isBuyLevel = (buyNeedLevel != 0);
		// Example: limit 10 and player level 9 gives an error; level 10 passes.
		bool isError = (isBuyLevel && isBuy && (GameManager.UserData.ReferenceValue.level < buyNeedLevel) );

		if (isError) {
			string strName = selectRecord.StrName;
			var strDescription = MenuUtility.GetText("C_MENU_DIALOG_ITEM_BUY_LEVEL_LOW_ERROR_DESCRIPTION",
			                                         strName, buyNeedLevel);
			var dialog = MenuSimpleDialog.Create( strDescription );
			var strTitle = MenuUtility.GetText("C_MENU_DIALOG_ITEM_BUY_STACK_OVER_ERROR_TITLE");
			dialog.AddLabel( strTitle, 0f, 150f, 60, 65 );
			yield return 0;
			yield return StartCoroutine( MenuSimpleDialog.RunDisp(dialog) );
			MenuUtility.Destroy( dialog.gameObject );
			yield return 0;
		}
		
		delegateIsError(isError);
	}
	
	/// <summary>
	/// モーションメソッドを方向をセットする
	/// </summary>
	/// <param name="dir">Dir.</param>
	internal void SetMenuTweenInDir(MenuTween.Dir dir) {
		// Forwards the in-tween direction to every panel that exists; panels are created in
		// RunInit, so calls made before it reach none.
		if (this.subChooseToDoEquip != null) {
			this.subChooseToDoEquip.SetMenuTweenInDir(dir);
		}
		if (this.subChooseToDoAbility != null) {
			this.subChooseToDoAbility.SetMenuTweenInDir(dir);
		}
		if (this.subChooseToDo != null) {
			this.subChooseToDo.SetMenuTweenInDir(dir);
		}
		if (this.subInputAmount != null) {
			this.subInputAmount.SetMenuTweenInDir(dir);
		}
		if (this.subConfirmBuySellL != null) {
			this.subConfirmBuySellL.SetMenuTweenInDir(dir);
		}
		if (this.subConfirmBuySellS != null) {
			this.subConfirmBuySellS.SetMenuTweenInDir(dir);
		}
		if (this.subEndBuyUnuseable != null) {
			this.subEndBuyUnuseable.SetMenuTweenInDir(dir);
		}
		if (this.subEndBuyUseable != null) {
			this.subEndBuyUseable.SetMenuTweenInDir(dir);
		}
	}
	
	/// <summary>
	/// モーションメソッドを方向をセットする
	/// </summary>
	/// <param name="dir">Dir.</param>
	internal void SetMenuTweenOutDir(MenuTween.Dir dir) {
		// Same forwarding as SetMenuTweenInDir, for the out direction.
		if (this.subChooseToDoEquip != null) {
			this.subChooseToDoEquip.SetMenuTweenOutDir(dir);
		}
		if (this.subChooseToDoAbility != null) {
			this.subChooseToDoAbility.SetMenuTweenOutDir(dir);
		}
		if (this.subChooseToDo != null) {
			this.subChooseToDo.SetMenuTweenOutDir(dir);
		}
		if (this.subInputAmount != null) {
			this.subInputAmount.SetMenuTweenOutDir(dir);
		}
		if (this.subConfirmBuySellL != null) {
			this.subConfirmBuySellL.SetMenuTweenOutDir(dir);
		}
		if (this.subConfirmBuySellS != null) {
			this.subConfirmBuySellS.SetMenuTweenOutDir(dir);
		}
		if (this.subEndBuyUnuseable != null) {
			this.subEndBuyUnuseable.SetMenuTweenOutDir(dir);
		}
		if (this.subEndBuyUseable != null) {
			this.subEndBuyUseable.SetMenuTweenOutDir(dir);
		}
	}
	
	// ----------------------------------------------------------------------------
	/**
	 *  ルックス変更機能
	 */
	// ----------------------------------------------------------------------------
	internal IEnumerator LooksChangeDialogAdditionalContentPopFinished() {
		// Closes the whole dialog once the looks-change dialog has finished.
		_Log.W ("MenuDialogItem.LooksChangeDialogAdditionalContentPopFinished() S");
		
		yield return StartCoroutine( RunDispOutAllEnd() );
		
		_Log.W ("MenuDialogItem.LooksChangeDialogAdditionalContentPopFinished() E");
	}

	internal IEnumerator OnMenuDialogLooksChangeRunOK() {
		// The dialog is closed first, then the character-make content is pushed with a record of
		// the BGM that was playing.
		yield return StartCoroutine( RunDispOutAllEnd() );
		
		// キャラクター作成へ
		var lastPlayBGMLabel = SoundUtility.GetLastPlayBGMLabel();
		// The completion callback sends OnMenuDialogItemUse to eventTarget when it is set and
		// restores the remembered BGM when one was recorded.
		var delivery = new CharacterMakeContentDelivery( false, selectRecord.itemData.id, CharacterMakeDeliveryType.ItemBox,
		                                                 ContentManager.NowContent, (bool success) => {
			if (eventTarget != null) {
				eventTarget.SendMessage("OnMenuDialogItemUse", this, SendMessageOptions.DontRequireReceiver);
			}
			if (lastPlayBGMLabel != null) {
				SoundUtility.PlayBGM(lastPlayBGMLabel);
			}
		});
		// Hands over to CharacterMakeContent through ContentManager with the delivery built above.
		ContentManager.ReqPushContentFromClass(typeof(CharacterMakeContent), delivery);
	}
}
