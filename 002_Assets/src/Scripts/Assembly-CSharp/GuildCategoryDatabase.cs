/*
 * Guild category table bound to "guild_categories"; each GuildCategoryData is built by
 * deserializing it from a binary reader.
 */
using System.IO;
/// <summary>
/// ギルドカテゴリデータベース
/// </summary>
sealed class GuildCategoryDatabase : Database<GuildCategoryDatabase, GuildCategoryData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal GuildCategoryDatabase() : base("guild_categories", 1)
	{
	}

	// ここでインスタンス作成処理を実装している
	internal override DatabaseData Create(BinaryReader reader)
	{
		var ret = new GuildCategoryData();
		ret.Deserialize(reader);
		return ret;
	}
}
