internal sealed partial class SaveDataManager
{
	internal static SaveData settings { get { return saveData; } }

	internal static void SaveProcess()
	{
		Save();
	}
}
