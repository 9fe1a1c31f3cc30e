/*
 * Holds one row of player-character voice data: id, key name, name, and three voices per sex, each
 * with a file name, a description and a volume defaulting to 1.0, all marked LocalizationField.
 * GetPcVoiceResourcePath and GetPcVoiceVolume select a slot by Sex and a type number with the same
 * rules. Both treat any sex other than Man as woman and any type outside 1–3 as type 1. Serialize
 * and the binary Deserialize move fields in one fixed order: id, key name, name, then file, volume
 * and description for man 1–3 and then woman 1–3. The CSV Deserialize fills the same fields from
 * columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class PcVoiceData : DatabaseData
{
	// From sheet
	internal int id;
	internal string key_name;
	internal string name;
	[LocalizationField] internal string man_voice_1;						// 男性ゲーム起動中挨拶ボイスファイル名
	[LocalizationField] internal string man_voice_1_description;			// 男性ゲーム起動中挨拶台詞原稿(ローカライズ対象フィールド)
	[LocalizationField] internal string man_voice_2;						// 男性ゲーム起動時挨拶ボイスファイル名
	[LocalizationField] internal string man_voice_2_description;			// 男性ゲーム起動時挨拶台詞原稿(ローカライズ対象フィールド)
	[LocalizationField] internal string man_voice_3;						// 男性店舗用挨拶ボイスファイル名
	[LocalizationField] internal string man_voice_3_description;			// 男性店舗用挨拶台詞原稿(ローカライズ対象フィールド)
	[LocalizationField] internal string woman_voice_1;						// 女性ゲーム起動中挨拶ボイスファイル名
	[LocalizationField] internal string woman_voice_1_description;			// 女性ゲーム起動中挨拶台詞原稿(ローカライズ対象フィールド)
	[LocalizationField] internal string woman_voice_2;						// 女性ゲーム起動時挨拶ボイスファイル名
	[LocalizationField] internal string woman_voice_2_description;			// 女性ゲーム起動時挨拶台詞原稿(ローカライズ対象フィールド)
	[LocalizationField] internal string woman_voice_3;						// 女性店舗用挨拶ボイスファイル名
	[LocalizationField] internal string woman_voice_3_description;			// 女性店舗用挨拶台詞原稿(ローカライズ対象フィールド)

	/// <summary>
	/// Each volume starts at 1.0, but the binary Deserialize always replaces it with the stored
	/// float.
	/// </summary>
	[LocalizationField] internal float man_voice_volume_1	= 1.0f;			// 男性ゲーム起動中挨拶ボイスボリューム
	[LocalizationField] internal float man_voice_volume_2	= 1.0f;			// 男性ゲーム起動時挨拶ボイスボリューム
	[LocalizationField] internal float man_voice_volume_3	= 1.0f;			// 男性店舗用挨拶ボイスボリューム
	[LocalizationField] internal float woman_voice_volume_1	= 1.0f;			// 女性ゲーム起動中挨拶ボイスボリューム
	[LocalizationField] internal float woman_voice_volume_2	= 1.0f;			// 女性ゲーム起動時挨拶ボイスボリューム
	[LocalizationField] internal float woman_voice_volume_3	= 1.0f;			// 女性店舗用挨拶ボイスボリューム

#region Constructor
	internal PcVoiceData()
	{
	}
#endregion


#region Serialize
	/// <summary>Deserialize constructor with constructor direct</summary>
	PcVoiceData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
#endregion


#region override
	/// <summary>
	/// No cross-field checks or derived values exist for this row type, so nothing runs after
	/// setup.
	/// </summary>
	public override void AfterSetup()
	{
	}

#region method
	/// <summary>
	/// Picks a file name by sex and type and prefixes it with PcVoiceDatabase.RESOURCE_VOICE_ROOT.
	/// Example: (Sex.Man, 2) gives the root plus man_voice_2. A non-Man sex with type 7 falls to
	/// the default and gives the root plus woman_voice_1.
	/// </summary>
	internal string GetPcVoiceResourcePath(Sex sex, int type)
	{
		var file = string.Empty;
		// Only Sex.Man takes this branch; every other Sex value uses the woman fields.
		if (sex == Sex.Man)
		{
			switch (type)
			{
				case 1: file = this.man_voice_1; break;
				case 2: file = this.man_voice_2; break;
				case 3: file = this.man_voice_3; break;
				default: file = this.man_voice_1; break;
			}
		}
		else
		{
			switch (type)
			{
				case 1: file = this.woman_voice_1; break;
				case 2: file = this.woman_voice_2; break;
				case 3: file = this.woman_voice_3; break;
				default: file = this.woman_voice_1; break;
			}
		}

		// A null or empty file name yields the root alone.
		return PcVoiceDatabase.RESOURCE_VOICE_ROOT + file;
	}

	/// <summary>
	/// Uses the same selection rules as GetPcVoiceResourcePath, so for equal arguments the volume
	/// and the path come from the same slot. Every branch assigns, so the 1.0 initializer is always
	/// replaced.
	/// </summary>
	internal float GetPcVoiceVolume(Sex sex, int type)
	{
		float volume = 1.0f;
		if (sex == Sex.Man)
		{
			switch (type)
			{
				case 1: volume = this.man_voice_volume_1; break;
				case 2: volume = this.man_voice_volume_2; break;
				case 3: volume = this.man_voice_volume_3; break;
				default: volume = this.man_voice_volume_1; break;
			}
		}
		else
		{
			switch (type)
			{
				case 1: volume = this.woman_voice_volume_1; break;
				case 2: volume = this.woman_voice_volume_2; break;
				case 3: volume = this.woman_voice_volume_3; break;
				default: volume = this.woman_voice_volume_1; break;
			}
		}
		return volume;
	}
#endregion method


	// シリアライズ対象フィールド取得
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// When baseClassType names this class it is cleared, so the own fields below are written.
		// Any other non-null value stops after the base call.
		checkBaseClassType(ref baseClassType);
		
		if (!isDeclaredOnly)
		{
			// baseがあれば呼ぶ
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		if (baseClassType != null)
		{
			return;
		}

		// 自分のフィールドも続けて実装する
		writer.Write(id);
		writeStringWithNull(writer, key_name);
		writeStringWithNull(writer, name);

		// Man slots 1–3 come first, then woman slots 1–3; the descriptions sit after their
		// volumes, not next to the file names as in the field list.
		writeStringWithNull(writer, man_voice_1);
		writer.Write(man_voice_volume_1);
		writeStringWithNull(writer, man_voice_1_description);

		writeStringWithNull(writer, man_voice_2);
		writer.Write(man_voice_volume_2);
		writeStringWithNull(writer, man_voice_2_description);

		writeStringWithNull(writer, man_voice_3);
		writer.Write(man_voice_volume_3);
		writeStringWithNull(writer, man_voice_3_description);

		writeStringWithNull(writer, woman_voice_1);
		writer.Write(woman_voice_volume_1);
		writeStringWithNull(writer, woman_voice_1_description);

		writeStringWithNull(writer, woman_voice_2);
		writer.Write(woman_voice_volume_2);
		writeStringWithNull(writer, woman_voice_2_description);

		writeStringWithNull(writer, woman_voice_3);
		writer.Write(woman_voice_volume_3);
		writeStringWithNull(writer, woman_voice_3_description);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		// 基底クラスタイプ指定があって、かつクラスタイプが自分より上の場合は
		// なにもせずreturnする
		if (baseClassType != null)
		{
			if (typeof(PcVoiceData) == baseClassType)
			{
				baseClassType = null;
			}
		}
	}

	// デシリアライズ対象フィールド取得
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		
		if (!isDeclaredOnly)
		{
			// baseがあれば呼ぶ
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		if (baseClassType != null)
		{
			return;
		}

		// Reads back in Serialize's write order. ReadSingle pairs with BinaryWriter.Write(float)
		// for each volume.
		id = reader.ReadInt32();
		key_name = readStringWithNull(reader);
		name = readStringWithNull(reader);

		man_voice_1 = readStringWithNull(reader);
		man_voice_volume_1 = reader.ReadSingle();
		man_voice_1_description = readStringWithNull(reader);

		man_voice_2 = readStringWithNull(reader);
		man_voice_volume_2 = reader.ReadSingle();
		man_voice_2_description = readStringWithNull(reader);

		man_voice_3 = readStringWithNull(reader);
		man_voice_volume_3 = reader.ReadSingle();
		man_voice_3_description = readStringWithNull(reader);

		woman_voice_1 = readStringWithNull(reader);
		woman_voice_volume_1 = reader.ReadSingle();
		woman_voice_1_description = readStringWithNull(reader);

		woman_voice_2 = readStringWithNull(reader);
		woman_voice_volume_2 = reader.ReadSingle();
		woman_voice_2_description = readStringWithNull(reader);

		woman_voice_3 = readStringWithNull(reader);
		woman_voice_volume_3 = reader.ReadSingle();
		woman_voice_3_description = readStringWithNull(reader);
	}
#endregion

	// 独自拡張用渡し
	// CSVからのデータベース生成時に参照
	internal override void Deserialize(List<string> columns)
	{
		// id, key_name and name take the fixed numbers 1 to 3. Every voice field passes -1 with a
		// three-entry array instead.
		tryParse(columns, ref id, "id", 1, null);
		tryParse(columns, ref key_name, "key_name", 2, null);
		tryParse(columns, ref name, "name", 3, null);
		// Within a slot, the volume's middle number sits one below its file's (4 vs 5), while in
		// the last numbers the file comes first (22 vs 23).
		tryParse(columns, ref man_voice_1, "man_voice_1", -1, new int[] { -1, 5, 22 });
		tryParse(columns, ref man_voice_volume_1, "man_voice_volume_1", -1, new int[] { -1, 4, 23 });
		tryParse(columns, ref man_voice_1_description, "man_voice_1_description", -1, new int[] { -1, 6, 24 });
		tryParse(columns, ref man_voice_2, "man_voice_2", -1, new int[] { -1, 8, 25 });
		tryParse(columns, ref man_voice_volume_2, "man_voice_volume_2", -1, new int[] { -1, 7, 26 });
		tryParse(columns, ref man_voice_2_description, "man_voice_2_description", -1, new int[] { -1, 9, 27 });
		tryParse(columns, ref man_voice_3, "man_voice_3", -1, new int[] { -1, 11, 28 });
		tryParse(columns, ref man_voice_volume_3, "man_voice_volume_3", -1, new int[] { -1, 10, 29 });
		tryParse(columns, ref man_voice_3_description, "man_voice_3_description", -1, new int[] { -1, 12, 30 });
		// Woman slots continue the numbering right after man_voice_3: middle numbers 13–21 and
		// last numbers 31–39, in the same per-slot pattern.
		tryParse(columns, ref woman_voice_1, "woman_voice_1", -1, new int[] { -1, 14, 31 });
		tryParse(columns, ref woman_voice_volume_1, "woman_voice_volume_1", -1, new int[] { -1, 13, 32 });
		tryParse(columns, ref woman_voice_1_description, "woman_voice_1_description", -1, new int[] { -1, 15, 33 });
		tryParse(columns, ref woman_voice_2, "woman_voice_2", -1, new int[] { -1, 17, 34 });
		tryParse(columns, ref woman_voice_volume_2, "woman_voice_volume_2", -1, new int[] { -1, 16, 35 });
		tryParse(columns, ref woman_voice_2_description, "woman_voice_2_description", -1, new int[] { -1, 18, 36 });
		tryParse(columns, ref woman_voice_3, "woman_voice_3", -1, new int[] { -1, 20, 37 });
		tryParse(columns, ref woman_voice_volume_3, "woman_voice_volume_3", -1, new int[] { -1, 19, 38 });
		tryParse(columns, ref woman_voice_3_description, "woman_voice_3_description", -1, new int[] { -1, 21, 39 });
	}
}
