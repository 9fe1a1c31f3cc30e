// External resources: at log-in the game's first download fetches the resource archive from the server stand-in
// (HttpDownloaderRange), checks its size and CRC32, unpacks it into the external resource folder, and a pack from it is
// read by ExternalResourceManager.FunctionalLoad after its checks (magic, system version, size, list MD5, data MD5).
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

public class ExternalResourceTests
{
	/// <summary>Writes a pack the way ExternalResourceUtility.LoadList and ExternalResourceManager.ReadFromPack read it.</summary>
	private static byte[] MakePack(string name, byte[] content, int magic = 0x50424241, int systemVersion = 1, int sizeDelta = 0, bool breakMd5 = false)
	{
		var list = new MemoryStream();
		var listWriter = new BinaryWriter(list);
		listWriter.Write(1);
		listWriter.Write(0);
		listWriter.Write((long)content.Length);
		listWriter.Write(1);
		byte[] path = Encoding.UTF8.GetBytes(name);
		listWriter.Write(path.Length);
		listWriter.Write(path);
		byte[] encodedList = EncryptUtility.Encode(list.ToArray(), EncryptUtility.EncryptType.XorWithChangeSeed, EncryptUtility.CheckType.Md5, EncryptUtility.CompressType.Non, KeyManager.TemporaryPrefKey);
		byte[] md5 = EncryptUtility.GetMD5HashFromByteArray(content);
		if (breakMd5)
		{
			md5[0] ^= 1;
		}
		var pack = new MemoryStream();
		var writer = new BinaryWriter(pack);
		writer.Write(magic);
		writer.Write(systemVersion);
		writer.Write(1L);
		writer.Write((long)(0x40 + encodedList.Length + content.Length + sizeDelta));
		writer.Write((long)encodedList.Length);
		writer.Write(0L);
		writer.Write(md5);
		writer.Write(new byte[0x40 - 56]);
		writer.Write(encodedList);
		writer.Write(content);
		return pack.ToArray();
	}

	/// <summary>
	/// Puts the packs (identifier → pack) in a zip archive on the server stand-in's resource folder, lists the archive in
	/// the external resource versions master (version: time, CRC32, size, 8 hex digits each) and logs in.
	/// </summary>
	private static GameServerProcess LogInWith(Dictionary<string, byte[]> packs)
	{
		var zip = new MemoryStream();
		using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
		{
			foreach (var pack in packs)
			{
				using (Stream entry = archive.CreateEntry(pack.Key + ".pack").Open())
				{
					entry.Write(pack.Value, 0, pack.Value.Length);
				}
			}
		}
		byte[] bytes = zip.ToArray();
		var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
		crc.Update(bytes);
		string version = "5a000000" + ((uint)crc.Value).ToString("x8") + bytes.Length.ToString("x8");

		string folder = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
		string masters = Path.Combine(folder, "masters");
		Directory.CreateDirectory(masters);
		foreach (string file in Directory.GetFiles(Path.Combine(ProjectRoot(), "002_Assets", "Resources", "Game", "MasterDatas"), "*.csv"))
		{
			File.Copy(file, Path.Combine(masters, Path.GetFileName(file)));
		}
		File.AppendAllText(Path.Combine(masters, "external_resource_versions_android.csv"), "@,Test/j3.zip," + version + ",0,0,0," + bytes.Length + "\n");
		string served = Path.Combine(folder, "resources", "Android", NetworkDefinition.APP_VERSION, "Test", "j3.zip." + version);
		Directory.CreateDirectory(Path.GetDirectoryName(served));
		File.WriteAllBytes(served, bytes);

		var server = new GameServerProcess("--masters", masters, "--resources", Path.Combine(folder, "resources"));
		Game.Start();
		PlayerScene.SetServerHost(server.Host);
		Assert.True(EngineLoop.RunUntil(() => ContentManager.IsExistInstance && ContentManager.NowContentId == "TitleContent", 20f));
		EngineLoop.Run(5f);
		Assert.True(PlayerScene.Tap("ContentManager", "OnStartMainButtonClick"));
		Assert.True(EngineLoop.RunUntil(() => GameManager.ExecuteGame, 60f));
		return server;
	}

	private static string ProjectRoot()
	{
		string dir = System.AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "Game.csproj")))
		{
			dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
		}
		return dir;
	}

	/// <summary>The game's own load of a text resource (ExternalResourceManager.FunctionalLoad).</summary>
	private static string LoadText(string path)
	{
		bool done = false;
		TextAsset asset = null;
		ExternalResourceManager.Instance.StartCoroutine(ExternalResourceManager.FunctionalLoad<TextAsset>(path, "txt", (TextAsset _asset) => { asset = _asset; done = true; }, false));
		Assert.True(EngineLoop.RunUntil(() => done, 10f));
		return asset == null ? null : asset.text;
	}

	[Fact]
	public void FirstDownloadFetchesChecksAndUnpacksTheResources()
	{
		using (LogInWith(new Dictionary<string, byte[]> { { "Test/j3_good", MakePack("j3_good.txt", Encoding.UTF8.GetBytes("hello pack")) } }))
		{
			Assert.True(SaveDataManager.Data.isExternalResourceFirstDownloadOver);
			Assert.True(File.Exists(ExternalResourceManager.GetPackPath("Test/j3_good")));
			Assert.Equal("hello pack", LoadText("Test/j3_good"));

			// 非同期テクスチャ: テクスチャの無い依頼の png が無くても、次の依頼は続けて処理される
			AsyncTextureLoadManager.ReqAsyncLoadTexture(null, "Test/j3_none.png", null);
			var texture = new GameObject("j3_texture").AddComponent<UITexture>();
			bool loaded = false;
			AsyncTextureLoadManager.ReqAsyncLoadTexture(texture, "Test/j3_none2.png", tex => { loaded = true; });
			Assert.True(EngineLoop.RunUntil(() => loaded, 10f));
			Assert.False(texture.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ABadPackIsRefused()
	{
		byte[] content = Encoding.UTF8.GetBytes("bad pack");
		byte[] badList = MakePack("j3_list.txt", content);
		badList[0x40 + 3] ^= 0xff;
		using (LogInWith(new Dictionary<string, byte[]>
		{
			{ "Test/j3_magic", MakePack("j3_magic.txt", content, magic: 1) },
			{ "Test/j3_version", MakePack("j3_version.txt", content, systemVersion: 2) },
			{ "Test/j3_size", MakePack("j3_size.txt", content, sizeDelta: 1) },
			{ "Test/j3_md5", MakePack("j3_md5.txt", content, breakMd5: true) },
			{ "Test/j3_list", badList },
		}))
		{
			foreach (string name in new[] { "j3_magic", "j3_version", "j3_size", "j3_md5", "j3_list" })
			{
				Assert.True(File.Exists(ExternalResourceManager.GetPackPath("Test/" + name)));
				Assert.Null(LoadText("Test/" + name));
			}
		}
	}
}
