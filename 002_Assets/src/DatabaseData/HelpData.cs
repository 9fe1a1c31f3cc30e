/*
 * Describes one help entry with its category, display order, and localized name and description.
 * After loading, AfterSetup resolves category_id to its HelpCategoryData and adds this entry to
 * that category's sorted list. Help categories must therefore be loaded before help entries are
 * set up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class HelpData : DatabaseData
{
	#region フィールド
	internal int id;
	internal int category_id;
	internal int sequence_number;
	[LocalizationField]
	internal string item_name;
	[LocalizationField]
	internal string description;
	#endregion

	#region コンストラクタ
	internal HelpData() {}
	private HelpData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
	#endregion

	#region non serialize
	/// <summary>
	/// Not stored in either the binary or the column form; only AfterSetup sets it.
	/// </summary>
	[NonSerialized] internal HelpCategoryData helpCategoryData;
	#endregion

	public override void AfterSetup()
	{
		// The category must already exist here. AddHelpData then places this entry by
		// sequence_number, so the order in which entries are loaded does not change the display
		// order.
		helpCategoryData = Database<HelpCategoryDatabase, HelpCategoryData>.Get(this.category_id);
		helpCategoryData.AddHelpData(this);
	}

	// ==============================================================================================
	// 基本処理

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Serialize(writer, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;
		
		// The write order id, category_id, sequence_number, item_name, description must mirror
		// Deserialize.
		writer.Write((int)this.id);
		writer.Write((int)this.category_id);
		writer.Write((int)this.sequence_number);
		writeStringWithNull(writer, this.item_name);
		writeStringWithNull(writer, this.description);
	}

	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if ((baseClassType != null) && (typeof(HelpData) == baseClassType)) { baseClassType = null; }
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Deserialize(reader, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;

		this.id = reader.ReadInt32();
		this.category_id = reader.ReadInt32();
		this.sequence_number = reader.ReadInt32();
		this.item_name = readStringWithNull(reader);
		this.description = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		// Column positions 1 to 3 hold the ids and the order; the two localized strings are read
		// from sets of positions.
		tryParse(columns, ref id             , "id"             , 1);
		tryParse(columns, ref category_id    , "category_id"    , 2);
		tryParse(columns, ref sequence_number, "sequence_number", 3);
		tryParse(columns, ref item_name      , "item_name"      , -1, new int[] { -1, 4, 5 });
		tryParse(columns, ref description    , "description"    , -1, new int[] { -1, 6, 7 });
	}
}
