/*
 * Holds one price row of a gacha: the gacha id, a time value, a terminate flag and a price. Rows
 * are read from binary data or from CSV columns 1 to 5, and written back as five int32 values in
 * the same order. AfterSetup does no per-row checks. The cross-check against gacha definitions
 * runs in GachaPriceDatabase.AfterSetup, which needs a row with a nonzero terminate_flag for every
 * gacha that uses prices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
sealed class GachaPriceData : DatabaseData
{
	/// <summary> id </summary>
	internal int id;
	/// <summary> ガチャ id </summary>
	internal int gacha_id;
	/// <summary> 時間 </summary>
	internal int time;
	/// <summary> 終端フラグ </summary>
	internal int terminate_flag;
	/// <summary> 値段 </summary>
	internal int price;

	internal GachaPriceData()
	{
	}

	/// <summary>
	/// Deserialization constructor with the standard SerializationInfo/StreamingContext signature;
	/// restoring the fields is handed to SerializeUtility.Constructor.
	/// </summary>
	private GachaPriceData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary> 全データを読み込んだ後の処理 </summary>
	public override void AfterSetup()
	{
	}

	#region Serialize/Deserialize

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		// Passing this class itself as baseClassType counts as no limit, so the five own fields
		// are still written.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// Binary layout is five int32 values in this order. Deserialize reads them in the same
		// order, so any change must be made in both places.
		writer.Write(id);
		writer.Write(gacha_id);
		writer.Write(time);
		writer.Write(terminate_flag);
		writer.Write(price);
	}
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		// ボトムはやめる
		if (baseClassType != null && (typeof(GachaPriceData) == baseClassType))
		{
			baseClassType = null;
		}
	}
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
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
		id = reader.ReadInt32();
		gacha_id = reader.ReadInt32();
		time = reader.ReadInt32();
		terminate_flag = reader.ReadInt32();
		price = reader.ReadInt32();
	}

	/// <summary> CSV 読み込み専用処理 </summary>
	internal override void Deserialize(List<string> columns)
	{
		// Columns 1 to 5 map to the fields in declaration order; column 0 is not read here.
		tryParse(columns, ref this.id, "id", 1);
		tryParse(columns, ref this.gacha_id, "gacha_id", 2);
		tryParse(columns, ref this.time, "time", 3);
		tryParse(columns, ref this.terminate_flag, "terminate_flag", 4);
		tryParse(columns, ref this.price, "price", 5);
	}

	#endregion // Serialize/Deserialize
}
