/*
 * Loads raid enemy records from a binary stream through the Database base class under the name
 * "raid_enemies", and offers a lookup by raid id and level plus a model path builder.
 */
using UnityEngine;

internal sealed class RaidEnemyDatabase : Database<RaidEnemyDatabase, RaidEnemyData>
{
	internal static readonly string RESOURCE_MODEL_ROOT = "System/CharacterModels/Enemies";

	internal RaidEnemyDatabase()
		: base("raid_enemies", 1)
	{
	}

	/// <summary>
	/// Called per record by the base loader; it reads the base fields first and then the raid
	/// fields, in the order RaidEnemyData.Deserialize defines.
	/// </summary>
	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		RaidEnemyData temp = new RaidEnemyData();
		temp.Deserialize(reader);
		return temp;
	}

	/// <summary>
	/// レイドIDとレベルから対応したデータを返す
	/// </summary>
	/// <param name="raidid"></param>
	/// <param name="level"></param>
	/// <returns></returns>
	internal static RaidEnemyData GetFromIdLv(int raidid, int level)
	{
		RaidEnemyData data = null;

		// A linear scan that returns the first record matching both keys; if a pair repeats, later
		// records are never returned.
		foreach (RaidEnemyData temp in RaidEnemyDatabase.AllData)
		{
			if (temp.raid_id == raidid && temp.raid_level == level)
			{
				data = temp;
				break;
			}
		}
		// When nothing matches, it only logs, and null is returned, so callers must check the
		// result.
		if (data == null)
		{
			Debug.LogError("指定したデータは存在しません. database=" + RaidEnemyDatabase.managerName + " raidId=[" + raidid + "] level=[" + level + "]");
		}

		return data;
	}

	/// <summary>
	/// モデル/prefab のフルパスを生成する
	/// </summary>
	/// <param name="prefabid"></param>
	/// <param name="prefabid2"></param>
	/// <returns></returns>
	internal static string GetModelPrefabPath(string prefabid, string prefabid2)
	{
		// Example: prefab ids "boss" and "body" give System/CharacterModels/Enemies/boss/body.
		string path = RaidEnemyDatabase.RESOURCE_MODEL_ROOT + '/' + prefabid + '/' + prefabid2;
		return path;
	}
}
