/*
 * Holds one row of the pc_classes table, which pairs a phase and a SchoolClass with two
 * non-negative values. AfterSetup rejects negative values. The binary layout is base fields, then
 * id, phase, class_id as a 32-bit int, class_point_value and rank_value. Serialize and Deserialize
 * must keep that order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// データ：PCクラスデータ
/// </summary>
[Serializable]
internal sealed class PcClassData : DatabaseData {
	/*--------------------------------------------------------------
	 * パラメータ
	 *------------------------------------------------------------*/
	/// <summary>ID</summary>
	internal int id;
	/// <summary>該当章数</summary>
	internal int phase;
	/// <summary>クラスID</summary>
	internal SchoolClass class_id;
	/// <summary>期待値</summary>
	internal int class_point_value;
	/// <summary>戦士ランク算出用期待値</summary>
	internal int rank_value;

	/*-------------------------------------------------------------------
	 * 初期化
	 *-----------------------------------------------------------------*/
	/// <summary>コンストラクタ</summary>
	internal PcClassData() {
	}

	/// <summary>デシリアライズ用コンストラクタ</summary>
	private PcClassData(SerializationInfo info, StreamingContext context) {
		// Fills fields from serialization info through SerializeUtility.
		SerializeUtility.Constructor(this, info, context);
	}

	/// <summary>
	/// Rejects negative values once the table is built. Zero is allowed.
	/// </summary>
	public override void AfterSetup() {
		if (class_point_value < 0) {
			// A class_point_value of -1 stops setup with the row id in the message.
			throw new Exception("invalid class_point_value "
				+ " id=" + id
				+ " class_point_value=[" + class_point_value + "]"
			);
		}
		if (rank_value < 0) {
			throw new Exception("invalid rank_value "
				+ " id=" + id
			+ " rank_value=[" + rank_value + "]");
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
		// This class's own type is cleared to null, so only a different type makes the write stop
		// after the base fields.
		checkBaseClassType(ref baseClassType);
		// 基底クラスの内容を含めるかどうか
		if (!isDeclaredOnly) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		// 継承したclass上で呼ばれていないことを確認
		if (baseClassType != null) {
			return;
		}

		writer.Write(id);
		writer.Write(phase);
		writer.Write((int)System.Convert.ChangeType(class_id, typeof(int)));
		writer.Write(class_point_value);
		writer.Write(rank_value);
	}

	/// <summary>baseClassTypeのチェック・修正処理</summary>
	/// <param name="baseClassType"></param>
	private static void checkBaseClassType(ref Type baseClassType) {
	 	if(baseClassType != null && typeof(PcClassData) == baseClassType) {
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
		phase = reader.ReadInt32();
		// Any stored int is accepted by the cast, including values outside the defined SchoolClass
		// members.
		class_id = (SchoolClass)reader.ReadInt32();
		class_point_value = reader.ReadInt32();
		rank_value = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns) {
		// The class column is read as an int first and then cast, because the enum has no parse
		// overload here.
		int tempInt32 = 0;
		tryParse(columns, ref id, "id", 1);
		tryParse(columns, ref phase, "phase", 2);
		// Column 3 holds the class id. Columns 4 and 5 follow with the two values.
		tryParse(columns, ref tempInt32, "tempInt32", 3);
		class_id = (SchoolClass)tempInt32;
		tryParse(columns, ref class_point_value, "class_point_value", 4);
		tryParse(columns, ref rank_value, "rank_value", 5);
	}
}
