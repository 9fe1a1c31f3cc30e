/// <summary>
/// Weapon kinds: Sword, Spear and MagicalGun are 1 to 3, each with a NameText key and a Label.
/// Empty is 0.
/// </summary>
internal enum WeaponCategory
{
	[Label("empty")]
	Empty = 0,
	[NameText("C_PARAMETER_WEAPON_CATEGORY_SWORD")]
	[Label("sword")]
	Sword = 1,
	[NameText("C_PARAMETER_WEAPON_CATEGORY_SPEAR")]
	[Label("spear")]
	Spear,
	[NameText("C_PARAMETER_WEAPON_CATEGORY_MAGICAL_GUN")]
	[Label("gun")]
	MagicalGun,
	LimitValue,
	/// <summary>
	/// None and Non both alias Empty (0) and carry the same "empty" label.
	/// </summary>
	[Label("empty")]
	None = Empty,
	[Label("empty")]
	Non = Empty
}
