/// <summary>
/// Rarity colors run 1 to 4, one fewer than RarityCategory, with no SuperSuperRare.
/// </summary>
internal enum RarityColor
{
	Common = 1,
	Uncommon,
	Rare,
    SuperRare,
    LimitValue
}
