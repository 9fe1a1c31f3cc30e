using UnityEngine;

/// <summary>
/// アイテムのレアリティに合わせたウィンドウ.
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
