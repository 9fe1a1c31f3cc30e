using System;
using System.Reflection;

internal static class ReplyFieldCopy
{
	private const BindingFlags FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	internal static void FieldsByName(object dst, object src)
	{
		if (dst == null || src == null)
		{
			return;
		}
		for (Type type = dst.GetType(); type != null && type != typeof(object); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(FIELDS | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsNotSerialized)
				{
					continue;
				}
				FieldInfo from = FindField(src.GetType(), field.Name);
				if (from == null)
				{
					continue;
				}
				object value = from.GetValue(src);
				// 返信に無い値 (null) は既定値のまま
				if (value != null && field.FieldType.IsInstanceOfType(value))
				{
					field.SetValue(dst, value);
				}
			}
		}
	}

	private static FieldInfo FindField(Type type, string name)
	{
		for (; type != null && type != typeof(object); type = type.BaseType)
		{
			FieldInfo field = type.GetField(name, FIELDS | BindingFlags.DeclaredOnly);
			if (field != null)
			{
				return field;
			}
		}
		return null;
	}
}
