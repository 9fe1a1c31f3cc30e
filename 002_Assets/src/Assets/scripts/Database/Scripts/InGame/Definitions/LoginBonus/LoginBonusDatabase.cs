/*
 * Registers login bonus rows under login_bonuses and builds each one through the binary
 * Deserialize.
 */
using UnityEngine;


sealed class LoginBonusDatabase : Database<LoginBonusDatabase, LoginBonusData>
{
	internal LoginBonusDatabase() : base(
		"login_bonuses", 1)
	{
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var master = new LoginBonusData();
		master.Deserialize(reader);
		return master;
	}
}
