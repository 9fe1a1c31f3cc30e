using System;

/// <summary>
/// インスペクタで数値・ベクトル・矩形の各成分をスライダーで編集する属性 (エディタ用).
/// <para>Written from its callers (HomeCameraController.angleLimit, TestPropertyDraw): the arguments are the
/// per-component settings (label, min, max, flag…, in the order the editor drawer reads them) and, last, the
/// attribute (or its name) that marks the field's owner; the game only keeps them.</para>
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class SliderAttribute : Attribute
{
	public SliderAttribute(params object[] settings)
	{
		Settings = settings;
	}

	/// <summary>スライダーの設定 (書かれた順).</summary>
	internal object[] Settings { get; private set; }
}

/// <summary>
/// インスペクタでベクトルを成分ごとに編集する属性 (エディタ用).
/// <para>Written from its callers (TestPropertyDraw): optionally the attribute (or its name) of the field's owner.</para>
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class VectorAttribute : Attribute
{
	public VectorAttribute(params object[] settings)
	{
		Settings = settings;
	}

	internal object[] Settings { get; private set; }
}
