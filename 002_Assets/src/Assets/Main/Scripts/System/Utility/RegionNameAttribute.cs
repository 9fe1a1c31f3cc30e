using System;
using System.Linq;

/// <summary>
/// 地域ごとの名前属性 (同じ値に地域ごとに複数付けます)
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
class RegionNameAttribute : Attribute {
	internal RegionNameAttribute(Region region, string name) {
		Region = region;
		Name = name;
	}

	internal Region Region { get; private set; }

	internal string Name { get; private set; }
}

/// <summary>
/// 地域ごとの名前属性の取得
/// </summary>
static class RegionNameAttributeExtensions {
	/// <summary>
	/// 指定地域の名前を取得します (その地域の名前がなければ例外)
	/// </summary>
	internal static string GetRegionName(this Enum enumValue, Region region) {
		var field = enumValue.GetType().GetField(enumValue.ToString());
		var attr = (field == null) ? null : field.GetCustomAttributes(typeof(RegionNameAttribute), false)
			.Cast<RegionNameAttribute>()
			.FirstOrDefault(a => a.Region == region);
		if (attr == null) {
			throw new Exception("region name is not defined. enumType=[" + enumValue.GetType().Name + "] enumValue=[" + enumValue + "] region=[" + region + "]");
		}
		return attr.Name;
	}
}
