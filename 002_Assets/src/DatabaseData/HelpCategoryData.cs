/*
 * Describes one help category and collects the help entries that belong to it. The binary and
 * column forms carry id, sequence_number and a localized category_name. HelpList is not stored; it
 * is filled at setup time as each help entry registers itself through AddHelpData, which keeps the
 * list sorted by sequence_number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

[Serializable]
internal sealed class HelpCategoryData : DatabaseData
{
	#region フィールド
	internal int id;
	internal int sequence_number;
	[LocalizationField]
	internal string category_name;
	#endregion

	#region コンストラクタ
	internal HelpCategoryData() {}
	private HelpCategoryData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
	#endregion

	internal override void ConstructorCommon()
	{
		base.ConstructorCommon();
		// Every instance starts with an empty list, so AddHelpData can append without a null
		// check.
		HelpList = new List<HelpData>();
	}

	public override void AfterSetup()
	{
	}
	internal List<HelpData> HelpList { get; private set; }
	internal void AddHelpData(HelpData helpData)
	{
		var list = this.HelpList;
		list.Add(helpData);
		var orderList = list.OrderBy(data => data.sequence_number);
		// Appends, then re-sorts into a new list: with entries at 1 and 5, adding 3 gives 1, 3, 5.
		// OrderBy is stable, so entries with equal numbers keep their arrival order. A caller
		// holding the previous list sees the appended entry but not the new order.
		this.HelpList = new List<HelpData>(orderList);
	}

	// ==============================================================================================
	// 基本処理

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Serialize(writer, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;
		
		writer.Write((int)this.id);
		writer.Write((int)this.sequence_number);
		writeStringWithNull(writer, this.category_name);
	}

	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if ((baseClassType != null) && (typeof(HelpCategoryData) == baseClassType)) { baseClassType = null; }
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Deserialize(reader, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;

		this.id = reader.ReadInt32();
		this.sequence_number = reader.ReadInt32();
		this.category_name = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref id             , "id"             , 1);
		tryParse(columns, ref sequence_number, "sequence_number", 2);
		tryParse(columns, ref category_name  , "category_name"  , -1, new int[] { -1, 3, 4 });
	}
}
