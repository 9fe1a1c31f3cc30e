using UnityEngine;

/// <summary>
/// アイテムのレアリティに合わせたウィンドウ.
/// <para>Written from its callers (MenuDialogItemSub*, MenuDialogMaterialDetail): SetRarity(item) picks the window
/// of the item's rarity (the rarity window sprite names MenuDialogAwardDetail uses; Common keeps the prefab's window);
/// Height is the window's height.</para>
/// </summary>
internal class RarityWindowSetter : WindowSetter
{
	private string commonBaseName;
	private string commonFrameName;

	internal void SetRarity(ItemData itemData)
	{
		// コモンはプレハブのまま (MenuDialogAwardDetail と同じ)
		if (commonBaseName == null)
		{
			commonBaseName = BaseName;
			commonFrameName = FrameName;
		}
		RarityCategory rarity = RarityCategory.Common;
		if (itemData != null)
		{
			rarity = itemData.commonItemData.rarity.GetRarityCategory();
		}
		switch (rarity)
		{
		case RarityCategory.Uncommon:
			BaseName = "uiPopupWindowBaseUnCommon";
			FrameName = "uiPopupWindowFrameUnCommon";
			break;
		case RarityCategory.Rare:
			BaseName = "uiPopupWindowBaseRare";
			FrameName = "uiPopupWindowFrameRare";
			break;
		case RarityCategory.SuperRare:
			BaseName = "uiPopupWindowBaseSRare";
			FrameName = "uiPopupWindowFrameSRare";
			break;
		case RarityCategory.SuperSuperRare:
			BaseName = "uiPopupWindowBaseSSRare";
			FrameName = "uiPopupWindowFrameSSRare";
			break;
		default:
			BaseName = commonBaseName;
			FrameName = commonFrameName;
			break;
		}
	}
}
