/*
 * Defines one row of the bond_event_requirement table: a bond threshold for one NPC, with a
 * description. BondData rows point at these rows to mark stages above the first, and
 * IsMeetRequrement decides whether a bond value reaches the threshold. After loading, AfterSetup
 * validates the NPC link, and SetupWork has nothing to set up. The binary Serialize and
 * Deserialize pair must keep one field order.
 */
using System;
using System.IO;

[Serializable]
internal sealed class BondEventRequirementData : DatabaseData
{
	internal int id;

	internal int npc_id;

	internal string description;

	internal int bond;

	internal BondEventRequirementData()
	{
	}

	private BondEventRequirementData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		this.SetupWork();
		this.CheckParam();
	}

	private void SetupWork()
	{
	}

	/// <summary>
	/// Throws when npc_id is INVALID_ID or is not found in NpcDatabase, naming the row id.
	/// </summary>
	private void CheckParam()
	{
		if (this.npc_id == GlobalDefinition.INVALID_ID)
		{
			throw new Exception("npc_idの指定がありません. id=" + this.id + string.Empty);
		}
		if (Database<NpcDatabase, NpcData>.Get(this.npc_id) == null)
		{
			throw new Exception(string.Concat(new object[]
			{
				"npc_idの指定が不正です. id=",
				this.id,
				" npc_id[",
				this.npc_id,
				"]"
			}));
		}
	}

	/// <summary>
	/// Inclusive comparison: with a bond of 100, a checkBond of 100 passes and 99 fails.
	/// </summary>
	internal bool IsMeetRequrement(int checkBond)
	{
		return checkBond >= this.bond;
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		// Follows the same pattern as the other records. A base type equal to this class is
		// cleared, isDeclaredOnly skips the base fields, and any other base type returns after the
		// base part.
		BondEventRequirementData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		writer.Write(this.id);
		writer.Write(this.npc_id);
		base.writeStringWithNull(writer, this.description);
		writer.Write(this.bond);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(BondEventRequirementData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		BondEventRequirementData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		this.id = reader.ReadInt32();
		this.npc_id = reader.ReadInt32();
		this.description = base.readStringWithNull(reader);
		this.bond = reader.ReadInt32();
	}

	internal override void Deserialize(System.Collections.Generic.List<string> columns)
	{
		// Reads positions 1 to 4 in field order.
		base.tryParse(columns, ref this.id, "id", 1, null);
		base.tryParse(columns, ref this.npc_id, "npc_id", 2, null);
		base.tryParse(columns, ref this.description, "description", 3, null);
		base.tryParse(columns, ref this.bond, "bond", 4, null);
	}
}
