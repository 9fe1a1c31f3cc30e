// SaveDataManager names used by the start part's callers (ExternalResourceManager.InitializeLoadCheck saves after
// clearing the first-download flag; PreloadManager reads the graphics setting from "settings").
internal sealed partial class SaveDataManager
{
	internal static SaveData settings { get { return saveData; } }

	internal static void SaveProcess()
	{
		Save();
	}
}
