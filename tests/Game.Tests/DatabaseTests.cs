using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Master data, through the game as the player starts it: before log-in the texts come from the app's own
/// CSV (DatabaseManager.InitialPreparation); the log-in sets every database up from the CSV the server stand-in
/// serves (a fresh server's version list names every master, those with no CSV too), writes the encrypted cache, and
/// the look-ups answer; a saved database with a wrong magic is refused; the next start reads the cache and asks the
/// server for no master that did not change.
/// </summary>
public class DatabaseTests
{
	/// <summary>Starts the game on the server stand-in, reads the title, taps its start and waits for the masters.</summary>
	private static void LogIn(GameServerProcess server)
	{
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f), PlayerScene.Show());

		// 起動前: テキストはアプリ内の CSV から (タイトルの端末警告が読むもの)
		Assert.Equal("ご注意", TextDatabase.Change("C_DIALOG_NASTY_MODEL_TITLE"));
		Assert.False(DatabaseManager.DatabaseAllLoaded);

		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => DatabaseManager.DatabaseAllLoaded && !DatabaseManager.IsBusy, 60f));
	}

	[Fact]
	public void LogInSetsUpFromTheServedCsvCachesItAnswersLookUpsAndRefusesABadSaveAndTheNextStartReadsTheCache()
	{
		using (var server = new GameServerProcess())
		{
			// a fresh server's first client: the version list names the masters with no CSV too
			using (var log = new MenuATests.LogCapture())
			{
				LogIn(server);
				Assert.DoesNotContain("CheckUpdateAll not found", log.Text);
			}

			Assert.Equal("：", TextDatabase.Change("C_MENU_COMMON_CORON"));
			Assert.Equal("ブロードソード", Database<ItemDatabase, ItemData>.Get(101).name);
			Assert.Equal("スライム退治", Database<QuestDatabase, QuestData>.Get(1).name);
			Assert.Equal("m_slime", Database<EnemyDatabase, EnemyData>.Get(1).prefab_id);
			Assert.NotEqual(DatabaseDefinition.LocalVersion, SingletonMonoBehaviour<TextDatabase>.Instance.DatabaseVersion);

			// 改行が CRLF の CSV も同じに読む (引用符で終わる行、区切りで終わる行の末尾の空の列)
			var rows = CsvUtility.AnalyzeListListString("#,id,name,\r\n@,1,\"a,b\"\r\n");
			Assert.NotNull(rows);
			Assert.Equal(new[] { "#", "id", "name", "" }, rows[0]);
			Assert.Equal(new[] { "@", "1", "a,b" }, rows[1]);

			// 暗号化されたキャッシュ: 平文のキーは読めない
			string cache = Path.Combine(DatabaseDefinition.GetCacheDirectoryPath(), DatabaseDefinition.AllInOneDatabasePath);
			Assert.True(File.Exists(cache));
			Assert.DoesNotContain("C_MENU_COMMON_CORON", File.ReadAllText(cache));

			// ログインが保存したデータベースは読める; 同じファイルを別物 (違うマジック) で書き直すと読まずに消す
			QuestDatabase quests = SingletonMonoBehaviour<QuestDatabase>.Instance;
			Assert.True(quests.Load());
			string folder = DatabaseDefinition.GetSaveFolderPath();
			string file = string.Format(DatabaseDefinition.SaveFileNameFormat, quests.DatabaseName).Replace(".db", "_codegen_enc.db");
			Assert.True(File.Exists(Path.Combine(folder, file)));
			Assert.True(SaveUtility.Save(folder, file, true, DatabaseDefinition.SaveEncryptKey, DatabaseDefinition.SaveEncryptIV,
				DatabaseDefinition.SaveOption, stream =>
				{
					new BinaryWriter(stream).Write("NOT-A-DATABASE");
					return true;
				}));
			Assert.False(quests.Load());
			Assert.False(File.Exists(Path.Combine(folder, file)));

			// 次の起動 (同じデータフォルダ): キャッシュを読み、版の同じマスターは受け取らない (キャッシュを書き直さない)
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "CharacterMakeContent", 30f));
			System.DateTime written = new System.DateTime(2020, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
			File.SetLastWriteTimeUtc(cache, written);
			string data = Application.persistentDataPath;
			EngineLoop.Reset();
			Application.persistentDataPath = data;
			PlayerScene.Load();
			Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
			Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
			Assert.True(EngineLoop.RunUntil(() => ContentManager.NowContentId == "CharacterMakeContent", 60f), PlayerScene.Show());
			Assert.Equal(written, File.GetLastWriteTimeUtc(cache));
			Assert.Equal("ブロードソード", Database<ItemDatabase, ItemData>.Get(101).name);
		}

		// 次のテストには起動し直したタイトルを渡す (ゲームはこの実行のサーバーを離れた)
		Game.Start();
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 30f));
	}
}
