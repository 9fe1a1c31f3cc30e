using System;
using System.Reflection;

/// <summary>
/// 表示言語 (Region) ごとの名前.
/// <para>Written from its callers: [RegionName(Region.ja, "…")] on the FontId values (one per language), read by
/// FontManager through fontId.GetRegionName(language).</para>
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
internal sealed class RegionNameAttribute : Attribute
{
	internal RegionNameAttribute(Region region, string name)
	{
		Region = region;
		Name = name;
	}

	internal Region Region { get; private set; }

	internal string Name { get; private set; }
}

/// <summary>Enum拡張: 表示言語ごとの名前.</summary>
internal static class RegionNameAttributeExtensions
{
	/// <summary>
	/// region の名前 (無ければ null).
	/// </summary>
	internal static string GetRegionName(this Enum enumValue, Region region)
	{
		FieldInfo field = enumValue.GetType().GetField(enumValue.ToString());
		if (field == null)
		{
			return null;
		}
		foreach (RegionNameAttribute attr in field.GetCustomAttributes(typeof(RegionNameAttribute), false))
		{
			if (attr.Region == region)
			{
				return attr.Name;
			}
		}
		return null;
	}
}
