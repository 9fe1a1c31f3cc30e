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
