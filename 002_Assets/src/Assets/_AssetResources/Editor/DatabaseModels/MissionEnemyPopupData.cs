/*
 * Holds one row of the enemy formation table: reward values, repop counts, six enemy slots and six
 * drop slots. Each enemy slot has an id, a pop point and a repop flag; each drop slot has an item
 * id, count, weight and mob id. AfterSetup runs CheckParam, which looks up every referenced enemy
 * and item, throws when a repop or drop-slot rule fails, and rebuilds the four per-slot drop
 * arrays. Serialize and Deserialize share one fixed field order, with each Bool stored as an int,
 * and a CSV loader fills the same fields by column index.
 */
using System;
using System.Collections.Generic;

//
// クエスト敵編成 テーブル
//
[Serializable]
internal sealed class MissionEnemyPopupData : DatabaseData
{
	/// <summary>
	/// Number of drop slots and the starting size of the four drop arrays; CheckParam rebuilds
	/// those arrays from six-element literals, so their length after setup comes from the literals.
	/// </summary>
	internal const int DROP_ITEM_KIND = 6;
	

	internal			int				id;
	/// <summary>
	/// Besides serialization, used in this class only in exception messages next to id.
	/// </summary>
	internal string		name;
	internal			int				encounter_type;			// encounterType
	internal			int				exp;
	internal			int				gill;
	internal			int				repop_num;
	internal			int				reinforcement_num;
	internal			int				remain_num;
	/// <summary>
	/// Slot 1 must hold an enemy, and CheckParam throws when it is NON_ID; slots 2 to 6 may be
	/// empty.
	/// </summary>
	internal			int				enemy_id_1;
	internal			int				enemy_id_1_pop_point;
	/// <summary>
	/// Bool flags are stored as ints in both the binary and CSV forms and cast back on load.
	/// </summary>
	internal			Bool			enemy_id_1_repop_flag;
	internal			int				enemy_id_2;
	internal			int				enemy_id_2_pop_point;
	internal			Bool			enemy_id_2_repop_flag;
	internal			int				enemy_id_3;
	internal			int				enemy_id_3_pop_point;
	internal			Bool			enemy_id_3_repop_flag;
	internal			int				enemy_id_4;
	internal			int				enemy_id_4_pop_point;
	internal			Bool			enemy_id_4_repop_flag;
	internal			int				enemy_id_5;
	internal			int				enemy_id_5_pop_point;
	internal			Bool			enemy_id_5_repop_flag;
	internal			int				enemy_id_6;
	internal			int				enemy_id_6_pop_point;
	internal			Bool			enemy_id_6_repop_flag;
	internal			int				drop_time_min;
	internal			int				drop_time_max;
	/// <summary>
	/// Each drop slot is four columns: item id, count, weight (_p) and mob id. A slot with an item
	/// needs a count of at least 1, a weight of at least 0 and a mob id from this row's enemies; an
	/// empty slot needs 0, 0 and NON_ID.
	/// </summary>
	internal			int				drop_item_1_id;
	internal			int				drop_item_1_count;
	internal			int				drop_item_1_id_p;
	internal			int				drop_item_1_mob_id;
	internal			int				drop_item_2_id;
	internal			int				drop_item_2_count;
	internal			int				drop_item_2_id_p;
	internal			int				drop_item_2_mob_id;
	internal			int				drop_item_3_id;
	internal			int				drop_item_3_count;
	internal			int				drop_item_3_id_p;
	internal			int				drop_item_3_mob_id;
	internal			int				drop_item_4_id;
	internal			int				drop_item_4_count;
	internal			int				drop_item_4_id_p;
	internal			int				drop_item_4_mob_id;
	internal			int				drop_item_5_id;
	internal			int				drop_item_5_count;
	internal			int				drop_item_5_id_p;
	internal			int				drop_item_5_mob_id;
	internal			int				drop_item_6_id;
	internal			int				drop_item_6_count;
	internal			int				drop_item_6_id_p;
	internal			int				drop_item_6_mob_id;

	/// <summary>
	/// Per-slot drop data indexed from 0, so index i is slot i + 1. CheckParam replaces all four
	/// arrays, and dropItemData stays null at empty slots.
	/// </summary>
	[NonSerialized] internal ItemData[] dropItemData = new ItemData[DROP_ITEM_KIND];
	[NonSerialized] internal int[] dropItemCount = new int[DROP_ITEM_KIND];
	[NonSerialized] internal int[] dropItemP = new int[DROP_ITEM_KIND];
	[NonSerialized] internal int[] dropItemMobId = new int[DROP_ITEM_KIND];

	// コンストラクタ
	internal MissionEnemyPopupData() { }

	/// <summary>
	/// serialize/deserialize が無いとクエストバトルパートでシリアライズ経由でコピーされなかった
	/// </summary>
	MissionEnemyPopupData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Any exception thrown by CheckParam propagates out of AfterSetup, so a row breaking any rule
	/// stops setup.
	/// </summary>
	public override void AfterSetup()
	{
		CheckParam();
	}


	private void CheckParam()
	{
		// Slot 1 is required; the exception message calls it the leader.
		if (enemy_id_1 == GlobalDefinition.NON_ID) {
			throw new Exception( "empty leader_id. id=" + id + " name=[" + name + "]" );
		}

		// Set enemy ids are looked up and the results discarded; only the lookup itself matters
		// here.
		if (enemy_id_1 != GlobalDefinition.NON_ID)	EnemyDatabase.Get(enemy_id_1);
		if (enemy_id_2 != GlobalDefinition.NON_ID)	EnemyDatabase.Get(enemy_id_2);
		if (enemy_id_3 != GlobalDefinition.NON_ID)	EnemyDatabase.Get(enemy_id_3);
		if (enemy_id_4 != GlobalDefinition.NON_ID)	EnemyDatabase.Get(enemy_id_4);
		if (enemy_id_5 != GlobalDefinition.NON_ID)	EnemyDatabase.Get(enemy_id_5);
		if (enemy_id_6 != GlobalDefinition.NON_ID)	EnemyDatabase.Get(enemy_id_6);


		//--------------
		// リポップチェック

		// 全てのリポップフラグが0
		if (enemy_id_1_repop_flag == Bool.False	&&	
			enemy_id_2_repop_flag == Bool.False	&&
			enemy_id_3_repop_flag == Bool.False	&&
			enemy_id_4_repop_flag == Bool.False	&&
			enemy_id_5_repop_flag == Bool.False	&&
			enemy_id_6_repop_flag == Bool.False	&&
			repop_num > 0 )
		{
			// For example, all six flags False with repop_num 2 throws, while repop_num 0 passes.
			throw new Exception("リポップフラグが全て0の場合repop_numを0に設定してください。. id=" + id + " name=[" + name + "]");
		}

		// いくつか1のはずだから１チェック.
		if (repop_num > 0 && reinforcement_num > 0) {
			// This tests for True rather than for not False, so a flag equal to neither value
			// passes the check above yet fails here.
			bool flag = enemy_id_1_repop_flag == Bool.True || 
						enemy_id_2_repop_flag == Bool.True || 
						enemy_id_3_repop_flag == Bool.True || 
						enemy_id_4_repop_flag == Bool.True || 
						enemy_id_5_repop_flag == Bool.True || 
						enemy_id_6_repop_flag == Bool.True;
			if (!flag) {
				throw new Exception("repop flag error. id=" + id + " name=[" + name + "]");
			}
		}


		//--------------
		// ドロップ取得

		// ドロップカウント数
		dropItemCount	= new int[] { drop_item_1_count, drop_item_2_count, drop_item_3_count, drop_item_4_count, drop_item_5_count, drop_item_6_count };
		dropItemP		= new int[] { drop_item_1_id_p, drop_item_2_id_p, drop_item_3_id_p, drop_item_4_id_p, drop_item_5_id_p, drop_item_6_id_p };
		dropItemMobId	= new int[] { drop_item_1_mob_id, drop_item_2_mob_id, drop_item_3_mob_id, drop_item_4_mob_id, drop_item_5_mob_id, drop_item_6_mob_id };

		int[] dropItemIdList = new int[] { drop_item_1_id, drop_item_2_id, drop_item_3_id, drop_item_4_id, drop_item_5_id, drop_item_6_id };

		// 逐次ドロップデータ取得
		dropItemData = new ItemData[dropItemIdList.Length];
		// Read once before the loop and used as the upper bound for every non-System drop count.
		int maxStackCount = OwnedData.GetMaxStackCount();
		for (int i = 0; i < dropItemIdList.Length; i++) {

			int dropItemId = dropItemIdList[i];
			int count = dropItemCount[i];
			int p = dropItemP[i];
			int mobId = dropItemMobId[i];

			// The item id decides which set of rules applies to the slot.
			if (dropItemId != GlobalDefinition.NON_ID) {
				ItemData dropItemData = ItemDatabase.Get(dropItemId);
				this.dropItemData[i] = dropItemData;
				// Column names for the messages are built from the 1-based slot, for example
				// drop_item_3_id when i is 2.
				dropItemData.CheckInvalidSystem("drop_item_" + (i + 1) + "_id", id, name, ItemData.CheckInvalidSystemOption.EnableOnlyFreeCrystal );
				// Furniture items are rejected only when DEV_EXIST_MODE is on; otherwise they pass
				// this check.
				if (GlobalDefinition.DEV_EXIST_MODE && dropItemData.category_id == ItemCategory.House) {
					throw new System.Exception("家具アイテムは未検証のため報酬に指定できません.機能はありますが動作検証が必要です item=[" + dropItemData.name + "] id=" + id + " name=[" + name + "]");
				}
				dropItemData.CheckInvalidADayLimit("drop_item_" + (i + 1) + "_id", id, name);
				if (count <= 0) {
					throw new Exception( "不正な取得アイテム数=[" + count + "] item" + (i + 1) + "=[" + dropItemData.id + ":" + dropItemData.name + "]. id=" + id + " name=[" + name + "]");
				}
				// System-category items are exempt from the stack limit. For a non-System item
				// with a limit of 99, a count of 100 throws and 99 passes.
				if (dropItemData.category_id != ItemCategory.System && count > maxStackCount) {
					throw new Exception( "取得個数にスタック上限数以上の個数は指定できません. count=[" + count + "/" + maxStackCount + "] item" + (i + 1) + "=[" + dropItemData.id + ":" + dropItemData.name + "]. id=" + id + " name=[" + name + "]");
				}
				// A weight of zero is allowed; only negative weights are rejected.
				if (p < 0 ) {
					throw new Exception( "不正な取得アイテム確率の重み=[" + p + "] item" + (i + 1) + "=[" + dropItemData.id + ":" + dropItemData.name + "]. id=" + id + " name=[" + name + "]");
				}
				if (mobId == GlobalDefinition.NON_ID) {
					throw new Exception( "drop_item_" + (i + 1) + "_id isn't NON_ID. drop_item_" + (i + 1) + "_mob_id is NON_ID. id=" + id + " name=[" + name + "]");
				}
				// The mob id must be one of this row's six enemy ids, which ties each drop to an
				// enemy in the formation.
				if (!IsExistEnemyId(mobId)) {
					throw new Exception( "not exist drop_item_" + (i + 1) + "_mob_id. id=" + id + " name=[" + name + "]");
				}
			} else {
				// An empty slot must carry count 0, weight 0 and mob id NON_ID, and its
				// dropItemData entry stays null.
				if (count != 0) {
					throw new Exception( "取得アイテムがないのに数が 0 でない. drop_item_" + (i + 1) + "_count=[" + count + "] id=" + id + " name=[" + name + "]" );
				}
				if (p != 0) {
					throw new Exception( "取得アイテムがないのに重みが 0 でない. drop_item_" + (i + 1) + "_id_p=[" + p + "] id=" + id + " name=[" + name + "]" );
				}
				if (mobId != GlobalDefinition.NON_ID) {
					throw new Exception( "drop_item_" + (i + 1) + "_id is NON_ID. drop_item_" + (i + 1) + "_mob_id isn't  NON_ID. id=" + id + " name=[" + name + "]" );
				}
			}
		}
	}



	// 指定したIDがこのpopupの敵IDに含まれているかを返す.
	private bool IsExistEnemyId(int enemyId)
	{
		// && binds tighter than ||, so each line tests one slot. Each test also requires the slot
		// id to differ from NON_ID, so a NON_ID argument always returns false.
		if ((enemy_id_1 != GlobalDefinition.NON_ID) && enemy_id_1 == enemyId ||
			(enemy_id_2 != GlobalDefinition.NON_ID) && enemy_id_2 == enemyId ||
			(enemy_id_3 != GlobalDefinition.NON_ID) && enemy_id_3 == enemyId ||
			(enemy_id_4 != GlobalDefinition.NON_ID) && enemy_id_4 == enemyId ||
			(enemy_id_5 != GlobalDefinition.NON_ID) && enemy_id_5 == enemyId ||
			(enemy_id_6 != GlobalDefinition.NON_ID) && enemy_id_6 == enemyId) {
			return true;
		}
		return false;
	}

	// シリアライズ/デシリアライズ
	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Same pattern as Deserialize: base class fields first unless isDeclaredOnly. A non-null
		// baseClassType left after normalization returns before this class's fields are written.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) return;

		writer.Write(id);
		// The name is written with writeStringWithNull and read back at the same position with
		// readStringWithNull.
		writeStringWithNull(writer, name);
		writer.Write(encounter_type);
		writer.Write(exp);
		writer.Write(gill);
		writer.Write(repop_num);
		writer.Write(reinforcement_num);
		writer.Write(remain_num);
		writer.Write(enemy_id_1);
		writer.Write(enemy_id_1_pop_point);
		// Convert.ChangeType turns the Bool into an int, so the flag takes four bytes and matches
		// the ReadInt32 and cast in Deserialize.
		writer.Write((int)Convert.ChangeType(enemy_id_1_repop_flag, typeof(int)));
		writer.Write(enemy_id_2);
		writer.Write(enemy_id_2_pop_point);
		writer.Write((int)Convert.ChangeType(enemy_id_2_repop_flag, typeof(int)));
		writer.Write(enemy_id_3);
		writer.Write(enemy_id_3_pop_point);
		writer.Write((int)Convert.ChangeType(enemy_id_3_repop_flag, typeof(int)));
		writer.Write(enemy_id_4);
		writer.Write(enemy_id_4_pop_point);
		writer.Write((int)Convert.ChangeType(enemy_id_4_repop_flag, typeof(int)));
		writer.Write(enemy_id_5);
		writer.Write(enemy_id_5_pop_point);
		writer.Write((int)Convert.ChangeType(enemy_id_5_repop_flag, typeof(int)));
		writer.Write(enemy_id_6);
		writer.Write(enemy_id_6_pop_point);
		writer.Write((int)Convert.ChangeType(enemy_id_6_repop_flag, typeof(int)));
		writer.Write(drop_time_min);
		writer.Write(drop_time_max);
		writer.Write(drop_item_1_id);
		writer.Write(drop_item_1_count);
		writer.Write(drop_item_1_id_p);
		writer.Write(drop_item_1_mob_id);
		writer.Write(drop_item_2_id);
		writer.Write(drop_item_2_count);
		writer.Write(drop_item_2_id_p);
		writer.Write(drop_item_2_mob_id);
		writer.Write(drop_item_3_id);
		writer.Write(drop_item_3_count);
		writer.Write(drop_item_3_id_p);
		writer.Write(drop_item_3_mob_id);
		writer.Write(drop_item_4_id);
		writer.Write(drop_item_4_count);
		writer.Write(drop_item_4_id_p);
		writer.Write(drop_item_4_mob_id);
		writer.Write(drop_item_5_id);
		writer.Write(drop_item_5_count);
		writer.Write(drop_item_5_id_p);
		writer.Write(drop_item_5_mob_id);
		writer.Write(drop_item_6_id);
		writer.Write(drop_item_6_count);
		writer.Write(drop_item_6_id_p);
		writer.Write(drop_item_6_mob_id);
	}

	/// <summary>
	/// Maps a request for this class itself to null, so its own fields are still written or read.
	/// </summary>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		// 末端クラスが何もシリアライズ対象の要素を持っていなかった時に例外回避します
		if (baseClassType != null && typeof(MissionEnemyPopupData) == baseClassType) baseClassType = null;
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null) return;

		// Reads in exactly the order Serialize writes; inserting or reordering a field in only one
		// of them shifts every later value.
		id							= reader.ReadInt32();
		name						= readStringWithNull(reader);
		encounter_type				= reader.ReadInt32();
		exp							= reader.ReadInt32();
		gill						= reader.ReadInt32();
		repop_num					= reader.ReadInt32();
		reinforcement_num			= reader.ReadInt32();
		remain_num					= reader.ReadInt32();
		enemy_id_1					= reader.ReadInt32();
		enemy_id_1_pop_point		= reader.ReadInt32();
		enemy_id_1_repop_flag		= (Bool)reader.ReadInt32();
		enemy_id_2					= reader.ReadInt32();
		enemy_id_2_pop_point		= reader.ReadInt32();
		enemy_id_2_repop_flag		= (Bool)reader.ReadInt32();
		enemy_id_3					= reader.ReadInt32();
		enemy_id_3_pop_point		= reader.ReadInt32();
		enemy_id_3_repop_flag		= (Bool)reader.ReadInt32();
		enemy_id_4					= reader.ReadInt32();
		enemy_id_4_pop_point		= reader.ReadInt32();
		enemy_id_4_repop_flag		= (Bool)reader.ReadInt32();
		enemy_id_5					= reader.ReadInt32();
		enemy_id_5_pop_point		= reader.ReadInt32();
		enemy_id_5_repop_flag		= (Bool)reader.ReadInt32();
		enemy_id_6					= reader.ReadInt32();
		enemy_id_6_pop_point		= reader.ReadInt32();
		enemy_id_6_repop_flag		= (Bool)reader.ReadInt32();
		drop_time_min				= reader.ReadInt32();
		drop_time_max				= reader.ReadInt32();
		drop_item_1_id				= reader.ReadInt32();
		drop_item_1_count			= reader.ReadInt32();
		drop_item_1_id_p			= reader.ReadInt32();
		drop_item_1_mob_id			= reader.ReadInt32();
		drop_item_2_id				= reader.ReadInt32();
		drop_item_2_count			= reader.ReadInt32();
		drop_item_2_id_p			= reader.ReadInt32();
		drop_item_2_mob_id			= reader.ReadInt32();
		drop_item_3_id				= reader.ReadInt32();
		drop_item_3_count			= reader.ReadInt32();
		drop_item_3_id_p			= reader.ReadInt32();
		drop_item_3_mob_id			= reader.ReadInt32();
		drop_item_4_id				= reader.ReadInt32();
		drop_item_4_count			= reader.ReadInt32();
		drop_item_4_id_p			= reader.ReadInt32();
		drop_item_4_mob_id			= reader.ReadInt32();
		drop_item_5_id				= reader.ReadInt32();
		drop_item_5_count			= reader.ReadInt32();
		drop_item_5_id_p			= reader.ReadInt32();
		drop_item_5_mob_id			= reader.ReadInt32();
		drop_item_6_id				= reader.ReadInt32();
		drop_item_6_count			= reader.ReadInt32();
		drop_item_6_id_p			= reader.ReadInt32();
		drop_item_6_mob_id			= reader.ReadInt32();
	}

	#region デバッグ
	// デシリアライズ(CSV版)
	internal override void Deserialize(List<string> columns)
	{
		// Shared scratch value for the six repop flags; each flag is cast from it on the same line
		// as its parse.
		int tempInt32 = 0;

		//					column												column_name							idx	out of range value
		tryParse(columns, ref id,						"id",							1,					null);
		tryParse(columns, ref name,						"name",							2,					null);
		tryParse(columns, ref encounter_type,			"encounter_type",				3,					null);
		tryParse(columns, ref exp,						"exp",							4,					null);
		// Column 5 is not read: exp comes from column 4 and gill from column 6, so from here on
		// each column index is one more than the field's position in the binary order.
		tryParse(columns, ref gill,						"gill",							6,					null);
		tryParse(columns, ref repop_num,				"repop_num",					7,					null);
		tryParse(columns, ref reinforcement_num,		"reinforcement_num",			8,					null);
		tryParse(columns, ref remain_num,				"remain_num",					9,					null);
		tryParse(columns, ref enemy_id_1,				"enemy_id_1",					10,					null);
		tryParse(columns, ref enemy_id_1_pop_point,		"enemy_id_1_pop_point",			11,					null);
		tryParse(columns, ref tempInt32,				"tempInt32",					12,					null); enemy_id_1_repop_flag = (Bool)tempInt32;
		tryParse(columns, ref enemy_id_2,				"enemy_id_2",					13,					null);
		tryParse(columns, ref enemy_id_2_pop_point,		"enemy_id_2_pop_point",			14,					null);
		tryParse(columns, ref tempInt32,				"tempInt32",					15,					null); enemy_id_2_repop_flag = (Bool)tempInt32;
		tryParse(columns, ref enemy_id_3,				"enemy_id_3",					16,					null);
		tryParse(columns, ref enemy_id_3_pop_point,		"enemy_id_3_pop_point",			17,					null);
		tryParse(columns, ref tempInt32,				"tempInt32",					18,					null); enemy_id_3_repop_flag = (Bool)tempInt32;
		tryParse(columns, ref enemy_id_4,				"enemy_id_4",					19,					null);
		tryParse(columns, ref enemy_id_4_pop_point,		"enemy_id_4_pop_point",			20,					null);
		tryParse(columns, ref tempInt32,				"tempInt32",					21,					null); enemy_id_4_repop_flag = (Bool)tempInt32;
		tryParse(columns, ref enemy_id_5,				"enemy_id_5",					22,					null);
		tryParse(columns, ref enemy_id_5_pop_point,		"enemy_id_5_pop_point",			23,					null);
		tryParse(columns, ref tempInt32,				"tempInt32",					24,					null); enemy_id_5_repop_flag = (Bool)tempInt32;
		tryParse(columns, ref enemy_id_6,				"enemy_id_6",					25,					null);
		tryParse(columns, ref enemy_id_6_pop_point,		"enemy_id_6_pop_point",			26,					null);
		tryParse(columns, ref tempInt32,				"tempInt32",					27,					null); enemy_id_6_repop_flag = (Bool)tempInt32;
		tryParse(columns, ref drop_time_min,			"drop_time_min",				28,					null);
		tryParse(columns, ref drop_time_max,			"drop_time_max",				29,					null);
		// Drop slots occupy columns 30 to 53, four per slot, in the order id, count, weight, mob
		// id.
		tryParse(columns, ref drop_item_1_id,			"drop_item_1_id",				30,					null);
		tryParse(columns, ref drop_item_1_count,		"drop_item_1_count",			31,					null);
		tryParse(columns, ref drop_item_1_id_p,			"drop_item_1_id_p",				32,					null);
		tryParse(columns, ref drop_item_1_mob_id,		"drop_item_1_mob_id",			33,					null);
		tryParse(columns, ref drop_item_2_id,			"drop_item_2_id",				34,					null);
		tryParse(columns, ref drop_item_2_count,		"drop_item_2_count",			35,					null);
		tryParse(columns, ref drop_item_2_id_p,			"drop_item_2_id_p",				36,					null);
		tryParse(columns, ref drop_item_2_mob_id,		"drop_item_2_mob_id",			37,					null);
		tryParse(columns, ref drop_item_3_id,			"drop_item_3_id",				38,					null);
		tryParse(columns, ref drop_item_3_count,		"drop_item_3_count",			39,					null);
		tryParse(columns, ref drop_item_3_id_p,			"drop_item_3_id_p",				40,					null);
		tryParse(columns, ref drop_item_3_mob_id,		"drop_item_3_mob_id",			41,					null);
		tryParse(columns, ref drop_item_4_id,			"drop_item_4_id",				42,					null);
		tryParse(columns, ref drop_item_4_count,		"drop_item_4_count",			43,					null);
		tryParse(columns, ref drop_item_4_id_p,			"drop_item_4_id_p",				44,					null);
		tryParse(columns, ref drop_item_4_mob_id,		"drop_item_4_mob_id",			45,					null);
		tryParse(columns, ref drop_item_5_id,			"drop_item_5_id",				46,					null);
		tryParse(columns, ref drop_item_5_count,		"drop_item_5_count",			47,					null);
		tryParse(columns, ref drop_item_5_id_p,			"drop_item_5_id_p",				48,					null);
		tryParse(columns, ref drop_item_5_mob_id,		"drop_item_5_mob_id",			49,					null);
		tryParse(columns, ref drop_item_6_id,			"drop_item_6_id",				50,					null);
		tryParse(columns, ref drop_item_6_count,		"drop_item_6_count",			51,					null);
		tryParse(columns, ref drop_item_6_id_p,			"drop_item_6_id_p",				52,					null);
		tryParse(columns, ref drop_item_6_mob_id,		"drop_item_6_mob_id",			53,					null);
	}
	#endregion
}
