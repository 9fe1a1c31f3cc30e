/*
 * Shows an item-style icon. Each typed ReqSet overload takes a category and image name from its
 * data record and records the ItemData that the frame rule reads. All requests funnel through the
 * Category overloads into one seven-argument ReqSet. That method clears the previous icon, asks
 * the base class to load the ItemIcon prefab with the image from the category's folder, then
 * applies frame, equip mark, effect mark and amount through the Renew methods. Flags that a caller
 * does not pass come from the fields, and each Renew method writes back what it applied, so a
 * setting carries over into later requests. Ability icons add an Ability child prefab to provide
 * the picture.
 */
using UnityEngine;

[System.Serializable]
class ItemIconSetter : AsyncTextureSetterBase
{
	/// <summary>
	/// Values are turned into folderNameData indexes by subtraction, and the enum skips 6, so any
	/// new value needs a matching folder entry at the same position.
	/// </summary>
	internal enum Category
	{
		System				= 1,
		Consumable			= 2,
		Equippable			= 3,
		Figure				= 4,
		Ability				= 5,
		Material			= 7,
		ItemSynthRecipe		= 8,
		House				= 9,
		Premium				= 10,
		Shop				= 11,
		GachaSet			= 12,
		LoginBonus			= 13,
	}

	/// <summary>
	/// Serialized category used by Start; the final ReqSet overwrites it with the category actually
	/// shown.
	/// </summary>
	[SerializeField] Category	category = Category.System;
	/// <summary>
	/// These flags and the count serve both as Inspector defaults and as running state: overloads
	/// that omit a flag pass the field value, and the Renew methods store what they applied.
	/// </summary>
	[SerializeField]		bool	dispFrame = true;
	[SerializeField]		bool	dispMarkEquip = false;
	[SerializeField]		bool	dispMarkSpecialEffecacy = false;
	[SerializeField]		bool	dispAmount = false;
	[SerializeField]		int		numberAmount = 0;

		/// <summary>
		/// Record behind the current icon, read by RenewDispFrame; it is null for premium, gacha
		/// set and login bonus icons, so the category rule never applies to those.
		/// </summary>
		ItemData	itemData;

		/// <summary>
		/// Child sprites are found by name in objChild on first use and cached; Clear destroys and
		/// nulls them so the next loaded child is searched again.
		/// </summary>
		UISprite	spriteFrame;
		UISprite	spriteMarkEquip;
		UISprite	spriteMarkSpecialEffecacy;
		UISprite	spriteAmount1;
		UISprite	spriteAmount2;
		UISprite	spriteAmount3;
		UISprite	spriteAmountCross;
		
		/// <summary>
		/// Ability child created for ability icons and destroyed by Clear.
		/// </summary>
		Ability		itemIconAbility = null;

	/// <summary>
	/// One entry per enum value from System (1) to LoginBonus (13) in order, 13 entries in all; the
	/// empty entry holds the slot for 6, which Category does not define.
	/// </summary>
	string[]	folderNameData = new string[]
	{
		"System",
		"Consumable",
		"Equippable",
		"Figure",
		"Ability",
		string.Empty,	// ダミー
		"Material",
		"ItemSynthRecipe",
		"House",
		"Premium",
		"Shop",
		"GachaSet",
		"LoginBonus"
	};

	// 取得
	internal Category GetCategory { get { return category; } }

	internal Ability ability { get { return itemIconAbility; } }

	internal UISprite SpriteFrame { get { return( spriteFrame ); } }

	/// <summary>
	/// An icon set up in the Inspector loads here only when no ReqSet call ran before Start and an
	/// image name is present.
	/// </summary>
	void Start()
	{
		if (!blReqSet && !string.IsNullOrEmpty(imageFileName))
		{
			ReqSet(category, imageFileName);
		}
	}

	#region ボタン
	// アイテムボタン
	internal void ReqSet(int itemId, int depth)
	{
		// Depth is set before the request because the Renew methods and the Ability child read it
		// while the icon is built; the other depth overloads follow the same order.
		Depth = depth;
		ReqSet(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	/// <summary>
	/// Each typed overload clears the effect-mark flag because the shorter Category overloads pass
	/// the field on; without the reset, a mark from an earlier equippable icon would carry into
	/// this one.
	/// </summary>
	internal void ReqSet(int itemId)
	{	
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		ReqSet(Database<ItemDatabase, ItemData>.Get(itemId));
	}

	// アビリティのマスターから (アイテムIDはアビリティIDと同じ)
	internal void ReqSet(AbilityData abilityData, ItemIcon.IconSuffixType suffixType)
	{
		ItemData data;
		// The ability id doubles as the item id; a null ability or a missing item leaves the icon
		// unchanged.
		if (abilityData != null && Database<ItemDatabase, ItemData>.TryGet(abilityData.id, out data))
		{
			ReqSet(data);
			// The frame is requested only for the onMenuWithRarity suffix, and RenewDispFrame
			// still turns it off when the recorded item's category is Ability or ItemSynthRecipe.
			RenewDispFrame(suffixType == ItemIcon.IconSuffixType.onMenuWithRarity);
		}
	}

	internal void ReqSet(ItemData itemData, int depth)
	{
		Depth = depth;
		ReqSet(itemData);
	}

	internal void ReqSet(ItemData itemData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		// Stored first so the common branch keeps it; the ability and equippable branches replace
		// it with their sub-record's own itemData.
		this.itemData = itemData;
		if (itemData.abilityData != null)
		{	// アビリティ
			ReqSet(itemData.abilityData);
		}
		else if (itemData.equippableItemData!=null)
		{	// 装備品
			ReqSet(itemData.equippableItemData);
		}
		else
		{	// 共通項目
			// category_id is an ItemCategory, which the private overload casts to Category by
			// value, so both enums must use the same numbers.
			ReqSet(itemData.category_id, itemData.commonItemData.image_id);
		}
	}

	// アイテムボタン Record 版
	internal void ReqSet(MenuRecordItemBase itemRecord, int depth)
	{
		Depth = depth;
		ReqSet(itemRecord);
	}

	internal void ReqSet(MenuRecordItemBase itemRecord)
	{		
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		// A record shows its shop data first, then its premium data, and only then its plain item.
		if (itemRecord.shopItemData != null)
		{
			ReqSet(itemRecord.shopItemData);
		}
		else if (itemRecord.premiumItemData != null)
		{
			ReqSet(itemRecord.premiumItemData);
		}
		else
		{
			ReqSet(itemRecord.itemData);
		}
	}

	// システムアイテム
	internal void ReqSet(SystemItemData systemItemData, int depth)
	{
		Depth = depth;
		ReqSet(systemItemData);
	}

	internal void ReqSet(SystemItemData systemItemData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = systemItemData.itemData;
		ReqSet(Category.System, systemItemData.image_id);
	}

	// 消費アイテム
	internal void ReqSet(ConsumableItemData consumableItemData, int depth)
	{
		Depth = depth;
		ReqSet(consumableItemData);
	}

	internal void ReqSet(ConsumableItemData consumableItemData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = consumableItemData.itemData;
		ReqSet(Category.Consumable, consumableItemData.image_id);
	}

	// 装備品
	internal void ReqSet(EquippableItemData equippableItemData, int depth)
	{
		Depth = depth;
		ReqSet(equippableItemData);
	}

	internal void ReqSet(EquippableItemData equippableItemData)
	{
		// Reset here and then set from IsEnableSpecificEffect, so only equipment with that flag
		// shows the effect mark.
		dispMarkSpecialEffecacy = false;
		itemData = equippableItemData.itemData;
		string name = equippableItemData.image_id;
		// Worn items get a sex suffix: an image_id of "cap01" for a male user becomes "cap01_m".
		if (equippableItemData.category_id == EquippableItemCategory.Clothes ||
			equippableItemData.category_id == EquippableItemCategory.Hat ||
			equippableItemData.category_id == EquippableItemCategory.Glasses ||
			equippableItemData.category_id == EquippableItemCategory.Mask)
		{
			name += GetSexSuffix();
		}
		// 数値表示は軽量のためフラグが有効な場合のみ
		dispMarkSpecialEffecacy = equippableItemData.IsEnableSpecificEffect;

		ReqSet(Category.Equippable, name);
	}

	// フィギュアアイテム
	internal void ReqSet(FigureItemData figureItemData, int depth)
	{
		Depth = depth;
		ReqSet(figureItemData);
	}

	internal void ReqSet(FigureItemData figureItemData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = figureItemData.itemData;
		// Figure images carry the sex suffix in every case.
		string name = figureItemData.image_id + GetSexSuffix();
		ReqSet(Category.Figure, name);
	}

	// アビリティ
	internal void ReqSet(AbilityData abilityData, int depth)
	{
		Depth = depth;
		ReqSet(abilityData);
	}

	internal void ReqSet(AbilityData abilityData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = abilityData.itemData;
		
		ReqSet(Category.Ability, abilityData.image_id);

		// This check is true on this path, because the category request above ran Clear, which
		// destroys the previous Ability child and nulls the field; creating the child after that
		// call is what keeps it from being destroyed.
		if (itemIconAbility == null)
		{
			string prefabName = "Mission/System/Ability Buttons/AbilityButtonTemplateSpriteSetter";
			MenuContentBase content = MenuUtility.GetNowMenuContent();
			if (content != null)
			{
				GachaContent gachaContent = content as GachaContent;
				// During the gacha screen's first-gacha mode, the plain template is used instead
				// of the sprite-setter template.
				if (gachaContent != null && gachaContent.IsFirstGachaMode())
				{
					// 簡易表示
					prefabName = "Mission/System/Ability Buttons/AbilityButtonTemplate";
				}
			}
			itemIconAbility = MenuUtility.CreateFromPrefab<Ability>(gameObject, prefabName);
		}
		itemIconAbility.SetAbilityData(abilityData, 1);
		// Draw priority uses the Depth set by the depth overloads.
		itemIconAbility.ChangeDrawPriority(Depth);
	}

	// 素材
	internal void ReqSet(MaterialItemData materialItemData, int depth)
	{
		Depth = depth;
		ReqSet(materialItemData);
	}

	internal void ReqSet(MaterialItemData materialItemData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = materialItemData.itemData;
		ReqSet(Category.Material, materialItemData.image_id);
	}

	// アイテム合成書
	internal void ReqSet(ItemSynthRecipeData itemSynthRecipeData, int depth)
	{
		Depth = depth;
		ReqSet(itemSynthRecipeData);
	}

	internal void ReqSet(ItemSynthRecipeData itemSynthRecipeData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = itemSynthRecipeData.itemData;
		ReqSet(Category.ItemSynthRecipe, itemSynthRecipeData.image_id);
	}

	// プレミアムアイテムボタン
	internal void ReqSet(PremiumItemData premiumItemData, int depth)
	{
		Depth = depth;
		ReqSet(premiumItemData);
	}

	internal void ReqSet(PremiumItemData premiumItemData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		// No ItemData is kept for premium icons, so RenewDispFrame applies the requested frame
		// setting unchanged.
		itemData = null;
		ReqSet(Category.Premium, premiumItemData.image_id);
	}

	// ショップアイテム
	internal void ReqSet(ShopItemData shopItemData, int depth)
	{
		Depth = depth;
		ReqSet(shopItemData);
	}

	internal void ReqSet(ShopItemData shopItemData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = shopItemData.itemData;
		string name = shopItemData.image_id;
		// shopItemData.itemData must be non-null here, since its equippable data is read directly.
		EquippableItemData equipData = itemData.equippableItemData;
		if (equipData != null)
		{
			if(equipData.category_id == EquippableItemCategory.Clothes ||
				equipData.category_id == EquippableItemCategory.Hat ||
				equipData.category_id == EquippableItemCategory.Glasses ||
				equipData.category_id == EquippableItemCategory.Mask)
			{
				name += GetSexSuffix();
			}
		}
		ReqSet(Category.Shop, name);
	}

	// ガチャデータ
	internal void ReqSet(GachaData gachaData, int depth)
	{
		Depth = depth;
		ReqSet(gachaData);
	}

	internal void ReqSet(GachaData gachaData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = null;
		ReqSet(Category.GachaSet, gachaData.icon);
	}

	// ガチャアイテムデータ
	internal void ReqSet(GachaItemSetData gachaItemSetData, int depth)
	{
		Depth = depth;
		ReqSet(gachaItemSetData);
	}

	internal void ReqSet(GachaItemSetData gachaItemSetData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		// A single-item set with no icon of its own falls back to the item's icon through
		// item_id_1; otherwise the set icon from the GachaSet folder is shown.
		if (gachaItemSetData.IsSingle() && string.IsNullOrEmpty(gachaItemSetData.icon))
		{
			// アイテムのみの単品情報で画像の指定がない場合はアイテムの画像を表示する
			ReqSet(gachaItemSetData.item_id_1);
		}
		else
		{
			// アイテム組データ もしくは 複合情報
			itemData = null;
			ReqSet(Category.GachaSet, gachaItemSetData.icon);
		}
	}

	// ログイン報酬
	internal void ReqSet(LoginBonusData loginBonusData, int depth)
	{
		Depth = depth;
		ReqSet(loginBonusData);
	}

	internal void ReqSet(LoginBonusData loginBonusData)
	{
		// 画像の数値表示はオフにする
		dispMarkSpecialEffecacy = false;
		itemData = null;
		ReqSet(Category.LoginBonus, loginBonusData.icon);
	}


	// ボタン整理
	void ReqSet(ItemCategory category, string imageFileName)
	{
		// Converts the item category by casting its numeric value.
		ReqSet((Category)category, imageFileName);
	}

	void ReqSet(ItemCategory category, string imageFileName, bool dispFrame)
	{
		ReqSet((Category)category, imageFileName, dispFrame);
	}

	void ReqSet(ItemCategory category, string imageFileName, bool dispFrame, bool dispMarkEquip, bool dispMarkSpecialEffecacy)
	{
		ReqSet((Category)category, imageFileName, dispFrame, dispMarkEquip, dispMarkSpecialEffecacy, dispAmount, numberAmount);
	}

	// InspectorからのReqSet用
	void ReqSet(Category category, string imageFileName)
	{
		ReqSet(category, imageFileName, dispFrame, dispMarkEquip, dispMarkSpecialEffecacy);
	}

	internal void ReqSet(Category category, string imageFileName, bool dispFrame)
	{
		ReqSet(category, imageFileName, dispFrame, dispMarkEquip, dispMarkSpecialEffecacy);
	}

	internal void ReqSet(Category category, string imageFileName, bool dispFrame, bool dispMarkEquip, bool dispMarkSpecialEffecacy)
	{
		ReqSet(category, imageFileName, dispFrame, dispMarkEquip, dispMarkSpecialEffecacy, dispAmount, numberAmount);
	}

	void ReqSet(Category category, string imageFileName, bool dispFrame, bool dispMarkEquip, bool dispMarkSpecialEffecacy, bool dispAmount, int numberAmount)
	{
	 	// Stored before loading so GetCategory reports the category being shown.
	 	this.category = category;
	 	
		// The old child, cached sprites and Ability child are destroyed before the new prefab is
		// requested, so the Renew calls below search only the new child.
		Clear();

		string prefabName = "Menu/Common/ItemIcon/ItemIcon";
		// No folder or file name is passed to the base request for Ability icons; their picture
		// comes from the Ability child that ReqSet(AbilityData) adds.
		if (category == Category.Ability)
		{
			// アイコン画像にはアビリティ本体に「みんなのアバター」を付加した際利用する画像は存在しない
			// そのため、アイコン画像が取得できる「みんなのスキル」の画像にて処置する
			base.ReqSet(prefabName, null, null, "Texture (Icon)");
		}
		else
		{
			// Example, with the constant equal to System's value 1: Material (7) gives index 6,
			// "Material".
			string folderName = "ItemIcon/" + folderNameData[(int)category - GlobalDefinition.ITEM_CATEGORY_SYSTEM];
			base.ReqSet(prefabName, folderName, imageFileName, "Texture (Icon)");
		}

	 	// The Renew methods act on objChild when it exists; otherwise they only store the flags.
	 	RenewDispFrame(dispFrame);
	 	RenewDispMarkEquip(dispMarkEquip);
	 	RenewDispMarkSpecialEffecacy(dispMarkSpecialEffecacy);
	 	RenewDispAmount(dispAmount, numberAmount);
	}


	internal void RenewDispFrame(bool sw)
	{
		// Ability and ItemSynthRecipe items never show a frame; the forced false is also stored in
		// dispFrame, so later requests that pass no frame flag keep the frame off.
		if(itemData != null)
		{
			if (itemData.category_id == ItemCategory.Ability || itemData.category_id == ItemCategory.ItemSynthRecipe)
			{
				sw = false;
			}
		}

		dispFrame = sw;
		if (objChild != null)
		{
			if(spriteFrame == null)
				spriteFrame = Utility.SearchComponentInChildren<UISprite>(objChild, "Sprite (Frame)");
			
			spriteFrame.gameObject.SetActive(sw);
			// The frame draws one above Depth; the marks and digits draw two above it.
			spriteFrame.depth = Depth + 1;
		}
	}

	internal void RenewDispMarkEquip(bool sw)
	{
		dispMarkEquip = sw;
		if (objChild != null)
		{
			if(spriteMarkEquip == null)
				spriteMarkEquip = Utility.SearchComponentInChildren<UISprite>(objChild, "Sprite (MarkEquip)");
			
			spriteMarkEquip.gameObject.SetActive(sw);
			spriteMarkEquip.depth = Depth + 2;
		}
	}

	internal void RenewDispMarkSpecialEffecacy(bool sw)
	{
		dispMarkSpecialEffecacy = sw;
		if (objChild != null)
		{
			if(spriteMarkSpecialEffecacy == null)
				spriteMarkSpecialEffecacy = Utility.SearchComponentInChildren<UISprite>(objChild, "Sprite (MarkSpecialEffecacy)");
			
			spriteMarkSpecialEffecacy.gameObject.SetActive(sw);
			spriteMarkSpecialEffecacy.depth = Depth + 2;
		}
	}

	internal void RenewDispAmount(bool sw, int num)
	{
		dispAmount = sw;
		if (objChild != null)
		{
			// アイコンの所持数表示を更新処理
			if(spriteAmount1 == null)
				spriteAmount1 = Utility.SearchComponentInChildren<UISprite>(objChild, "Sprite (Amount1)");
			if(spriteAmount2 == null)
				spriteAmount2 = Utility.SearchComponentInChildren<UISprite>(objChild, "Sprite (Amount2)");
			if(spriteAmount3 == null)
				spriteAmount3 = Utility.SearchComponentInChildren<UISprite>(objChild, "Sprite (Amount3)");
			if(spriteAmountCross == null)
				spriteAmountCross = Utility.SearchComponentInChildren<UISprite>(objChild, "Sprite (Amount Cross)");

			int crossmove = 0,
				amount1 = 0,
				amount2 = 0,
				amount3 = 0;
			bool blAmount1 = false,
				 blAmount2 = false,
				 blAmount3 = false;

			// Worked cases: 0 or 1 shows no digit and no cross; 7 shows "ItemAmount7"; 42 gives
			// digits 2 and 4 with crossmove 1; 305 gives 5, 0 and 3 with crossmove 2. Counts of
			// 1000 or more match no branch, so every flag stays false and nothing shows.
			if (num < 10)
			{
				amount1 = num % 10;

				if (num > 1)
					blAmount1 = true;
			}
			else if (num < 100)
			{
				amount1 = num % 10;
				amount2 = num / 10;

				crossmove = 1;
				blAmount1 = true;
				blAmount2 = true;
			}
			else if (num < 1000)
			{
				amount1 = num % 10;
				amount2 = (num % 100) / 10;
				amount3 = num / 100;

				crossmove = 2;
				blAmount1 = true;
				blAmount2 = true;
				blAmount3 = true;
			}

			if(sw)
			{
				spriteAmount1.gameObject.SetActive(blAmount1);
				spriteAmount2.gameObject.SetActive(blAmount2);
				spriteAmount3.gameObject.SetActive(blAmount3);
				// The cross shows exactly when the ones digit does.
				spriteAmountCross.gameObject.SetActive(blAmount1);
			}
			else
			{
				spriteAmount1.gameObject.SetActive(false);
				spriteAmount2.gameObject.SetActive(false);
				spriteAmount3.gameObject.SetActive(false);
				spriteAmountCross.gameObject.SetActive(false);
			}

			// 表示位置の更新
			spriteAmount1.depth = Depth + 2;
			spriteAmount2.depth = Depth + 2;
			spriteAmount3.depth = Depth + 2;
			spriteAmountCross.depth = Depth + 2;

			// Hidden digits still receive a sprite name, ItemAmount0 by default.
			spriteAmount1.spriteName = "ItemAmount" + amount1;
			spriteAmount2.spriteName = "ItemAmount" + amount2;
			spriteAmount3.spriteName = "ItemAmount" + amount3;

			// Each extra digit moves the cross 22 units left, for example 44 for three digits; the
			// offset is subtracted from the cross's current local x, not from a stored origin.
			Vector3 crossPos = new Vector3(spriteAmountCross.transform.localPosition.x - (22 * crossmove), spriteAmountCross.transform.localPosition.y, spriteAmountCross.transform.localPosition.z);
			spriteAmountCross.transform.localPosition = crossPos;
		}
	}

	/// <summary>
	/// Reapplies the stored flags to whichever sprites are already cached, without searching for
	/// any; all four amount sprites follow dispAmount alone.
	/// </summary>
	internal void RenewActive()
	{
		if (spriteFrame != null)
			spriteFrame.gameObject.SetActive(dispFrame);
		if (spriteMarkEquip != null)
			spriteMarkEquip.gameObject.SetActive(dispMarkEquip);
		if (spriteMarkSpecialEffecacy != null)
			spriteMarkSpecialEffecacy.gameObject.SetActive(dispMarkSpecialEffecacy);
		if (spriteAmount1 != null)
			spriteAmount1.gameObject.SetActive(dispAmount);
		if (spriteAmount2 != null)
			spriteAmount2.gameObject.SetActive(dispAmount);
		if (spriteAmount3 != null)
			spriteAmount3.gameObject.SetActive(dispAmount);
		if (spriteAmountCross != null)
			spriteAmountCross.gameObject.SetActive(dispAmount);
	}

	/// <summary>
	/// Destroys the loaded child, every cached sprite and the Ability child, and nulls each
	/// reference so the Renew methods search again.
	/// </summary>
	internal override void Clear()
	{
		base.Clear();

		MenuUtility.Destroy(objChild);
		objChild = null;
		if (spriteFrame != null)
		{
			MenuUtility.Destroy(spriteFrame.gameObject);
			spriteFrame = null;
		}
		if (spriteMarkEquip != null)
		{
			MenuUtility.Destroy(spriteMarkEquip.gameObject);
			spriteMarkEquip = null;
		}
		if (spriteMarkSpecialEffecacy != null)
		{
			MenuUtility.Destroy(spriteMarkSpecialEffecacy.gameObject);
			spriteMarkSpecialEffecacy = null;
		}
		if (spriteAmount1 != null)
		{
			MenuUtility.Destroy(spriteAmount1.gameObject);
			spriteAmount1 = null;
		}
		if (spriteAmount2 != null)
		{
			MenuUtility.Destroy(spriteAmount2.gameObject);
			spriteAmount2 = null;
		}
		if (spriteAmount3 != null)
		{
			MenuUtility.Destroy(spriteAmount3.gameObject);
			spriteAmount3 = null;
		}
		if(spriteAmountCross != null)
		{
			MenuUtility.Destroy(spriteAmountCross.gameObject);
			spriteAmountCross = null;
		}
		if (itemIconAbility != null)
		{
			MenuUtility.Destroy(itemIconAbility.gameObject);
			itemIconAbility = null;
		}
	}

	/// <summary>
	/// Sex.None means no sex has been chosen yet; GetSexSuffix then takes the user's sex and keeps
	/// it.
	/// </summary>
	Sex	sex;
	internal void SetSex(Sex sex)
	{
		this.sex = sex;
	}
	/// <summary>
	/// Any value other than Man yields "_f", including a value that is still None after the lookup.
	/// </summary>
	string GetSexSuffix()
	{
		if (sex == Sex.None)
		{
			sex = GameManager.UserData.ReferenceValue.sex;
		}
		string suffix = "_m";
		if (sex != Sex.Man)
		{
			suffix = "_f";
		}
		return( suffix );
	}
	#endregion
}
