using System;
using System.Collections;
using System.IO;
using UnityEngine;

internal static partial class SaveUtility
{
	/// <summary>
	/// 鍵と IV を付けて暗号化セーブ (パスワード = アプリコード + 鍵 + IV)
	/// </summary>
	internal static bool Save(string path, string filename, bool isEncrypt, string key, string iv, EncryptUtility.CompressType option, CallbackSaveLoad cb)
	{
		CreateRijndaelKeyAndIv = MakePassGetter(key, iv);
		EncryptUtility.EncryptType cryptType = isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non;
		EncryptUtility.CheckType checkType = isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non;
		return EasySave(path, filename, isEncrypt, cryptType, checkType, isEncrypt ? option : EncryptUtility.CompressType.Non, cb);
	}

	/// <summary>
	/// 鍵と IV を付けて暗号化したファイルのロード
	/// </summary>
	internal static bool Load(string path, string filename, bool isEncrypt, string key, string iv, CallbackSaveLoad cb)
	{
		CreateRijndaelKeyAndIv = MakePassGetter(key, iv);
		EncryptUtility.EncryptType cryptType = isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non;
		EncryptUtility.CheckType checkType = isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non;
		return EasyLoad(path, filename, isEncrypt, cryptType, checkType, cb);
	}

	private static Func<string> MakePassGetter(string key, string iv)
	{
		Func<string> appCode = OverrideAppCodeCallback;
		return () => (appCode != null ? appCode() : string.Empty) + key + iv;
	}

	/// <summary>
	/// 「共通」ファイル (データベースのキャッシュ) のパスワード
	/// </summary>
	internal static string GetCommonFilePass()
	{
		return KeyManager.GetAppCode() + DatabaseDefinition.SaveEncryptKey + DatabaseDefinition.SaveEncryptIV;
	}

	/// <summary>
	/// 「共通」ファイルの中身を復号したストリーム (読めなければ null)
	/// </summary>
	internal static MemoryStream DecodeCommonFile(FileStream fileStream)
	{
		try
		{
			byte[] buff;
			using (var ms = new MemoryStream())
			{
				fileStream.CopyTo(ms);
				buff = ms.ToArray();
			}
			buff = EncryptUtility.Decode(buff, EncryptUtility.CRYPT_PASSWORD_COMMON, EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON, GetCommonFilePass);
			return new MemoryStream(buff);
		}
		catch (Exception e)
		{
			Debug.LogWarning("SaveUtility#DecodeCommonFile fail e=" + e);
			return null;
		}
	}
}

/// <summary>
/// セーブ先の種類
/// </summary>
internal static class SaveDevice
{
	internal enum StreamFileType
	{
		/// <summary>アプリの共通データ (暗号化・圧縮する)</summary>
		Common,
	}
}

internal partial class SaveLoadStreamData
{
	/// <summary>Term でストリームを閉じるか</summary>
	internal enum CloseStreamType
	{
		Auto,
		Manual,
	}

	internal SaveDevice.StreamFileType FileType { get; set; }

	internal CloseStreamType CloseStreamMode { get; set; }

	/// <summary>本体のストリーム</summary>
	internal Stream Data
	{
		get { return bodyStream; }
		set { bodyStream = value as MemoryStream; }
	}

	internal void Initialize()
	{
		Term();
		FileType = SaveDevice.StreamFileType.Common;
		CloseStreamMode = CloseStreamType.Auto;
	}

	/// <summary>
	/// ファイルを読む (読めなければ Data は null)
	/// </summary>
	internal IEnumerator StartLoadFile(string filePath, bool isReadHeader)
	{
		SaveUtility.CreateRijndaelKeyAndIv = SaveUtility.GetCommonFilePass;
		SaveLoadStreamData loaded = SaveUtility.EasyLoadStream(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), true,
			EncryptUtility.CRYPT_PASSWORD_COMMON, EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON, isReadHeader);
		if (loaded != null)
		{
			headerStream = loaded.headerStream;
			bodyStream = loaded.bodyStream;
		}
		yield break;
	}

	/// <summary>
	/// Data (と header) をファイルに書く
	/// </summary>
	internal IEnumerator StartSaveFile(string filePath, bool isWriteHeader)
	{
		MemoryStream header = headerStream;
		if (!isWriteHeader)
		{
			headerStream = null;
		}
		SaveUtility.CreateRijndaelKeyAndIv = SaveUtility.GetCommonFilePass;
		SaveUtility.EasySaveStream(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), true,
			EncryptUtility.CRYPT_PASSWORD_COMMON, EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON, EncryptUtility.COMPRESS_COMMON, this);
		headerStream = header;
		if (CloseStreamMode == CloseStreamType.Auto)
		{
			Term();
		}
		yield break;
	}
}
