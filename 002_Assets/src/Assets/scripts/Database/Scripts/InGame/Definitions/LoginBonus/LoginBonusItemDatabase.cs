/*
 * Registers reward rows under login_bonus_items and builds each one through the binary
 * Deserialize.
 */
using UnityEngine;


sealed class LoginBonusItemDatabase : Database<LoginBonusItemDatabase, LoginBonusItemData>
{
	internal LoginBonusItemDatabase() : base(
		"login_bonus_items", 1)
	{
	}

	internal override DatabaseData Create(System.IO.BinaryReader reader)
	{
		var master = new LoginBonusItemData();
		master.Deserialize(reader);
		return master;
	}
}
