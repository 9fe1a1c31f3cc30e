/*
 * Carries the outcome of a finished mission to the result content as plain fields: ids, guest
 * data, item, enemy and ability records, clear time and raid values.
 */
using System;
using System.Collections.Generic;

internal class MissionResultContentDelivery
{
	internal int missionId;
	internal String transactionId = String.Empty;
	/// <summary>
	/// Both ids default to GlobalDefinition.INVALID_INDEX_M until assigned, while every collection
	/// field starts as null.
	/// </summary>
	internal long missionPostEventId = GlobalDefinition.INVALID_INDEX_M;
	internal int eventRaidId = GlobalDefinition.INVALID_INDEX_M;
	internal MissionGuestData companyData1;
	internal MissionGuestData companyData2;
	internal Dictionary< int, int > getItems;
	internal List<int> firstBadgeItems;
	internal Dictionary< int, int > killEnemies;
	internal float clearTime;
	/// <summary>
	/// 特殊能力のキル数
	/// </summary>
	internal int abilityKillCount;
	/// <summary>
	/// 視界系のキル数
	/// </summary>
	internal int sightKillCount;
	internal List<int> useBondAbilityIds;
	internal bool raidMission;
	internal int raidId;
	internal int raidLevel;
	internal bool success;
	internal int raid_enemy_damage;
	internal List<int> ability_ids;
	internal List<string> taken_job_ability_ids;
}
