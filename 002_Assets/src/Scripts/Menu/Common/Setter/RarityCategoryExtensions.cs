/// <summary>
/// レアリティ値 (1 〜 5) から RarityCategory へ.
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
