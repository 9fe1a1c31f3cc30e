/*
 * Keeps one in-memory SaveData for the process and moves it to and from an encrypted binary file
 * through SaveUtility. Load runs once when the singleton initializes. Its callback deserializes
 * the file with BinaryFormatter and stores the result through the saveData setter. If loading
 * fails, Clear puts a fresh SaveData.Create instance in place, and OptionSetup then pushes the
 * sound options to SoundManager. The saveData getter and setter both pass through Clone(), while
 * SaveDataOnlyForOptionAccess returns the stored reference itself.
 */
using UnityEngine;
using System.IO;
using Zenvitia.Util;
using System.Runtime.Serialization;

internal sealed partial class SaveDataManager : SingletonMonoBehaviour<SaveDataManager> {

	private static readonly string SAVE_FILE_PATH = "game.sav";

	internal SaveDataManager() : base(false) {
	}

	private static SaveData currentSaveData;

	protected override void OnInitialize() {
		ResidentRoot.Add(this);
		// 起動時にも一度ロードを行う
		Load();
	}

	internal static SaveData saveData {

		set {
			// value must not be null. The stored object is the result of Clone(), not the caller's
			// reference.
			currentSaveData = value.Clone() as SaveData;
		}

		get {
			// Throws if nothing has been stored yet. Load always stores something, through either
			// the callback or Clear.
			return currentSaveData.Clone() as SaveData;
		}
	}


	internal static SaveData SaveDataOnlyForOptionAccess {

		get {
			// クローンでないものを返す危険性のあるプロパティ(アクセスは注意)
			return currentSaveData;
		}
	}

	/// <summary>
	/// 保持しているデータを初期化して、新規で作成する
	/// </summary>
	internal static void Clear() {
		currentSaveData = SaveData.Create();
	}
	
	/// <summary>
	/// 現在のセーブデータファイルを削除する
	/// </summary>
	internal static void DeleteFile() {
		Debug.Log( "SaveDataManager.DeleteFile" );
		SaveUtility.DeleteFile(
			SaveUtility.CurrnetFolder,
			SAVE_FILE_PATH);
	}

	// セーブ時処理
	private static SaveUtility.CallbackSaveLoad saveCallback = new SaveUtility.CallbackSaveLoad(saveLoadSaveData);

	// ロード時処理
	private static SaveUtility.CallbackSaveLoad loadCallback = new SaveUtility.CallbackSaveLoad(loadLoadSaveData);

	// セーブ情報
	internal static void Save() {

		// SaveUtilityを使ってセーブデータを保存する
		SaveDataManager.GetInstance();
		
		// 暗号化キーのゲッター関数を登録
		SaveUtility.EncryptPassGetter = KeyManager.SaveFileEncryptPassword;
		
		// セーブファイルパス
		string folderPath = SaveUtility.CurrnetFolder;

		// セーブファイル名
		string fileName = SAVE_FILE_PATH;

		// 保存時に暗号化する場合はTrueを渡す
		bool encrypt = true;

		// 保存処理
		bool result = SaveUtility.SaveFile(
			folderPath,
			fileName,
			encrypt,
			saveCallback
		);

 		if (!result) {
			// セーブエラー
			FatalError.Push(ErrorCode.SaveDataManager_Save_Etc, null, "SaveData save fail");
		}
	}

	// ロード
	internal static void Load() {

		// SaveUtilityを使ってセーブデータをロードする
		SaveDataManager.GetInstance();
		
		// 暗号化キーのゲッター関数を登録
		SaveUtility.EncryptPassGetter = KeyManager.SaveFileEncryptPassword;
		
		// セーブファイルパス
		string folderPath = SaveUtility.CurrnetFolder;

		// セーブファイル名
		string fileName = SAVE_FILE_PATH;

		// ロード時に暗号化を解除する場合はTrue
		bool encrypt = true;

		// ロード処理
		bool result = SaveUtility.LoadFile(
			folderPath,
			fileName,
			encrypt,
			loadCallback
		);

		// A failed read is not reported as a fatal error. A new default SaveData replaces whatever
		// was held.
		if( !result ) {
			Debug.LogWarning( "SaveData load fail" );
			// セーブデータが読めていないので、エラーにしてもしょうがない
			
			// できるだけ新規でデータを作る
			Clear();
		}
		// Runs after both outcomes, so SoundManager always receives settings from the data now
		// held.
		OptionSetup();
	}
	
	internal static void OptionSetup()
	{
		SaveDataManager.GetInstance();
		currentSaveData.UpdateOptions();
	}

	// セーブ要求コールバック
	private static bool saveLoadSaveData(Stream saveStream) {

		// 保存データのシリアライズ
		IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		// Serializes the value returned by the getter. Changes made to an earlier getter result
		// are written only if they were assigned back through the setter.
		SaveData sd = saveData;
		bf.Serialize(saveStream, sd);
		Debug.Log("SaveData save success version=0x" + sd.version.ToString("X") + "\n" + sd);
		return true;
	}

	private static bool loadLoadSaveData(Stream loadStream) {

		IFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		// A stream whose root object is not a SaveData throws InvalidCastException here.
		SaveData loadSavedata = (SaveData)bf.Deserialize(loadStream);
		saveData = loadSavedata;
		Debug.Log("SaveData load success version=0x" + loadSavedata.version.ToString("X") + "\n" + loadSavedata);
		return true;
	}
}
