// Stand-in for SaveClipboard (the native copy-to-clipboard plugin, not rebuilt): keeps the copied text.
public static class SaveClipboard
{
	/// <summary>The text last copied.</summary>
	public static string Text { get; private set; }

	/// <summary>Copies the text; 0 when it went to the clipboard.</summary>
	public static int SaveTextClpboard(string text)
	{
		Text = text;
		return 0;
	}
}
