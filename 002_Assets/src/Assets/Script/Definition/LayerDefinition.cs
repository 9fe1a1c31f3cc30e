/// <summary>
/// レイヤーの定義（インスペクターでは名前を Popup で選ぶ）
/// </summary>
internal class LayerDefinition
{
	/// <summary>レイヤーの指定なし</summary>
	internal static readonly int Non = -1;

	/// <summary>操作系3D</summary>
	internal static readonly int MenuScreen_3D = 8;

	/// <summary>操作系2D前景</summary>
	internal static readonly int MenuScreen_2D_ForeGround = 10;
}
