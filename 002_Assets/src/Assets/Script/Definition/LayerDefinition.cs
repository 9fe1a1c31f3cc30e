// Game class LayerDefinition (missing from the first commit): written from its callers (part "start").
// Unity user layers start at 8; the numbers are a guess, only their order is used (layer >= MenuScreen_2D_ForeGround).

/// <summary>
/// レイヤーの定義（インスペクターでは名前を Popup で選ぶ）
/// </summary>
internal class LayerDefinition
{
	/// <summary>レイヤーの指定なし</summary>
	internal static readonly int Non = -1;

	/// <summary>操作系3D（guess）</summary>
	internal static readonly int MenuScreen_3D = 8;

	/// <summary>操作系2D前景（guess）</summary>
	internal static readonly int MenuScreen_2D_ForeGround = 10;
}
