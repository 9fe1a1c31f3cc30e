/*
 * Registers the bond_event_requirement table and builds its rows from binary input; each row's own
 * AfterSetup does the row checks.
 */
using System.IO;

internal sealed class BondEventRequirementDatabase : Database<BondEventRequirementDatabase, BondEventRequirementData>
{
	internal BondEventRequirementDatabase() : base("bond_event_requirement", 1)
	{
	}

	public override void AfterSetup()
	{
	}

	internal override DatabaseData Create(BinaryReader reader)
	{
		BondEventRequirementData bondEventRequirementData = new BondEventRequirementData();
		bondEventRequirementData.Deserialize(reader, false, null);
		return bondEventRequirementData;
	}
}
