/*
 * Wraps one ability by id and level for battle use, and looks up its static AbilityData from the
 * ability database at construction and again whenever AfterSetup runs.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
internal class BattleAbilityData : DataBasis
{
	internal readonly int abilityId;

	internal readonly int abilityLv;

	/// <summary>
	/// Not serialized, so it is filled by AfterSetup from abilityId rather than stored with the
	/// object.
	/// </summary>
	[NonSerialized]
	internal AbilityData abilityData;

	private BattleAbilityData()
	{
	}

	internal BattleAbilityData(int abilityId, int abilityLv)
	{
		this.abilityId = abilityId;
		this.abilityLv = abilityLv;
		this.AfterSetup();
	}

	/// <summary>
	/// Gives "Lv" + level + ":" + ability name, so level 3 becomes "Lv3:" followed by
	/// abilityData.name; abilityData must already be loaded by AfterSetup.
	/// </summary>
	public override string ToString()
	{
		return string.Concat(new object[]
		{
			"Lv",
			this.abilityLv,
			":",
			this.abilityData.name
		});
	}

	public override void AfterSetup()
	{
		this.abilityData = Database<AbilityDatabase, AbilityData>.Get(this.abilityId);
	}
}
