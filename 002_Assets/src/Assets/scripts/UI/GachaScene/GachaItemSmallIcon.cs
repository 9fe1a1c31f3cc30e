/*
 * Draws a small icon for a gacha item set and reports clicks on it. Init stores the set and the
 * event target, sets the icon, picks the frame and back sprites from the set's rarity category and
 * resizes both sprites to their pixel size. A click sends the stored set to the event target as
 * OnClickItemIcon.
 */
using UnityEngine;

class GachaItemSmallIcon : MonoBehaviour
{
	[SerializeField]
	ItemIconSetter iconItem;
	[SerializeField]
	UISprite spriteFrameBack;
	[SerializeField]
	UISprite spriteFrame;

	GachaItemSetData itemSetData = null;
	GameObject eventTarget = null;

	internal void Init(GachaItemSetData gachaItemSetData, GameObject eventTargetObject)
	{
		itemSetData = gachaItemSetData;				// ガチャアイテム セット情報
		eventTarget = eventTargetObject;
		iconItem.ReqSet(itemSetData);
		iconItem.RenewDispFrame(true);
		RarityCategory rarityCategory = GachaItemSetDatabase.GetRarityCategory(itemSetData.id);
		// Uncommon reuses the Common back sprite. A category with no case here leaves both sprite
		// names as they were before.
		switch (rarityCategory)
		{
			case RarityCategory.Common:
				spriteFrameBack.spriteName = "IconFrameBackCommonS";
				spriteFrame.spriteName = "IconFrameCommonS";
				break;
			case RarityCategory.Uncommon:
				spriteFrameBack.spriteName = "IconFrameBackCommonS";
				spriteFrame.spriteName = "IconFrameUnCommonS";
				break;
			case RarityCategory.Rare:
				spriteFrameBack.spriteName = "IconFrameBackRareS";
				spriteFrame.spriteName = "IconFrameRareS";
				break;
			case RarityCategory.SuperRare:
				spriteFrameBack.spriteName = "IconFrameBackSRareS";
				spriteFrame.spriteName = "IconFrameSrareS";
				break;
			case RarityCategory.SuperSuperRare:
				spriteFrameBack.spriteName = "IconFrameBackSSRareS";
				spriteFrame.spriteName = "IconFrameSSrareS";
				break;
		}
		spriteFrameBack.MakePixelPerfect();
		spriteFrame.MakePixelPerfect();
	}

	void OnClickItem()
	{
		if (eventTarget != null)
		{
			eventTarget.SendMessage("OnClickItemIcon", itemSetData, SendMessageOptions.DontRequireReceiver);
		}
	}
}
