// Part of the game server stand-in: master data from the project's data files (<dir>/<name>.csv, one file
// a master), encrypted the way the client's EncryptUtility.DecryptAES decrypts:
// Base64( IV(16) + AES-CBC-PKCS7( UTF-8 text ) ), the key KeyManager.MasterKey(server date, UTC yyyyMMdd),
// taken from the Game assembly so that both sides use one key.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

internal sealed class Masters
{
	private readonly string folder;
	private readonly MethodInfo masterKey;
	/// <summary>ファイルの無いマスター (ゲームのデータベースすべてと空で送ったもの): ファイルができるまで版の問い合わせに版 1 で答える</summary>
	private readonly HashSet<string> unfiled = new HashSet<string>();

	internal Masters(string folder, Assembly game)
	{
		this.folder = folder;
		Type keyManager = game.GetType("KeyManager");
		this.masterKey = keyManager == null ? null : keyManager.GetMethod("MasterKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		// the masters the client asks for: the name of each database of DatabaseDefinition.DatabaseTypes
		FieldInfo databaseTypes = game.GetType("DatabaseDefinition").GetField("DatabaseTypes", BindingFlags.Static | BindingFlags.NonPublic);
		foreach (Type type in (Type[])databaseTypes.GetValue(null))
		{
			this.unfiled.Add((string)type.GetProperty("DatabaseName").GetValue(Activator.CreateInstance(type, true)));
		}
	}

	/// <summary>master/get_master_versions と master/get_masters</summary>
	internal void Answer(string route, string requested, JsonObject reply)
	{
		Dictionary<string, string> files = Files();
		var versions = new JsonObject();
		foreach (var pair in files)
		{
			versions[pair.Key] = Version(pair.Value);
		}
		foreach (string name in this.unfiled)
		{
			if (!files.ContainsKey(name))
			{
				versions[name] = 1;
			}
		}
		reply["versions"] = versions;
		if (route != "master/get_masters")
		{
			return;
		}

		string date = DateTime.UtcNow.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
		var masters = new JsonObject();
		IEnumerable<string> names = string.IsNullOrEmpty(requested) ? files.Keys : requested.Split(',');
		Console.WriteLine("GameServer sends masters: " + string.Join(",", names));
		foreach (string name in names)
		{
			string path;
			string text = files.TryGetValue(name, out path) ? File.ReadAllText(path, Encoding.UTF8) : string.Empty;
			masters[name] = Encrypt(text, date);
			if (!versions.ContainsKey(name))
			{
				versions[name] = 1;
				this.unfiled.Add(name);
			}
		}
		reply["masters"] = masters;
	}

	private Dictionary<string, string> Files()
	{
		var files = new Dictionary<string, string>();
		if (Directory.Exists(this.folder))
		{
			foreach (string path in Directory.GetFiles(this.folder, "*.csv"))
			{
				files[Path.GetFileNameWithoutExtension(path)] = path;
			}
		}
		return files;
	}

	/// <summary>ファイルの版: 更新時刻 (秒)</summary>
	private static int Version(string path)
	{
		return (int)(new DateTimeOffset(File.GetLastWriteTimeUtc(path)).ToUnixTimeSeconds() & int.MaxValue);
	}

	private string Encrypt(string text, string date)
	{
		if (this.masterKey == null)
		{
			throw new InvalidOperationException("GameServer: KeyManager.MasterKey is not in the Game assembly");
		}
		byte[] key = (byte[])this.masterKey.Invoke(null, new object[] { date });
		using (var aes = Aes.Create())
		{
			aes.Key = key;
			aes.GenerateIV();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			using (ICryptoTransform transform = aes.CreateEncryptor())
			{
				byte[] plain = Encoding.UTF8.GetBytes(text);
				byte[] cipher = transform.TransformFinalBlock(plain, 0, plain.Length);
				byte[] all = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, all, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, all, aes.IV.Length, cipher.Length);
				return Convert.ToBase64String(all);
			}
		}
	}

	/// <summary>マスターデータ &lt;folder&gt;/&lt;name&gt;.csv の行 (見出し "#" の列名 → 値)</summary>
	internal static List<Dictionary<string, string>> Rows(string folder, string name)
	{
		var rows = new List<Dictionary<string, string>>();
		string path = Path.Combine(folder, name + ".csv");
		if (!File.Exists(path))
		{
			return rows;
		}
		string[] header = null;
		foreach (string line in File.ReadAllLines(path))
		{
			string[] cells = line.Split(',');
			if (cells[0] == "#")
			{
				header = cells;
			}
			else if (cells[0] == "@" && header != null)
			{
				var row = new Dictionary<string, string>();
				for (int i = 1; i < header.Length && i < cells.Length; i++)
				{
					row[header[i]] = cells[i];
				}
				rows.Add(row);
			}
		}
		return rows;
	}
}
