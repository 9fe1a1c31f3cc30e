/// <summary>
/// 旧版の名前: 画質設定の値 (GraphicsQuality).
/// Written from its caller RaidMissionAbility (GraphicsQualityDefinition.Highspec / Normal).
/// </summary>
internal static class GraphicsQualityDefinition
{
	internal const GraphicsQuality Highspec = GraphicsQuality.High;
	internal const GraphicsQuality Normal = GraphicsQuality.Normal;
}
