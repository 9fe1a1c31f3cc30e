/// <summary>
/// Equipment slots 1 to 7, each tagged with a slot number, the item category it accepts and a text
/// key. Each slot maps to the EquippableItemCategory of the same name and number, and every slot
/// number shown is 1.
/// </summary>
internal enum EquipmentPart
{
	[EquipmentPartNoAttribute(1)]
	[EquipmentPartCategoryAttribute(EquippableItemCategory.Weapon)]
	[NameTextAttribute("C_PARAMETER_EQUIPMENT_PART_WEAPON")]
	Weapon = 1,
	[EquipmentPartNoAttribute(1)]
	[EquipmentPartCategoryAttribute(EquippableItemCategory.Clothes)]
	[NameTextAttribute("C_PARAMETER_EQUIPMENT_PART_CLOTHES")]
	Clothes = 2,
	[EquipmentPartNoAttribute(1)]
	[EquipmentPartCategoryAttribute(EquippableItemCategory.Hat)]
	[NameTextAttribute("C_PARAMETER_EQUIPMENT_PART_HAT")]
	Hat = 3,
	[EquipmentPartNoAttribute(1)]
	[EquipmentPartCategoryAttribute(EquippableItemCategory.Glasses)]
	[NameTextAttribute("C_PARAMETER_EQUIPMENT_PART_GLASSES")]
	Glasses = 4,
	[EquipmentPartNoAttribute(1)]
	[EquipmentPartCategoryAttribute(EquippableItemCategory.Mask)]
	[NameTextAttribute("C_PARAMETER_EQUIPMENT_PART_MASK")]
	Mask = 5,
	[EquipmentPartNoAttribute(1)]
	[EquipmentPartCategoryAttribute(EquippableItemCategory.Ring)]
	[NameTextAttribute("C_PARAMETER_EQUIPMENT_PART_RING")]
	Ring = 6,
	[EquipmentPartNoAttribute(1)]
	[EquipmentPartCategoryAttribute(EquippableItemCategory.Pendant)]
	[NameTextAttribute("C_PARAMETER_EQUIPMENT_PART_PENDANT")]
	Pendant = 7,
	/// <summary>
	/// LimitValue 8 is one past Pendant and equals EquippableItemCategory.Max, not that enum's
	/// LimitValue of 102.
	/// </summary>
	LimitValue = 8
}
