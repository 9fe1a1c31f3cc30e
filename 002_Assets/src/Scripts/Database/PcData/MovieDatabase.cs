/*
 * Defines a movie record made of a key, a localized name and a url, plus a table that builds those
 * records from a binary stream. A record loads either from binary or from CSV columns. In binary,
 * the base-class fields come first, then key, name and url in that order, so Serialize and the
 * binary Deserialize must keep the same field order.
 */
using System.Collections.Generic;

[System.Serializable]
internal sealed class MovieData : DatabaseData
{
	internal string key = string.Empty;

	[LocalizationField]
	internal string name;

	internal string url = string.Empty;

	internal MovieData()
	{
	}

	MovieData(System.Runtime.Serialization.SerializationInfo info,
		System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	internal override void Serialize(System.IO.BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		// When the requested class is MovieData itself, the type is cleared, so the base part is
		// written and then this class's own fields. Any other non-null type stops after the base
		// call, before these fields.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		writeStringWithNull(writer, this.key);
		writeStringWithNull(writer, this.name);
		writeStringWithNull(writer, this.url);
	}

	static void checkBaseClassType(ref System.Type baseClassType)
	{
		if (baseClassType != null
			&& typeof(MovieData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(System.IO.BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		if (baseClassType != null)
			return;

		this.key = readStringWithNull(reader);
		this.name = readStringWithNull(reader);
		this.url = readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		// key comes from column 1 and url from column 4, while name passes -1 as its index
		// together with the array { -1, 2, 3 }.
		tryParse(columns, ref this.key, "key", 1);
		tryParse(columns, ref this.name, "name", -1, new int[] { -1, 2, 3 });
		tryParse(columns, ref this.url, "url", 4);
	}
}

internal sealed class MovieDatabase : Database<MovieDatabase, MovieData>
{
	internal MovieDatabase() : base("movies", 1, nameof(MovieData.key))
	{
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var data = new MovieData();
		data.Deserialize(reader);
		return data;
	}
}
