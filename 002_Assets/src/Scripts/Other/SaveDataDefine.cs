/// <summary>
/// セーブデータの設定値の定義.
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
