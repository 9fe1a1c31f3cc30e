using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// J8 (master data): DatabaseManager sets every database up from the master data CSV (as the log-in passes it
/// after master/get_masters), writes the encrypted cache, reads it back, answers look-ups; a per-database save
/// with a wrong magic is refused by Database.Load.
/// Waits in tests/pending until DatabaseManager, Database&lt;,&gt; and the databases it generates are in the build;
/// then it moves to tests/Game.Tests.
/// </summary>
public class DatabaseTests : IDisposable
{
	private readonly string dataFolder;

	public DatabaseTests()
	{
		EngineLoop.Reset();
		this.dataFolder = Path.Combine(Path.GetTempPath(), "db-test-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = this.dataFolder;
		// The resident managers are up (Initializer's work, J1): databases refuse to be generated before.
		typeof(Initializer).GetProperty("IsInitializeFinished", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
	}

	public void Dispose()
	{
		if (Directory.Exists(this.dataFolder))
		{
			Directory.Delete(this.dataFolder, true);
		}
	}

	private static string MasterFolder()
	{
		string dir = AppContext.BaseDirectory;
		while (dir != null && !File.Exists(Path.Combine(dir, "Game.csproj")))
		{
			dir = Path.GetDirectoryName(dir);
		}
		return Path.Combine(dir, "002_Assets", "Resources", "Game", "MasterDatas");
	}

	/// <summary>The master versions the server has (master/get_master_versions): one a CSV file.</summary>
	private static Dictionary<string, int> ServerVersions()
	{
		var versions = new Dictionary<string, int>();
		foreach (string path in Directory.GetFiles(MasterFolder(), "*.csv"))
		{
			versions[Path.GetFileNameWithoutExtension(path)] = 1;
		}
		return versions;
	}

	/// <summary>
	/// What master/get_masters hands the log-in for the needed masters: each one's CSV text (empty when the
	/// server has no file for it) and version.
	/// </summary>
	private static void GetMasters(List<string> needs, out Dictionary<string, int> versions, out Dictionary<string, string> masters)
	{
		versions = new Dictionary<string, int>();
		masters = new Dictionary<string, string>();
		foreach (string name in needs)
		{
			string path = Path.Combine(MasterFolder(), name + ".csv");
			versions[name] = 1;
			masters[name] = File.Exists(path) ? File.ReadAllText(path) : string.Empty;
		}
	}

	/// <summary>The log-in's master data step: versions, the needed masters, SetupAll.</summary>
	private static Dictionary<string, int> LogInMasters()
	{
		List<string> needs = DatabaseManager.CheckUpdateAll(ServerVersions());
		Assert.Contains("texts", needs);
		Dictionary<string, int> versions;
		Dictionary<string, string> masters;
		GetMasters(needs, out versions, out masters);
		DatabaseManager.SetupAll(needs, versions, masters);
		return versions;
	}

	private static void AssertLookUps()
	{
		Assert.Equal("：", TextDatabase.Change("C_MENU_COMMON_CORON"));
		Assert.Equal("ブロードソード", Database<ItemDatabase, ItemData>.Get(101).name);
		Assert.Equal("スライム退治", Database<QuestDatabase, QuestData>.Get(1).name);
		Assert.Equal("m_slime", Database<EnemyDatabase, EnemyData>.Get(1).prefab_id);
	}

	[Fact]
	public void SetsUpFromTheServedCsvCachesItAndAnswersLookUps()
	{
		SingletonMonoBehaviour<DatabaseManager>.Initialize();
		Dictionary<string, int> versions = LogInMasters();
		Assert.False(DatabaseManager.IsBusy);
		Assert.True(DatabaseManager.DatabaseAllLoaded);
		AssertLookUps();

		// Up to date now: nothing more is needed from the server.
		Assert.Empty(DatabaseManager.CheckUpdateAll(versions));

		// The cache is on disk, encrypted; the next start reads it back.
		string cache = Path.Combine(DatabaseDefinition.eay(), DatabaseDefinition.eau);
		Assert.True(File.Exists(cache));
		Assert.DoesNotContain("C_MENU_COMMON_CORON", File.ReadAllText(cache));
		DatabaseManager.ClearAllDatabases();
		DatabaseManager.LoadDatabases();
		Assert.True(EngineLoop.RunUntil(() => !DatabaseManager.IsBusy, 10f));
		Assert.True(DatabaseManager.DatabaseAllLoaded);
		AssertLookUps();
	}

	[Fact]
	public void ASavedDatabaseWithAWrongMagicIsRefused()
	{
		SingletonMonoBehaviour<DatabaseManager>.Initialize();
		LogInMasters();

		QuestDatabase quests = SingletonMonoBehaviour<QuestDatabase>.Instance;
		Assert.True(quests.Save());
		Assert.True(quests.Load());

		// The same file written by something else (another magic): refused, and deleted.
		string folder = DatabaseDefinition.GetSaveFolderPath();
		string file = string.Format(DatabaseDefinition.SaveFileNameFormat, quests.DatabaseName).Replace(".db", "_codegen_enc.db");
		SaveUtility.OverrideAppCodeCallback = KeyManager.GetAppCode;
		Assert.True(SaveUtility.Save(folder, file, true, DatabaseDefinition.SaveEncryptKey, DatabaseDefinition.SaveEncryptIV,
			DatabaseDefinition.SaveOption, stream =>
			{
				new BinaryWriter(stream).Write("NOT-A-DATABASE");
				return true;
			}));
		Assert.False(quests.Load());
		Assert.False(File.Exists(Path.Combine(folder, file)));
	}
}
