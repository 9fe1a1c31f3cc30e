using System;
using System.Security.Cryptography;
using System.Text;

internal static class KeyManager
{
	// アプリ固有の秘密値
	internal const string APP_SECRET = "FlavumGameClientKey";

	private static string cachedPrefKey;

	private static string MakeKey(string purpose)
	{
		using (var sha = SHA256.Create())
		{
			byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(APP_SECRET + ":" + purpose));
			return Convert.ToBase64String(hash);
		}
	}

	/// <summary>セーブファイルの暗号パスワード</summary>
	internal static string SaveFileEncryptPassword()
	{
		return MakeKey("savefile");
	}

	/// <summary>データベースキャッシュのアプリコード</summary>
	internal static string GetAppCode()
	{
		return MakeKey("appcode");
	}

	/// <summary>外部リソースキャッシュの鍵 (一度作ったものを使い回す)</summary>
	internal static string CachedPrefKey()
	{
		if (cachedPrefKey == null)
		{
			cachedPrefKey = MakeKey("prefkey");
		}
		return cachedPrefKey;
	}

	/// <summary>外部リソースのダウンロード中に使う鍵</summary>
	internal static string TemporaryPrefKey()
	{
		return MakeKey("temporary");
	}

	/// <summary>OBB ダウンローダーに渡す公開鍵</summary>
	internal static string MakePublicKey()
	{
		return MakeKey("publickey");
	}

	/// <summary>通信パラメータのハッシュ鍵</summary>
	internal static byte[] RequestHashKey()
	{
		return Encoding.UTF8.GetBytes(MakeKey("request"));
	}

	/// <summary>マスターデータの鍵 (サーバー日付ごと)</summary>
	internal static byte[] MasterKey(string serverDate)
	{
		using (var sha = SHA256.Create())
		{
			return sha.ComputeHash(Encoding.UTF8.GetBytes(APP_SECRET + ":master:" + serverDate));
		}
	}
}
