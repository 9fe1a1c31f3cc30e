using System.IO;

/// <summary>
/// コンストラクタ
/// base(database:"...", version:1, sortKeys:"...") の形で呼ばれる。sortKeys は登録キーにする列 (autoIdnt)
/// </summary>
internal abstract partial class Database<TManager, TData>
{
	protected Database(string database, int version, string sortKeys = null, string[] extraSortKeys = null)
		: this(database, version, sortKeys ?? DatabaseDefinition.DefaultAutoIdnt, true)
	{
	}
}

/// <summary>
/// DatabaseManager のキャッシュ読み書き (全データベースを 1 ファイルに続けて書く)
/// </summary>
internal static class IDatabaseCacheExtensions
{
	/// <summary>キャッシュから読む</summary>
	internal static bool ReadCache(this IDatabase database, BinaryReader reader)
	{
		return database.Deserialize(reader.BaseStream);
	}

	/// <summary>キャッシュに書く</summary>
	internal static bool WriteCache(this IDatabase database, BinaryWriter writer)
	{
		writer.Flush();
		return database.Serialize(writer.BaseStream);
	}
}
