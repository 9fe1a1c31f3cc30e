/*
 * Loads the summoned NPC dialogue rows and groups them by dialogue table id on request.
 */
using System;
using System.IO;
using System.Collections.Generic;

internal sealed class SummonedNpcDialogueDatabase : Database<SummonedNpcDialogueDatabase, SummonedNpcDialogueData>
{
	internal SummonedNpcDialogueDatabase() : base( "summoned_npc_dialogues", 1 ) { }

	public override void AfterSetup()
	{
	}

	// 会話ID指定でのデータ取得
	internal static List<SummonedNpcDialogueData> GetDataList( Int32 tableId )
	{
		// Scans every row on each call and returns a new list in table order; an unmatched id
		// yields an empty list, not null.
		List<SummonedNpcDialogueData> dataList = new List<SummonedNpcDialogueData>();
		foreach ( SummonedNpcDialogueData data in AllData ) {
			if ( data.dialogue_table_id == tableId ) {
				dataList.Add( data );
			}
		}
		return dataList;
	}

	/// <summary>
	/// Creates an empty row and fills it from the binary stream.
	/// </summary>
	internal override DatabaseData Create( BinaryReader reader )
	{
		SummonedNpcDialogueData data = new SummonedNpcDialogueData();
		data.Deserialize( reader );
		return data;
	}
}
