using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// コンテンツごとの BGM
/// </summary>
[Serializable]
internal sealed class SystemBgmData : DatabaseData
{
	internal int id;
	internal string content_name;
	internal string bgm_key_name;

	internal SystemBgmData()
	{
	}

	private SystemBgmData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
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
		writeStringWithNull(writer, content_name);
		writeStringWithNull(writer, bgm_key_name);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(SystemBgmData) == baseClassType)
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
		content_name = readStringWithNull(reader);
		bgm_key_name = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{

		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref content_name, "content_name", 2);
		tryParse(columns, ref bgm_key_name, "bgm_key_name", 3);
	}
}

/// <summary>
/// コンテンツごとの BGM
/// </summary>
internal sealed class SystemBgmDatabase : Database<SystemBgmDatabase, SystemBgmData>
{
	internal SystemBgmDatabase() : base("system_bgms", 1)
	{
	}

	/// <summary>
	/// コンテンツのクラスの BGM を鳴らす
	/// </summary>
	internal static bool Play(Type contentType)
	{
		foreach (SystemBgmData data in AllData)
		{
			if (data.content_name == contentType.Name)
			{
				return SoundUtility.PlayBGM(data.bgm_key_name);
			}
		}
		Debug.LogWarning("SystemBgmDatabase no bgm for content=" + contentType.Name);
		return false;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		SystemBgmData data = new SystemBgmData();
		data.Deserialize(reader);
		return data;
	}
}
