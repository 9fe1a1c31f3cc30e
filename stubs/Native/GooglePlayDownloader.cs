// Stand-in for GooglePlayDownloader (the Google Play OBB expansion-file plugin, not rebuilt): there is no external
// storage and no OBB, so it answers "no expansion path" and fetches nothing.
public static class GooglePlayDownloader
{
	public static string PublicKey { get; private set; }

	public static void Initialize(string publicKey)
	{
		PublicKey = publicKey;
	}

	public static string GetExpansionFilePath()
	{
		return null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return null;
	}

	public static void FetchOBB()
	{
	}
}
