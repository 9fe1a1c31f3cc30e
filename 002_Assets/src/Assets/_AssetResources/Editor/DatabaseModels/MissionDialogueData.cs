/*
 * Holds one row of the mission dialogue table: eleven integer columns loaded from binary or CSV,
 * later resolved into object references. AfterSetup turns mission_wave_id into a wave row. Each of
 * the four timing types (start, end, rare, reinforcement) becomes either one dialogue in
 * dialog_data or a group array in dialog_group_data_array, both indexed by the timing type cast to
 * int. GetEnableDialogueDataList reads those slots once setup has run. Serialize and Deserialize
 * must keep the same field order.
 */
using System;
using System.Collections.Generic;

//
// mission_dilogues テーブル
//
[Serializable]
internal sealed class MissionDialogueData : DatabaseData
{
	internal int		id;
	internal int		mission_wave_id;
	internal int		condition_show;
	internal int		dialog_start;
	internal int		dialog_end;
	internal int		dialog_rare;
	internal int		dialog_reinforcement;
	internal int		dialog_start_group;
	internal int		dialog_end_group;
	internal int		dialog_rare_group;
	internal int		dialog_reinforcement_group;

	/// <summary>
	/// Filled by AfterSetup, not by either deserializer; NonSerialized keeps these resolved
	/// references out of .NET serialization.
	/// </summary>
	[NonSerialized] internal MissionWaveData				mission_wave_data;
	/// <summary>
	/// Ten slots indexed by the timing type cast to int; a slot stays null when its column is
	/// NON_ID, and GetEnableDialogueDataList treats null as unset.
	/// </summary>
	[NonSerialized] internal BattleNpcDialogueData[]		dialog_data							= new BattleNpcDialogueData[10];
	[NonSerialized] internal BattleNpcDialogueData[][]		dialog_group_data_array				= new BattleNpcDialogueData[10][];

	// コンストラクタ
	internal MissionDialogueData() { }

	/// <summary>
	/// serialize/deserialize が無いとクエストバトルパートでシリアライズ経由でコピーされなかった
	/// </summary>
	MissionDialogueData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// 初期化処理が全て終わった後に呼ばれる関数です
	/// <para>ここに書いた処理は必ずデータベースの初期化が全て終わった後に実行されることを保証されています</para>
	/// </summary>
	public override void AfterSetup()
	{
		// Every lookup is skipped when its id is NON_ID, leaving the reference or slot null.
		if( mission_wave_id != GlobalDefinition.NON_ID )		mission_wave_data = MissionWaveDatabase.Get( mission_wave_id );
		if (dialog_start != GlobalDefinition.NON_ID)			dialog_data[(int)BattleNpcDialogueHappenTimingType.START] = BattleNpcDialogueDatabase.Get( dialog_start );
		if (dialog_end != GlobalDefinition.NON_ID)				dialog_data[(int)BattleNpcDialogueHappenTimingType.END] = BattleNpcDialogueDatabase.Get( dialog_end );
		if (dialog_rare != GlobalDefinition.NON_ID)				dialog_data[(int)BattleNpcDialogueHappenTimingType.RARE] = BattleNpcDialogueDatabase.Get( dialog_rare );
		if (dialog_reinforcement != GlobalDefinition.NON_ID)	dialog_data[(int)BattleNpcDialogueHappenTimingType.REINFORCEMENT] = BattleNpcDialogueDatabase.Get( dialog_reinforcement );

		// A group id is checked with ContainsGroupId before fetching, so a missing group raises an
		// exception that names this row's id.
		if (dialog_start_group != GlobalDefinition.NON_ID) {
			if (!BattleNpcDialogueDatabase.ContainsGroupId( dialog_start_group )) {
				throw new Exception( "dialog_start_group not exist. id=" + id);
			}
			// ToArray copies the group list into the slot for this timing type.
			dialog_group_data_array[(int)BattleNpcDialogueHappenTimingType.START] = BattleNpcDialogueDatabase.GetGroupDataList( dialog_start_group ).ToArray();
		}
		if (dialog_end_group != GlobalDefinition.NON_ID) {
			if (!BattleNpcDialogueDatabase.ContainsGroupId( dialog_end_group )) {
				throw new Exception( "dialog_end_group not exist. id=" + id );
			}
			dialog_group_data_array[(int)BattleNpcDialogueHappenTimingType.END] = BattleNpcDialogueDatabase.GetGroupDataList( dialog_end_group ).ToArray();
		}
		if (dialog_rare_group != GlobalDefinition.NON_ID) {
			if (!BattleNpcDialogueDatabase.ContainsGroupId( dialog_rare_group )) {
				throw new Exception( "dialog_rare_group not exist. id=" + id );
			}
			dialog_group_data_array[(int)BattleNpcDialogueHappenTimingType.RARE] = BattleNpcDialogueDatabase.GetGroupDataList( dialog_rare_group ).ToArray();
		}
		if (dialog_reinforcement_group != GlobalDefinition.NON_ID) {
			if (!BattleNpcDialogueDatabase.ContainsGroupId( dialog_reinforcement_group )) {
				throw new Exception( "dialog_reinforcement_group not exist. id=" + id );
			}
			dialog_group_data_array[(int)BattleNpcDialogueHappenTimingType.REINFORCEMENT] = BattleNpcDialogueDatabase.GetGroupDataList( dialog_reinforcement_group ).ToArray();
		}
	}


	/// <summary>
	/// Returns a new list on each call, never null. It holds the single dialogue for the timing
	/// type if one is set, otherwise every entry of its group in array order, otherwise nothing.
	/// For example, with both dialog_start and dialog_start_group set, START yields a one-element
	/// list holding only the single dialogue.
	/// </summary>
	public List<BattleNpcDialogueData> GetEnableDialogueDataList(BattleNpcDialogueHappenTimingType type)
	{
		List<BattleNpcDialogueData> list = new List<BattleNpcDialogueData>();
		if (dialog_data[(int)type] != null) {
			list.Add( dialog_data[(int)type] );
		} else {
			if (dialog_group_data_array[(int)type] != null && dialog_group_data_array[(int)type].Length > 0) {
				for (int i = 0; i < dialog_group_data_array[(int)type].Length; i++) {
					list.Add( dialog_group_data_array[(int)type][i] );
				}
			}
		}

		return list;
	}

	// シリアライズ/デシリアライズ
	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// After normalization, a non-null baseClassType returns before this class's fields are
		// written; passing this class's own type is turned into null, so its fields are still
		// written.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) return;

		// Field order here must match Deserialize exactly, since the binary form carries no field
		// names.
		writer.Write(id);
		writer.Write(mission_wave_id);
		writer.Write(condition_show);
		writer.Write(dialog_start);
		writer.Write(dialog_end);
		writer.Write(dialog_rare);
		writer.Write(dialog_reinforcement);
		writer.Write(dialog_start_group);
		writer.Write(dialog_end_group);
		writer.Write(dialog_rare_group);
		writer.Write(dialog_reinforcement_group);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		// 末端クラスが何もシリアライズ対象の要素を持っていなかった時に例外回避します
		if (baseClassType != null && typeof(MissionDialogueData) == baseClassType) baseClassType = null;
	}

	/// <summary>
	/// Mirrors Serialize: base fields first unless isDeclaredOnly, then the eleven ints in the
	/// order they were written.
	/// </summary>
	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) return;

		id							= reader.ReadInt32();
		mission_wave_id				= reader.ReadInt32();
		condition_show				= reader.ReadInt32();
		dialog_start				= reader.ReadInt32();
		dialog_end					= reader.ReadInt32();
		dialog_rare					= reader.ReadInt32();
		dialog_reinforcement		= reader.ReadInt32();
		dialog_start_group			= reader.ReadInt32();
		dialog_end_group			= reader.ReadInt32();
		dialog_rare_group			= reader.ReadInt32();
		dialog_reinforcement_group	= reader.ReadInt32();
	}

	#region デバッグ
	// デシリアライズ(CSV版)
	internal override void Deserialize(List<string> columns)
	{
		//					column												column_name						idx	out of range value
		tryParse(columns, ref id,						"id",						1,					null);
		// Columns are read by index 1 through 11 in the same order as the binary fields; index 0
		// is not read here.
		tryParse(columns, ref mission_wave_id,			"mission_wave_id",			2,					null);
		tryParse(columns, ref condition_show,			"condition_show",			3,					null);
		tryParse(columns, ref dialog_start,				"dialog_start",				4,					null);
		tryParse(columns, ref dialog_end,				"dialog_end",				5,					null);
		tryParse(columns, ref dialog_rare,				"dialog_rare",				6,					null);
		tryParse(columns, ref dialog_reinforcement,		"dialog_reinforcement",		7,					null);
		tryParse(columns, ref dialog_start_group,		"dialog_start_group",		8,					null);
		tryParse(columns, ref dialog_end_group,			"dialog_end_group",			9,					null);
		tryParse(columns, ref dialog_rare_group,		"dialog_rare_group",		10,					null);
		tryParse(columns, ref dialog_reinforcement_group,	"dialog_reinforcement_group",	11,				null);
	}
	#endregion
}
