/*
 * Loads game constant records from a binary reader, creating each one and reading both its base
 * fields and its own fields.
 */
using System.IO;

internal sealed class GameConstantDatabase : Database<GameConstantDatabase, GameConstantData>
{
	internal GameConstantDatabase()
		: base(database:"game_constants", version:                     1, sortKeys:"name")
	{ }

	internal override DatabaseData Create(BinaryReader reader)
	{
		GameConstantData data = new GameConstantData();
		data.Deserialize(reader, isDeclaredOnly:false);
		return data;
	}
}
