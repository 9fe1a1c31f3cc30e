/*
 * Passes the table name "raid_enemy_paramerters" and 1 to the generic Database base, and builds
 * each record by deserializing a new RaidEnemyParamerterData from the reader.
 */
using System.IO;

internal sealed class RaidEnemyParamerterDatabase : Database<RaidEnemyParamerterDatabase, RaidEnemyParamerterData>
{
	internal RaidEnemyParamerterDatabase()
		: base("raid_enemy_paramerters", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		RaidEnemyParamerterData raidEnemyParamerterData = new RaidEnemyParamerterData();
		raidEnemyParamerterData.Deserialize(reader);
		return raidEnemyParamerterData;
	}
}
