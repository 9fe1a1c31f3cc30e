/*
 * Holds one raid reward row: raid, category, minimum raid level, item and count. The row is read
 * from CSV columns or from binary, and written to binary in the same six-field order. AfterSetup
 * looks up the item in ItemDatabase and validates the row. The category's raw value must be 1 to
 * 6. A min_raid_level of zero or less becomes 1. The item must pass the system and daily-limit
 * checks. cnt must be at least 1, and items outside the System category may not exceed the max
 * stack count.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Collections.Generic;

/// <summary>
/// 討伐報酬情報
/// </summary>
[Serializable]
internal sealed class RaidAwardData : DatabaseData
{
	internal int								id;
	internal int								raid_id;
	internal RaidAwardCategory					category;
	internal int								min_raid_level;
	internal int								item_id;
	internal int								cnt;

	/// <summary>
	/// Filled by AfterSetup and not serialized, so it is only set after setup.
	/// </summary>
	[NonSerialized]
	internal ItemData							itemData;

	internal RaidAwardData() { }
	private RaidAwardData(SerializationInfo info, StreamingContext context) { SerializeUtility.Constructor(this, info, context); }

	public override void AfterSetup()
	{
		this.itemData = ItemDatabase.Get(this.item_id);

		// The raw enum value must be 1 to 6, so 0 or 7 throws.
		if ((int)this.category <= 0 || (int)this.category >= 7)
			throw new System.Exception("カテゴリーの値が異常です. category=" + this.category + " id=" + this.id);

		if (this.min_raid_level <= 0)
			this.min_raid_level = 1;

		this.itemData.CheckInvalidSystem("item_id", this.id, string.Empty, ItemData.CheckInvalidSystemOption.StandardForPresentBox);
		if (GlobalDefinition.IS_ENABLE_FURNITURE_CHECK && this.itemData.category_id == ItemCategory.House)
			throw new Exception("家具アイテムは未検証のため報酬に指定できません." + "機能はありますが動作検証が必要です" + " item=[" + this.itemData.name + "] id=" + this.id);
		this.itemData.CheckInvalidADayLimit("item_id", this.id, string.Empty);

		if (this.cnt <= 0)
			throw new System.Exception("個数は１以上必要です. cnt=" + this.cnt + " id=" + this.id);

		if (this.itemData.category_id != ItemCategory.System)
		{
			int maxStackCount = OwnedData.GetMaxStackCount();
			if (this.cnt > maxStackCount)
				throw new System.Exception("取得個数にスタック上限数以上の個数は指定できません. item=[" + this.itemData.name + "] cnt=" + this.cnt + "/" + maxStackCount + " id=" + this.id);
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// When the caller names RaidAwardData itself as baseClassType, it is cleared so this
		// class's fields are written. Any other non-null type returns after the base call, without
		// writing these fields.
		checkBaseClassType(ref baseClassType);

		if (!isDeclaredOnly)
			base.Serialize(writer, isDeclaredOnly, baseClassType);

		if (baseClassType != null)
			return;

		writer.Write(this.id);
		writer.Write(this.raid_id);
		// Written as a 32-bit int so that ReadInt32 in Deserialize reads it back. The six writes
		// must keep the same order as the six reads.
		writer.Write((int)System.Convert.ChangeType(this.category, typeof(int)));
		writer.Write(this.min_raid_level);
		writer.Write(this.item_id);
		writer.Write(this.cnt);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(RaidAwardData) == baseClassType)
			baseClassType = null;
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (!isDeclaredOnly)
			base.Deserialize(reader, isDeclaredOnly, baseClassType);

		if (baseClassType != null)
			return;

		this.id = reader.ReadInt32();
		this.raid_id = reader.ReadInt32();
		this.category = (RaidAwardCategory)reader.ReadInt32();
		this.min_raid_level = reader.ReadInt32();
		this.item_id = reader.ReadInt32();
		this.cnt = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;

		base.tryParse(columns, ref id, "id", 1);
		base.tryParse(columns, ref raid_id, "raid_id", 2);
		// Column 3 is parsed into a temporary int and then cast, so out-of-range values are only
		// caught in AfterSetup.
		base.tryParse(columns, ref tempInt32, "tempInt32", 3);
		category = (RaidAwardCategory)tempInt32;
		base.tryParse(columns, ref min_raid_level, "min_raid_level", 4);
		base.tryParse(columns, ref item_id, "item_id", 5);
		base.tryParse(columns, ref cnt, "cnt", 6);
	}
}
