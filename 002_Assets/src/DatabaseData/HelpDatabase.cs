/*
 * Loads help entries from a binary reader, deserializing the base fields and own fields of each
 * one into a new instance.
 */
using System.IO;

internal sealed class HelpDatabase : Database<HelpDatabase, HelpData>
{
	internal HelpDatabase()
		: base(database:"helps", version:                     1)
	{ }

	internal override DatabaseData Create(BinaryReader reader)
	{
		HelpData data = new HelpData();
		data.Deserialize(reader, isDeclaredOnly:false);
		return data;
	}
}
