/*
 * Builds ExternalResourceVersionData records from the external_resource_versions_android table.
 */
using System.IO;

/// <summary>
/// データベース：外部リソースデータ
/// </summary>
internal sealed class ExternalResourceVersionDatabase : Database<ExternalResourceVersionDatabase, ExternalResourceVersionData> {

	/// <summary>
	/// データベース名
	/// </summary>
	static readonly string DATABASE_NAME = "external_resource_versions_android";

	/// <summary>
	/// Unlike the other tables here, this one passes a third argument, "identifier", which is the
	/// record's first field since it has no integer id.
	/// </summary>
	internal ExternalResourceVersionDatabase() : base(DATABASE_NAME, 1, "identifier") {
	}

	/// <summary>
	/// データ生成.
	/// </summary>
	/// <returns>生成データ.</returns>
	/// <param name="reader">対象インスタンスを保持しているバイナリ.</param>
	internal override DatabaseData Create(BinaryReader reader) {
		// Each record reads its own fields from the reader's current position.
		ExternalResourceVersionData data = new ExternalResourceVersionData();
		data.Deserialize(reader);
		return data;
	}
}
