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

	/// <summary>
	/// 候補のキーから 1 つ選ぶ (最近鳴らしたファイル listIgnoreFile のキーは除く; 全部除かれたら全候補から)
	/// </summary>
	internal string GetPcRandomVoiceKey(List<string> listIgnoreFile, Sex sex, int voiceType)
	{
		string[] keys = { voice_keyname_1, voice_keyname_2, voice_keyname_3, voice_keyname_4 };
		var all = new List<string>();
		var list = new List<string>();
		for (int i = 0; i < candidateKeyNum && i < keys.Length; i++)
		{
			all.Add(keys[i]);
			PcVoiceData voiceData = PcVoiceDatabase.GetFromKey(keys[i]);
			if (listIgnoreFile == null || voiceData == null || !listIgnoreFile.Contains(voiceData.GetPcVoiceResourcePath(sex, voiceType)))
			{
				list.Add(keys[i]);
			}
		}
		if (list.Count == 0)
		{
			list = all;
		}
		if (list.Count == 0)
		{
			return null;
		}
		return list[UnityEngine.Random.Range(0, list.Count)];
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
