/// <summary>
/// DatabaseManager の表示言語 (FontManager が言語ごとのフォントを選ぶのに使う).
/// </summary>
internal partial class DatabaseManager
{
	internal static Region CurrentLanguage
	{
		get { return CurrentRegion; }
	}
}
