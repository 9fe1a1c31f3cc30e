/*
 * Describes one local notification message: numeric type, timing, target and offset fields, plus a
 * localized title and message. The type field holds a NotificationType value as an int, and the
 * database uses it to filter records by kind. Binary writes and reads follow the same field order.
 * The column form reads the numbers from positions 1 to 5 and the two texts from sets of
 * positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class LocalNotificationMessageData : DatabaseData
{
	#region フィールド
	internal int id;
	/// <summary>
	/// The database compares this against (int)NotificationType, so the stored numbers must match
	/// the enum values below.
	/// </summary>
	internal int type;
	internal int timing;
	internal int target_id;
	internal int offset_time;
	[LocalizationField]
	internal string title;
	[LocalizationField]
	internal string message;
	#endregion

	#region コンストラクタ
	internal LocalNotificationMessageData() {}
	private LocalNotificationMessageData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
	#endregion

	// ==============================================================================================
	// 基本処理

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Serialize(writer, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;
		
		// The order id, type, timing, target_id, offset_time, title, message must match
		// Deserialize exactly.
		writer.Write((int)this.id);
		writer.Write((int)this.type);
		writer.Write((int)this.timing);
		writer.Write((int)this.target_id);
		writer.Write((int)this.offset_time);
		writeStringWithNull(writer, this.title);
		writeStringWithNull(writer, this.message);
	}

	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if ((baseClassType != null) && (typeof(LocalNotificationMessageData) == baseClassType)) { baseClassType = null; }
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly=false, System.Type baseClassType=null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) { base.Deserialize(reader, isDeclaredOnly:isDeclaredOnly, baseClassType:baseClassType); }
		if (baseClassType != null) return;

		this.id = reader.ReadInt32();
		this.type = reader.ReadInt32();
		this.timing = reader.ReadInt32();
		this.target_id = reader.ReadInt32();
		this.offset_time = reader.ReadInt32();
		this.title = readStringWithNull(reader);
		this.message = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref id         , "id"         , 1);
		tryParse(columns, ref type       , "type"       , 2);
		tryParse(columns, ref timing     , "timing"     , 3);
		tryParse(columns, ref target_id  , "target_id"  , 4);
		tryParse(columns, ref offset_time, "offset_time", 5);
		tryParse(columns, ref title      , "title"      , -1, new int[] { -1, 6, 7 });
		tryParse(columns, ref message    , "message"    , -1, new int[] { -1, 8, 9 });
	}

	/// <summary>
	/// These values are stored as numbers in type, so changing a number here changes which records
	/// each kind selects.
	/// </summary>
	internal enum NotificationType
	{
		None        = 0,
		Phase       = 1,
		Raid        = 2,
		ActRecover  = 3,
	}
}
