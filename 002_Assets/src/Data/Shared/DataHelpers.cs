using UnityEngine;

// 名前だけ using される名前空間 (中のものは使われない)
namespace Miscellaneous { }
namespace Donuts.Model { }
namespace MP { }
namespace GameResources { }

namespace Serialization
{
	/// <summary>
	/// 名前空間 Serialization の SerializeUtility (global の SerializeUtility に渡す)
	/// </summary>
	internal static class SerializeUtility
	{
		internal static void Constructor(object obj, System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			global::SerializeUtility.Constructor(obj, info, context);
		}
	}
}

/// <summary>
/// Debug.ColorLog に渡す色
/// </summary>
internal static class UnityColor
{
	internal static Color red
	{
		get { return Color.red; }
	}

	internal static Color gray
	{
		get { return Color.gray; }
	}
}

/// <summary>
/// ログ (Debug に渡す)
/// </summary>
internal static class HDebug
{
	internal static void LogError(object message)
	{
		Debug.LogError(message);
	}
}

/// <summary>
/// クラス (参照型) のキーと値の組
/// </summary>
internal sealed class KeyValuePairByClass<TKey, TValue>
{
	internal TKey Key { get; private set; }
	internal TValue Value { get; private set; }

	internal KeyValuePairByClass(TKey key, TValue value)
	{
		Key = key;
		Value = value;
	}
}
