// SaveUtility's other half (missing from the first commit, written from its callers SaveDataManager, Initializer,
// ExternalResourceDefinition, DatabaseDefinition): the save folder, and save/load/delete of an encrypted file
// whose password comes from a getter (the first half's EasySave/EasyLoad do the work).
using System;

internal static partial class SaveUtility
{
	/// <summary>セーブファイルのフォルダ</summary>
	internal static string CurrnetFolder
	{
		get { return GetDocumentPath(); }
	}

	internal static string GetDocumentsPath()
	{
		return GetDocumentPath();
	}

	internal static string getDocumentsPath()
	{
		return GetDocumentPath();
	}

	internal static string GetSaveDirectoryPath()
	{
		return GetDocumentPath();
	}

	/// <summary>暗号化パスワードのゲッター</summary>
	internal static Func<string> EncryptPassGetter { get; set; }

	/// <summary>データベースキャッシュのアプリコードのゲッター</summary>
	internal static Func<string> OverrideAppCodeCallback { get; set; }

	/// <summary>外部リソースキャッシュの復号鍵のゲッター</summary>
	internal static Func<string> DecryptKeyFunc { get; set; }

	internal static bool SaveFile(string path, string filename, bool isEncrypt, CallbackSaveLoad cb)
	{
		CreateRijndaelKeyAndIv = EncryptPassGetter;
		return EasySave(path, filename, isEncrypt, cb);
	}

	internal static bool LoadFile(string path, string filename, bool isEncrypt, CallbackSaveLoad cb)
	{
		CreateRijndaelKeyAndIv = EncryptPassGetter;
		return EasyLoad(path, filename, isEncrypt, cb);
	}

	internal static bool DeleteFile(string path, string filename)
	{
		return EasyDeleteFile(path, filename);
	}

	internal static bool Delete(string path, string filename)
	{
		return EasyDeleteFile(path, filename);
	}

	/// <summary>
	/// 鍵と IV を指定して保存 (データベースのキャッシュ): パスワードはアプリコード (OverrideAppCodeCallback) と鍵と IV
	/// </summary>
	internal static bool Save(string path, string filename, bool isEncrypt, string key, string iv, EncryptUtility.CompressType compressType, CallbackSaveLoad cb)
	{
		CreateRijndaelKeyAndIv = PasswordOf(key, iv);
		EncryptUtility.EncryptType cryptType = isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non;
		EncryptUtility.CheckType checkType = isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non;
		return EasySave(path, filename, isEncrypt, cryptType, checkType, compressType, cb);
	}

	/// <summary>鍵と IV を指定して読み込み (Save の逆)</summary>
	internal static bool Load(string path, string filename, bool isEncrypt, string key, string iv, CallbackSaveLoad cb)
	{
		CreateRijndaelKeyAndIv = PasswordOf(key, iv);
		EncryptUtility.EncryptType cryptType = isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non;
		EncryptUtility.CheckType checkType = isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non;
		return EasyLoad(path, filename, isEncrypt, cryptType, checkType, cb);
	}

	private static Func<string> PasswordOf(string key, string iv)
	{
		Func<string> appCode = OverrideAppCodeCallback;
		return () => (appCode == null ? string.Empty : appCode()) + key + iv;
	}

	/// <summary>
	/// 暗号化しないで保存したファイル (SaveLoadStreamData.StartSaveFile) の中身をメモリーに読む (読めなければ null)
	/// </summary>
	internal static System.IO.MemoryStream cwo(System.IO.FileStream fileStream)
	{
		try
		{
			var memoryStream = new System.IO.MemoryStream();
			fileStream.CopyTo(memoryStream);
			memoryStream.Position = 0L;
			return memoryStream;
		}
		catch (Exception e)
		{
			Debug.LogError("SaveUtility#cwo fail e=" + e);
			return null;
		}
	}
}
