/// <summary>
/// SEの置き場所 (SeData.place の値).
/// </summary>
internal static class SECategory
{
	/// <summary>アプリに同梱</summary>
	internal const int Install = 0;

	/// <summary>外部リソース (ダウンロード)</summary>
	internal const int Download = 1;
}
