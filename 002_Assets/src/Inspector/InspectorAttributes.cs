using System;

/// <summary>
/// インスペクタ表示属性: 実装側の値であることを示す (エディタ拡張用、実行時は何もしません)
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
public sealed class ImplAttribute : Attribute
{
	public ImplAttribute()
	{
	}

	public ImplAttribute(string label)
	{
		this.Label = label;
	}

	public string Label { get; private set; }
}

/// <summary>
/// インスペクタ表示属性: スライダーで表示 (エディタ拡張用、実行時は何もしません)
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class SliderAttribute : Attribute
{
	/// <param name="values">最小値・最大値 (成分ごと、ラベル・有効フラグ・表示方式を含むこともあります).</param>
	public SliderAttribute(params object[] values)
	{
		this.values = values;
	}

	public readonly object[] values;
}

/// <summary>
/// インスペクタ表示属性: ベクトルで表示 (エディタ拡張用、実行時は何もしません)
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
public sealed class VectorAttribute : Attribute
{
	public VectorAttribute(object option = null)
	{
		this.option = option;
	}

	public readonly object option;
}
