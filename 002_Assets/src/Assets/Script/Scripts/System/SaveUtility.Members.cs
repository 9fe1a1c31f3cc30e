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

}
