/// <summary>
/// Item categories: 1 to 7 are wearable kinds and 100 and 101 are materials, each with a text key.
/// </summary>
internal enum EquippableItemCategory
{
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_WEAPON")]
	Weapon = 1,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_CLOTHES")]
	Clothes = 2,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_HAT")]
	Hat = 3,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_GLASSES")]
	Glasses = 4,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_MASK")]
	Mask = 5,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_RING")]
	Ring = 6,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_PENDANT")]
	Pendant = 7,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_WEAPON_MATERIAL")]
	WeaponMaterial = 100,
	[NameTextAttribute("C_PARAMETER_EQUIPPABLE_ITEM_CATEGORY_CLOTHES_MATERIAL")]
	ClothesMaterial = 101,
	/// <summary>
	/// LimitValue 102 is one past ClothesMaterial, while Max (8) is Pendant + 1 and bounds only the
	/// wearable range 1 to 7.
	/// </summary>
	LimitValue = 102,
	Max = Pendant + 1,
}
