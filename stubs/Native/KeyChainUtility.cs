// Stand-in for KeyChainUtility (the native iOS keychain plugin, not rebuilt): keeps the login name and password in a
// file of its own beside the player's data folder, so that, as a keychain, it outlives the save data.
using System.IO;

public static class KeyChainUtility
{
	private static int loadResult = 1;

	private static string FilePath(string key)
	{
		string folder = Path.Combine(UnityEngine.Application.persistentDataPath, "KeyChain");
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, key);
	}

	private static string Load(string key)
	{
		try
		{
			string path = FilePath(key);
			loadResult = 1;
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}
		catch (IOException)
		{
			loadResult = -1;
			return null;
		}
	}

	private static int Save(string key, string value)
	{
		try
		{
			string path = FilePath(key);
			if (value == null)
			{
				File.Delete(path);
			}
			else
			{
				File.WriteAllText(path, value);
			}
			return 1;
		}
		catch (IOException)
		{
			return -1;
		}
	}

	/// <summary>Result of the last load: 1 read (a value or none), -1 the keychain could not be read.</summary>
	public static int GetLoadResult()
	{
		return loadResult;
	}

	public static string LoadUsername()
	{
		return Load("uid");
	}

	public static string LoadPassword()
	{
		return Load("password");
	}

	public static int SavePassword(string password)
	{
		return Save("password", password);
	}

	public static void DeleteAllLoginData()
	{
		Save("uid", null);
		Save("password", null);
	}

	public static string GetUid()
	{
		return LoadUsername();
	}

	public static string GetPassword()
	{
		return LoadPassword();
	}

	public static void SetUid(string uid)
	{
		Save("uid", uid);
	}

	public static void SetPassword(string password)
	{
		Save("password", password);
	}

	public static void DeleteKeyChain()
	{
		DeleteAllLoginData();
	}
}
