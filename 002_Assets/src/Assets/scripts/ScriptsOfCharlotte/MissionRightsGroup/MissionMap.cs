/*
 * Holds one row of the mission_maps table and moves it between three forms: a binary stream
 * written and read field by field, a list of text columns, and the in-memory fields. Serialize and
 * the binary Deserialize must keep the same field order, because nothing in the stream names the
 * fields. AfterSetup runs after loading and looks up the linked episode only when one is set.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
internal sealed class MissionMapData : DatabaseData
{
	internal int id;

	internal string name;

	internal int type_id;

	internal string icon;

	internal int x;

	internal int y;

	internal int rot;

	/// <summary>
	/// Stored as a 32-bit int in both the binary and the column form, then cast back to Bool on
	/// read.
	/// </summary>
	internal Bool display_zoom_map;

	internal int episode_id;

	internal MissionMapData()
	{
	}

	private MissionMapData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// Skips the episode lookup when episode_id is INVALID_ID, so a map need not belong to an
		// episode; the result of Get is not kept.
		if (this.episode_id != GlobalDefinition.INVALID_ID)
		{
			Database<EpisodeDatabase, EpisodeData>.Get(this.episode_id);
		}
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// A base type equal to MissionMapData is cleared to null so this class's own fields are
		// handled; any other non-null base type stops after the base part at the early return
		// below.
		MissionMapData.checkBaseClassType(ref baseClassType);
		// When isDeclaredOnly is true, the base class's fields are skipped and only the fields
		// declared here are written.
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		base.writeStringWithNull(writer, this.name);
		writer.Write(this.type_id);
		base.writeStringWithNull(writer, this.icon);
		writer.Write(this.x);
		writer.Write(this.y);
		writer.Write(this.rot);
		writer.Write((int)Convert.ChangeType(this.display_zoom_map, typeof(int)));
		writer.Write(this.episode_id);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(MissionMapData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		MissionMapData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// Reads in exactly the order Serialize writes, so adding or moving a field means changing
		// both methods together.
		this.id = reader.ReadInt32();
		this.name = base.readStringWithNull(reader);
		this.type_id = reader.ReadInt32();
		this.icon = base.readStringWithNull(reader);
		this.x = reader.ReadInt32();
		this.y = reader.ReadInt32();
		this.rot = reader.ReadInt32();
		this.display_zoom_map = (Bool)reader.ReadInt32();
		this.episode_id = reader.ReadInt32();
	}

	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;
		base.tryParse(columns, ref this.id, "id", 1, null);
		base.tryParse(columns, ref this.name, "name", 2, null);
		base.tryParse(columns, ref this.type_id, "type_id", 3, null);
		base.tryParse(columns, ref this.icon, "icon", 4, null);
		base.tryParse(columns, ref this.x, "x", 5, null);
		base.tryParse(columns, ref this.y, "y", 6, null);
		base.tryParse(columns, ref this.rot, "rot", 7, null);
		// Column 8 is parsed into a plain int under the name tempInt32 and then cast to Bool,
		// because the field itself is not an int.
		base.tryParse(columns, ref tempInt32, "tempInt32", 8, null);
		this.display_zoom_map = (Bool)tempInt32;
		base.tryParse(columns, ref this.episode_id, "episode_id", 9, null);
	}
}
