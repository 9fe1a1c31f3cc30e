using UnityEngine;

/// <summary>
/// ドロップアイテムのエフェクトの色 (レアリティ別).
/// </summary>
internal static class DropItemUiEffectRarityColor
{
	internal static Color GetRarityDropItemEffectColor(this RarityCategory rarity)
	{
		switch (rarity)
		{
		case RarityCategory.Uncommon:
			return new Color(183.0f / 255.0f, 101.0f / 255.0f, 225.0f / 255.0f);
		case RarityCategory.Rare:
			return new Color(80.0f / 255.0f, 160.0f / 255.0f, 1.0f);
		case RarityCategory.SuperRare:
			return new Color(1.0f, 210.0f / 255.0f, 60.0f / 255.0f);
		case RarityCategory.SuperSuperRare:
			return new Color(1.0f, 90.0f / 255.0f, 90.0f / 255.0f);
		default:
			return Color.white;
		}
	}
}
