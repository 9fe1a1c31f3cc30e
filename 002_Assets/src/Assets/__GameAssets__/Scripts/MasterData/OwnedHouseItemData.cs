/*
 * Non-stackable owned item fixed to the House category; everything else comes from its base
 * classes.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedHouseItemData : OwnedNonStackableItemData
{
	OwnedHouseItemData()
		: base(ItemCategory.House)
	{
	}
}
