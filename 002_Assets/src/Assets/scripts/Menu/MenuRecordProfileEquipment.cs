/*
 * Sets up one equipment row in a profile menu: it puts the sex on the item icon, runs the base
 * item init, and then sets the rarity panel, the rarity badge and the level label. The owned data
 * and item data it reads are filled in by base.Init.
 */
using UnityEngine;

[System.Serializable]
class MenuRecordProfileEquipment:MenuRecordItemBase
{
	[SerializeField]
	private UISprite spriteRaryty;

	[SerializeField]
	private UILabel labelLv;

	//==============================

	private int levelNow;
	private int levelMax;

	//==============================

	internal void Init(DataBasis data,Sex sex,GameObject clickEventTarget)
	{
		itemIcon.SetSex (sex);

		//base init
		base.Init(data,clickEventTarget);

		//get level
		levelNow = 0;
		levelMax = 0;

		if(ownedData != null)
		{
			levelNow = MenuUtility.GetOwnedItemLevel(ownedData);
			levelMax = MenuUtility.GetOwnedItemLevelMax (ownedData);
		}

		//set rarity
		if(itemData != null)
		{
			string buffer = null;
			RarityCategory rarityCategory = MenuUtility.GetRarityCategory(itemData);
			// Picks a panel background from the rarity category. A category not listed leaves
			// buffer null, and spriteBase then keeps its current texture.
			if (rarityCategory == RarityCategory.Common) 
			{
				buffer = "uiEquipmentPanelCommon";
			}
			else if (rarityCategory == RarityCategory.Uncommon) 
			{
				buffer = "uiEquipmentPanelUnCommon";
			}
			else if (rarityCategory == RarityCategory.Rare) 
			{
				buffer = "uiEquipmentPanelRare";
			}
			else if (rarityCategory == RarityCategory.SuperRare) 
			{
				buffer = "uiEquipmentPanelSRare";
			}
			else if (rarityCategory == RarityCategory.SuperSuperRare) 
			{
				//未実装のため、SRare
				buffer = "uiEquipmentPanelSRare";
			}
			
			if(buffer != null)
			{
				MenuUtility.ChangeSpriteTexture(spriteBase,buffer);
			}
		}

		//set rarity
		if(itemData != null)
		{
			string buffer = MenuUtility.GetRarityTextureName(itemData);
			if(buffer != null)
			{
				MenuUtility.ChangeSpriteTexture(spriteRaryty,buffer);
			}
		}

		//set level
		if(itemData != null)
			labelLv.text = MenuUtility.GetLevelString(levelNow,levelMax,MenuUtility.GetItemMaxMaxLv(itemData));
		else
			labelLv.text = string.Empty;
	}
}
