// Stand-in for NgWordChecker (the native NG-word and font check plugin, not rebuilt): the word list lives in the
// plugin, so no word is NG here; a character the font cannot draw (a control character) is caught and replaced.
// CheckName/CheckString/CheckUsedFont return the text to use; GetResult/GetResult2 tell whether the last check hit.
public static class NgWordChecker
{
	private static bool lastNgWord;
	private static bool lastUnusedFont;

	/// <summary>Name check: the name to use (NG words masked).</summary>
	public static string CheckName(string text)
	{
		lastNgWord = false;
		return text;
	}

	/// <summary>Comment check: the text to use (NG words masked).</summary>
	public static string CheckString(string text)
	{
		lastNgWord = false;
		return text;
	}

	/// <summary>Whether the last CheckName/CheckString found an NG word.</summary>
	public static bool GetResult()
	{
		return lastNgWord;
	}

	/// <summary>Font check: the text with the characters the font cannot draw replaced by a space.</summary>
	public static string CheckUsedFont(string text)
	{
		lastUnusedFont = false;
		if (text == null)
		{
			return null;
		}
		char[] chars = text.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (char.IsControl(chars[i]))
			{
				chars[i] = ' ';
				lastUnusedFont = true;
			}
		}
		return new string(chars);
	}

	/// <summary>Whether the last CheckUsedFont found a character the font cannot draw.</summary>
	public static bool GetResult2()
	{
		return lastUnusedFont;
	}
}
