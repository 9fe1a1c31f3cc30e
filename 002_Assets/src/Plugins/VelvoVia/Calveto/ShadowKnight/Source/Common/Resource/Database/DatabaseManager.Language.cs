/// <summary>
/// DatabaseManager の表示言語 (FontManager が言語ごとのフォントを選ぶのに使う).
/// <para>Written from its caller (FontManager.Load): the display language is the region the data is read for.</para>
/// </summary>
internal partial class DatabaseManager
{
	internal static Region CurrentLanguage
	{
		get { return CurrentRegion; }
	}
}
