using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// ミッションの敵データ
/// </summary>
[Serializable]
internal sealed class EnemyData : CommonEnemyData
{
	/// <summary>レアな敵か (出るとバトル NPC がそのせりふを言う)</summary>
	internal Bool rarity;

	internal EnemyData()
	{
	}

	private EnemyData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// 敵のアビリティ (ability_1_id～ability_6_id; 無いものは null)
	/// </summary>
	internal EnemyAbilityData[] abilityData
	{
		get
		{
			int[] ids = new int[] { ability_1_id, ability_2_id, ability_3_id, ability_4_id, ability_5_id, ability_6_id };
			EnemyAbilityData[] result = new EnemyAbilityData[ids.Length];
			for (int i = 0; i < ids.Length; i++)
			{
				if (ids[i] > 0 && Database<EnemyAbilityDatabase, EnemyAbilityData>.ContainsId(ids[i]))
				{
					result[i] = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(ids[i]);
				}
			}
			return result;
		}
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
		writer.Write((int)rarity);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(EnemyData) == baseClassType)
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
		rarity = (Bool)reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		base.Deserialize(columns);
		int tempInt32 = 0;
		tryParse(columns, ref tempInt32, "rarity", 110);
		rarity = (Bool)tempInt32;
	}
}

internal sealed class EnemyDatabase : Database<EnemyDatabase, EnemyData>
{
	/// <summary>敵モデルのプレハブの置き場所</summary>
	internal static readonly string MODEL_PREFAB_ROOT = "Prefabs/Enemy/";

	internal EnemyDatabase() : base("enemies", 1)
	{
	}

	/// <summary>
	/// 敵 id のモデルのプレハブのパス
	/// </summary>
	internal static string GetModelPrefabPath(int id)
	{
		return MODEL_PREFAB_ROOT + Get(id).prefab_id;
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		EnemyData data = new EnemyData();
		data.Deserialize(reader);
		return data;
	}
}
