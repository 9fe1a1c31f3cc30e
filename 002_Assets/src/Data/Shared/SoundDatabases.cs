using System.Collections.Generic;
using System.IO;

internal sealed class BgmDatabase : Database<BgmDatabase, BgmData>
{
	/// <summary>リソースの置き場所</summary>
	internal static readonly string RESOURCE_BGM_ROOT = "Sound/Bgm/";

	private Dictionary<string, BgmData> keyDictionary = new Dictionary<string, BgmData>();

	internal BgmDatabase() : base("bgms", 1)
	{
	}

	public override void AfterSetup()
	{
		var local = new Dictionary<string, BgmData>();
		foreach (BgmData data in Dictionary.Values)
		{
			if (string.IsNullOrEmpty(data.key_name) == false)
			{
				local[data.key_name] = data;
			}
		}
		keyDictionary = local;
	}

	/// <summary>
	/// キー名で取得（無ければ null）
	/// </summary>
	internal static BgmData GetFromKey(string key)
	{
		BgmData data = null;
		if (key != null)
		{
			SingletonMonoBehaviour<BgmDatabase>.Instance.keyDictionary.TryGetValue(key, out data);
		}
		return data;
	}

	internal static bool IsExistKey(string key)
	{
		return GetFromKey(key) != null;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		BgmData data = new BgmData();
		data.Deserialize(reader);
		return data;
	}
}

internal sealed class SeDatabase : Database<SeDatabase, SeData>
{
	/// <summary>リソースの置き場所</summary>
	internal static readonly string RESOURCE_SE_ROOT = "Sound/Se/";

	private Dictionary<string, SeData> keyDictionary = new Dictionary<string, SeData>();

	internal SeDatabase() : base("ses", 1)
	{
	}

	public override void AfterSetup()
	{
		var local = new Dictionary<string, SeData>();
		foreach (SeData data in Dictionary.Values)
		{
			if (string.IsNullOrEmpty(data.key_name) == false)
			{
				local[data.key_name] = data;
			}
		}
		keyDictionary = local;
	}

	/// <summary>
	/// キー名で取得（無ければ null）
	/// </summary>
	internal static SeData GetFromKey(string key)
	{
		SeData data = null;
		if (key != null)
		{
			SingletonMonoBehaviour<SeDatabase>.Instance.keyDictionary.TryGetValue(key, out data);
		}
		return data;
	}

	internal static bool IsExistKey(string key)
	{
		return GetFromKey(key) != null;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		SeData data = new SeData();
		data.Deserialize(reader);
		return data;
	}
}

internal sealed class PcVoiceDatabase : Database<PcVoiceDatabase, PcVoiceData>
{
	/// <summary>リソースの置き場所</summary>
	internal static readonly string RESOURCE_VOICE_ROOT = "Sound/Voice/Pc/";

	private Dictionary<string, PcVoiceData> keyDictionary = new Dictionary<string, PcVoiceData>();

	internal PcVoiceDatabase() : base("pc_voices", 1)
	{
	}

	public override void AfterSetup()
	{
		var local = new Dictionary<string, PcVoiceData>();
		foreach (PcVoiceData data in Dictionary.Values)
		{
			if (string.IsNullOrEmpty(data.key_name) == false)
			{
				local[data.key_name] = data;
			}
		}
		keyDictionary = local;
	}

	/// <summary>
	/// キー名で取得（無ければ null）
	/// </summary>
	internal static PcVoiceData GetFromKey(string key)
	{
		PcVoiceData data = null;
		if (key != null)
		{
			SingletonMonoBehaviour<PcVoiceDatabase>.Instance.keyDictionary.TryGetValue(key, out data);
		}
		return data;
	}

	internal static bool IsExistKey(string key)
	{
		return GetFromKey(key) != null;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		PcVoiceData data = new PcVoiceData();
		data.Deserialize(reader);
		return data;
	}
}

internal sealed class NpcVoiceDatabase : Database<NpcVoiceDatabase, NpcVoiceData>
{
	/// <summary>リソースの置き場所</summary>
	internal static readonly string RESOURCE_NPC_VOICE_ROOT = "Sound/Voice/Npc/";

	private Dictionary<string, NpcVoiceData> keyDictionary = new Dictionary<string, NpcVoiceData>();

	internal NpcVoiceDatabase() : base("npc_voices", 1)
	{
	}

	public override void AfterSetup()
	{
		var local = new Dictionary<string, NpcVoiceData>();
		foreach (NpcVoiceData data in Dictionary.Values)
		{
			if (string.IsNullOrEmpty(data.key_name) == false)
			{
				local[data.key_name] = data;
			}
		}
		keyDictionary = local;
	}

	/// <summary>
	/// キー名で取得（無ければ null）
	/// </summary>
	internal static NpcVoiceData GetFromKey(string key)
	{
		NpcVoiceData data = null;
		if (key != null)
		{
			SingletonMonoBehaviour<NpcVoiceDatabase>.Instance.keyDictionary.TryGetValue(key, out data);
		}
		return data;
	}

	internal static bool IsExistKey(string key)
	{
		return GetFromKey(key) != null;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		NpcVoiceData data = new NpcVoiceData();
		data.Deserialize(reader);
		return data;
	}
}

internal sealed class PcRandomVoiceDatabase : Database<PcRandomVoiceDatabase, PcRandomVoiceData>
{
	private Dictionary<string, PcRandomVoiceData> keyDictionary = new Dictionary<string, PcRandomVoiceData>();

	internal PcRandomVoiceDatabase() : base("pc_random_voices", 1)
	{
	}

	public override void AfterSetup()
	{
		var local = new Dictionary<string, PcRandomVoiceData>();
		foreach (PcRandomVoiceData data in Dictionary.Values)
		{
			if (string.IsNullOrEmpty(data.random_key_name) == false)
			{
				local[data.random_key_name] = data;
			}
		}
		keyDictionary = local;
	}

	/// <summary>
	/// キー名で取得（無ければ null）
	/// </summary>
	internal static PcRandomVoiceData GetFromKey(string key)
	{
		PcRandomVoiceData data = null;
		if (key != null)
		{
			SingletonMonoBehaviour<PcRandomVoiceDatabase>.Instance.keyDictionary.TryGetValue(key, out data);
		}
		return data;
	}

	internal static bool IsExistKey(string key)
	{
		return GetFromKey(key) != null;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		PcRandomVoiceData data = new PcRandomVoiceData();
		data.Deserialize(reader);
		return data;
	}
}

internal sealed class NpcRandomVoiceDatabase : Database<NpcRandomVoiceDatabase, NpcRandomVoiceData>
{
	private Dictionary<string, NpcRandomVoiceData> keyDictionary = new Dictionary<string, NpcRandomVoiceData>();

	internal NpcRandomVoiceDatabase() : base("npc_random_voices", 1)
	{
	}

	public override void AfterSetup()
	{
		var local = new Dictionary<string, NpcRandomVoiceData>();
		foreach (NpcRandomVoiceData data in Dictionary.Values)
		{
			if (string.IsNullOrEmpty(data.random_key_name) == false)
			{
				local[data.random_key_name] = data;
			}
		}
		keyDictionary = local;
	}

	/// <summary>
	/// キー名で取得（無ければ null）
	/// </summary>
	internal static NpcRandomVoiceData GetFromKey(string key)
	{
		NpcRandomVoiceData data = null;
		if (key != null)
		{
			SingletonMonoBehaviour<NpcRandomVoiceDatabase>.Instance.keyDictionary.TryGetValue(key, out data);
		}
		return data;
	}

	internal static bool IsExistKey(string key)
	{
		return GetFromKey(key) != null;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		NpcRandomVoiceData data = new NpcRandomVoiceData();
		data.Deserialize(reader);
		return data;
	}
}
