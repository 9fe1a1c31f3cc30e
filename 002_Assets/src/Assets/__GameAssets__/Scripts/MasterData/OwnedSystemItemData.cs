/*
 * Owned item of the System category that holds a 64-bit amount field.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedSystemItemData : OwnedItemData
{
	internal readonly long amount;


	OwnedSystemItemData()
		: base(ItemCategory.System)
	{
	}
}
