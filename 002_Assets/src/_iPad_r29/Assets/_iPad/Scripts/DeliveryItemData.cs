/*
 * Delivered item whose payload sits in one of eight typed fields, selected by category_id.
 * AfterSetup points ownedCommonData at the field matching the category. It throws if the category
 * is none of the eight or if the matching field is null, so once setup succeeds ownedCommonData is
 * non-null.
 */
using System;

[Serializable]
internal sealed class DeliveryItemData : OwnedData
{
	internal readonly ItemCategory category_id;

	internal readonly DeliveryItemSource source_id;

	internal readonly string description;

	internal readonly int send_user_id;

	internal readonly string send_user_name;

	internal readonly UnixTimeForServer removed_at;

	internal readonly UnixTimeForServer created_at = new UnixTimeForServer();

	internal readonly OwnedSystemItemData user_system_item;

	internal readonly OwnedConsumableItemData user_consumable_item_stack;

	internal readonly OwnedEquippableItemData user_equippable_item;

	internal readonly OwnedFigureItemData user_figure_item;

	internal readonly OwnedAbilityData user_ability;

	internal readonly OwnedMaterialItemData user_material_item_stack;

	internal readonly OwnedItemSynthRecipeData user_item_synth_recipe;

	internal readonly OwnedHouseItemData user_house_item;

	/// <summary>
	/// Excluded from serialization and set only in AfterSetup; it gives one reference to the
	/// payload whatever the category.
	/// </summary>
	[NonSerialized]
	internal OwnedDeliverableData ownedCommonData;

	private DeliveryItemData() : base(OwnedCategory.DeliveryItem)
	{
	}

	public override void AfterSetup()
	{
		// Only the field for the current category is read; the other typed fields are ignored.
		switch (this.category_id)
		{
		case ItemCategory.System:
			this.ownedCommonData = this.user_system_item;
			break;
		case ItemCategory.Material:
			this.ownedCommonData = this.user_material_item_stack;
			break;
		case ItemCategory.Consumable:
			this.ownedCommonData = this.user_consumable_item_stack;
			break;
		case ItemCategory.Figure:
			this.ownedCommonData = this.user_figure_item;
			break;
		case ItemCategory.Ability:
			this.ownedCommonData = this.user_ability;
			break;
		case ItemCategory.Equippable:
			this.ownedCommonData = this.user_equippable_item;
			break;
		case ItemCategory.ItemSynthRecipe:
			this.ownedCommonData = this.user_item_synth_recipe;
			break;
		case ItemCategory.House:
			this.ownedCommonData = this.user_house_item;
			break;
		default:
			throw new global::System.Exception(string.Concat(new object[]
			{
				"wrong item category=",
				this.category_id,
				" id=",
				this.id
			}));
		}
		if (this.ownedCommonData == null)
		{
			throw new global::System.Exception(string.Concat(new object[]
			{
				"nothing owned data id=",
				this.id,
				" category_id=",
				this.category_id
			}));
		}
	}
}
