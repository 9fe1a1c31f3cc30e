/// <summary>
/// Bond tiers 1 to 3 each carry a NameTextAttribute text key, and LimitValue is 4.
/// </summary>
internal enum NpcBondDivision
{
	[NameTextAttribute("C_PARAMETER_NPC_BOND_DIVISION_NORMAL")]
	Normal = 1,
	[NameTextAttribute("C_PARAMETER_NPC_BOND_DIVISION_HIGH")]
	High,
	[NameTextAttribute("C_PARAMETER_NPC_BOND_DIVISION_PARTNER")]
	Partner,
	LimitValue
}
