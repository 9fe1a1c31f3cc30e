/*
 * Guild level table bound to "guild_levels". Both lookups walk AllDataToArray in its stored order
 * and stop early, so their results depend on that order.
 */
using System.IO;
/// <summary>
/// ギルドレベルデータベース
/// </summary>
sealed class GuildLevelDatabase : Database<GuildLevelDatabase, GuildLevelData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	internal GuildLevelDatabase() : base("guild_levels", 1)
	{
	}
	/// <summary>
	/// 指定のギルドレベルが所属可能な最高ギルドランクが変わるベースデータを取得する
	/// </summary>
	internal static GuildLevelData GetDataFromLevel(int level)
	{
		GuildLevelData retData = null;
		foreach (var data in GuildLevelDatabase.AllDataToArray)
		{
			// Returns the first row whose level is above the given one. With rows at levels 1, 2
			// and 3, level 2 returns the level-3 row. At or past the last level it returns null.
			if (level < data.level)
			{
				retData = data;
				break;
			}
		}
		return retData;
	}

	/// <summary>
	/// 指定のギルドレベルが所属可能な最高ギルドランクが変わるベースデータを取得する
	/// </summary>
	internal static GuildLevelData GetDataFromPoint(long needGuildPoint)
	{
		GuildLevelData retData = null;
		foreach (var data in GuildLevelDatabase.AllDataToArray)
		{
			// Keeps the last row whose guild_point does not exceed the given points. With rows at
			// 0, 100 and 300, 150 points returns the 100 row, and 300 returns the 300 row through
			// the equality break. Points below the first row return null.
			if (needGuildPoint < data.guild_point)
			{
				break;
			}
			retData = data;

			//ループ途中にギルドポイント一致
			if (needGuildPoint <= data.guild_point)
			{
				break;
			}
		}
		return retData;
	}

	// ここでインスタンス作成処理を実装している
	internal override DatabaseData Create(BinaryReader reader)
	{
		var ret = new GuildLevelData();
		ret.Deserialize(reader);
		return ret;
	}
}
