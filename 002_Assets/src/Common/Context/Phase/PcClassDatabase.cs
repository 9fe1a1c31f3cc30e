/*
 * Reads pc_classes records and finds the record for a given phase and SchoolClass by scanning
 * every row.
 */
using System.IO;

/// <summary>
/// データベース：PCクラスデータ
/// </summary>
internal sealed class PcClassDatabase : Database<PcClassDatabase, PcClassData> {
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	internal PcClassDatabase() : base("pc_classes", 1) {
	}
	
	/// <summary>
	/// 指定したフェーズとクラスのデータを取得する.
	/// </summary>
	/// <returns>見つかったデータ.見つからない場合はnull.</returns>
	internal static PcClassData GetData(int phase, SchoolClass class_id) {
		// Stays null when no row matches.
		PcClassData answer_data = null;
		PcClassData[] allData = AllDataToArray;
		foreach (PcClassData data in allData) {
			if (phase == data.phase && class_id == data.class_id) {
				// The scan does not stop, so if two rows share a phase and class the later one is
				// returned.
				answer_data = data;
			}
		}
		return answer_data;
	}

	/// <summary>
	/// データ生成.
	/// </summary>
	/// <returns>生成データ。</returns>
	/// <param name="reader">対象インスタンスを保持しているバイナリ.</param>
	internal override DatabaseData Create(BinaryReader reader) {
		// Each record reads its own fields from the reader's current position.
		PcClassData data = new PcClassData();
		data.Deserialize(reader);
		return data;
	}
}
