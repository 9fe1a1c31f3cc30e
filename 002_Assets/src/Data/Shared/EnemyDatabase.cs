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
