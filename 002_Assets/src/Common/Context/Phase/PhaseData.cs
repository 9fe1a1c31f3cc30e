/*
 * Holds one row of the phases table and, once loaded, its derived values. These are the resolved
 * CourData, the UTC start and end times and up to five raid jobs. AfterSetup parses the time
 * strings and checks the phase range, and PhaseDatabase.AfterSetup later relies on startAt and
 * endAt. ProcessAfterAllDatabasesCreated runs after every table is ready and requires a class
 * award for each of the 12 class ids. The non-serialized fields exist only after these steps.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;

/// <summary>
/// データ：フェーズデータ
/// </summary>
[Serializable]
internal sealed class PhaseData : DatabaseData {
	/*--------------------------------------------------------------
	 * パラメータ
	 *------------------------------------------------------------*/
	/// <summary>ID</summary>
	internal int id;
	/// <summary>クール番号</summary>
	internal int cour_id;
	/// <summary>該当章数</summary>
	internal int phase;
	/// <summary>カテゴリ名</summary>
	internal string name;
	/// <summary>棚説明文</summary>
	internal string description;
	/// <summary>アイコン画像</summary>
	internal string icon;
	/// <summary>配信日時</summary>
	internal string start_at;
	/// <summary>終了日時</summary>
	internal string end_at;
	/// <summary>レイド1フェーズ目</summary>
	internal int raid_job_id_1;
	/// <summary>レイド2フェーズ目</summary>
	internal int raid_job_id_2;
	/// <summary>レイド3フェーズ目</summary>
	internal int raid_job_id_3;
	/// <summary>レイド4フェーズ目</summary>
	internal int raid_job_id_4;
	/// <summary>レイド5フェーズ目</summary>
	internal int raid_job_id_5;

	/// <summary>クラス報酬ID</summary>
	internal int class_awards_group_id;

	/*-------------------------------------------------------------------
	 * ゲームで参照する変数
	 *-----------------------------------------------------------------*/
	/// <summary>期クラス情報</summary>
	[NonSerialized]
	internal CourData courData;

	/// <summary>開始日時</summary>
	[NonSerialized]
	internal DateTime? startAt = null;
	/// <summary>終了日時</summary>
	[NonSerialized]
	internal DateTime? endAt = null;

	/// <summary>レイド情報</summary>
	[NonSerialized]
	internal RaidJobData[] raidJobs = null;

	/*-------------------------------------------------------------------
	 * 初期化
	 *-----------------------------------------------------------------*/
	/// <summary>コンストラクタ</summary>
	internal PhaseData() {
	}
	/// <summary>デシリアライズ用コンストラクタ</summary>
	private PhaseData(SerializationInfo info, StreamingContext context) {
		// Fills fields from serialization info through SerializeUtility.
		SerializeUtility.Constructor(this, info, context);
	}
	
	/// <summary>
	/// データベースが作られた
	/// </summary>
	public override void AfterSetup() {
		// Requires CourDatabase to be loaded before this runs.
		courData = CourDatabase.Get(cour_id);
		// start_at must match this exact format and is read as UTC. A missing or malformed value
		// throws and stops setup.
		startAt = DateTime.ParseExact(start_at, "yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);

		// end_at is optional. When it is empty, endAt stays null here and PhaseDatabase may fill
		// it in.
		if (!string.IsNullOrEmpty(end_at)) {
			endAt = DateTime.ParseExact(end_at, "yyyy/MM/dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal);
		}

		// レイド情報格納
		raidJobs = new RaidJobData[5];

		// A slot set to INVALID_ID stays null, so the raidJobs array always has five entries but
		// may contain null entries.
		if (raid_job_id_1 != GlobalDefinition.INVALID_ID) {
			raidJobs[0] = RaidJobDatabase.Get(raid_job_id_1);
		}
		if (raid_job_id_2 != GlobalDefinition.INVALID_ID) {
			raidJobs[1] = RaidJobDatabase.Get(raid_job_id_2);
		}
		if (raid_job_id_3 != GlobalDefinition.INVALID_ID) {
			raidJobs[2] = RaidJobDatabase.Get(raid_job_id_3);
		}
		if (raid_job_id_4 != GlobalDefinition.INVALID_ID) {
			raidJobs[3] = RaidJobDatabase.Get(raid_job_id_4);
		}
		if (raid_job_id_5	 != GlobalDefinition.INVALID_ID) {
			raidJobs[4] = RaidJobDatabase.Get(raid_job_id_5);
		}

		// Phases from MIN_PHASE up to START_PHASE_12 pass. Those below START_PHASE_12 need no
		// further checks, while START_PHASE_12 itself must have an end time no earlier than its
		// start.
		if (phase < GlobalDefinition.MIN_PHASE || GlobalDefinition.START_PHASE_12 < phase) {
			throw new Exception("フェーズ番号が不正. phase="+phase+". id=" + id + " name=[" + name + "]");
		} else if(phase < GlobalDefinition.START_PHASE_12) {
			/* リリース対象のフェーズ */
		} else {
			/* 当分リリースされない章 */
			if(endAt == null) {
				// Phase START_PHASE_12 with an empty end_at fails here.
				throw new Exception("12章は終了日の指定が必要. id=" + id + " name=[" + name + "]");
			}
			// Equal start and end times are allowed. Only a start later than the end throws.
			if (startAt != null && endAt != null 
				&& startAt > endAt
			) {
				throw new Exception("指定の前後関係がおかしい. start_at=[" + startAt + "] end_at=[" + endAt + "]. id=" + id + " name=[" + name + "]");
			}
		}
	}

	/// <summary>
	/// 全てのデータベースが出来上がった後に行う処理
	/// </summary>
	internal override void ProcessAfterAllDatabasesCreated() {
		// Requires ClassAwardDatabase to be loaded, which is why this runs after all databases
		// rather than in AfterSetup.
		var awards = ClassAwardDatabase.AllDataToArray;

		// One flag per class id, 1 through 12.
		var has = new bool[12];
		for(var i = 0; i < has.Length; i++) {
			has[i] = false;
		}
		foreach(var v in awards) {
			if (v.class_awards_group_id == class_awards_group_id ) {
				// class_id 1 maps to index 0 and 12 to index 11. A matching award with a class_id
				// outside 1 to 12 raises IndexOutOfRangeException.
				has[(int)(v.class_id) - 1] = true;
			}
		}
		for(var i = 0; i < has.Length; i++) {
			if(!has[i]) {
				// A group with awards for classes 1 to 11 only fails here with class_id 12.
				throw new Exception("クラス報酬が設定されていない. phase_id=[" + id + "] class_id=[" + (i+1) + "]");
			}
		}
	}

	/// <summary>
	/// 構造化データをシリアライズします
	/// </summary>
	/// <param name="writer"></param>
	/// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
	/// <param name="baseClassType">継承元のclass</param>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// This class's own type is cleared, so only a different type stops the write after the
		// base fields.
		checkBaseClassType(ref baseClassType);
		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}

		// The binary order is id, cour_id, phase, the five strings, the five raid ids, then
		// class_awards_group_id. Deserialize reads the same order.
		writer.Write(id);
		writer.Write(cour_id);
		writer.Write(phase);
		writeStringWithNull(writer, name);
		writeStringWithNull(writer, description);
		writeStringWithNull(writer, icon);
		writeStringWithNull(writer, start_at);
		writeStringWithNull(writer, end_at);
		writer.Write(raid_job_id_1);
		writer.Write(raid_job_id_2);
		writer.Write(raid_job_id_3);
		writer.Write(raid_job_id_4);
		writer.Write(raid_job_id_5);
		writer.Write(class_awards_group_id);
	}

	/// <summary>
	/// baseClassTypeのチェック・修正処理
	/// </summary>
	/// <param name="baseClassType"></param>
	private static void checkBaseClassType(ref Type baseClassType)
	{
	 	if(baseClassType != null && typeof(PhaseData) == baseClassType) {
			// 自身と同じクラスが渡された場合は（直に）継承子が実装されていないということなのでnullにして通常処理。
			baseClassType = null;
		}
	}

    /// <summary>
    /// バイナリからのデシリアライズ
    /// </summary>
    /// <param name="reader"></param>
    /// <param name="isDeclaredOnly">定義元のデータのみ対象とする。継承元のデータを出力するかどうか</param>
    /// <param name="baseClassType">継承元のclass</param>
    internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null) {

		// Mirrors Serialize so the read position matches the written layout.
		checkBaseClassType(ref baseClassType);

		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}

		// 型データ
		id = reader.ReadInt32();
		cour_id = reader.ReadInt32();
		phase = reader.ReadInt32();
		name = readStringWithNull(reader);
		description = readStringWithNull(reader);
		icon = readStringWithNull(reader);
		start_at = readStringWithNull(reader);
		end_at = readStringWithNull(reader);
		raid_job_id_1 = reader.ReadInt32();
		raid_job_id_2 = reader.ReadInt32();
		raid_job_id_3 = reader.ReadInt32();
		raid_job_id_4 = reader.ReadInt32();
		raid_job_id_5 = reader.ReadInt32();
		class_awards_group_id = reader.ReadInt32();
	}

    /// <summary>
    /// テーブルの負荷より読み込み
    /// </summary>
    /// <param name="columns"></param>
    internal override void Deserialize(List<string> columns) {
		// The column order differs from the binary order: class_awards_group_id sits in table
		// column 4 between phase and name, even though it is parsed last.
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref cour_id, "cour_id", 2);
		tryParse(columns, ref phase, "phase", 3);
		tryParse(columns, ref name, "name", 5);
		tryParse(columns, ref description, "description", 6);
		tryParse(columns, ref icon, "icon", 7);
		tryParse(columns, ref start_at, "start_at", 8);
		tryParse(columns, ref end_at, "end_at", 9);
		tryParse(columns, ref raid_job_id_1, "raid_job_id_1", 10);
		tryParse(columns, ref raid_job_id_2, "raid_job_id_2", 11);
		tryParse(columns, ref raid_job_id_3, "raid_job_id_3", 12);
		tryParse(columns, ref raid_job_id_4, "raid_job_id_4", 13);
		tryParse(columns, ref raid_job_id_5, "raid_job_id_5", 14);
		tryParse(columns, ref class_awards_group_id, "class_awards_group_id", 4);
	}
}
