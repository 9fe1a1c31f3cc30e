/*
 * Saves and loads binary files through in-memory streams and a callback supplied by the caller. On
 * save, the callback fills SaveLoadStreamData.bodyStream, then EasySaveStream writes an optional
 * header block followed by the body, encrypting only the body when asked. On load, EasyLoadStream
 * reads the file back into a body stream, optionally splitting off the header first, and the
 * callback reads from it. The short overloads use the docs folder under
 * Application.persistentDataPath and no encryption. Encrypted calls copy CreateRijndaelKeyAndIv
 * into EncryptUtility just before encrypting or decrypting, so it must be set beforehand.
 */
using System;
using System.IO;
using UnityEngine;
internal partial class SaveLoadStreamData
{
    /// <summary>
    /// Either stream may be null. Writers skip a null or empty stream, and readers leave
    /// headerStream null unless a header was requested and found.
    /// </summary>
    internal MemoryStream headerStream = null;
    internal MemoryStream bodyStream = null;

    internal SaveLoadStreamData()
    {
        headerStream = null;
        bodyStream = null;
    }

    internal void Term()
    {
        if (headerStream != null)
        {
            headerStream.Close();
            headerStream = null;
        }

        if (bodyStream != null)
        {
            bodyStream.Close();
            bodyStream = null;
        }
    }
};
internal static partial class SaveUtility
{
    // 非公開関数
    private static string GetSaveBasePath()
    {
        // Drops the last path segment, so a data path of /data/app/files yields /data/app/.
        var path = Utility.ChangePathSeparator(Application.persistentDataPath);
        path = path.Substring(0, path.LastIndexOf('/'));
        path = path + "/";
        return path;
    }
    internal static string GetDocumentPath()
    {
        // The document and cache folders are subfolders of the data path, each returned with a
        // trailing slash so a filename can be appended.
        var path = Utility.ChangePathSeparator(Application.persistentDataPath);
        path = path + "/";
        path = path + "docs" + "/";
        return path;
    }
    internal static string GetCachePath()
    {
        var path = Utility.ChangePathSeparator(Application.persistentDataPath);
        path = path + "/";
        path = path + "caches" + "/";
        return path;
    }
    internal static string GetKeyChainPath()
    {
        var path = Utility.ChangePathSeparator(GetDeviceInfo.GetAndroidSavePath());
        path = path + "/";
        return path;
    }

    /// <summary>
    /// Callbacks write the body on save and read it on load. Returning false stops the save before
    /// any file is written, or makes the load report failure.
    /// </summary>
    internal delegate bool CallbackSaveLoad(System.IO.Stream stream);

    // EasySaveに保存
    internal static bool EasySave(string filename, CallbackSaveLoad cb)
    {
        string path = GetDocumentPath();
        return EasySave(path, filename, false, cb);
    }
    internal static bool EasySave(string path, string filename, bool isEncrypt, CallbackSaveLoad cb)
    {
        // With encryption on, the common password, check and compression settings from
        // EncryptUtility are used; otherwise every stage is Non.
        EncryptUtility.EncryptType cryptType = isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non;
        EncryptUtility.CheckType checkType = isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non;
        EncryptUtility.CompressType compressType = isEncrypt ? EncryptUtility.COMPRESS_COMMON : EncryptUtility.CompressType.Non;

        return EasySave(path, filename, isEncrypt, cryptType, checkType, compressType, cb);
    }
    internal static bool EasySave(string path, string filename, bool isEncrypt, EncryptUtility.EncryptType cryptType, EncryptUtility.CheckType checkType, EncryptUtility.CompressType compressType, CallbackSaveLoad cb)
    {
        bool ret = false;
        try
        {
            SaveLoadStreamData stream = new SaveLoadStreamData();
            stream.bodyStream = new MemoryStream();

            // The file is created only if the callback returns true. Any exception, including one
            // from the callback, is logged and reported as false.
            ret = cb(stream.bodyStream);
            if (ret)
            {
                ret = EasySaveStream(path, filename, isEncrypt, cryptType, checkType, compressType, stream);
            }

            stream.Term();
            stream = null;
        }
        catch (Exception e)
        {
            ret = false;
            Debug.LogError("SaveUtility#EasySave fail filename=[" + filename + "] e=" + e);
        }

        return ret;
    }
    internal static bool EasySaveStream(string path, string filename, bool isEncrypt, EncryptUtility.EncryptType cryptType, EncryptUtility.CheckType checkType, EncryptUtility.CompressType compressType, SaveLoadStreamData stream)
    {
        if (stream == null)
        {
            return false;
        }

        bool ret = true;
        try
        {
            if (!System.IO.Directory.Exists(path))
            {
                Debug.Log("SaveUtility#EasySave create directory path=" + path);
                System.IO.Directory.CreateDirectory(path);
            }

            path = Utility.PathCombine(path, filename);

			using (var fs = System.IO.File.Create(path))
			{
	            // The header block is written only when the header has data: an Int32 marker, an
	            // Int32 length, then the raw header bytes, all unencrypted. For a 10-byte header,
	            // the file starts with 4 + 4 + 10 = 18 bytes before the body.
	            if (stream.headerStream != null && stream.headerStream.Length > 0L)
	            {
	                using (var ms = new System.IO.MemoryStream())
	                using (var bw = new System.IO.BinaryWriter(ms))
	                {
	                    bw.Write(EasySaveHeaderVersion);
	                    bw.Write((int)stream.headerStream.Length);

	                    byte[] buff = ms.ToArray();
	                    fs.Write(buff, 0, buff.Length);
	                }

	                {
	                    byte[] buff = stream.headerStream.ToArray();
	                    fs.Write(buff, 0, buff.Length);
	                }
	            }

	            if (stream.bodyStream != null && stream.bodyStream.Length > 0L)
	            {
	                {
	                    // Only the body goes through EncryptUtility. A null or empty body leaves a
	                    // file holding just the header, or an empty file.
	                    byte[] buff = stream.bodyStream.ToArray();

	                    if (isEncrypt)
	                    {
	                        // EncryptUtility reads its key and IV provider from a static, so this
	                        // class's provider is copied in right before each use.
	                        EncryptUtility.CreateRijndaelKeyAndIv = CreateRijndaelKeyAndIv;
	                        buff = EncryptUtility.Encrypt(buff, cryptType, checkType, compressType);
	                    }

	                    fs.Write(buff, 0, buff.Length);
	                }
	            }
			}

            if (ret)
            {
                Debug.Log("SaveUtility#EasySave success path=" + path);
            }
            else
            {
                Debug.LogError("SaveUtility#EasySave fail path=" + path);
            }
        }
        catch (Exception e)
        {
            ret = false;
            Debug.LogError("SaveUtility#EasySave fail filename=[" + filename + "] e=" + e);
        }

        return ret;
    }

    // EasySaveから読み込み
    internal static bool EasyLoad(string filename, CallbackSaveLoad cb)
    {
        string path = GetDocumentPath();
        return EasyLoad(path, filename, false, cb);
    }
    internal static bool EasyLoad(string path, string filename, bool isEncrypt, CallbackSaveLoad cb)
    {
        EncryptUtility.EncryptType cryptType = isEncrypt ? EncryptUtility.CRYPT_PASSWORD_COMMON : EncryptUtility.EncryptType.Non;
        EncryptUtility.CheckType checkType = isEncrypt ? EncryptUtility.CHECK_RIJNDAEL_PASSWORD_COMMON : EncryptUtility.CheckType.Non;

        return EasyLoad(path, filename, isEncrypt, cryptType, checkType, cb);
    }
    internal static bool EasyLoad(string path, string filename, bool isEncrypt, EncryptUtility.EncryptType cryptType, EncryptUtility.CheckType checkType, CallbackSaveLoad cb)
    {
        bool ret = false;
        try
        {
            var stream = EasyLoadStream(path, filename, isEncrypt, cryptType, checkType);
            // A missing file makes EasyLoadStream return null, so the callback is skipped and the
            // result is false.
            if (stream != null && stream.bodyStream != null)
            {
                ret = cb(stream.bodyStream);

                stream.Term();
                stream = null;
            }

            if (ret)
            {
                Debug.Log("SaveUtility#EasyLoad success path=" + path);
            }
            else
            {
                Debug.LogError("SaveUtility#EasyLoad fail path=" + path);
            }
        }
        catch (Exception e)
        {
            ret = false;
            Debug.LogError("SaveUtility#EasyLoad fail filename=[" + filename + "] e=" + e);
        }

        return ret;
    }
    /// <summary>
    /// Reads the marker and length written by EasySaveStream, starting at the current position of
    /// fs. It returns null if the marker differs, the length is zero or negative, or reading
    /// throws; by then fs has already moved forward, so the caller seeks back to the start. A size
    /// past the end of the file yields a shorter header, since ReadBytes stops at the end of the
    /// stream.
    /// </summary>
    internal static MemoryStream EasyLoadHeader(System.IO.FileStream fs)
    {
        MemoryStream stream = null;
        try
        {
            BinaryReader br = new BinaryReader(fs);

            int version = br.ReadInt32();
            if (version == EasySaveHeaderVersion)
            {
                int size = br.ReadInt32();
                if (size > 0)
                {
                    stream = new MemoryStream(br.ReadBytes(size));
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("SaveUtility#EasyLoadHeader fail e=" + e);
        }

        return stream;
    }
    /// <summary>
    /// Int32 marker that starts a header block; a file whose first four bytes differ is treated as
    /// having no header.
    /// </summary>
    private const int EasySaveHeaderVersion = 1145128264; // "HEAD"
    /// <summary>
    /// Key and IV provider handed to EncryptUtility on every encrypted save or load; the getter is
    /// private, so only this class reads it.
    /// </summary>
    internal static Func<string> CreateRijndaelKeyAndIv { private get; set; }
    /// <summary>
    /// Returns null only when the file does not exist. Otherwise it returns a SaveLoadStreamData
    /// even if reading or decryption throws, with bodyStream left null in that case. Without
    /// isReadHeader, any header block stays at the front of the body bytes.
    /// </summary>
    internal static SaveLoadStreamData EasyLoadStream(string path, string filename, bool isEncrypt, EncryptUtility.EncryptType cryptType, EncryptUtility.CheckType checkType, bool isReadHeader = false)
    {
        SaveLoadStreamData stream = new SaveLoadStreamData();
        try
        {
            path = Utility.PathCombine(path, filename);
            if (!File.Exists(path))
            {
                Debug.LogError("SaveUtility#EasyLoad not found path=" + path); ;
                return null;
            }

            using (var fs = File.Open(path, FileMode.Open))
            {
                if (isReadHeader)
                {
                    stream.headerStream = EasyLoadHeader(fs);
                    if (stream.headerStream == null)
                    {
                        fs.Seek(0L, SeekOrigin.Begin);
                    }
                }

                byte[] buff = null;
                using (var ms = new MemoryStream())
                {
                    // Copies the rest of the file in 1 MiB chunks until Read returns 0; an empty
                    // file yields an empty, non-null body.
                    byte[] tmp = new byte[EasySaveReadWriteBufferSize];
                    int readSize = 0;
                    do
                    {
                        readSize = fs.Read(tmp, 0, tmp.Length);
                        if (readSize > 0)
                        {
                            ms.Write(tmp, 0, readSize);
                        }
                    } while (readSize > 0);
                    buff = ms.ToArray();
                }

                if (buff != null)
                {
                    if (isEncrypt)
                    {
                        EncryptUtility.CreateRijndaelKeyAndIv = CreateRijndaelKeyAndIv;
                        buff = EncryptUtility.Decrypt(buff, cryptType, checkType);
                    }

                    stream.bodyStream = new MemoryStream(buff);
                }
            }


            if (stream.bodyStream != null)
            {
                Debug.Log("SaveUtility#EasyLoad success path=" + path);
            }
            else
            {
                Debug.LogError("SaveUtility#EasyLoad fail path=" + path);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("SaveUtility#EasyLoad fail filename=[" + filename + "] e=" + e);
        }

        return stream;
    }
    private const int EasySaveReadWriteBufferSize = 1024 * 1024;

    internal static bool IsEasyExistFile(string filename)
    {
        string path = GetDocumentPath();
        return IsEasyExistFile(path, filename);
    }
    /// <summary>
    /// Any exception from combining the path or checking the file is logged and reported as false,
    /// the same result as a missing file.
    /// </summary>
    internal static bool IsEasyExistFile(string path, string filename)
    {
        bool ret = false;
        try
        {
            path = Utility.PathCombine(path, filename);
            ret = System.IO.File.Exists(path);
        }
        catch (Exception e)
        {
            ret = false;
            Debug.LogError("SaveUtility#IsEasyExistFile fail filename=[" + filename + "] e=" + e);
        }

        return ret;
    }

    // EasySaveのファイル削除
    internal static bool EasyDeleteFile(string filename)
    {
        string path = GetDocumentPath();
        return EasyDeleteFile(path, filename);
    }
    internal static bool EasyDeleteFile(string path, string filename)
    {
        bool ret = false;
        try
        {
            path = Utility.PathCombine(path, filename);
            Debug.Log("delete file=[" + path + "]");
            // File.Delete does not throw for a missing file in an existing folder, so that case
            // still returns true.
            System.IO.File.Delete(path);
            ret = true;
        }
        catch (Exception e)
        {
            ret = false;
            Debug.LogError("SaveUtility#EasyDeleteFile fail filename=[" + filename + "] e=" + e);
        }

        return ret;
    }
    internal static bool EasyDeleteFiles(string path, string pattern)
    {
        bool ret = false;
        try
        {
            // Matches files in path and all its subfolders. Deletion stops at the first failure,
            // leaving earlier deletions in place, and the method returns false.
            string[] pathList = System.IO.Directory.GetFiles(path, pattern, System.IO.SearchOption.AllDirectories);
            foreach (string deletePath in pathList)
            {
                Debug.Log("delete file=[" + deletePath + "]");
                System.IO.File.Delete(deletePath);
            }
            ret = true;
        }
        catch (Exception e)
        {
            ret = false;
            Debug.LogError("SaveUtility#EasyDeleteFiles fail path=[" + path + "] pattern=[" + pattern + "] e=" + e);
        }

        return ret;
    }
}
