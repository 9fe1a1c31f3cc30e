using System;
using System.Reflection;

/// <summary>マテリアル名の頭</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class AvatarIdntAttribute : Attribute
{
	internal readonly string Value;

	internal AvatarIdntAttribute(string value)
	{
		Value = value;
	}
}

/// <summary>部位のメッシュ</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class AvatarMeshAttribute : Attribute
{
	internal readonly AvatarMeshPart Value;

	internal AvatarMeshAttribute(AvatarMeshPart value)
	{
		Value = value;
	}
}

/// <summary>テクスチャ名の書式</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class AvatarTextureNameAttribute : Attribute
{
	internal readonly string Value;

	internal AvatarTextureNameAttribute(string value)
	{
		Value = value;
	}
}

/// <summary>リソースのパスの書式</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class AvatarResourceNameAttribute : Attribute
{
	internal readonly string Value;

	internal AvatarResourceNameAttribute(string value)
	{
		Value = value;
	}
}

/// <summary>メッシュのパスの書式</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class AvatarMeshNameAttribute : Attribute
{
	internal readonly string Value;

	internal AvatarMeshNameAttribute(string value)
	{
		Value = value;
	}
}

/// <summary>骨に付けるか</summary>
[AttributeUsage(AttributeTargets.Field)]
internal sealed class AvatarAttachAttribute : Attribute
{
	internal readonly bool Value;

	internal AvatarAttachAttribute(bool value)
	{
		Value = value;
	}
}

internal static class AvatarAttributeExtensions
{
	private static T GetAttribute<T>(Enum value) where T : Attribute
	{
		// 別名 (同じ値の別の名前) があるので、同じ値のフィールドのうち属性の付いたものを探す
		foreach (FieldInfo field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (Equals(field.GetValue(null), value))
			{
				var attribute = (T)Attribute.GetCustomAttribute(field, typeof(T));
				if (attribute != null)
				{
					return attribute;
				}
			}
		}
		return null;
	}

	internal static string GetAvatarIdnt(this Enum value)
	{
		var attribute = GetAttribute<AvatarIdntAttribute>(value);
		return attribute == null ? string.Empty : attribute.Value;
	}

	internal static AvatarMeshPart GetAvatarMesh(this Enum value)
	{
		var attribute = GetAttribute<AvatarMeshAttribute>(value);
		return attribute == null ? (AvatarMeshPart)0 : attribute.Value;
	}

	internal static string GetAvatarTextureName(this Enum value)
	{
		var attribute = GetAttribute<AvatarTextureNameAttribute>(value);
		return attribute == null ? string.Empty : attribute.Value;
	}

	internal static string GetAvatarResourceName(this Enum value)
	{
		var attribute = GetAttribute<AvatarResourceNameAttribute>(value);
		return attribute == null ? string.Empty : attribute.Value;
	}

	internal static string GetAvatarMeshName(this Enum value)
	{
		var attribute = GetAttribute<AvatarMeshNameAttribute>(value);
		return attribute == null ? string.Empty : attribute.Value;
	}

	internal static bool GetAvatarAttach(this Enum value)
	{
		var attribute = GetAttribute<AvatarAttachAttribute>(value);
		return attribute != null && attribute.Value;
	}
}
