internal sealed partial class SaveDataManager
{
	internal static SaveData SaveData { get { return saveData; } set { saveData = value; } }
	internal static SaveData Data { get { return saveData; } set { saveData = value; } }
	internal static SaveData Current { get { return saveData; } set { saveData = value; } }
	internal static SaveData CurrentData { get { return saveData; } set { saveData = value; } }
	internal static SaveData LoadedData { get { return saveData; } set { saveData = value; } }
	internal static SaveData SuccessionSaveData { get { return saveData; } }
	internal static SaveData Property_MyUserData { get { return saveData; } }

	internal static void SaveSaveData()
	{
		Save();
	}

	internal static void SaveSetting()
	{
		Save();
	}

	internal static void SaveToFile()
	{
		Save();
	}

	internal static void SetSaveData()
	{
		Save();
	}

	internal static void Serialize()
	{
		Save();
	}

	/// <summary>保持しているデータを新規にする</summary>
	internal static void ClearSaveData()
	{
		Clear();
	}

	/// <summary>セーブファイルを消す</summary>
	internal static void Delete()
	{
		DeleteFile();
	}

	// SaveDataManager.Instance をそのままセーブデータとして読む
	// (EnemyCommonData, MissionCamera: `SaveData d = SaveDataManager.Instance;`, 戦闘の処理: `SaveDataManager.Instance.battleSpeed`)
	public static implicit operator SaveData(SaveDataManager manager)
	{
		return saveData;
	}

	internal BattleSpeed battleSpeed
	{
		get { return saveData.battleSpeed; }
		set { saveData.battleSpeed = value; }
	}

	internal SaveData option
	{
		get { return saveData; }
	}

	internal CameraControll evlatroCameraControll
	{
		get { return saveData.evlatroCameraControll; }
		set { saveData.evlatroCameraControll = value; }
	}

	internal int[] infomationViewFlag
	{
		get { return saveData.infomationViewFlag; }
		set { saveData.infomationViewFlag = value; }
	}
}
