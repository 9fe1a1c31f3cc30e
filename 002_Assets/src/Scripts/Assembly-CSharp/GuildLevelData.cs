/*
 * Holds one guild level step: the level, the guild points it requires, and the member and teacher
 * slot limits. Records come from binary data or CSV columns 1 to 5. guild_point is 64-bit both in
 * memory and in the stream, so the layout is int32, int32, int64, int32, int32. AfterSetup rejects
 * a level outside 1..99, a guild_point outside 0..999999999 or a max_member_num outside 1..999,
 * and leaves max_teacher_num unchecked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
sealed class GuildLevelData : DatabaseData
{
	/// <summary> ギルドレベルID（離散ID）</summary>
	internal int id;
	/// <summary> ギルドレベル </summary>
	internal int level;
	/// <summary> 必要ギルドポイント </summary>
	internal long guild_point;
	/// <summary> 最大所属メンバー数 </summary>
	internal int max_member_num;
	/// <summary> 最大教師スロット数 </summary>
	internal int max_teacher_num;

	internal GuildLevelData()
	{
	}

	/// <summary>
	/// Deserialization constructor with the standard SerializationInfo/StreamingContext signature;
	/// restoring the fields is handed to SerializeUtility.Constructor.
	/// </summary>
	private GuildLevelData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary> 全データを読み込んだ後の処理 </summary>
	public override void AfterSetup()
	{
		if (this.level <= 0 || this.level > 99)
		{
			throw new Exception("invalid level  id=" + this.id + " level=[" + this.level + "]");
		}
		// guild_point is a long, but its accepted ceiling is 999999999.
		if (this.guild_point <0 || this.guild_point > 999999999)
		{
			throw new Exception("invalid guild_point  id=" + this.id + " guild_point=[" + this.guild_point + "]");
		}
		if (this.max_member_num <= 0 || this.max_member_num > 999)
		{
			throw new Exception("invalid max_member_num  id=" + this.id + " max_member_num=[" + this.max_member_num + "]");
		}
	}

	#region Serialize/Deserialize

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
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
		writer.Write(level);
		// guild_point is written as 8 bytes because it is a long; Deserialize must read it with
		// ReadInt64.
		writer.Write(guild_point);
		writer.Write(max_member_num);
		writer.Write(max_teacher_num);
	}
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		// ボトムはやめる
		if (baseClassType != null && (typeof(GuildLevelData) == baseClassType))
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
		level = reader.ReadInt32();
		// The width must match the 8-byte write in Serialize, or max_member_num and
		// max_teacher_num would be read from the wrong bytes.
		guild_point = reader.ReadInt64();
		max_member_num = reader.ReadInt32();
		max_teacher_num = reader.ReadInt32();
	}

	/// <summary> CSV 読み込み専用処理 </summary>
	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref this.id, "id", 1);
		tryParse(columns, ref this.level, "level", 2);
		tryParse(columns, ref this.guild_point, "guild_point", 3);
		tryParse(columns, ref this.max_member_num, "max_member_num", 4);
		tryParse(columns, ref this.max_teacher_num, "max_teacher_num", 5);
	}

	#endregion // Serialize/Deserialize
}
