/*
 * Non-stackable owned item fixed to the Figure category; everything else comes from its base
 * classes.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedFigureItemData : OwnedNonStackableItemData
{
	OwnedFigureItemData()
		: base(ItemCategory.Figure)
	{
	}
}
