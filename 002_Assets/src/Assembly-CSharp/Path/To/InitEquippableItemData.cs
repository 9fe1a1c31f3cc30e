/*
 * Links one starting-equipment row, through item_id, to its EquippableItemData entry and checks
 * that entry once setup finishes. The id and item_id come from columns 1 and 2 or from a binary
 * stream, and are written back in that order. The resolved item is kept only in memory and never
 * written out.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;





[Serializable]
internal sealed class InitEquippableItemData : DatabaseData
{
	internal int id;
	internal int item_id;

	
	/// <summary>
	/// AfterSetup fills this from the equippable item database. It is NonSerialized and Serialize
	/// skips it, so it stays null until AfterSetup runs.
	/// </summary>
	[NonSerialized]
	internal EquippableItemData equippableItemData;

	internal InitEquippableItemData()
	{
	}

	private InitEquippableItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	
	public override void AfterSetup()
	{
		this.equippableItemData = Database<EquippableItemDatabase, EquippableItemData>.Get(this.item_id);
		this.equippableItemData.itemData.CheckInvalidADayLimit("item_id", this.id, string.Empty);
		// A starting item whose equipment_level is above PcLevelData.MIN_LEVEL throws, because a
		// character at the starting level cannot equip it. An equal or lower level passes.
		if (this.equippableItemData.equipment_level > PcLevelData.MIN_LEVEL)
		{
			throw new Exception(string.Concat(new object[]
			{
				"指定された初期装備は初期レベルでは装備できない. equippableItem=",
				this.equippableItemData,
				" id=",
				this.id
			}));
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(id);
		writer.Write(item_id);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(InitEquippableItemData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// The read order mirrors Serialize (id, then item_id), so any new field must be added at
		// the same position in both methods.
		id = reader.ReadInt32();
		item_id = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		base.tryParse(columns, ref id, "id", 1, null);
		base.tryParse(columns, ref item_id, "item_id", 2, null);
	}
}
