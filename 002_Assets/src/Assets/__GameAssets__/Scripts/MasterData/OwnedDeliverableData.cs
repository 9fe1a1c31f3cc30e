/*
 * Middle layer for owned records that carry an item category: it reports itself deliverable and
 * answers ItemCategory from the category given at construction, instead of throwing as OwnedData
 * does.
 */
using System;

[global::System.Serializable]
internal abstract class OwnedDeliverableData : OwnedData
{
	[NonSerialized]
	internal readonly ItemCategory itemCategory;


	protected OwnedDeliverableData(OwnedCategory ownedCategory, ItemCategory itemCategory)
		: base(ownedCategory)
	{
		this.itemCategory = itemCategory;
	}
	protected OwnedDeliverableData(int ownedId, OwnedCategory ownedCategory, ItemCategory itemCategory)
		: base(ownedId, ownedCategory)
	{
		this.itemCategory = itemCategory;
	}

	internal override bool IsDeliverable
	{
		get { return true; }
	}

	internal override ItemCategory ItemCategory
	{
		get { return itemCategory; }
	}
}
