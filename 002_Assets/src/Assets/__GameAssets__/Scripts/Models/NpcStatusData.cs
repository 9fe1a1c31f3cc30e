/*
 * Relationship state with one NPC (bond, jealousy and last talk time), kept in binary stream form.
 * AfterSetup loads the NPC master row and clamps bond and jealousy to configured limits, and each
 * non-default constructor ends by calling it. BondDivision splits bond at a configured border into
 * two levels.
 */
using System;
using System.IO;

[global::System.Serializable]
internal sealed class NpcStatusData : DynamicMessageBase
{
	internal static readonly string KEY_NAME = "npc_id";

	internal int npc_id;
	internal int bond;
	internal int jealousy;
	internal UnixTimeForServer talked_at;

	[NonSerialized]
	internal NpcData npcData;


	NpcStatusData()
	{
	}

	internal NpcStatusData(int npcId)
	{
		npc_id = npcId;
		AfterSetup();
	}

	internal NpcStatusData(NpcStatusData src, DateTime talkedTime)
	{
		// talked_at is assigned after CopyFrom, so the new time wins over the copied one.
		CopyFrom(src);
		talked_at = new UnixTimeForServer(talkedTime);
		AfterSetup();
	}

	public override void AfterSetup()
	{
		npcData = Database<NpcDatabase, NpcData>.Get(npc_id);
		Correct();
	}

	internal void Correct()
	{
		int min = Database<GameConstantDatabase, GameConstantData>.Get("NPC_PARAMETER_MIN").IntValue;
		int max = Database<GameConstantDatabase, GameConstantData>.Get("NPC_PARAMETER_MAX").IntValue;
		// Clamp example: with limits 0 and 100, a bond of 120 becomes 100 and -5 becomes 0.
		bond = Math.Min(Math.Max(bond, min), max);
		jealousy = Math.Min(Math.Max(jealousy, min), max);
	}
	
	internal NpcBondDivision BondDivision
	{
		get
		{
			int border = Database<GameConstantDatabase, GameConstantData>.Get("NPC_BOND_BORDER").IntValue;
			// The border itself counts as high: a bond equal to NPC_BOND_BORDER gives High.
			if (bond < border)
			{
				return NpcBondDivision.Normal;
			}
			return NpcBondDivision.High;
		}
	}

	internal override void Serialize(global::System.IO.BinaryWriter writer, bool isDeclaredOnly = false, global::System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}

		if (baseClassType != null)
		{
			return;
		}

		writer.Write(npc_id);
		writer.Write(bond);
		writer.Write(jealousy);
		// The talk time goes through the null-aware helper, so an NPC with no talk time set can
		// still be written.
		writeUnixTimeForServerWithNull(writer, talked_at);
	}

	private static void checkBaseClassType(ref global::System.Type baseClassType)
	{
		if (baseClassType != null && typeof(NpcStatusData) == baseClassType)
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

		npc_id = reader.ReadInt32();
		bond = reader.ReadInt32();
		jealousy = reader.ReadInt32();
		talked_at = readUnixTimeForServerWithNull(reader);
	}
}
