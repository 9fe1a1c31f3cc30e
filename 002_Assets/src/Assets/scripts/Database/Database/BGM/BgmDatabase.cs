/*
 * Holds one background-music record and works out its resource path and volume. It uses the
 * on-song file and volume when the caller asks for them and they exist. Records are filled either
 * from a binary stream or from parsed table columns. The binary writer and reader must keep the
 * same field order, or the data will not read back correctly.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;

[Serializable]
internal sealed class BgmData : DatabaseData
{
	internal int id;
	internal string key_name;
	internal string name;
	internal string file_name;
	internal string file_name_on_song;
	/// <summary>
	/// Both volumes start at full volume, and binary Deserialize overwrites them when a record is
	/// loaded.
	/// </summary>
	internal float volume = 1f;
	internal float volume_on_song = 1f;

	internal BgmData ()
	{
	}

	private BgmData (SerializationInfo info, StreamingContext context)
	{
		SerializeUtility.Constructor (this, info, context);
	}

	public override void AfterSetup ()
	{
	}


	/// <summary>
	/// Falls back to the plain file when onSong is set but there is no on-song file. For example,
	/// onSong true with file_name_on_song null returns RESOURCE_BGM_ROOT + file_name.
	/// </summary>
	internal string GetFixedBgmResourcePath( bool onSong )
	{
		if(onSong && HasBgmOnSong())
		{
			return GetBgmOnSongResourcePath();
		}

		return GetBgmResourcePath();
	}

	/// <summary>
	/// Uses the same test as GetFixedBgmResourcePath, so the volume returned always belongs to the
	/// file that path picks.
	/// </summary>
	internal float GetFixedBgmVolume( bool onSong )
	{
		if( onSong && HasBgmOnSong())
		{
			return volume_on_song;
		}

		return volume;
	}


	internal string GetBgmResourcePath()
	{
		return BgmDatabase.RESOURCE_BGM_ROOT + file_name;
	}

	internal string GetBgmOnSongResourcePath()
	{
		return BgmDatabase.RESOURCE_BGM_ROOT + file_name_on_song;
	}

	internal bool HasBgmOnSong()
	{
		// Only null counts as absent, so any other value selects the on-song path and volume.
		return file_name_on_song != null;
	}


	internal override void Serialize (BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType (ref baseClassType);

		if (!isDeclaredOnly) {
			base.Serialize (writer, isDeclaredOnly, baseClassType);
		}

		// When a different ancestor type is given, only the base chain writes, and this class's
		// own fields are skipped.
		if (baseClassType != null) {
			return;
		}

		// This order must match Deserialize exactly: id, key_name, name, file_name, volume,
		// file_name_on_song, volume_on_song.
		writer.Write (id);
		writeStringWithNull (writer, key_name);
		writeStringWithNull (writer, name);
		writeStringWithNull (writer, file_name);
		writer.Write (volume);
		writeStringWithNull (writer, file_name_on_song);
		writer.Write (volume_on_song);
	}

	static void checkBaseClassType (ref Type baseClassType)
	{
		// Naming BgmData itself counts as no limit, so this class then reads or writes its own
		// fields.
		if (baseClassType != null && typeof(BgmData) == baseClassType) {
			baseClassType = null;
		}
	}

	internal override void Deserialize (BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		checkBaseClassType (ref baseClassType);

		if (!isDeclaredOnly) {
			base.Deserialize (reader, isDeclaredOnly, baseClassType);
		}

		// Mirrors Serialize: stops after the base chain when a different ancestor type was named.
		if (baseClassType != null) {
			return;
		}

		id = reader.ReadInt32 ();
		key_name = readStringWithNull (reader);
		name = readStringWithNull (reader);
		file_name = readStringWithNull (reader);
		volume = reader.ReadSingle ();
		file_name_on_song = readStringWithNull (reader);
		volume_on_song = reader.ReadSingle ();
	}

	internal override void Deserialize (List<string> columns)
	{
		// The column indices skip 4, so that column is never read into this record.
		tryParse (columns, ref id, "id", 1);
		tryParse (columns, ref key_name, "key_name", 2);
		tryParse (columns, ref name, "name", 3);
		tryParse (columns, ref file_name, "file_name", 5);
		tryParse (columns, ref volume, "volume", 6);
		tryParse (columns, ref file_name_on_song, "file_name_on_song", 7);
		tryParse (columns, ref volume_on_song, "volume_on_song", 8);
	}
}
