using System;
using System.Reflection;

/// <summary>
/// 装備部位の番号（同じ分類の何個目か）
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class EquipmentPartNoAttribute : Attribute
{
	internal readonly int No;

	internal EquipmentPartNoAttribute(int no)
	{
		No = no;
	}
}

/// <summary>
/// 装備部位に付ける装備アイテムの分類
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class EquipmentPartCategoryAttribute : Attribute
{
	internal readonly EquippableItemCategory Category;

	internal EquipmentPartCategoryAttribute(EquippableItemCategory category)
	{
		Category = category;
	}
}

internal static class EquipmentPartExtensions
{
	internal static EquippableItemCategory GetEquippableItemCategory(this EquipmentPart part)
	{
		FieldInfo field = typeof(EquipmentPart).GetField(part.ToString());
		var attribute = field == null ? null : (EquipmentPartCategoryAttribute)Attribute.GetCustomAttribute(field, typeof(EquipmentPartCategoryAttribute));
		if (attribute == null)
		{
			throw new Exception("no category for equipment part=" + part);
		}
		return attribute.Category;
	}

}
