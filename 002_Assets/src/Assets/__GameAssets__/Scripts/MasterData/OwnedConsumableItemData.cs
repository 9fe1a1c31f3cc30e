/*
 * Stackable consumable item whose use_limit_at, when set, makes Count report zero once server time
 * reaches it.
 */
using System;

[global::System.Serializable]
internal sealed class OwnedConsumableItemData : OwnedStackableItemData
{
	readonly UnixTimeForServer use_limit_at;


	OwnedConsumableItemData()
		: base(ItemCategory.Consumable)
	{
	}

	protected override UnixTimeForServer UseLimitAt
	{
		get { return use_limit_at; }
	}
}
