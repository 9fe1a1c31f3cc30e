/*
 * Renders one item from an item set as a fixed-size panel. Init derives the rarity from the item's
 * common data and has SetupWindow size the base sprite to 664 by 123 and pick the panel, name-base
 * and rarity sprites. It then fills the icon, name, amount, level and a category-specific
 * description. Sprites and the description label with nothing to show are deactivated.
 */
using UnityEngine;
using System;

/// <summary>
/// ガチャ確認用アイテム表示アイテムコンポーネント
/// </summary>
[Serializable]
sealed class GachaRecordSetItem : MonoBehaviour
{
	[SerializeField]
	private UISprite spriteBase;	
	[SerializeField]
	private UISprite spriteNameBase;	
	[SerializeField]
	private ItemIconSetter iconItem;	
	[SerializeField]
	private UILabel labelItemName;	
	[SerializeField]
	private UILabel valueItemLevel;	
	[SerializeField]
	private UILabel labelDescription;	
	[SerializeField]
	private UISprite spriteRarity;	


	/// <summary>
	/// 初期化処理
	/// </summary>
	internal void Init( ItemData data, int amount, int level)
	{
		ItemData itemData = data;
		int count = amount;
		RarityCategory rarity = RarityCategoryExtensions.GetRarityCategory(itemData.commonItemData.rarity);
		
		SetupWindow( rarity, 664, 123);
		
		string stringName = null;
		
		iconItem.ReqSet(itemData);	// アイテムデータ
		iconItem.RenewDispFrame(true);
		
		stringName = itemData.name;
		// Stackable items append the count to the name, so a stackable item with amount 5 reads as
		// its name followed by "×5".
		if( MenuUtility.IsItemStackable(itemData) ){
			stringName = stringName + "×" + count;
		}
		// 表示反映
		labelItemName.text = stringName;


		// The icon's amount badge is shown only for counts above 1.
		bool bDisp = count > 1;
		iconItem.RenewDispAmount(bDisp, count);
		
		valueItemLevel.gameObject.SetActive(true);
		{
			// Lvを最大数の形で表示
			int maxLv = MenuUtility.GetItemMaxLv(itemData);
			// The level label is always shown, with a trailing space appended after the level
			// string.
			valueItemLevel.text = MenuUtility.GetLevelString( level, maxLv, MenuUtility.GetItemMaxMaxLv(itemData)) + " ";
		}
		
		
		
		
		// カテゴリによって Description 変える
		stringName = null;
		// stringName is reused here and was just reset to null, so a category with no case leaves
		// it null and the description label is hidden.
		switch( itemData.category_id){
		case ItemCategory.Equippable:
			stringName = itemData.equippableItemData.description;
			break;
		case ItemCategory.Ability:
			stringName = itemData.abilityData.description;
			break;
		case ItemCategory.Consumable:
			stringName = itemData.consumableItemData.description;
			break;
		case ItemCategory.ItemSynthRecipe:
			stringName = itemData.itemSynthRecipeData.description;
			break;
		case ItemCategory.Material:
			stringName = itemData.materialItemData.description;
			break;
		case ItemCategory.Figure:
			stringName = itemData.figureItemData.description;
			break;
		case ItemCategory.System:
			stringName = itemData.systemItemData.description;
			break;
		case ItemCategory.House:
			stringName = itemData.houseItemData.description;
			break;
		}
		
		labelDescription.gameObject.SetActive( !string.IsNullOrEmpty(stringName) );
		if( !string.IsNullOrEmpty(stringName) ){
			labelDescription.text = stringName;		
		}
	}
	
	
	/// <summary>
	/// ウィンドウに反映させるために基礎データを適用
	/// </summary>
	void SetupWindow( RarityCategory rarity, int width, int height)
	{
		// The size is applied before the sprite choice, so it holds even when the base sprite ends
		// up hidden.
		spriteBase.width = width;
		spriteBase.height = height;
		
		string panelSpriteName = null;	// 背景全体の飾り
		string baseSpriteName = null;	// アイテム名のベース
		string raritySpriteName = null;	// レアリティ名スプライトの名前
		// Common has its own case here. A rarity matching no case leaves all three names null, so
		// all three sprites are hidden below.
		switch( rarity)
		{
		case RarityCategory.Common:
			panelSpriteName = "PanelCommon";
			baseSpriteName = "ItemNameBaseCommon";
			raritySpriteName = "Common";
			break;
		case RarityCategory.Uncommon:
			panelSpriteName = "PanelUnCommon";
			baseSpriteName = "ItemNameBaseUnCommon";
			raritySpriteName = "UnCommon";
			break;
			
		case RarityCategory.Rare:
			panelSpriteName = "PanelRare";
			baseSpriteName = "ItemNameBaseRare";
			raritySpriteName = "Rare";
			break;
			
		case RarityCategory.SuperRare:
			panelSpriteName = "PanelSRare";
			baseSpriteName = "ItemNameBaseSRare";
			raritySpriteName = "SRare";
			break;
			
		case RarityCategory.SuperSuperRare:
			panelSpriteName = "PanelSSRare";
			baseSpriteName = "ItemNameBaseSSRare";
			raritySpriteName = "SSRare";
			break;
		}
		
		if( !string.IsNullOrEmpty(baseSpriteName) ){
			spriteNameBase.gameObject.SetActive(true);
			spriteNameBase.spriteName = baseSpriteName;
			// MakePixelPerfect resizes the name base and rarity sprites to their images, while the
			// panel keeps the width and height set above.
			spriteNameBase.MakePixelPerfect();
		}else{
			spriteNameBase.gameObject.SetActive(false);
		}
		
		
		// レアリティスプライトがあったらそれに
		if( !string.IsNullOrEmpty(raritySpriteName) ){
			spriteRarity.gameObject.SetActive(true);
			spriteRarity.spriteName = raritySpriteName;
			spriteRarity.MakePixelPerfect();
		}else{
			spriteRarity.gameObject.SetActive(false);
		}
		
		
		
		
		
		// 背景全体
		if( !string.IsNullOrEmpty(panelSpriteName) ){
			spriteBase.gameObject.SetActive(true);
			spriteBase.spriteName = panelSpriteName;
		}else{
			spriteBase.gameObject.SetActive(false);
		}
	}

	public void OnClickPanel()
	{

	}

}
