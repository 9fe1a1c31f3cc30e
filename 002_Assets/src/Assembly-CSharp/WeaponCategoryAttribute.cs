// Written from its users (NpcWeaponCategory): the player weapon category an NPC weapon category stands for.
using System;

[AttributeUsage(AttributeTargets.Field)]
internal sealed class WeaponCategoryAttribute : Attribute
{
	internal readonly WeaponCategory Value;

	internal WeaponCategoryAttribute(WeaponCategory value)
	{
		Value = value;
	}
}
