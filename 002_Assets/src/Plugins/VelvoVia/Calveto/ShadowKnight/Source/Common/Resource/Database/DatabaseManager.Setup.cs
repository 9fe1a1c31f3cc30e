using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// DatabaseManager の残り半分: キャッシュの読み込み (LoadAllCoroutine), サーバーのマスターデータでのセットアップ (SetupAllCoroutine),
/// 起動前の準備 (InitialPreparationCoroutine) と問い合わせ
/// </summary>
internal partial class DatabaseManager
{
	/// <summary>
	/// すべてのデータベースをキャッシュから読む (キャッシュが無い・版が違うときは読まない)
	/// </summary>
	private IEnumerator LoadAllCoroutine(bool isSetupAll)
	{
		try
		{
			if (IsCacheValid(ManageType.__MT_ALL))
			{
				yield return StartCoroutine(loadCacheDB(ManageType.__MT_ALL, isSetupAll));
			}
			Debug.Log("DatabaseManager LoadAll success=" + _isAllLoadSucccessIfNotUpdate);
		}
		finally
		{
			IsLoading = false;
		}
	}

	/// <summary>
	/// 更新が要るデータベースをサーバーのマスターデータ (CSV, 復号済み) でセットアップし、キャッシュに書く.
	/// ログインは SetupAll のすぐ後に SaveAll を呼ぶので、フレームをまたがずに最後まで進める
	/// </summary>
	private IEnumerator SetupAllCoroutine(List<string> needs, Dictionary<string, int> versions, Dictionary<string, string> datas)
	{
		string failedName = null;
		try
		{
			foreach (IDatabase database in DatabaseInstances)
			{
				string databaseName = database.DatabaseName;
				if (needs.Contains(databaseName) == false)
				{
					continue;
				}
				int version;
				versions.TryGetValue(databaseName, out version);
				string text;
				if (datas.TryGetValue(databaseName, out text) == false)
				{
					Debug.LogWarning("DatabaseManager SetupAll no master data database=" + databaseName);
					text = string.Empty;
				}
				if (database.Setup(text, version) == false)
				{
					failedName = databaseName;
					break;
				}
			}
			if (failedName == null)
			{
				RunProcessAfterAllDatabasesCreated();
				_isAllLoadSucccessIfUpdate = IsAllDatabasesCreated;
				if (_isAllLoadSucccessIfUpdate)
				{
					RunToEnd(saveCacheDB(ManageType.__MT_ALL, false));
				}
			}
		}
		finally
		{
			IsSettingUp = false;
		}
		if (failedName != null)
		{
			DeleteCacheDirectory();
			int index = GetDatabaseIndex(FindDatabase(failedName).GetType());
			FatalError.ErrorDB(ErrorCode.Database_SetupAll, string.Empty + index, "Database SetupAll fail database=" + failedName);
		}
		yield break;
	}

	/// <summary>コルーチンを今のフレームで最後まで進める (中で始めたコルーチンは始めたときに一歩進む)</summary>
	private static void RunToEnd(IEnumerator routine)
	{
		while (routine.MoveNext())
		{
		}
	}

	/// <summary>
	/// 起動前に要るデータベースを用意する: キャッシュがあればそこから、無ければアプリ内 (Resources) の CSV から
	/// </summary>
	private IEnumerator InitialPreparationCoroutine()
	{
		if (IsCacheValid(ManageType.__MT_BEFORE))
		{
			yield return StartCoroutine(loadCacheDB(ManageType.__MT_BEFORE, false));
		}
		if (_isAllLoadSucccessIfNotUpdate == false)
		{
			foreach (Type databaseType in DatabaseDefinition.SnapShotDatabaseTypes)
			{
				yield return StartCoroutine(GetDatabase(databaseType).LocalSetup());
			}
		}
	}

	/// <summary>データベースの種類の番号 (エラー情報用)</summary>
	internal static int GetDatabaseType(Type databaseType)
	{
		return GetDatabaseIndex(databaseType);
	}

	/// <summary>ローカライズ列を選ぶ地域 (未設定なら定義の地域)</summary>
	internal static Region LocalizeRegion
	{
		get { return _backingField == Region.Invalid ? DatabaseDefinition.ConnectRegion : _backingField; }
	}

	/// <summary>接続先・表示言語を選ぶ地域 (マスターデータの地域と同じ)</summary>
	internal static Region ActiveServer
	{
		get { return LocalizeRegion; }
	}

	internal static Region serverRegion
	{
		get { return LocalizeRegion; }
	}

	internal static Region DatabaseLanguage
	{
		get { return LocalizeRegion; }
	}

	/// <summary>マスターデータの地域</summary>
	internal static Region Region
	{
		get { return CurrentRegion; }
	}

	/// <summary>マスターデータの地域 (表示用)</summary>
	internal static Region MasterDBRegion
	{
		get { return LocalizeRegion; }
	}

	/// <summary>読み込み・セーブ・セットアップのどれかをしている</summary>
	internal static bool IsBusy
	{
		get { return IsLoading || IsSaving || IsSettingUp; }
	}

	/// <summary>すべてのデータベースが揃っている</summary>
	internal static bool DatabaseAllLoaded
	{
		get { return IsAllDatabasesCreated; }
	}

	/// <summary>名前でデータベースを取得</summary>
	internal static IDatabase GetDatabaseManager(string databaseName)
	{
		return FindDatabase(databaseName);
	}

	/// <summary>データベースの中身とキャッシュを消す</summary>
	internal static void DeleteDatabases()
	{
		ClearAllDatabases();
		DeleteCacheDirectory();
	}

	/// <summary>地域を定義のものに合わせる</summary>
	internal static void CorrectActiveDatabaseType()
	{
		CurrentRegion = DatabaseDefinition.ConnectRegion;
	}

	/// <summary>キャッシュから読み直す</summary>
	internal static void LoadDatabases()
	{
		StartLoadAll();
	}
}
