// SaveLoadStreamData's other half and SaveDevice (missing from the first commit, written from their caller, the
// database cache of DatabaseManager): a file saved from / loaded into a stream (Data) through SaveUtility's
// EasySaveStream / EasyLoadStream, in coroutines as the caller runs them.
using System.Collections;
using System.IO;

/// <summary>保存先の種類</summary>
internal static class SaveDevice
{
	internal enum StreamFileType
	{
		Common,
	}
}

internal partial class SaveLoadStreamData
{
	/// <summary>Data を保存後に閉じるか</summary>
	internal enum CloseStreamType
	{
		Auto,
		Manual,
	}

	internal SaveDevice.StreamFileType FileType { get; set; }

	internal CloseStreamType CloseStreamMode { get; set; }

	/// <summary>保存するデータ / 読み込んだデータ</summary>
	internal Stream Data { get; set; }

	internal void Initialize()
	{
		Term();
		FileType = SaveDevice.StreamFileType.Common;
		CloseStreamMode = CloseStreamType.Auto;
		Data = null;
	}

	/// <summary>ファイル (フルパス) を読んで Data に置く (読めなければ null)</summary>
	internal IEnumerator StartLoadFile(string filePath, bool isEncrypt)
	{
		SaveLoadStreamData loaded = SaveUtility.EasyLoadStream(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), isEncrypt,
			isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non,
			isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non);
		bodyStream = loaded == null ? null : loaded.bodyStream;
		Data = bodyStream;
		yield break;
	}

	/// <summary>Data をファイル (フルパス) に保存する</summary>
	internal IEnumerator StartSaveFile(string filePath, bool isEncrypt)
	{
		if (Data != null)
		{
			var body = new MemoryStream();
			long position = Data.CanSeek ? Data.Position : 0L;
			if (Data.CanSeek)
			{
				Data.Position = 0L;
			}
			Data.CopyTo(body);
			if (Data.CanSeek)
			{
				Data.Position = position;
			}
			bodyStream = body;
			SaveUtility.EasySaveStream(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), isEncrypt,
				isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non,
				isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non,
				isEncrypt ? EncryptUtility.COMPRESS_COMMON : EncryptUtility.CompressType.Non, this);
			if (CloseStreamMode == CloseStreamType.Auto)
			{
				Data.Close();
				Data = null;
			}
		}
		yield break;
	}
}
