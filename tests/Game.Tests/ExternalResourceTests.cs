// J3 (external resources): a resource pack is checked (magic, system version, size, list MD5, data MD5) and
// unpacked by ExternalResourceManager with ExternalResourceUtility.LoadList; a bad pack is refused.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

public class ExternalResourceTests
{
	/// <summary>Writes a pack the way ExternalResourceUtility.LoadList and ExternalResourceManager.ReadFromPack read it.</summary>
	private static byte[] MakePack(Dictionary<string, byte[]> files, long version, int magic = 0x50424241, int systemVersion = 1, int sizeDelta = 0, bool breakMd5 = false)
	{
		var list = new MemoryStream();
		var listWriter = new BinaryWriter(list);
		listWriter.Write(files.Count);
		var data = new MemoryStream();
		int index = 0;
		foreach (var file in files)
		{
			listWriter.Write(index++);
			listWriter.Write((long)file.Value.Length);
			listWriter.Write(1);
			byte[] path = Encoding.UTF8.GetBytes(file.Key);
			listWriter.Write(path.Length);
			listWriter.Write(path);
			data.Write(file.Value, 0, file.Value.Length);
		}
		byte[] encodedList = EncryptUtility.Encode(list.ToArray(), EncryptUtility.EncryptType.XorWithChangeSeed, EncryptUtility.CheckType.Md5, EncryptUtility.CompressType.Non, KeyManager.TemporaryPrefKey);
		byte[] dataBytes = data.ToArray();
		byte[] md5 = EncryptUtility.GetMD5HashFromByteArray(dataBytes);
		if (breakMd5)
		{
			md5[0] ^= 1;
		}
		var pack = new MemoryStream();
		var writer = new BinaryWriter(pack);
		writer.Write(magic);
		writer.Write(systemVersion);
		writer.Write(version);
		writer.Write((long)(0x40 + encodedList.Length + dataBytes.Length + sizeDelta));
		writer.Write((long)encodedList.Length);
		writer.Write(0L);
		writer.Write(md5);
		writer.Write(new byte[0x40 - 56]);
		writer.Write(encodedList);
		writer.Write(dataBytes);
		return pack.ToArray();
	}

	private static string WritePack(string identifier, byte[] pack)
	{
		string path = ExternalResourceManager.GetPackPath(identifier);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, pack);
		return path;
	}

	private static readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>
	{
		{ "readme.txt", Encoding.UTF8.GetBytes("hello pack") },
		{ "co_decision", new byte[] { 1, 2, 3 } },
	};

	[Fact]
	public void AGoodPackIsUnpacked()
	{
		string path = WritePack("System/Test/j3_good", MakePack(Files, 12345));
		Assert.Equal(new byte[] { 1, 2, 3 }, ExternalResourceManager.ReadFromPack(path, "co_decision"));
		Assert.Equal("hello pack", Encoding.UTF8.GetString(ExternalResourceManager.ReadFromPack(path, "readme")));
		Assert.Equal("12345", ReadVersion(path));
	}

	private static string ReadVersion(string path)
	{
		using (var stream = File.OpenRead(path))
		{
			long version;
			byte[] signature;
			Dictionary<string, long> list;
			Dictionary<string, int> types;
			Assert.True(ExternalResourceUtility.LoadList(stream, path, true, KeyManager.TemporaryPrefKey, out version, out signature, out list, out types));
			return version.ToString();
		}
	}

	[Fact]
	public void ABadPackIsRefused()
	{
		Assert.Null(ExternalResourceManager.ReadFromPack(WritePack("System/Test/j3_magic", MakePack(Files, 1, magic: 1)), "co_decision"));
		Assert.Null(ExternalResourceManager.ReadFromPack(WritePack("System/Test/j3_version", MakePack(Files, 1, systemVersion: 2)), "co_decision"));
		Assert.Null(ExternalResourceManager.ReadFromPack(WritePack("System/Test/j3_size", MakePack(Files, 1, sizeDelta: 1)), "co_decision"));
		Assert.Null(ExternalResourceManager.ReadFromPack(WritePack("System/Test/j3_md5", MakePack(Files, 1, breakMd5: true)), "co_decision"));
		byte[] tampered = MakePack(Files, 1);
		tampered[0x40 + 3] ^= 0xff;
		Assert.Null(ExternalResourceManager.ReadFromPack(WritePack("System/Test/j3_list", tampered), "co_decision"));
	}
}
