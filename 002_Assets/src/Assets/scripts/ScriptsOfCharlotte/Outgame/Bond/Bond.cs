/*
 * Defines one row of the bonds table: a bond stage for an NPC, with male and female names and
 * icons and an optional threshold row from the bond event requirement table. After loading,
 * AfterSetup first caches that threshold row and then validates the record, so the checks can use
 * it. BondDatabase then uses the threshold in its comparisons to pick the current and next stage
 * for a bond value. A row without a threshold is the first bond, which any bond value meets.
 */
using System;
using System.Collections.Generic;
using System.IO;

[Serializable]
internal sealed class BondData : DatabaseData
{
	internal int id;

	internal int npc_id;

	[LocalizationField]
	internal string name_man;

	[LocalizationField]
	internal string name_woman;

	internal int bond_event_requirement_id;

	internal string icon_man;

	internal string icon_woman;

	/// <summary>
	/// SetupWork fills this from bond_event_requirement_id, and null means no threshold. Serialize
	/// does not write it, so it is rebuilt after each load.
	/// </summary>
	[NonSerialized]
	private BondEventRequirementData bondEventRequirementData;

	internal BondData()
	{
	}

	private BondData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeUtility.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		// SetupWork must run before CheckParam, because CheckParam reads the cached threshold row.
		this.SetupWork();
		this.CheckParam();
	}

	private void SetupWork()
	{
		if (this.bond_event_requirement_id == GlobalDefinition.INVALID_ID)
		{
			this.bondEventRequirementData = null;
		}
		else
		{
			this.bondEventRequirementData = Database<BondEventRequirementDatabase, BondEventRequirementData>.Get(this.bond_event_requirement_id);
		}
	}

	/// <summary>
	/// Checks run in order, and the first failure throws with the row id. The npc_id must be set
	/// and found, both names must be non-empty, and a set threshold must be found and belong to the
	/// same NPC. Both icons must also be non-empty.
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
		if (string.IsNullOrEmpty(this.name_man))
		{
			throw new Exception("name_manの指定がありません. id=" + this.id + string.Empty);
		}
		if (string.IsNullOrEmpty(this.name_woman))
		{
			throw new Exception("name_womanの指定がありません. id=" + this.id + string.Empty);
		}
		if (this.bond_event_requirement_id != GlobalDefinition.INVALID_ID)
		{
			if (this.bondEventRequirementData == null)
			{
				throw new Exception(string.Concat(new object[]
				{
					"bond_event_requirement_idの指定が不正です. id=",
					this.id,
					" bond_event_requirement_id[",
					this.bond_event_requirement_id,
					"]"
				}));
			}
			if (this.npc_id != this.bondEventRequirementData.npc_id)
			{
				throw new Exception(string.Concat(new object[]
				{
					"指定されているNPC指定と、絆閾値条件データのNPC指定が異なります. id=",
					this.id,
					" bond_event_requirement_id[",
					this.bond_event_requirement_id,
					"] self npc_id[",
					this.npc_id,
					"] requirement npc_id[",
					this.bondEventRequirementData.npc_id,
					"]"
				}));
			}
		}
		if (string.IsNullOrEmpty(this.icon_man))
		{
			throw new Exception("icon_manの指定がありません. id=" + this.id + string.Empty);
		}
		if (string.IsNullOrEmpty(this.icon_woman))
		{
			throw new Exception("icon_womanの指定がありません. id=" + this.id + string.Empty);
		}
	}

	internal bool IsFirstBond()
	{
		return this.bondEventRequirementData == null;
	}

	/// <summary>
	/// A first bond always passes; otherwise bond must be at least the threshold. With a threshold
	/// of 100, a bond of 100 passes and 99 fails.
	/// </summary>
	internal bool IsMeetRequrement(int bond)
	{
		return this.IsFirstBond() || this.bondEventRequirementData.IsMeetRequrement(bond);
	}

	/// <summary>
	/// True when this bond has a threshold and either the other is a first bond or this threshold
	/// is strictly greater. Thresholds 200 against 100 give true. Equal thresholds, or this being a
	/// first bond, give false. bondData must be non-null and already set up.
	/// </summary>
	internal bool IsHigherBond(BondData bondData)
	{
		return !this.IsFirstBond() && (bondData.IsFirstBond() || this.bondEventRequirementData.bond > bondData.bondEventRequirementData.bond);
	}

	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		BondData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// Only the persisted fields are written; AfterSetup rebuilds the cached threshold row.
		writer.Write(this.id);
		writer.Write(this.npc_id);
		base.writeStringWithNull(writer, this.name_man);
		base.writeStringWithNull(writer, this.name_woman);
		writer.Write(this.bond_event_requirement_id);
		base.writeStringWithNull(writer, this.icon_man);
		base.writeStringWithNull(writer, this.icon_woman);
	}

	private static void checkBaseClassType(ref Type baseClassType)
	{
		if (baseClassType != null && typeof(BondData) == baseClassType)
		{
			baseClassType = null;
		}
	}

	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, Type baseClassType = null)
	{
		BondData.checkBaseClassType(ref baseClassType);
		if (!isDeclaredOnly)
		{
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if (baseClassType != null)
		{
			return;
		}
		// Must match the Serialize order exactly.
		this.id = reader.ReadInt32();
		this.npc_id = reader.ReadInt32();
		this.name_man = base.readStringWithNull(reader);
		this.name_woman = base.readStringWithNull(reader);
		this.bond_event_requirement_id = reader.ReadInt32();
		this.icon_man = base.readStringWithNull(reader);
		this.icon_woman = base.readStringWithNull(reader);
	}

	internal override void Deserialize(List<string> columns)
	{
		base.tryParse(columns, ref this.id, "id", 1, null);
		base.tryParse(columns, ref this.npc_id, "npc_id", 2, null);
		// The two localized name fields pass -1 as the column and an index array instead of one
		// position. The other fields use the fixed positions 1, 2 and 7 to 9.
		base.tryParse(columns, ref this.name_man, "name_man", -1, new int[]
		{
			-1,
			3,
			4
		});
		base.tryParse(columns, ref this.name_woman, "name_woman", -1, new int[]
		{
			-1,
			5,
			6
		});
		base.tryParse(columns, ref this.bond_event_requirement_id, "bond_event_requirement_id", 7, null);
		base.tryParse(columns, ref this.icon_man, "icon_man", 8, null);
		base.tryParse(columns, ref this.icon_woman, "icon_woman", 9, null);
	}
}
