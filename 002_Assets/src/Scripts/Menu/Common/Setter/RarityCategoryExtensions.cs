/// <summary>
/// レアリティ値 (1 〜 5) から RarityCategory へ.
/// <para>Written from its callers (GachaItemSetDatabase, CommonItemData, ItemDatabase, Ability, GachaRecordSetItem,
/// MenuContentBase…): the master data's rarity numbers are the category's values (Common = 1 …
/// SuperSuperRare = 5), as GameManager.GetSellSymbolRarityCategoryMin reads them; out of range is clamped.</para>
/// </summary>
internal static class RarityCategoryExtensions
{
	internal static RarityCategory GetRarityCategory(this int rarity)
	{
		if (rarity <= (int)RarityCategory.Common)
		{
			return RarityCategory.Common;
		}
		if (rarity >= (int)RarityCategory.SuperSuperRare)
		{
			return RarityCategory.SuperSuperRare;
		}
		return (RarityCategory)rarity;
	}
}
