/*
 * Loads the summoned NPC rows and, after loading, indexes them per npc_id to answer lookups by
 * level, by experience and by limit-over count. AfterSetup walks all rows in table order, rejects
 * gaps in reinforcement_level and drops in require_limit_over, and fills the two static tables
 * that GetList, Get, GetMaxLevel and GetLevel read. Before AfterSetup runs, those readers return
 * null or level 1.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

internal sealed class SummonedNpcDatabase : Database<SummonedNpcDatabase, SummonedNpcData>
{
	internal SummonedNpcDatabase() : base( "summoned_npcs", 1 ) { }

	private static Dictionary<Int32, List<SummonedNpcData>> searchTable = null;

	/// プライマリーデータでの検索
	public override void AfterSetup()
	{
		base.AfterSetup();

		// Both tables are replaced rather than cleared, so a repeated setup starts afresh.
		searchTable = new Dictionary<Int32, List<SummonedNpcData>>();
		searchMaxLvTable = new Dictionary<Int32, Int32>();

		Int32 currentNpcId = 0;
		Int32 currentReinforcementLevel = 0;
		Int32 limitOver = 0;
		foreach ( SummonedNpcData data in AllData ) {
			// A new npc_id restarts the expected sequence. The rows of one NPC must therefore be
			// contiguous, because a second run of the same id has to restart at level 1 and is
			// appended to the earlier list.
			if ( currentNpcId != data.npc_id ) {
				currentReinforcementLevel = 0;
				limitOver = 0;
				currentNpcId = data.npc_id;
			}
			// 入力ミスのチェックのため、連番になっているかどうか確認
			if ( data.reinforcement_level != currentReinforcementLevel + 1 ) {
				throw new Exception( "invalid SummonedNpcDatabase  Not Increment reinforcement_level " + " id=" + data.id + " npc_id=[" + data.npc_id + "] reinforcement_level=[" + data.reinforcement_level + "]" );
			}
			if ( data.require_limit_over < limitOver ) {
				throw new Exception( "invalid SummonedNpcDatabase " + " id=" + data.id + " require_limit_over=[" + data.require_limit_over + "]" );
			}
			currentReinforcementLevel = data.reinforcement_level;
			limitOver = data.require_limit_over;

			// 群データ化
			List<SummonedNpcData> dataList;
			if ( searchTable.ContainsKey( currentNpcId ) ) {
				dataList = searchTable[currentNpcId];
			} else {
				dataList = new List<SummonedNpcData>();
			}
			dataList.Add( data );
			searchTable[currentNpcId] = dataList;

			// {NpcId:Lpad(8)}{LimitOver:Lpad(2)}
			Int32 table_key = currentNpcId * 100 + limitOver;
			// Later rows overwrite earlier ones, which leaves the highest reinforcement_level for
			// each limit-over count. Example: npc 12 with levels 1 to 10 at limit-over 0 and 11 to
			// 20 at limit-over 1 gives key 1200 → 10 and key 1201 → 20. The key stays unique only
			// while limit-over is below 100.
			searchMaxLvTable[table_key] = data.reinforcement_level;
		}
	}

	// npc_idから検索
	// リストで取得
	internal static List<SummonedNpcData> GetList( Int32 npcId )
	{
		// Returns null before setup without logging, or after logging an error for an unknown
		// npcId.
		List<SummonedNpcData> dataList = null;
		if ( searchTable != null ) {
			if ( !searchTable.TryGetValue( npcId, out dataList ) ) {
				Debug.LogError( "指定グループIDのNPCデータは存在しません. database=" + managerName + " npcId=[" + npcId + "]" );
			}
		}
		return dataList;
	}

	// レベルから取得
	internal static SummonedNpcData Get( Int32 npcId, Int32 level )
	{
		SummonedNpcData data = null;
		// level is 1-based. Level 0 or below returns null, and a level above the group's size
		// makes the list index throw ArgumentOutOfRangeException.
		if( level > 0) {
			List<SummonedNpcData> dataList = GetList( npcId );
			if ( dataList != null ) {
				data = dataList[level - 1];
			}
		}
		return data;
	}

	// とりうる限界の仮想的なレベル(プレイヤーから見た真のMaxレベル。強化可能なmax値はMaxLvecelではGetLevel()から求めるべき)
	static Dictionary<Int32, Int32> searchMaxLvTable;
	internal static Int32 GetMaxLevel( Int32 npcId, Int32 limitOver )
	{
		// Falls back to 1 when no row has exactly this limit-over count.
		Int32 maxLevel = 1;
		if ( searchMaxLvTable != null ) {
			// {NpcId:Lpad(8)}{LimitOver:Lpad(2)}
			Int32 table_key = npcId * 100 + limitOver;
			if ( searchMaxLvTable.ContainsKey( table_key ) ) {
				maxLevel = searchMaxLvTable[table_key];
			}
		}
		return maxLevel;
	}

	// 経験値から取得
	internal static Int32 GetLevel( Int32 npcId, Int32 exp )
	{
		Int32 level = 1;
		List<SummonedNpcData> dataList = GetList( npcId );
		if ( dataList != null ) {
			// Stops at the first row whose require_exp exceeds exp. Example: with require_exp 0,
			// 100 and 250, exp 150 gives level 2, and an exp below the first row's value leaves
			// level 1.
			foreach ( SummonedNpcData data in dataList ) {
				if ( exp < data.require_exp ) {
					break;
				}
				level = data.reinforcement_level;
			}
		}
		return level;
	}

	/// <summary>
	/// Creates an empty row and fills it from the binary stream.
	/// </summary>
	internal override DatabaseData Create( BinaryReader reader )
	{
		SummonedNpcData data = new SummonedNpcData();
		data.Deserialize( reader );
		return data;
	}
}
