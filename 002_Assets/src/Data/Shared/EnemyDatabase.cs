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
	/// <summary>レア敵なら True (出現でレア敵出現のセリフ)</summary>
	internal Bool rarity;

	/// <summary>ability_1_id..ability_6_id のアビリティ (空き・未登録の枠は null)</summary>
	internal EnemyAbilityData[] abilityData
	{
		get
		{
			int[] ids = { ability_1_id, ability_2_id, ability_3_id, ability_4_id, ability_5_id, ability_6_id };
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

	internal EnemyData()
	{
	}

	private EnemyData(SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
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
