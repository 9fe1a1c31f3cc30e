/*
 * Holds one row of NPC voice data: id, key name, name, a voice file name, a volume defaulting to
 * 1.0 and a line description, the last three marked LocalizationField. GetNpcVoiceResourcePath
 * prefixes the file name with NpcVoiceDatabase.RESOURCE_NPC_VOICE_ROOT. NpcRandomVoiceData uses
 * that path to exclude files. The binary Deserialize reads back exactly what Serialize writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

[Serializable]
internal sealed class NpcVoiceData : DatabaseData
{
	// From sheet
	internal int id;
	internal string key_name;
	internal string name;
	[LocalizationField] internal string npc_voice_file;						// NPCボイスファイル名
	[LocalizationField] internal string npc_voice_description;				// 台詞原稿(ローカライズ対象フィールド)
	[LocalizationField] internal float npc_voice_volume					= 1.0f;	// ボイスボリューム

#region Constructor
	internal NpcVoiceData()
	{
	}
#endregion


#region Serialize
	/// <summary>Deserialize constructor with constructor direct</summary>
	NpcVoiceData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}
#endregion


#region override
	public override void AfterSetup()
	{
	}

#region method
	internal string GetNpcVoiceResourcePath()
	{
		// Plain string concatenation; a null npc_voice_file yields the root alone.
		return NpcVoiceDatabase.RESOURCE_NPC_VOICE_ROOT + this.npc_voice_file;
	}
#endregion method


	// シリアライズ対象フィールド取得
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// If baseClassType names this class it is cleared, so the own fields are written.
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
		writeStringWithNull(writer, npc_voice_file);
		writer.Write(npc_voice_volume);
		writeStringWithNull(writer, npc_voice_description);
	}

	static void checkBaseClassType(ref Type baseClassType)
	{
		// 基底クラスタイプ指定があって、かつクラスタイプが自分より上の場合は
		// なにもせずreturnする
		if (baseClassType != null)
		{
			if (typeof(NpcVoiceData) == baseClassType)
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

		id = reader.ReadInt32();
		key_name = readStringWithNull(reader);
		name = readStringWithNull(reader);
		npc_voice_file = readStringWithNull(reader);
		// Must stay between the file name and the description to match the Serialize layout.
		npc_voice_volume = reader.ReadSingle();
		npc_voice_description = readStringWithNull(reader);
	}
#endregion

	// 独自拡張用渡し
	// CSVからのデータベース生成時に参照
	internal override void Deserialize(List<string> columns)
	{
		tryParse(columns, ref id, "id", 1, null);
		tryParse(columns, ref key_name, "key_name", 2, null);
		tryParse(columns, ref name, "name", 3, null);
		// The localized fields pass -1 with a three-entry array, unlike id, key_name and name,
		// which take single numbers 1 to 3.
		tryParse(columns, ref npc_voice_file, "npc_voice_file", -1, new int[] { -1, 4, 7 });
		tryParse(columns, ref npc_voice_volume, "npc_voice_volume", -1, new int[] { -1, 5, 8 });
		tryParse(columns, ref npc_voice_description, "npc_voice_description", -1, new int[] { -1, 6, 9 });
	}
}
