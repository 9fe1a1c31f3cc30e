/*
 * Holds one team level row of level, class_point and job_ability_count, filled from binary data or
 * from columns 1 to 4 of a column list. AfterSetup does nothing, and TeamLevelDatabase.GetFromLv
 * finds rows by level.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class TeamLevelData : DatabaseData
{
	internal int id;

	internal int level;

	internal int class_point;

	internal int job_ability_count;

	internal TeamLevelData()
	{
	}

	private TeamLevelData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	// データのセットアップ
	public override void AfterSetup()
	{
	}

	/// <summary>
	/// Writes four Int32 values, 16 bytes after the base part, in the order
	/// Deserialize(BinaryReader) reads them back.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		if (false == isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		writer.Write(id);
		writer.Write(level);
		writer.Write(class_point);
		writer.Write(job_ability_count);
	}

	/// <summary>
	/// Clears baseClassType when it names TeamLevelData, so a direct call writes or reads this
	/// class's fields.
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		if ((null != baseClassType) && (baseClassType == typeof(TeamLevelData)))
		{
			// 自分で呼ばれているので破棄しておく(無くても正しく動作するとは思う)
			baseClassType = null;
		}
	}
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);

		// With isDeclaredOnly true the base part is skipped, so the reader must already be past
		// it.
		if (false == isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		// 以下、このクラスで宣言したメンバ変数のデシリアライズ処理

		if (null != baseClassType)
		{
			// 派生クラスから呼ばれた場合は終了
			return;
		}

		id = reader.ReadInt32();
		level = reader.ReadInt32();
		class_point = reader.ReadInt32();
		job_ability_count = reader.ReadInt32();
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref level, "level", 2);
		tryParse(columns, ref class_point, "class_point", 3);
		tryParse(columns, ref job_ability_count, "job_ability_count", 4);
	}
}
