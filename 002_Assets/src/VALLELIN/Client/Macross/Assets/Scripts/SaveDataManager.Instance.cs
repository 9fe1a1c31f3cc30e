// SaveDataManager's other half (missing from the first commit, written from its callers): the settings screens,
// the home and event cameras and the battle read the save data as SaveDataManager.Instance (a copy, as saveData
// gives) and store it back by assigning it.
internal sealed partial class SaveDataManager
{
	internal static new SaveData Instance { get { return saveData; } set { saveData = value; } }
}
