/*
 * Fills one recipe row of the synthesis list and keeps the values the screen later reads from it.
 * Every Init overload ends in the recipe Init with three arguments; the owned overloads first
 * store ownedData so that FailedCount can raise the success rate. That Init sets the rarity
 * visuals and works out the success rate. It names up to two materials and counts the rest as
 * "other", stores needed and owned counts, and clears synthPossible when any material is short or
 * the cost is more than the player's gill. Loading the product icon can be put off until
 * ReqItemIconSet is called. Clicks go to the target by SendMessage.
 */
using UnityEngine;

//=========================================================================
/// <summary>
/// 合成画面のレシピ登録番
/// ここで、レシピ素材情報を表示する
/// </summary>
[System.Serializable]
internal sealed class ItemSynthContentRecordRecipe : MonoBehaviour {
	
	[SerializeField] private UISprite spritePanel;
	[SerializeField] private UISprite spriteFrameTopLeft;
	[SerializeField] private UISprite spriteFrameBottomRight;
	[SerializeField] private UILabel labelProductItemName;
	[SerializeField] private UILabel labelProductItemLv;
	[SerializeField] private UISprite spriteProductItemNameBase;
	[SerializeField] private ItemIconSetter itemIconEquip;
	[SerializeField] private UISprite spriteRarity;
	[SerializeField] private UILabel labelCost;
	[SerializeField] private MenuDecimalSprite decimalSuccessRate;
	[SerializeField] private UISprite spriteNecessaryMaterialBase;
	[SerializeField] private UISprite spriteRecipeIcon;
	[SerializeField] private UILabel labelRecipeName;
	[SerializeField] private UISprite spriteRecipeNameBase;
	[SerializeField] private UILabel[] labelsMaterial1;
	[SerializeField] private UILabel[] labelsMaterial2;
	[SerializeField] private UILabel labelMaterialOther;

	/// <summary>
	/// Null for rows made from recipe data only; the recipe-only Init does not clear it, so a
	/// reused row keeps an earlier value.
	/// </summary>
	internal OwnedItemSynthRecipeData ownedData;
	internal ItemSynthRecipeData recipeData;
	internal ItemData productItemData;
	internal RarityCategory rarityCategory = RarityCategory.Common;
	/// <summary>
	/// A fraction from 0 to 1, not a percentage.
	/// </summary>
	internal float successRate;
	/// <summary>
	/// Row i holds [needed, owned] for material slot i; empty slots keep the values they had, which
	/// are zeros at first.
	/// </summary>
	internal int[,] materialNumArray = new int[MaterialNumMax, 2];
	/// <summary>
	/// True only when every listed material is owned in the needed number and the cost is within
	/// the player's gill.
	/// </summary>
	internal bool synthPossible;
	/// <summary>
	/// The number of material slots shown by name, which matches the two label rows built in Init.
	/// </summary>
	private readonly int DispMaterialNum = 2;
	/// <summary>
	/// Static because the materialNumArray field initializer uses it, and an instance field
	/// initializer cannot read an instance field.
	/// </summary>
	private static readonly int MaterialNumMax = 6;
	private readonly string SPRITE_NAME_FRAME_TOP_LEFT_UNCOMMON      = "uiRarityBaseCornerUnCommonRBottom";
	private readonly string SPRITE_NAME_FRAME_BOTTOM_RIGHT_UNCOMMON  = "uiRarityBaseCornerUnCommonLTop";
	private readonly string SPRITE_NAME_FRAME_TOP_LEFT_RARE          = "uiRarityBaseCornerRareRBottom";
	private readonly string SPRITE_NAME_FRAME_BOTTOM_RIGHT_RARE      = "uiRarityBaseCornerRareLTop";
	private readonly string SPRITE_NAME_FRAME_TOP_LEFT_SRARE         = "uiRarityBaseCornerSrareRBottom";
	private readonly string SPRITE_NAME_FRAME_BOTTOM_RIGHT_SRARE     = "uiRarityBaseCornerSrareLTop";

	/// <summary>
	/// These arrays are indexed by (int)rarityCategory - 1; the last two entries are the same, so
	/// both of the top categories share sprites.
	/// </summary>
	private string[] PanelSpriteNames					= new string[] {"uiPanelCommon", "uiPanelL", "uiPanelL", "uiPanelL", "uiPanelL"};
	private string[] ProductItemNameBgSpriteNames		= new string[] {"uiPanelNameBaseCommon", "uiPanelNameBaseUnCommon", "uiPanelNameBaseRare", "uiPanelNameBaseSRare", "uiPanelNameBaseSRare"};
	private string[] RecipeNameBgSpriteNames			= new string[] {"KeyItemBaseCommon", "KeyItemBaseUnCommon", "KeyItemBaseRare", "KeyItemBaseSRare", "KeyItemBaseSRare"};
	private string[] NecessaryMaterialBgSpriteNames		= new string[] {"uiPanelNecessaryMaterialBaseCommon", "uiPanelNecessaryMaterialBaseUnCommon", "uiPanelNecessaryMaterialBaseRare", "uiPanelNecessaryMaterialBaseSRare", "uiPanelNecessaryMaterialBaseSRare"};
	
	private GameObject clickEventTarget;	// クリックイベント通知先

	/// <summary>
	/// 失敗回数参照用
	/// </summary>
	internal int FailedCount {
		get {
			// With no owned data no failures count, so the success rate gets no bonus.
			if (ownedData == null) {
				return 0;
			} else {
				return ownedData.failed_count;
			}
		}
	}
	
	
	/// <summary>
	/// 初期化【所持した合成レシピ】
	/// </summary>
	internal void Init(OwnedItemSynthRecipeData ownedData, GameObject clickEventTarget) {
		// Same as the three-argument owned overload with the icon requested at once.
		int itemSynthRecipeId = ownedData.item_id;
		this.ownedData = ownedData;
		this.Init(Database<ItemSynthRecipeDatabase, ItemSynthRecipeData>.Get(itemSynthRecipeId), clickEventTarget, true);
	}
	
	/// <summary>
	/// 初期化【所持した合成レシピ】【アイコン取得しない】
	/// </summary>
	internal void Init(OwnedItemSynthRecipeData ownedData, GameObject clickEventTarget, bool reqItemIconSet) {
		int itemSynthRecipeId = ownedData.item_id;
		this.ownedData = ownedData;
		this.Init(Database<ItemSynthRecipeDatabase, ItemSynthRecipeData>.Get(itemSynthRecipeId), clickEventTarget, reqItemIconSet);
	}
	

	/// <summary>
	/// 初期化【レシピから】
	/// </summary>
	/// <param name="itemSynthRecipeData"></param>
	/// <param name="clickEventTarget"></param>
	internal void Init(ItemSynthRecipeData itemSynthRecipeData, GameObject clickEventTarget) {
		this.Init(itemSynthRecipeData, clickEventTarget, true);
	}

	/// <summary>
	/// 初期化【レシピから】【アイコン取得しない】
	/// </summary>
	/// <param name="itemSynthRecipeData"></param>
	/// <param name="clickEventTarget"></param>
	internal void Init(ItemSynthRecipeData itemSynthRecipeData, GameObject clickEventTarget, bool reqItemIconSet) {
		this.recipeData = itemSynthRecipeData;
		this.clickEventTarget = clickEventTarget;

		this.productItemData = Database<ItemDatabase, ItemData>.Get(itemSynthRecipeData.product_item_id);

		labelProductItemName.text = productItemData.name;				// 装備カテゴリ名
		labelProductItemLv.text = MenuUtility.GetLevelString(productItemData);	// 装備Lv
		labelRecipeName.text = recipeData.name;
		labelCost.text = recipeData.cost.ToString("#,0");
		
		//----------------------------------
		// レア度に合わせて表示が変わる
		rarityCategory = MenuUtility.GetRarityCategory(productItemData);
		// The category value minus one picks the entry in the four sprite arrays.
		int idx = (int)rarityCategory - 1;
		// イベントでSRareを使いたいらしいので無理くりやってます
		MenuUtility.ChangeSpriteTexture(spritePanel, PanelSpriteNames[idx]);
		MenuUtility.ChangeSpriteTexture(spriteProductItemNameBase, ProductItemNameBgSpriteNames[idx]);
		MenuUtility.ChangeSpriteTexture(spriteRecipeNameBase, RecipeNameBgSpriteNames[idx]);
		MenuUtility.ChangeSpriteTexture(spriteNecessaryMaterialBase, NecessaryMaterialBgSpriteNames[idx]);
		MenuUtility.ChangeSpriteTexture(spriteRarity, MenuUtility.GetRarityTextureName(rarityCategory));
		// Frames are turned on first and then turned off for Common, so a reused row never keeps
		// the previous state.
		spriteFrameTopLeft.enabled = true;
		spriteFrameBottomRight.enabled = true;
		
		switch (rarityCategory) {
		case RarityCategory.Common:
			spriteFrameTopLeft.enabled = false;
			spriteFrameBottomRight.enabled = false;
			spritePanel.color = Color.white;
			break;
		case RarityCategory.Uncommon:
			spritePanel.color = MenuUtility.PanelColorUncommon;
			MenuUtility.ChangeSpriteTexture(spriteFrameTopLeft, SPRITE_NAME_FRAME_TOP_LEFT_UNCOMMON);
			MenuUtility.ChangeSpriteTexture(spriteFrameBottomRight, SPRITE_NAME_FRAME_BOTTOM_RIGHT_UNCOMMON);
			break;
		case RarityCategory.Rare:
			spritePanel.color = MenuUtility.PanelColorRare;
			MenuUtility.ChangeSpriteTexture(spriteFrameTopLeft, SPRITE_NAME_FRAME_TOP_LEFT_RARE);
			MenuUtility.ChangeSpriteTexture(spriteFrameBottomRight, SPRITE_NAME_FRAME_BOTTOM_RIGHT_RARE);
			break;
		case RarityCategory.SuperRare:
		case RarityCategory.SuperSuperRare:
			spritePanel.color = MenuUtility.PanelColorSRare;
			MenuUtility.ChangeSpriteTexture(spriteFrameTopLeft, SPRITE_NAME_FRAME_TOP_LEFT_SRARE);
			MenuUtility.ChangeSpriteTexture(spriteFrameBottomRight, SPRITE_NAME_FRAME_BOTTOM_RIGHT_SRARE);
			break;
		}
		
		//---------------------------------------------------
		// 成功確率計算
		
		int failedCount = this.FailedCount;
		// The bonus grows with each failure up to a cap: an increment of 5 with 3 failures gives
		// 15, and a cap of 10 cuts it to 10.
		float rateIncrement = recipeData.probability_increment * failedCount;
		if (rateIncrement > recipeData.probability_increment_max) {
			rateIncrement = recipeData.probability_increment_max;
		}
		successRate = 0;
		// The base rate is probability / (probability + probability_failure); if both are 0 the
		// base stays 0 and no division is done.
		int sum = recipeData.probability + recipeData.probability_failure;
		if (sum != 0) {
			successRate = (float)recipeData.probability / (float)sum;
		}
		// The bonus is in percentage points: 30 and 70 give 0.3, and a bonus of 10 adds 0.1 to
		// make 0.4, shown as 40.
		successRate += rateIncrement / 100.0f;
		successRate = Mathf.Clamp(successRate, 0, 1);
		decimalSuccessRate.Value = successRate * 100.0f;
		
		//---------------------------------------------------

		if (reqItemIconSet) {
			// 追加パックでは、同時にアイコンを取得する必要はない。
			// 表示し始めてから行えば良い。
			this.ReqItemIconSet();
		}
	
		//----------------------------------
		// レシピで作成できるアイテムのアイコン表示
		ItemSynthContent content = MenuUtility.GetNowMenuContent() as ItemSynthContent;
		// Needs the current menu content to be an ItemSynthContent.
		content.SetRecipeIcon(spriteRecipeIcon, recipeData.itemDataProduct);
		
		//---------------------------------------------------
		// 素材アイテムの表示
		UILabel[,] labels = new UILabel[,]
		{
			{ labelsMaterial1[0], labelsMaterial1[1] },
			{ labelsMaterial2[0], labelsMaterial2[1] }
		};

		// Column 0 is the needed count and column 1 is the item id, in slot order 1 to 6, in step
		// with itemDataMaterial.
		int[,] itemCountArray = new int[,]
		{
			{recipeData.item1_count, recipeData.item1_id },
			{recipeData.item2_count, recipeData.item2_id },
			{recipeData.item3_count, recipeData.item3_id },
			{recipeData.item4_count, recipeData.item4_id },
			{recipeData.item5_count, recipeData.item5_id },
			{recipeData.item6_count, recipeData.item6_id }
		};
		
		// Clears the named labels first so that empty slots do not show old text.
		for (int i = 0; i < DispMaterialNum; ++i) {
			for (int j = 0; j < 2; ++j) {
				labels[i, j].text = string.Empty;
			}
		}

		// 合成できるかどうかフラグ
		synthPossible = true;

		// Counts the materials beyond the named slots; restColor turns red if any of them is
		// short.
		int restCount = 0;
		string restColor = string.Empty;
		for (int i = 0; i < MaterialNumMax; ++i) {
			// A null entry means the slot has no material; it is skipped and its materialNumArray
			// row is left as it was.
			ItemData d = this.recipeData.itemDataMaterial[i];
			
			if (d == null) {
				// 素材アイテムがない
				continue;
			}
			
			int needNum = itemCountArray[i, 0];
			int itemId = itemCountArray[i, 1];
			int ownedNum = GameManager.GetItemCount(itemId, true);
			
			bool red = false;
			if (needNum > ownedNum) {
				// 必要数 > 所持数ならば、赤文字で表示
				red = true;
				
				// 合成できないフラグ
				synthPossible = false;
			}

			// Slots are named by index, not by how many were found, so if slot 0 is empty then
			// label row 0 stays blank.
			if (i < DispMaterialNum) {
				string redormal = string.Empty;
				if (red) {
					redormal = MenuUtility.TextColorRed;
				}
				labels[i, 0].text = redormal + d.name;
				labels[i, 1].text = redormal + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", new object[] {needNum});
			} else {
				// 表示されていない素材数はその他として表示する
				++restCount;
				if (red) {
					restColor = MenuUtility.TextColorRed;
				}
			}
			
			// 合成に必要なアイテム数と所持数を保存
			materialNumArray[i, 0] = needNum;
			materialNumArray[i, 1] = ownedNum;
		}

		// With no hidden materials the "other" label is cleared; otherwise it shows their count.
		if (restCount > 0) {
			labelMaterialOther.text = restColor + MenuUtility.GetText("C_MENU_ITEMSYNTH_RECIPE_OTHER_MATERIAL_NUM", new object[] {restCount});
		}
		else {
			labelMaterialOther.text = string.Empty;
		}

		// 所持ゴールドで作製できない場合、「合成」できない。
		if (synthPossible && recipeData.cost > GameManager.UserData.ReferenceValue.gill) {
			// 作成不可フラグ
			synthPossible = false;
		}
	}
	
	
	/// <summary>
	/// アイコンセットにデータ連携
	/// ここでItemIconSetter.ReqSetはぎりぎりまで呼ばない
	/// </summary>
	internal void ReqItemIconSet() {
		// The icon is requested only if it is not loaded yet, so repeated calls, such as when the
		// row comes into view, do not request it again.
		if (!itemIconEquip.IsLoaded) {
			itemIconEquip.ReqSet(recipeData.itemDataProduct);
			itemIconEquip.RenewDispFrame(true);
		}
	}

	/// <summary>
	/// クリック検知
	/// </summary>
	internal void OnClick() {
		// Without a target the click is ignored; otherwise OnClickRecipeRecord gets this row.
		if (this.clickEventTarget != null) {
			this.clickEventTarget.SendMessage("OnClickRecipeRecord", this);
		}
	}
}
