/// <summary>
/// セーブデータの設定値の定義.
/// <para>Written from its caller (PreloadManager: <c>using Language = SaveDataDefine.Language;</c> and
/// <c>Language.Graphics.Low</c> compared with SaveData.graphicsQuality).</para>
/// </summary>
internal static class SaveDataDefine
{
	internal static class Language
	{
		/// <summary>画質設定</summary>
		internal static class Graphics
		{
			internal const GraphicsQuality Low = GraphicsQuality.Low;
			internal const GraphicsQuality Normal = GraphicsQuality.Normal;
			internal const GraphicsQuality High = GraphicsQuality.High;
		}
	}
}
