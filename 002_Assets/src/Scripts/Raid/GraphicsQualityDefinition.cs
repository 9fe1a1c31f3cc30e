/// <summary>
/// 画質設定の値 (GraphicsQuality).
/// </summary>
internal static class GraphicsQualityDefinition
{
	internal const GraphicsQuality Highspec = GraphicsQuality.High;
	internal const GraphicsQuality Normal = GraphicsQuality.Normal;
}
