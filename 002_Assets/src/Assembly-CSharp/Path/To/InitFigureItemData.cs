/*
 * Links one starting figure-item row, through item_id, to its FigureItemData entry once setup
 * finishes. The id and item_id come from columns 1 and 2 or from a binary stream and are written
 * back in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;





[Serializable]
internal sealed class InitFigureItemData : DatabaseData
{
	internal int id;
	internal int item_id;

	
	/// <summary>
	/// AfterSetup resolves this and Serialize never writes it, so it stays null on a row that has
	/// only been deserialized.
	/// </summary>
	[NonSerialized]
	internal FigureItemData figureItemData;

	internal InitFigureItemData()
	{
	}

	private InitFigureItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	
	public override void AfterSetup()
	{
		this.figureItemData = Database<FigureItemDatabase, FigureItemData>.Get(this.item_id);
		this.figureItemData.itemData.CheckInvalidADayLimit("item_id", this.id, string.Empty);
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
		// The write order is id, then item_id. Deserialize reads in this same order, so the two
		// methods must change together.
		writer.Write(this.id);
		writer.Write(this.item_id);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(InitFigureItemData) == baseClassType)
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
		this.id = reader.ReadInt32();
		this.item_id = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		base.tryParse<int>(columns, ref this.id, "id", 1, null);
		base.tryParse<int>(columns, ref this.item_id, "item_id", 2, null);
	}
}
