/// <summary>
/// Rarity ranks run 1 to 5; NONE is 0, and MAX equals LimitValue, 6.
/// </summary>
internal enum RarityCategory
{
	Common = 1,
	Uncommon,
	Rare,
	SuperRare,
	SuperSuperRare,
	LimitValue,
	NONE = 0,
	MAX = LimitValue
}
