/*
 * Holds one group of enemies and raid bosses that receive an added attack value, together with a
 * localized name and description. Up to twenty enemy slots and five boss slots are stored as id
 * and add pairs. These are read and written as flat fields by the binary and text Deserialize
 * methods and by Serialize. AfterSetup then checks every set slot against the enemy and raid enemy
 * databases and copies the pairs into two dictionaries. GetTargetEnemyAttackAddValue and
 * GetTargetRaidBossAttackAddValue read those dictionaries, so they need AfterSetup to have run
 * first.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;
using System.IO;
/// <summary>
/// 特攻エネミーグループデータ
/// </summary>
[Serializable]
sealed class SpecificEnemyGroupData : DatabaseData
{
	internal int id;												// [ !int+ダウンロード ]
	[LocalizationField]
	internal string name;											// [ nullable ]
	[LocalizationField]
	internal string description;									// [ nullable ]
	/// <summary>
	/// Each enemy slot pairs an enemy id with its add value. An id of
	/// GlobalDefinition.INVALID_INT_ID marks the slot empty, and AfterSetup then ignores its add
	/// value.
	/// </summary>
	internal int target_enemy_1_id;									// [ !int+ダウンロード ]
	internal int target_enemy_1_add;								// [ !int+ダウンロード ]
	internal int target_enemy_2_id;									// [ !int+ダウンロード ]
	internal int target_enemy_2_add;								// [ !int+ダウンロード ]
	internal int target_enemy_3_id;									// [ !int+ダウンロード ]
	internal int target_enemy_3_add;								// [ !int+ダウンロード ]
	internal int target_enemy_4_id;									// [ !int+ダウンロード ]
	internal int target_enemy_4_add;								// [ !int+ダウンロード ]
	internal int target_enemy_5_id;									// [ !int+ダウンロード ]
	internal int target_enemy_5_add;								// [ !int+ダウンロード ]
	internal int target_enemy_6_id;									// [ !int+ダウンロード ]
	internal int target_enemy_6_add;								// [ !int+ダウンロード ]
	internal int target_enemy_7_id;									// [ !int+ダウンロード ]
	internal int target_enemy_7_add;								// [ !int+ダウンロード ]
	internal int target_enemy_8_id;									// [ !int+ダウンロード ]
	internal int target_enemy_8_add;								// [ !int+ダウンロード ]
	internal int target_enemy_9_id;									// [ !int+ダウンロード ]
	internal int target_enemy_9_add;								// [ !int+ダウンロード ]
	internal int target_enemy_10_id;								// [ !int+ダウンロード ]
	internal int target_enemy_10_add;								// [ !int+ダウンロード ]
	internal int target_enemy_11_id;								// [ !int+ダウンロード ]
	internal int target_enemy_11_add;								// [ !int+ダウンロード ]
	internal int target_enemy_12_id;								// [ !int+ダウンロード ]
	internal int target_enemy_12_add;								// [ !int+ダウンロード ]
	internal int target_enemy_13_id;								// [ !int+ダウンロード ]
	internal int target_enemy_13_add;								// [ !int+ダウンロード ]
	internal int target_enemy_14_id;								// [ !int+ダウンロード ]
	internal int target_enemy_14_add;								// [ !int+ダウンロード ]
	internal int target_enemy_15_id;								// [ !int+ダウンロード ]
	internal int target_enemy_15_add;								// [ !int+ダウンロード ]
	internal int target_enemy_16_id;								// [ !int+ダウンロード ]
	internal int target_enemy_16_add;								// [ !int+ダウンロード ]
	internal int target_enemy_17_id;								// [ !int+ダウンロード ]
	internal int target_enemy_17_add;								// [ !int+ダウンロード ]
	internal int target_enemy_18_id;								// [ !int+ダウンロード ]
	internal int target_enemy_18_add;								// [ !int+ダウンロード ]
	internal int target_enemy_19_id;								// [ !int+ダウンロード ]
	internal int target_enemy_19_add;								// [ !int+ダウンロード ]
	internal int target_enemy_20_id;								// [ !int+ダウンロード ]
	internal int target_enemy_20_add;								// [ !int+ダウンロード ]
	/// <summary>
	/// Boss slots work like enemy slots, except that AfterSetup matches their ids against the
	/// raid_id of raid enemy rows rather than against enemy ids.
	/// </summary>
	internal int target_boss_1_id;									// [ !int+ダウンロード ]
	internal int target_boss_1_add;									// [ !int+ダウンロード ]
	internal int target_boss_2_id;									// [ !int+ダウンロード ]
	internal int target_boss_2_add;									// [ !int+ダウンロード ]
	internal int target_boss_3_id;									// [ !int+ダウンロード ]
	internal int target_boss_3_add;									// [ !int+ダウンロード ]
	internal int target_boss_4_id;									// [ !int+ダウンロード ]
	internal int target_boss_4_add;									// [ !int+ダウンロード ]
	internal int target_boss_5_id;									// [ !int+ダウンロード ]
	internal int target_boss_5_add;									// [ !int+ダウンロード ]
	
	/// <summary>
	/// Built only in AfterSetup from the enemy slots and left out of serialization. It is null
	/// after a fresh load until AfterSetup runs, and a call to GetTargetEnemyAttackAddValue before
	/// that throws a NullReferenceException.
	/// </summary>
	[NonSerialized]
	internal Dictionary<int, int> targetEnemyAddTable;				// [ 投入するエネミーのIDと攻撃力増力値 ]
	/// <summary>
	/// Has the same life cycle as targetEnemyAddTable, but is keyed by the raid_id values taken
	/// from the boss slots.
	/// </summary>
	[NonSerialized]
	internal Dictionary<int, int> targetRaidBossAddTable;			// [ 投入するレイドボスのIDと攻撃力増力値 ]
	
	/// <summary>
	/// 初期化します.
	/// </summary>
	internal SpecificEnemyGroupData()
	{
	}
	
	/// <summary>
	/// デシリアライズ前の初期化処理です.
	/// </summary>
	/// <param name="info">Info.</param>
	/// <param name="context">Context.</param>
	SpecificEnemyGroupData(SerializationInfo info, StreamingContext context)
	: this()
	{
		// Fills the fields from the serialization info through the shared helper, after the
		// parameterless constructor has run.
		SerializeUtility.Constructor(this, info, context);
	}
	
	/// <summary>
	/// 初期化後の処理を行います.
	/// </summary>
	public override void AfterSetup()
	{
		// The base setup runs before either table is built.
		base.AfterSetup();
		// The twenty enemy slots are packed into rows of id and add so that one loop can check
		// them in slot order.
		int[,] enemyInfoArray = {
			{ target_enemy_1_id, target_enemy_1_add },
			{ target_enemy_2_id, target_enemy_2_add },
			{ target_enemy_3_id, target_enemy_3_add },
			{ target_enemy_4_id, target_enemy_4_add },
			{ target_enemy_5_id, target_enemy_5_add },
			{ target_enemy_6_id, target_enemy_6_add },
			{ target_enemy_7_id, target_enemy_7_add },
			{ target_enemy_8_id, target_enemy_8_add },
			{ target_enemy_9_id, target_enemy_9_add },
			{ target_enemy_10_id, target_enemy_10_add },
			{ target_enemy_11_id, target_enemy_11_add },
			{ target_enemy_12_id, target_enemy_12_add },
			{ target_enemy_13_id, target_enemy_13_add },
			{ target_enemy_14_id, target_enemy_14_add },
			{ target_enemy_15_id, target_enemy_15_add },
			{ target_enemy_16_id, target_enemy_16_add },
			{ target_enemy_17_id, target_enemy_17_add },
			{ target_enemy_18_id, target_enemy_18_add },
			{ target_enemy_19_id, target_enemy_19_add },
			{ target_enemy_20_id, target_enemy_20_add }
		};
		
		// A new dictionary is made on each call, so running AfterSetup again rebuilds the table
		// from the current fields instead of adding to the old one.
		targetEnemyAddTable = new Dictionary<int, int>();
		
		for(int i = 0; i < enemyInfoArray.GetLength(0); i ++) {
			// Slot numbers start at 1 so that error messages name the matching field, for example
			// target_enemy_3_id for row 2.
			int index = i + 1;
			int enemyId = enemyInfoArray[i, 0];
			int valueAdd = enemyInfoArray[i, 1];
			
			// Empty slots are skipped before validation, so gaps are allowed; slots 1 and 4 can be
			// set with slots 2 and 3 left empty.
			if(enemyId == GlobalDefinition.INVALID_INT_ID) {
				continue;
			}
			
			// A set id that the enemy database does not contain stops setup with an exception
			// naming this row's id, its name and the slot.
			if(!Database<EnemyDatabase, EnemyData>.ContainsId(enemyId)) {
				throw new Exception("特攻対象のエネミーIDは存在しません. id=" + id +" name=[" + name + "] target_enemy_" + index + "_id=[" + enemyId + "]");
			}
			
			// A repeated id is rejected here with a message naming the later slot; without this
			// check Dictionary.Add would throw its own exception without the slot. For example,
			// slots 1 and 3 both holding enemy 500 fail at target_enemy_3_id.
			if(targetEnemyAddTable.ContainsKey(enemyId)) {
				throw new Exception("特攻対象のエネミーIDが重複しています. id=" + id +" name=[" + name + "] target_enemy_" + index + "_id=[" + enemyId + "]");
			}
			
			// The add value is stored as given with no range check, so zero or negative values
			// pass.
			targetEnemyAddTable.Add(enemyId, valueAdd);
		}
		
		int[,] bossInfoArray = {
			{ target_boss_1_id, target_boss_1_add },
			{ target_boss_2_id, target_boss_2_add },
			{ target_boss_3_id, target_boss_3_add },
			{ target_boss_4_id, target_boss_4_add },
			{ target_boss_5_id, target_boss_5_add }
		};
		
		targetRaidBossAddTable = new Dictionary<int, int>();
		
		// Follows the same rules as the enemy loop: empty slots are skipped, and missing or
		// repeated ids are rejected.
		for(int i = 0; i < bossInfoArray.GetLength(0); i ++) {
			int index = i + 1;
			int bossId = bossInfoArray[i, 0];
			int valueAdd = bossInfoArray[i, 1];
			
			if(bossId == GlobalDefinition.INVALID_INT_ID) {
				continue;
			}
			
			RaidEnemyData targetBossData = null;
			
			// Runs a linear scan over all raid enemy rows for each set boss slot and takes the
			// first row whose raid_id matches, so one group costs up to five full scans.
			foreach(RaidEnemyData raidEnemyData in Database<RaidEnemyDatabase, RaidEnemyData>.AllData) {
				if(raidEnemyData.raid_id == bossId) {
					targetBossData = raidEnemyData;
					break;
				}
			}
			
			// A boss id with no matching raid_id stops setup with an exception naming the slot.
			if(targetBossData == null) {
				throw new Exception("特攻対象のレイドボスのIDが存在しません. id=" + id +" name=[" + name + "] target_boss_" + index + "_id=[" + bossId + "]");
			}
			
			// Checked after the existence scan, so a repeated boss id costs a second scan before
			// it is rejected.
			if(targetRaidBossAddTable.ContainsKey(bossId)) {
				throw new Exception("特攻対象のレイドボスIDが重複しています. id=" + id +" name=[" + name + "] target_boss_" + index + "_id=[" + bossId + "]");
			}
			
			targetRaidBossAddTable.Add(bossId, valueAdd);
		}
	}
	
	// 特攻対象エネミーへの増力値取得
	internal int GetTargetEnemyAttackAddValue(int enemyId)
	{
		// An id not in the table yields 0, which is the same result as an id listed with an add
		// value of 0.
		int ret = 0;
		
		if(targetEnemyAddTable.ContainsKey(enemyId)) {
			ret = targetEnemyAddTable[enemyId];
		}
		
		return ret;
	}
	
	// 特攻対象レイドボスへの増力値取得
	internal int GetTargetRaidBossAttackAddValue(int bossId)
	{
		// Uses the same fallback: any boss id that is not listed yields 0.
		int ret = 0;
		
		if(targetRaidBossAddTable.ContainsKey(bossId)) {
			ret = targetRaidBossAddTable[bossId];
		}
		
		return ret;
	}
	
	/// <summary>
	/// バイナリシリアライズします.
	/// </summary>
	/// <param name="writer">Writer.</param>
	/// <param name="isDeclaredOnly">If set to <c>true</c> is declared only.</param>
	/// <param name="baseClassType">Base class type.</param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Uses the same base-type handling as the other serialized rows. A matching type is
		// cleared so this class's fields are written, and any other non-null type stops after the
		// base part.
		checkBaseClassType(ref baseClassType);
		
		if(! isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		
		if(baseClassType != null)
		{
			return;
		}
		
		// Binary layout is id, name, description, then twenty enemy pairs and five boss pairs,
		// which is 50 ints or 200 bytes after the strings. Deserialize must read in this order,
		// and the two tables are not written.
		writer.Write(id);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
		writer.Write(target_enemy_1_id);
		writer.Write(target_enemy_1_add);
		writer.Write(target_enemy_2_id);
		writer.Write(target_enemy_2_add);
		writer.Write(target_enemy_3_id);
		writer.Write(target_enemy_3_add);
		writer.Write(target_enemy_4_id);
		writer.Write(target_enemy_4_add);
		writer.Write(target_enemy_5_id);
		writer.Write(target_enemy_5_add);
		writer.Write(target_enemy_6_id);
		writer.Write(target_enemy_6_add);
		writer.Write(target_enemy_7_id);
		writer.Write(target_enemy_7_add);
		writer.Write(target_enemy_8_id);
		writer.Write(target_enemy_8_add);
		writer.Write(target_enemy_9_id);
		writer.Write(target_enemy_9_add);
		writer.Write(target_enemy_10_id);
		writer.Write(target_enemy_10_add);
		writer.Write(target_enemy_11_id);
		writer.Write(target_enemy_11_add);
		writer.Write(target_enemy_12_id);
		writer.Write(target_enemy_12_add);
		writer.Write(target_enemy_13_id);
		writer.Write(target_enemy_13_add);
		writer.Write(target_enemy_14_id);
		writer.Write(target_enemy_14_add);
		writer.Write(target_enemy_15_id);
		writer.Write(target_enemy_15_add);
		writer.Write(target_enemy_16_id);
		writer.Write(target_enemy_16_add);
		writer.Write(target_enemy_17_id);
		writer.Write(target_enemy_17_add);
		writer.Write(target_enemy_18_id);
		writer.Write(target_enemy_18_add);
		writer.Write(target_enemy_19_id);
		writer.Write(target_enemy_19_add);
		writer.Write(target_enemy_20_id);
		writer.Write(target_enemy_20_add);
		writer.Write(target_boss_1_id);
		writer.Write(target_boss_1_add);
		writer.Write(target_boss_2_id);
		writer.Write(target_boss_2_add);
		writer.Write(target_boss_3_id);
		writer.Write(target_boss_3_add);
		writer.Write(target_boss_4_id);
		writer.Write(target_boss_4_add);
		writer.Write(target_boss_5_id);
		writer.Write(target_boss_5_add);

	}
	
	/// <summary>
	/// チェックベースクラスタイプ
	/// </summary>
	/// <param name="baseClassType">Base class type.</param>
	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null) {
			// Only an exact type match clears the value, and a null argument stays null.
			if (typeof(SpecificEnemyGroupData) == baseClassType) {
				baseClassType = null;
			}
		}
	}
	
	/// <summary>
	/// バイナリデシリアライズします.
	/// </summary>
	/// <param name="reader">Reader.</param>
	/// <param name="isDeclaredOnly">If set to <c>true</c> is declared only.</param>
	/// <param name="baseClassType">Base class type.</param>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Mirrors Serialize, so a stream written with the same flags is read back field for field.
		checkBaseClassType(ref baseClassType);
		
		if(! isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		
		if(baseClassType != null)
		{
			return;
		}
		
		// Reads in exactly the order Serialize writes. The tables stay untouched until AfterSetup
		// runs.
		id = reader.ReadInt32();
		name = readStringWithNull(reader);
		description = readStringWithNull(reader);
		target_enemy_1_id = reader.ReadInt32();
		target_enemy_1_add = reader.ReadInt32();
		target_enemy_2_id = reader.ReadInt32();
		target_enemy_2_add = reader.ReadInt32();
		target_enemy_3_id = reader.ReadInt32();
		target_enemy_3_add = reader.ReadInt32();
		target_enemy_4_id = reader.ReadInt32();
		target_enemy_4_add = reader.ReadInt32();
		target_enemy_5_id = reader.ReadInt32();
		target_enemy_5_add = reader.ReadInt32();
		target_enemy_6_id = reader.ReadInt32();
		target_enemy_6_add = reader.ReadInt32();
		target_enemy_7_id = reader.ReadInt32();
		target_enemy_7_add = reader.ReadInt32();
		target_enemy_8_id = reader.ReadInt32();
		target_enemy_8_add = reader.ReadInt32();
		target_enemy_9_id = reader.ReadInt32();
		target_enemy_9_add = reader.ReadInt32();
		target_enemy_10_id = reader.ReadInt32();
		target_enemy_10_add = reader.ReadInt32();
		target_enemy_11_id = reader.ReadInt32();
		target_enemy_11_add = reader.ReadInt32();
		target_enemy_12_id = reader.ReadInt32();
		target_enemy_12_add = reader.ReadInt32();
		target_enemy_13_id = reader.ReadInt32();
		target_enemy_13_add = reader.ReadInt32();
		target_enemy_14_id = reader.ReadInt32();
		target_enemy_14_add = reader.ReadInt32();
		target_enemy_15_id = reader.ReadInt32();
		target_enemy_15_add = reader.ReadInt32();
		target_enemy_16_id = reader.ReadInt32();
		target_enemy_16_add = reader.ReadInt32();
		target_enemy_17_id = reader.ReadInt32();
		target_enemy_17_add = reader.ReadInt32();
		target_enemy_18_id = reader.ReadInt32();
		target_enemy_18_add = reader.ReadInt32();
		target_enemy_19_id = reader.ReadInt32();
		target_enemy_19_add = reader.ReadInt32();
		target_enemy_20_id = reader.ReadInt32();
		target_enemy_20_add = reader.ReadInt32();
		target_boss_1_id = reader.ReadInt32();
		target_boss_1_add = reader.ReadInt32();
		target_boss_2_id = reader.ReadInt32();
		target_boss_2_add = reader.ReadInt32();
		target_boss_3_id = reader.ReadInt32();
		target_boss_3_add = reader.ReadInt32();
		target_boss_4_id = reader.ReadInt32();
		target_boss_4_add = reader.ReadInt32();
		target_boss_5_id = reader.ReadInt32();
		target_boss_5_add = reader.ReadInt32();
	}
	
	/// <summary>
	/// 文字列を用いてデシリアライズする.
	/// </summary>
	/// <param name="columns">Columns.</param>
	internal override void Deserialize(List<string> columns)
	{
		// Integer columns follow the field order. Enemy slot n uses columns 2n+4 and 2n+5, so slot
		// 20 ends at 45. Boss slot n uses columns 2n+44 and 2n+45, so boss 5 ends at 55.
		tryParse(columns, ref id, "id", 1);
		// Name and description use the overload that takes -1 as the single column plus a
		// candidate list, {-1, 2, 3} and {-1, 4, 5}. Columns 2 through 5 therefore sit between id
		// and the first enemy slot.
		tryParse(columns, ref name, "name", -1, new int[] { -1, 2, 3 });
		tryParse(columns, ref description, "description", -1, new int[] { -1, 4, 5 });
		tryParse(columns, ref target_enemy_1_id, "target_enemy_1_id", 6);
		tryParse(columns, ref target_enemy_1_add, "target_enemy_1_add", 7);
		tryParse(columns, ref target_enemy_2_id, "target_enemy_2_id", 8);
		tryParse(columns, ref target_enemy_2_add, "target_enemy_2_add", 9);
		tryParse(columns, ref target_enemy_3_id, "target_enemy_3_id", 10);
		tryParse(columns, ref target_enemy_3_add, "target_enemy_3_add", 11);
		tryParse(columns, ref target_enemy_4_id, "target_enemy_4_id", 12);
		tryParse(columns, ref target_enemy_4_add, "target_enemy_4_add", 13);
		tryParse(columns, ref target_enemy_5_id, "target_enemy_5_id", 14);
		tryParse(columns, ref target_enemy_5_add, "target_enemy_5_add", 15);
		tryParse(columns, ref target_enemy_6_id, "target_enemy_6_id", 16);
		tryParse(columns, ref target_enemy_6_add, "target_enemy_6_add", 17);
		tryParse(columns, ref target_enemy_7_id, "target_enemy_7_id", 18);
		tryParse(columns, ref target_enemy_7_add, "target_enemy_7_add", 19);
		tryParse(columns, ref target_enemy_8_id, "target_enemy_8_id", 20);
		tryParse(columns, ref target_enemy_8_add, "target_enemy_8_add", 21);
		tryParse(columns, ref target_enemy_9_id, "target_enemy_9_id", 22);
		tryParse(columns, ref target_enemy_9_add, "target_enemy_9_add", 23);
		tryParse(columns, ref target_enemy_10_id, "target_enemy_10_id", 24);
		tryParse(columns, ref target_enemy_10_add, "target_enemy_10_add", 25);
		tryParse(columns, ref target_enemy_11_id, "target_enemy_11_id", 26);
		tryParse(columns, ref target_enemy_11_add, "target_enemy_11_add", 27);
		tryParse(columns, ref target_enemy_12_id, "target_enemy_12_id", 28);
		tryParse(columns, ref target_enemy_12_add, "target_enemy_12_add", 29);
		tryParse(columns, ref target_enemy_13_id, "target_enemy_13_id", 30);
		tryParse(columns, ref target_enemy_13_add, "target_enemy_13_add", 31);
		tryParse(columns, ref target_enemy_14_id, "target_enemy_14_id", 32);
		tryParse(columns, ref target_enemy_14_add, "target_enemy_14_add", 33);
		tryParse(columns, ref target_enemy_15_id, "target_enemy_15_id", 34);
		tryParse(columns, ref target_enemy_15_add, "target_enemy_15_add", 35);
		tryParse(columns, ref target_enemy_16_id, "target_enemy_16_id", 36);
		tryParse(columns, ref target_enemy_16_add, "target_enemy_16_add", 37);
		tryParse(columns, ref target_enemy_17_id, "target_enemy_17_id", 38);
		tryParse(columns, ref target_enemy_17_add, "target_enemy_17_add", 39);
		tryParse(columns, ref target_enemy_18_id, "target_enemy_18_id", 40);
		tryParse(columns, ref target_enemy_18_add, "target_enemy_18_add", 41);
		tryParse(columns, ref target_enemy_19_id, "target_enemy_19_id", 42);
		tryParse(columns, ref target_enemy_19_add, "target_enemy_19_add", 43);
		tryParse(columns, ref target_enemy_20_id, "target_enemy_20_id", 44);
		tryParse(columns, ref target_enemy_20_add, "target_enemy_20_add", 45);
		tryParse(columns, ref target_boss_1_id, "target_boss_1_id", 46);
		tryParse(columns, ref target_boss_1_add, "target_boss_1_add", 47);
		tryParse(columns, ref target_boss_2_id, "target_boss_2_id", 48);
		tryParse(columns, ref target_boss_2_add, "target_boss_2_add", 49);
		tryParse(columns, ref target_boss_3_id, "target_boss_3_id", 50);
		tryParse(columns, ref target_boss_3_add, "target_boss_3_add", 51);
		tryParse(columns, ref target_boss_4_id, "target_boss_4_id", 52);
		tryParse(columns, ref target_boss_4_add, "target_boss_4_add", 53);
		tryParse(columns, ref target_boss_5_id, "target_boss_5_id", 54);
		tryParse(columns, ref target_boss_5_add, "target_boss_5_add", 55);
	}
}
