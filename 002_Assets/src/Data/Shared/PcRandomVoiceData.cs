using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// PCのランダムボイス（キー候補から1つ選んで鳴らす）
/// </summary>
[Serializable]
internal sealed class PcRandomVoiceData : DatabaseData
{
	internal int id;
	internal string random_key_name;
	internal string name;
	internal string voice_keyname_1;
	internal string voice_keyname_2;
	internal string voice_keyname_3;
	internal string voice_keyname_4;

	/// <summary>候補になるキーの数（空でないキーの数）</summary>
	[NonSerialized]
	internal int candidateKeyNum = 2;

	internal PcRandomVoiceData()
	{
	}

	private PcRandomVoiceData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		candidateKeyNum = 0;
		string[] keys = { voice_keyname_1, voice_keyname_2, voice_keyname_3, voice_keyname_4 };
		foreach (string key in keys)
		{
			if (string.IsNullOrEmpty(key))
			{
				break;
			}
			if (PcVoiceDatabase.GetFromKey(key) == null)
			{
				throw new Exception("PCボイスはありません. key=[" + key + "] id=" + id);
			}
			candidateKeyNum++;
		}
	}

	internal int GetPcRandomVoiceCandidateKeyNum()
	{
		return candidateKeyNum;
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
		writeStringWithNull(writer, random_key_name);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, voice_keyname_1);
		writeStringWithNull(writer, voice_keyname_2);
		writeStringWithNull(writer, voice_keyname_3);
		writeStringWithNull(writer, voice_keyname_4);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(PcRandomVoiceData) == baseClassType)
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
		id = reader.ReadInt32();
		random_key_name = readStringWithNull(reader);
		name = readStringWithNull(reader);
		voice_keyname_1 = readStringWithNull(reader);
		voice_keyname_2 = readStringWithNull(reader);
		voice_keyname_3 = readStringWithNull(reader);
		voice_keyname_4 = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref random_key_name, "random_key_name", 2);
		tryParse(columns, ref name, "name", 3);
		tryParse(columns, ref voice_keyname_1, "voice_keyname_1", 4);
		tryParse(columns, ref voice_keyname_2, "voice_keyname_2", 5);
		tryParse(columns, ref voice_keyname_3, "voice_keyname_3", 6);
		tryParse(columns, ref voice_keyname_4, "voice_keyname_4", 7);
	}
}
