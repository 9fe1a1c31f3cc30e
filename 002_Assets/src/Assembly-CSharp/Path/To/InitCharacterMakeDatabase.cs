/*
 * Loads the init_character_make table, and Create builds each InitCharacterMakeData from a binary
 * stream, base-class fields included.
 */
using System.IO;


internal sealed class InitCharacterMakeDatabase : Database<InitCharacterMakeDatabase, InitCharacterMakeData>
{
	internal InitCharacterMakeDatabase() : base("init_character_make", 1)
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		InitCharacterMakeData initCharacterMakeData = new InitCharacterMakeData();
		initCharacterMakeData.Deserialize(reader, false, null);
		return initCharacterMakeData;
	}
}
