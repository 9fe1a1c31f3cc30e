/*
 * Wire form of a mission status. Serialize and Deserialize move the seven fields in one fixed
 * order, and AfterSetup builds the client-side MissionStatusData from them, which in turn loads
 * the mission master row.
 */
using System;
using System.IO;

[global::System.Serializable]
internal sealed class MissionStatusDataForServer : DynamicMessageBase
{
	internal int mission_id;
	internal int succeeded_count;
	internal int failed_count;
	internal bool is_played;
	internal int total_score;
	internal int clear_time;
	internal int ability_kill;

	[NonSerialized]
	internal MissionStatusData clientData;


	MissionStatusDataForServer()
	{
	}

	public override void AfterSetup()
	{
		// Replaces any earlier client copy, so values changed on this object later are not
		// reflected there.
		clientData = new MissionStatusData(this);
	}

	internal override void Serialize(global::System.IO.BinaryWriter writer, bool isDeclaredOnly = false, global::System.Type baseClassType = null)
	{
		// isDeclaredOnly skips the base fields, and a baseClassType other than this class skips
		// this class's fields, which lets a caller write one level of the hierarchy.
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		if (baseClassType != null)
		{
			return;
		}

		writer.Write(mission_id);
		writer.Write(succeeded_count);
		writer.Write(failed_count);
		writer.Write(is_played);
		writer.Write(total_score);
		writer.Write(clear_time);
		writer.Write(ability_kill);
	}

	private static void checkBaseClassType(ref global::System.Type baseClassType)
	{
		if (baseClassType != null && typeof(MissionStatusDataForServer) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(global::System.IO.BinaryReader reader, bool isDeclaredOnly = false, global::System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}

		if (baseClassType != null)
		{
			return;
		}

		mission_id = reader.ReadInt32();
		succeeded_count = reader.ReadInt32();
		failed_count = reader.ReadInt32();
		// The read order must mirror Serialize, including the single boolean.
		is_played = reader.ReadBoolean();
		total_score = reader.ReadInt32();
		clear_time = reader.ReadInt32();
		ability_kill = reader.ReadInt32();
	}
}
