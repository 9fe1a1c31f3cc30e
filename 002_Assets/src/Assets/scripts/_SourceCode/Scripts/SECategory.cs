/// <summary>
/// SEの置き場所 (SeData.place の値).
/// <para>Written from its callers (SoundUtility): an SE either ships in the app (loaded with Resources.Load) or is an
/// external resource downloaded later.</para>
/// </summary>
internal static class SECategory
{
	/// <summary>アプリに同梱</summary>
	internal const int Install = 0;

	/// <summary>外部リソース (ダウンロード)</summary>
	internal const int Download = 1;
}
