internal sealed partial class SaveDataManager
{
	internal static new SaveData Instance { get { return saveData; } set { saveData = value; } }
}
