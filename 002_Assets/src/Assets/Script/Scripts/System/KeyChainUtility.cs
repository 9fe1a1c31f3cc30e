// KeyChainUtility (missing from the first commit, written from its callers GameManager and TitleContent): the
// log-in id and password kept outside the save data (the device key chain), here a small file in the key chain
// folder (SaveUtility.GetKeyChainPath), so that they survive deleting the save file.
using System;
using System.IO;

internal static class KeyChainUtility
{
	private const string FILE_NAME = "keychain.dat";

	/// <summary>直近の読み込み結果 (1 = 読めた (無しを含む), -1 = 読めなかった)</summary>
	private static int loadResult = 1;

	private static string FilePath
	{
		get { return Utility.PathCombine(SaveUtility.GetKeyChainPath(), FILE_NAME); }
	}

	private static string[] Read()
	{
		loadResult = 1;
		try
		{
			if (!File.Exists(FilePath))
			{
				return new string[2];
			}
			string[] lines = File.ReadAllLines(FilePath);
			string[] values = new string[2];
			for (int i = 0; i < values.Length && i < lines.Length; i++)
			{
				values[i] = lines[i].Length > 0 ? lines[i] : null;
			}
			return values;
		}
		catch (Exception e)
		{
			Debug.LogError("KeyChainUtility read fail e=" + e);
			loadResult = -1;
			return new string[2];
		}
	}

	private static int Write(string uid, string password)
	{
		try
		{
			Directory.CreateDirectory(SaveUtility.GetKeyChainPath());
			File.WriteAllLines(FilePath, new string[] { uid ?? string.Empty, password ?? string.Empty });
			return 1;
		}
		catch (Exception e)
		{
			Debug.LogError("KeyChainUtility write fail e=" + e);
			return -1;
		}
	}

	internal static int GetLoadResult()
	{
		return loadResult;
	}

	internal static string LoadUsername()
	{
		return Read()[0];
	}

	internal static string LoadPassword()
	{
		return Read()[1];
	}

	internal static string GetUid()
	{
		return Read()[0];
	}

	internal static string GetPassword()
	{
		return Read()[1];
	}

	internal static void SetUid(string uid)
	{
		Write(uid, Read()[1]);
	}

	internal static void SetPassword(string password)
	{
		Write(Read()[0], password);
	}

	internal static int SavePassword(string password)
	{
		return Write(Read()[0], password);
	}

	internal static void DeleteKeyChain()
	{
		try
		{
			File.Delete(FilePath);
		}
		catch (Exception e)
		{
			Debug.LogError("KeyChainUtility delete fail e=" + e);
		}
	}

	internal static void DeleteAllLoginData()
	{
		DeleteKeyChain();
	}
}
