/*
 * Lets enum members carry a bool, int or string through field attributes, and reads it back with
 * extension methods such as GetName or GetCount. Each value family has a base attribute that holds
 * Value. It also has a static Get<T> that fetches attribute T from the enum member through
 * Utility.GetAttribute and returns its Value. When the attribute is absent, Get<T> either throws
 * or returns a default. The concrete attribute classes only select which slot a member fills, so
 * one member can carry, for example, both a NameAttribute and a LabelAttribute. Every extension
 * method uses the throwing form.
 */
using System;

/// <summary>
/// BoolValue属性基底
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
class BoolValueAttributeBase : Attribute {
	/// <summary>
	/// The constructor is protected, so only the concrete subclasses below can be applied to enum
	/// fields.
	/// </summary>
	protected BoolValueAttributeBase(bool value) {
		Value = value;
	}

	internal bool Value { get; private set; }

	/// <summary>
	/// Strict form: a member without attribute T throws.
	/// </summary>
	internal static bool Get<T>(Enum enumValue) where T : BoolValueAttributeBase {
		return Get<T>(enumValue, false);
	}

	/// <summary>
	/// With isAllowUndefined set, a missing attribute returns false. The caller cannot tell that
	/// apart from an explicit BoolValue(false).
	/// </summary>
	internal static bool Get<T>(Enum enumValue, bool isAllowUndefined)
		where T : BoolValueAttributeBase {
		T attr = Utility.GetAttribute<T>(enumValue);
		if (attr == null) {
			if(isAllowUndefined) {
				return false;
			}
			// The message names the attribute type, the enum type and the member, which identifies
			// the declaration that lacks the attribute.
			throw new Exception("attribute is not defined. attribute=[" + typeof(T).Name +
			                    "] enumType=[" + enumValue.GetType().Name + "] enumValue=[" + enumValue + "]");
		}
		return attr.Value;
	}
}

/// <summary>
/// 真偽値属性
/// </summary>
class BoolValueAttribute : BoolValueAttributeBase {
	internal BoolValueAttribute(bool value)
		: base(value) {
	}
}

/// <summary>
/// フラグ属性
/// </summary>
class FlagAttribute : BoolValueAttributeBase {
	internal FlagAttribute(bool value)
		: base(value) {
	}
}

/// <summary>
/// BoolValue属性のEnumからの参照拡張
/// </summary>
static class BoolValueAttributeExtensions {
	/// <summary>
	/// Throws for members without BoolValueAttribute. Call Get with isAllowUndefined true to get
	/// false instead.
	/// </summary>
	internal static bool GetBoolValue(this Enum enumValue) {
		return BoolValueAttributeBase.Get<BoolValueAttribute>(enumValue);
	}

	internal static bool GetFlag(this Enum enumValue) {
		return BoolValueAttributeBase.Get<FlagAttribute>(enumValue);
	}
}


/// <summary>
/// IntValue属性基底
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
class IntValueAttributeBase : Attribute {
	protected IntValueAttributeBase(int value) {
		Value = value;
	}

	internal int Value { get; private set; }

	internal static int Get<T>(Enum enumValue) where T : IntValueAttributeBase {
		return Get<T>(enumValue, false);
	}

	/// <summary>
	/// With isAllowUndefined set, a missing attribute returns 0, which looks the same as an
	/// explicit value of zero.
	/// </summary>
	internal static int Get<T>(Enum enumValue, bool isAllowUndefined)
		where T : IntValueAttributeBase {
		T attr = Utility.GetAttribute<T>(enumValue);
		if (attr == null) {
			if(isAllowUndefined) {
				return 0;
			}
			throw new Exception("attribute is not defined. attribute=[" + typeof(T).Name +
			                    "] enumType=[" + enumValue.GetType().Name + "] enumValue=[" + enumValue + "]");
		}
		return attr.Value;
	}
}

/// <summary>
/// 整数値属性
/// </summary>
class IntValueAttribute : IntValueAttributeBase {
	internal IntValueAttribute(int value)
		: base(value) {
	}
}

/// <summary>
/// 番号属性
/// </summary>
class NumberAttribute : IntValueAttributeBase {
	internal NumberAttribute(int value)
		: base(value) {
	}
}

/// <summary>
/// 回数属性
/// </summary>
class CountAttribute : IntValueAttributeBase {
	internal CountAttribute(int value)
		: base(value) {
	}
}

/// <summary>
/// IntValue属性のEnumからの参照拡張
/// </summary>
static class IntValueAttributeExtensions {
	/// <summary>
	/// All three int readers throw when their attribute is missing, because they pass
	/// isAllowUndefined as false.
	/// </summary>
	internal static int GetIntValue(this Enum enumValue) {
		return IntValueAttributeBase.Get<IntValueAttribute>(enumValue);
	}

	internal static int GetNumber(this Enum enumValue) {
		return IntValueAttributeBase.Get<NumberAttribute>(enumValue);
	}

	internal static int GetCount(this Enum enumValue) {
		return IntValueAttributeBase.Get<CountAttribute>(enumValue);
	}
}

/// <summary>
/// StringValue属性基底
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
class StringValueAttributeBase : Attribute {
	protected StringValueAttributeBase(string value) {
		Value = value;
	}

	internal string Value { get; private set; }

	internal static string Get<T>(Enum enumValue) where T : StringValueAttributeBase {
		return Get<T>(enumValue, false);
	}

	/// <summary>
	/// With isAllowUndefined set, a missing attribute returns null. An attribute constructed with
	/// null also returns null.
	/// </summary>
	internal static string Get<T>(Enum enumValue, bool isAllowUndefined)
		where T : StringValueAttributeBase {
		T attr = Utility.GetAttribute<T>(enumValue);
		if (attr == null) {
			if(isAllowUndefined) {
				return null;
			}
			throw new Exception("attribute is not defined. attribute=[" + typeof(T).Name +
			                    "] enumType=[" + enumValue.GetType().Name + "] enumValue=[" + enumValue + "]");
		}
		return attr.Value;
	}
}

/// <summary>
/// 文字列値属性
/// </summary>
class StringValueAttribute : StringValueAttributeBase {
	internal StringValueAttribute(string value)
		: base(value) {
	}
}

/// <summary>
/// 名前属性
/// </summary>
class NameAttribute : StringValueAttributeBase {
	internal NameAttribute(string value)
		: base(value) {
	}
}

/// <summary>
/// ラベル属性
/// </summary>
class LabelAttribute : StringValueAttributeBase {
	internal LabelAttribute(string value)
		: base(value) {
	}
}

/// <summary>
/// リソースパス属性
/// </summary>
class ResourcesPathAttribute : StringValueAttributeBase {
	internal ResourcesPathAttribute(string value)
		: base(value) {
	}
}

/// <summary>
/// StringValue属性のEnumからの参照拡張
/// </summary>
static class StringValueAttributeExtensions {
	internal static string GetStringValue(this Enum enumValue) {
		return StringValueAttributeBase.Get<StringValueAttribute>(enumValue);
	}

	/// <summary>
	/// Unlike its siblings this method is public, but it does the same strict lookup and throws
	/// when NameAttribute is missing.
	/// </summary>
	public static string GetName(this Enum enumValue) {
		return StringValueAttributeBase.Get<NameAttribute>(enumValue);
	}

	internal static string GetLabel(this Enum enumValue) {
		return StringValueAttributeBase.Get<LabelAttribute>(enumValue);
	}

	internal static string GetResourcesPath(this Enum enumValue) {
		return StringValueAttributeBase.Get<ResourcesPathAttribute>(enumValue);
	}
}
