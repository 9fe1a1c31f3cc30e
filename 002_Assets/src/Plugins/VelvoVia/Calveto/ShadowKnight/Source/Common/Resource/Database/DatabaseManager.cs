/*
 * Creates one database object per type in DatabaseDefinition.DatabaseTypes at initialization,
 * keeps them in DatabaseInstances in that order, and runs whole-set operations over them: save,
 * load, clear, version checks and a post-creation hook. Save, load and setup start coroutines on
 * the singleton, and shared static flags let only one of them run at a time. A binary cache file
 * per ManageType holds the app version string followed by each database's cached data in
 * type-array order. A cache load that finds a different version deletes that file. Region and
 * progress values are static and are set by InitializeManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

internal partial class DatabaseManager : SingletonMonoBehaviour<DatabaseManager>
{
	/// <summary>
	/// Chooses what ResolveCacheInfo returns: __MT_BEFORE gives the snapshot type list and the
	/// before-starting path, __MT_ALL gives every database type and the all-in-one path.
	/// </summary>
	private enum ManageType
	{
		__MT_BEFORE,
		__MT_ALL
	}

	private static Region _backingField;

	/// <summary>
	/// Set by IsCacheValid and LoadCacheCoroutine; it is true after a matching cache header or a
	/// completed cache load.
	/// </summary>
	private bool _isAllLoadSucccessIfNotUpdate;

	/// <summary>
	/// SaveCacheCoroutine deletes its cache file at the end unless this is true.
	/// </summary>
	private bool _isAllLoadSucccessIfUpdate;

	private static float progressStart;

	private static float progressEnd;

	private static bool isLoading;

	private static bool isSaving;

	private static bool isSettingUp;

	private static bool isAllDatabasesCreated;

	/// <summary>
	/// Filled by GenerateDatabase through the singleton Instance, in DatabaseTypes order; a type
	/// that fails to generate is left out, so later entries shift down by one.
	/// </summary>
	private List<IDatabase> DatabaseInstances = new List<IDatabase>();

	internal DatabaseManager() : base(false)
	{
	}

	internal static float ProgressStart
	{
		get
		{
			return progressStart;
		}
		private set
		{
			progressStart = value;
		}
	}

	internal static float ProgressEnd
	{
		get
		{
			return progressEnd;
		}
		private set
		{
			progressEnd = value;
		}
	}

	/// <summary>
	/// Flags, progress range and region are set before any database is generated. The log line
	/// reads CurrentRegion through its getter, so an Invalid ConnectRegion is reported as a fatal
	/// error here.
	/// </summary>
	protected virtual void InitializeManager()
	{
		ResidentRoot.Add(SingletonMonoBehaviour<DatabaseManager>.Instance);
		IsLoading = false;
		IsSaving = false;
		IsSettingUp = false;
		IsAllDatabasesCreated = false;
		ProgressStart = 0f;
		ProgressEnd = 1f;
		CurrentRegion = DatabaseDefinition.ConnectRegion;
		Debug.Log("DatabaseManager REGION=[" + CurrentRegion + "]");
		Debug.Log("- AllManager");
		System.Type[] databaseTypes = DatabaseDefinition.DatabaseTypes;
		foreach (System.Type managerType in databaseTypes)
		{
			CreateManager(managerType);
		}
		SetupAfterGenerate();
	}

	/// <summary>
	/// Both ref values come from DatabaseDefinition; cachePath is the cache directory joined with
	/// the file name for the chosen ManageType.
	/// </summary>
	private void ResolveCacheInfo(ManageType manageType, ref string cachePath, ref System.Type[] databaseTypes)
	{
		string cacheFile = string.Empty;
		if (manageType == ManageType.__MT_BEFORE)
		{
			cacheFile = DatabaseDefinition.BeforeStartingDatabasePath;
			databaseTypes = DatabaseDefinition.SnapShotDatabaseTypes;
		}
		else
		{
			cacheFile = DatabaseDefinition.AllInOneDatabasePath;
			databaseTypes = DatabaseDefinition.DatabaseTypes;
		}
		cachePath = Utility.PathCombine(DatabaseDefinition.GetCacheDirectoryPath(), cacheFile);
	}

	/// <summary>
	/// Caching is off when any local-data or no-update flag is set. Otherwise only the leading
	/// version string is read and compared with NetworkDefinition.Version. A missing file, a null
	/// decode result, a version mismatch or any exception (logged) gives false.
	/// </summary>
	private bool IsCacheValid(ManageType manageType)
	{
		if (DatabaseDefinition.IsLocalText || DatabaseDefinition.IsLocalExternalResourceVersion || DatabaseDefinition.IsNotUpdateMasterData)
		{
			_isAllLoadSucccessIfNotUpdate = false;
			return false;
		}
		string cachePath = string.Empty;
		System.Type[] databaseTypes = null;
		ResolveCacheInfo(manageType, ref cachePath, ref databaseTypes);
		_isAllLoadSucccessIfNotUpdate = false;
		if (File.Exists(cachePath))
		{
			using (FileStream fileStream = File.Open(cachePath, FileMode.Open))
			{
				using (MemoryStream memoryStream = SaveUtility.DecodeCommonFile(fileStream))
				{
					try
					{
						if (memoryStream != null)
						{
							// ReadString reads the length-prefixed string that
							// BinaryWriter.Write(string) produces in SaveCacheCoroutine, so only
							// the header is checked and no database data is read.
							BinaryReader binaryReader = new BinaryReader(memoryStream);
							string cacheVersion = binaryReader.ReadString();
							if (NetworkDefinition.Version == cacheVersion)
							{
								_isAllLoadSucccessIfNotUpdate = true;
							}
							else
							{
								Debug.LogError("Cache Version is invalid : appVer(" + NetworkDefinition.Version + ") cacheVer(" + cacheVersion + ")");
							}
						}
					}
					catch (Exception e) { Debug.LogError(e); }
				}
			}
		}
		return _isAllLoadSucccessIfNotUpdate;
	}

	/// <summary>
	/// The full cache path from ResolveCacheInfo goes to StartLoadFile. After the version header,
	/// each listed database reads its own section with ReadCache, so the order must match
	/// SaveCacheCoroutine exactly: for types [A, B] the file holds version, A's data, then B's
	/// data.
	/// </summary>
	private IEnumerator LoadCacheCoroutine(ManageType manageType, bool isNeedProgress)
	{
		string cacheFile = string.Empty;
		System.Type[] databases = null;
		ResolveCacheInfo(manageType, ref cacheFile, ref databases);
		// The outer finally runs when the iterator finishes or an exception leaves it. It deletes
		// the cache file whenever the flag is false at that point, for example after a version
		// mismatch.
		try
		{
			SaveLoadStreamData sld = new SaveLoadStreamData();
			try
			{
				sld.Initialize();
				sld.FileType = SaveDevice.StreamFileType.Common;
				yield return StartCoroutine(sld.StartLoadFile(cacheFile, false));
				// If Data is not a MemoryStream, the as cast gives null, the BinaryReader
				// constructor throws, and control leaves through both finally blocks.
				MemoryStream memoryStream = sld.Data as MemoryStream;
				BinaryReader fileReader = new BinaryReader(memoryStream);
				string loadVer = fileReader.ReadString();
				if (NetworkDefinition.Version == loadVer)
				{
					System.Type[] array = databases;
					foreach (System.Type databaseType in array)
					{
						IDatabase managerData = GetDatabase(databaseType);
						if (managerData != null)
						{
							managerData.ReadCache(fileReader);
							// With isNeedProgress the loop yields once per database, which spreads
							// the reads over frames.
							if (isNeedProgress)
							{
								yield return 0;
							}
						}
					}
					// The post-creation hook runs only after every section has been read, and the
					// success flag is set only after the hook returns.
					RunProcessAfterAllDatabasesCreated();
					_isAllLoadSucccessIfNotUpdate = true;
				}
				else
				{
					_isAllLoadSucccessIfNotUpdate = false;
				}
			}
			finally
			{
				sld.Term();
			}
		}
		finally
		{
			if (!_isAllLoadSucccessIfNotUpdate)
			{
				deleteCacheDB(manageType);
			}
		}
	}

	/// <summary>
	/// Writes the version header, then each listed database's WriteCache in type-array order, into
	/// a memory stream, and hands that stream to StartSaveFile. This is the layout that
	/// LoadCacheCoroutine expects.
	/// </summary>
	private IEnumerator SaveCacheCoroutine(ManageType manageType, bool isNeedProgress)
	{
		string cacheFile = string.Empty;
		System.Type[] databases = null;
		ResolveCacheInfo(manageType, ref cacheFile, ref databases);
		// The outer finally deletes the cache file unless _isAllLoadSucccessIfUpdate is true, and
		// this also happens when an exception leaves the iterator.
		try
		{
			SaveLoadStreamData sld = new SaveLoadStreamData();
			try
			{
				sld.Initialize();
				sld.FileType = SaveDevice.StreamFileType.Common;
				sld.CloseStreamMode = SaveLoadStreamData.CloseStreamType.Manual;
				MemoryStream memoryStream = new MemoryStream();
				BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
				binaryWriter.Write(NetworkDefinition.Version);
				System.Type[] array = databases;
				foreach (System.Type databaseType in array)
				{
					IDatabase managerData = GetDatabase(databaseType);
					if (managerData != null)
					{
						managerData.WriteCache(binaryWriter);
						if (isNeedProgress)
						{
							yield return 0;
						}
					}
				}
				sld.Data = memoryStream;
				yield return StartCoroutine(sld.StartSaveFile(cacheFile, false));
			}
			finally
			{
				sld.Term();
			}
		}
		finally
		{
			if (!_isAllLoadSucccessIfUpdate)
			{
				deleteCacheDB(manageType);
			}
		}
	}

	/// <summary>
	/// Does nothing under the same flags that turn caching off in IsCacheValid. A missing file is
	/// skipped, and errors during deletion are swallowed.
	/// </summary>
	private void DeleteCacheFile(ManageType manageType)
	{
		if (DatabaseDefinition.IsLocalText || DatabaseDefinition.IsLocalExternalResourceVersion || DatabaseDefinition.IsNotUpdateMasterData)
		{
			return;
		}
		string cachePath = string.Empty;
		System.Type[] databaseTypes = null;
		ResolveCacheInfo(manageType, ref cachePath, ref databaseTypes);
		try
		{
			if (File.Exists(cachePath))
			{
				File.Delete(cachePath);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Calls the type's static Initialize member through reflection, public or not and including
	/// inherited statics. The result must be an IDatabase, and the MonoBehaviour cast requires it
	/// to be a component, which is then parented under the manager. Any failure, including a null
	/// result, is caught and reported through FatalError.ErrorDB together with the type.
	/// </summary>
	private void GenerateDatabase(System.Type databaseType)
	{
		try
		{
			BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
			IDatabase database = databaseType.InvokeMember("Initialize", flags, null, null, null) as IDatabase;
			if (database == null)
			{
				throw new Exception("DatabaseManager generate fail null type=" + databaseType);
			}
			SingletonMonoBehaviour<DatabaseManager>.Instance.DatabaseInstances.Add(database);
			// The logged index is the new entry's position in DatabaseInstances, for example 0 for
			// the first database generated.
			Debug.Log("generate [" + (SingletonMonoBehaviour<DatabaseManager>.Instance.DatabaseInstances.Count - 1) + "] database=" + database.DatabaseName);
			((MonoBehaviour)database).transform.parent = SingletonMonoBehaviour<DatabaseManager>.Instance.transform;
		}
		catch (Exception e)
		{
			FatalError.ErrorDB(ErrorCode.Database_Initialize, null, "generate fail type=" + databaseType + " e=" + e);
		}
	}

	private void SetupAfterGenerate()
	{
	}

	private void CreateManager(System.Type managerType)
	{
		GenerateDatabase(managerType);
	}

	/// <summary>
	/// The getter reports Region.Invalid through FatalError.ErrorDB but still returns the stored
	/// value.
	/// </summary>
	internal static Region CurrentRegion
	{
		get
		{
			if (_backingField == Region.Invalid)
			{
				FatalError.ErrorDB(ErrorCode.Database_Initialize, null, "not set region");
			}
			return _backingField;
		}
		private set
		{
			_backingField = value;
		}
	}

	/// <summary>
	/// Only types listed in DatabaseTypes are looked up, by reading their static Instance property
	/// through reflection. An unlisted type, a null or non-IDatabase result, or a reflection
	/// failure all end in a thrown exception.
	/// </summary>
	internal static IDatabase FindDatabase(System.Type databaseType)
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		IDatabase result = null;
		if (System.Array.IndexOf(DatabaseDefinition.DatabaseTypes, databaseType) >= 0)
		{
			try
			{
				BindingFlags flags = BindingFlags.GetProperty | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
				result = databaseType.InvokeMember("Instance", flags, null, null, null) as IDatabase;
			}
			catch (Exception e)
			{
				throw new Exception("database not found type=[" + databaseType + "] e=" + e);
			}
		}
		if (result == null)
		{
			throw new Exception("database not found type=[" + databaseType + "]");
		}
		return result;
	}

	internal static IDatabase GetDatabase(System.Type databaseType)
	{
		return FindDatabase(databaseType);
	}

	/// <summary>
	/// Searches DatabaseInstances in order by DatabaseName. The first match wins, and no match
	/// throws.
	/// </summary>
	internal static IDatabase FindDatabase(string databaseName)
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		IDatabase result = null;
		foreach (IDatabase managerData in SingletonMonoBehaviour<DatabaseManager>.Instance.DatabaseInstances)
		{
			if (managerData.DatabaseName == databaseName)
			{
				result = managerData;
				break;
			}
		}
		if (result == null)
		{
			throw new Exception("database not found name=[" + databaseName + "]");
		}
		return result;
	}

	internal static IDatabase GetDatabase(string databaseName)
	{
		return FindDatabase(databaseName);
	}

	/// <summary>
	/// Returns the type's position in DatabaseTypes, or -1 after logging an error.
	/// RunProcessAfterAllDatabasesCreated uses this index as its error code.
	/// </summary>
	internal static int GetDatabaseIndex(System.Type databaseType)
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		int index = System.Array.IndexOf(DatabaseDefinition.DatabaseTypes, databaseType);
		if (index < 0)
		{
			Debug.LogError("database not found type=[" + databaseType + "]");
		}
		return index;
	}

	internal static bool IsLoading
	{
		get
		{
			return isLoading;
		}
		private set
		{
			isLoading = value;
		}
	}

	internal static bool IsSaving
	{
		get
		{
			return isSaving;
		}
		private set
		{
			isSaving = value;
		}
	}

	internal static bool IsSettingUp
	{
		get
		{
			return isSettingUp;
		}
		private set
		{
			isSettingUp = value;
		}
	}

	internal static bool IsAllDatabasesCreated
	{
		get
		{
			return isAllDatabasesCreated;
		}
		private set
		{
			isAllDatabasesCreated = value;
		}
	}

	/// <summary>
	/// Save, load and setup share one guard: starting any of them while another is flagged is
	/// reported as a fatal error.
	/// </summary>
	private static void CheckNotInProgress()
	{
		if (IsLoading || IsSaving || IsSettingUp)
		{
			FatalError.ErrorDB(ErrorCode.Database_OperationAll, null, "PreProcessAll fail is already in progress");
		}
	}

	private static void PreCheckAll()
	{
		CheckNotInProgress();
	}

	/// <summary>
	/// The flag is raised before the coroutine starts, so a second call in the same frame is
	/// rejected by CheckNotInProgress.
	/// </summary>
	internal static void StartSaveAll()
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		CheckNotInProgress();
		IsSaving = true;
		SingletonMonoBehaviour<DatabaseManager>.Instance.StartCoroutine(SingletonMonoBehaviour<DatabaseManager>.Instance.SaveAllCoroutine());
	}

	/// <summary>
	/// Saves one database per frame in DatabaseInstances order; IsSaving is cleared only after the
	/// last one.
	/// </summary>
	private IEnumerator SaveAllCoroutine()
	{
		foreach (IDatabase manager in DatabaseInstances)
		{
			manager.Save();
			yield return 0;
		}
		IsSaving = false;
	}

	internal static void SaveAll()
	{
		StartSaveAll();
	}

	private IEnumerator SaveAllProcess()
	{
		return SaveAllCoroutine();
	}

	internal static void StartLoadAll()
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		CheckNotInProgress();
		IsLoading = true;
		SingletonMonoBehaviour<DatabaseManager>.Instance.StartCoroutine(SingletonMonoBehaviour<DatabaseManager>.Instance.LoadAllCoroutine(false));
	}

	internal static void LoadAll()
	{
		StartLoadAll();
	}

	private IEnumerator LoadAllProcess(bool isSetupAll)
	{
		return LoadAllCoroutine(isSetupAll);
	}

	/// <summary>
	/// Deletes the whole cache directory recursively, which covers the cache files for both
	/// ManageType values.
	/// </summary>
	internal static void DeleteCacheDirectory()
	{
		Debug.Log("DatabaseManager.ClearCache");
		string path = DatabaseDefinition.GetCacheDirectoryPath();
		if (Directory.Exists(path))
		{
			Directory.Delete(path, true);
		}
	}

	internal static void ClearCache()
	{
		DeleteCacheDirectory();
	}

	/// <summary>
	/// Clears each database and lowers IsAllDatabasesCreated, which stays false until
	/// RunProcessAfterAllDatabasesCreated succeeds again.
	/// </summary>
	internal static void ClearAllDatabases()
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		foreach (IDatabase managerData in SingletonMonoBehaviour<DatabaseManager>.Instance.DatabaseInstances)
		{
			managerData.Clear();
		}
		IsAllDatabasesCreated = false;
	}

	internal static void DumpLogAllDatabases()
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		foreach (IDatabase managerData in SingletonMonoBehaviour<DatabaseManager>.Instance.DatabaseInstances)
		{
			managerData.DumpLog();
		}
	}

	/// <summary>
	/// Rules are checked in order. No-update mode never asks for an update. A TextDatabase or
	/// ExternalResourceVersionDatabase is skipped under its own local flag, matched by exact
	/// runtime type, so subclasses are not skipped. Otherwise any difference counts: current 3 with
	/// check 4, or current 5 with check 4, both return true.
	/// </summary>
	protected static bool IsUpdateNeeded(IDatabase database, int currentVersion, int checkVersion)
	{
		if (DatabaseDefinition.IsNotUpdateMasterData)
		{
			return false;
		}
		if ((DatabaseDefinition.IsLocalText && database.GetType() == typeof(TextDatabase)) || (DatabaseDefinition.IsLocalExternalResourceVersion && database.GetType() == typeof(ExternalResourceVersionDatabase)))
		{
			return false;
		}
		return currentVersion != checkVersion;
	}

	/// <summary>
	/// Returns the names of the databases that need an update. A name missing from versions is
	/// logged and counted unless no-update mode is on. For example, with versions {"A":2}, database
	/// A at version 2 and database B, only "B" is returned.
	/// </summary>
	internal static List<string> CheckUpdateAll(Dictionary<string, int> versions)
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		List<string> needs = new List<string>();
		foreach (IDatabase managerData in SingletonMonoBehaviour<DatabaseManager>.Instance.DatabaseInstances)
		{
			string databaseName = managerData.DatabaseName;
			if (!versions.ContainsKey(databaseName))
			{
				Debug.LogError("CheckUpdateAll not found database=" + databaseName);
				if (!DatabaseDefinition.IsNotUpdateMasterData)
				{
					needs.Add(databaseName);
				}
				continue;
			}
			int checkVersion = versions[databaseName];
			bool isNeed = IsUpdateNeeded(managerData, managerData.DatabaseVersion, checkVersion);
			if (isNeed)
			{
				needs.Add(databaseName);
			}
			Debug.Log("Database CheckUpdate [" + databaseName + "] DatabaseVersion=" + managerData.DatabaseVersion + " check=" + checkVersion + " need=" + isNeed);
		}
		return needs;
	}

	/// <summary>
	/// Raises IsSettingUp before starting the setup coroutine; needs, versions and datas are passed
	/// on unchanged.
	/// </summary>
	internal static void SetupAll(List<string> needs, Dictionary<string, int> versions, Dictionary<string, string> datas)
	{
		SingletonMonoBehaviour<DatabaseManager>.GetInstance();
		CheckNotInProgress();
		IsSettingUp = true;
		SingletonMonoBehaviour<DatabaseManager>.Instance.StartCoroutine(SingletonMonoBehaviour<DatabaseManager>.Instance.SetupAllCoroutine(needs, versions, datas));
	}

	internal IEnumerator InitialPreparation()
	{
		return InitialPreparationCoroutine();
	}

	internal static void ClearAll()
	{
		ClearAllDatabases();
	}

	internal static void DumpLogAll()
	{
		DumpLogAllDatabases();
	}

	/// <summary>
	/// Runs every database's hook in list order; a hook that throws is logged and the rest still
	/// run. Only the first failure's DatabaseTypes index is kept, so if the databases at indexes 1
	/// and 3 fail, the error code is "1". Any failure deletes the whole cache directory before the
	/// fatal error, and IsAllDatabasesCreated becomes true only when every hook succeeds.
	/// </summary>
	private void RunProcessAfterAllDatabasesCreated()
	{
		Debug.Log("CallProcessAfterAllDatabasesCreated");
		bool isSuccess = true;
		int failedIndex = -1;
		foreach (IDatabase databaseInstance in DatabaseInstances)
		{
			string databaseName = databaseInstance.DatabaseName;
			try
			{
				databaseInstance.ProcessAfterAllDatabasesCreated();
			}
			catch (Exception e)
			{
				Debug.LogError("Database fail ProcessAfterAllDatabasesCreated database=" + databaseName + " e=" + e);
				if (isSuccess)
				{
					failedIndex = GetDatabaseIndex(databaseInstance.GetType());
				}
				isSuccess = false;
			}
		}
		if (!isSuccess)
		{
			DeleteCacheDirectory();
			string errorCode = string.Empty + failedIndex;
			FatalError.ErrorDB(ErrorCode.Database_CallProcessAfterAllDatabasesCreated, errorCode, "Database CallProcessAfterAllDatabasesCreated fail");
		}
		else
		{
			IsAllDatabasesCreated = true;
		}
	}

	private void CallProcessAfterAllDatabasesCreated()
	{
		RunProcessAfterAllDatabasesCreated();
	}

	protected override void OnInitialize()
	{
		InitializeManager();
	}

	private void getCacheDBInfo(ManageType manageType, ref string cachePath, ref System.Type[] databaseTypes)
	{
		ResolveCacheInfo(manageType, ref cachePath, ref databaseTypes);
	}

	private IEnumerator loadCacheDB(ManageType manageType, bool isNeedProgress)
	{
		return LoadCacheCoroutine(manageType, isNeedProgress);
	}

	private IEnumerator saveCacheDB(ManageType manageType, bool isNeedProgress)
	{
		return SaveCacheCoroutine(manageType, isNeedProgress);
	}

	private void deleteCacheDB(ManageType manageType)
	{
		DeleteCacheFile(manageType);
	}
}
