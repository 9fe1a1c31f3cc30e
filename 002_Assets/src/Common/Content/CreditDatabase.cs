using System.IO;

/// <summary>
/// データベース：販促用媒体テキスト
/// </summary>
internal sealed class CreditDatabase : Database<CreditDatabase, CreditData> {
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal CreditDatabase() : base("credits", 1) {
	}

	/// <summary>
	/// データ生成
	/// </summary>
	/// <param name="reader">対象インスタンスを保持しているバイナリ</param>
	/// <returns>生成データ</returns>
	internal override DatabaseData Create(BinaryReader reader) {
		// Each row is read straight from the binary stream, in the order Serialize wrote it.
		var data = new CreditData();
		data.Deserialize(reader);
		return data;
	}
}
