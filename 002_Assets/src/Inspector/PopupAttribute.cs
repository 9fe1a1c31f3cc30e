using System;
using System.Reflection;

/// <summary>
/// 文字列フィールドをポップアップ選択にする属性
/// 選択肢は文字列の列挙、または列挙型・定義クラスの名前一覧
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class PopupAttribute : Attribute
{
	/// <summary>選択肢（保存される値）</summary>
	internal string[] Values { get; private set; }

	/// <summary>選択肢（表示名）</summary>
	internal string[] Displays { get; private set; }

	/// <summary>
	/// 派生クラス用（Setup で選択肢を設定する）
	/// </summary>
	protected PopupAttribute()
	{
		Setup(new string[0]);
	}

	/// <summary>
	/// 文字列の選択肢
	/// </summary>
	internal PopupAttribute(params string[] values)
	{
		Setup(values);
	}

	/// <summary>
	/// 列挙型の値の名前、または定義クラスの static フィールドの名前を選択肢にする
	/// </summary>
	internal PopupAttribute(Type type)
	{
		if (type.IsEnum)
		{
			Setup(Enum.GetNames(type));
			return;
		}
		FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		string[] names = new string[fields.Length];
		for (int i = 0; i < fields.Length; i++)
		{
			names[i] = fields[i].Name;
		}
		Setup(names);
	}

	/// <summary>
	/// 選択肢の設定（表示名も同じ）
	/// </summary>
	protected void Setup(string[] values)
	{
		Setup(values, values);
	}

	/// <summary>
	/// 選択肢の設定
	/// </summary>
	protected void Setup(string[] values, string[] displays)
	{
		Values = values ?? new string[0];
		Displays = displays ?? Values;
	}

	/// <summary>
	/// 選択された文字列を列挙値にする（未定義なら既定値）
	/// </summary>
	internal static T GetEnumValue<T>(string name) where T : struct
	{
		T value;
		if (!string.IsNullOrEmpty(name) && Enum.TryParse<T>(name, false, out value) && Enum.IsDefined(typeof(T), value))
		{
			return value;
		}
		Debug.LogWarning("PopupAttribute.GetEnumValue not defined. type=" + typeof(T).Name + " name=[" + name + "]");
		return default(T);
	}

	/// <summary>
	/// 選択された文字列の名前の static フィールドの値を取得する
	/// 無ければ "Non" フィールドの値（それも無ければ既定値）
	/// </summary>
	internal static TValue GetFieldValue<TClass, TValue>(string fieldName)
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
		FieldInfo field = string.IsNullOrEmpty(fieldName) ? null : typeof(TClass).GetField(fieldName, flags);
		if (field == null || !(field.GetValue(null) is TValue))
		{
			field = typeof(TClass).GetField("Non", flags);
		}
		if (field == null || !(field.GetValue(null) is TValue))
		{
			return default(TValue);
		}
		return (TValue)field.GetValue(null);
	}
}
