/*
 * Registers the ability table under the name abilities and builds AbilityData rows from binary
 * data; it also defines the twelve bond ability ids that AbilityData.GetBondNpcId checks.
 */
using System.IO;

internal sealed class AbilityDatabase : Database<AbilityDatabase, AbilityData>
{
	internal AbilityDatabase() : base("abilities", 1) { }

	// 絆特技
	internal static readonly int ID_BOND_ACE = 58001;
	internal static readonly int ID_BOND_DEUCE = 58002;
	internal static readonly int ID_BOND_TREY = 58003;
	internal static readonly int ID_BOND_CATER = 58004;
	internal static readonly int ID_BOND_CINQUE = 58005;
	internal static readonly int ID_BOND_SICE = 58006;
	internal static readonly int ID_BOND_SEVEN = 58007;
	internal static readonly int ID_BOND_EIGHT = 58008;
	internal static readonly int ID_BOND_NINE = 58009;
	internal static readonly int ID_BOND_JACK = 58010;
	internal static readonly int ID_BOND_QUEEN = 58011;
	internal static readonly int ID_BOND_KING = 58012;

	/// <summary>
	/// Runs the full Deserialize with default arguments, so inherited fields are read before the
	/// ability's own.
	/// </summary>
	internal override DatabaseData Create(BinaryReader reader)
	{
		var d = new AbilityData();
		d.Deserialize(reader);
		return d;
	}
}
