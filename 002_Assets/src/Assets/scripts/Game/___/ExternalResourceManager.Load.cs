using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/******************************************************************************
 * <summary>
 * 外部リソースマネージャークラス (ダウンロードとパックの読み込み).
 * </summary>
 */
internal sealed partial class ExternalResourceManager
{
	/// <summary>アーカイブ (zip) のダウンロードと展開を並列に行う数</summary>
	private static readonly int ARCHIVE_PARALLEL_NUM = 1;

	/// <summary>パックのヘッダサイズ</summary>
	private static readonly int PACK_HEADER_SIZE = 0x40;

	/// <summary>パックのデータ部の MD5 の位置 (ヘッダ内)</summary>
	private static readonly int PACK_SIGNATURE_OFFSET = 40;

	/*************************************************************************/
	/// <summary>
	/// 初期化ロード: InitializeLoadCheck が数えたものを落とす.
	/// 初回はアーカイブを落として検証し、外部リソースフォルダに展開する. 2回目以降は欠けた/古い常駐ファイルを落とし直す.
	/// </summary>
	internal static IEnumerator InitializeLoad()
	{
		Debug.Log("-------- InitializeLoad -------- first=" + load_first);

		isCancelled = false;
		ignoreErrorMessage = false;
		any_load_now_flag = true;
		first_load_now_flag = load_first;

		if (firstArchiveDLControlObject == null)
		{
			firstArchiveDLControlObject = FirstArchiveDLControls.Create(ARCHIVE_PARALLEL_NUM);
			ResidentRoot.Add(firstArchiveDLControlObject.GetComponent<FirstArchiveDLControls>());
		}
		var controller = firstArchiveDLControlObject.GetComponent<FirstArchiveDLControls>();

		bool success = true;
		if (load_first)
		{
			if (dlAmountStatistics.Count == 0)
			{
				RestartDownload();
			}
			foreach (var stats in dlAmountStatistics)
			{
				if (isCancelled)
				{
					success = false;
					break;
				}
				yield return Instance.StartCoroutine(DownloadArchive(stats, controller));
				if (stats.DownloaderResult != NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS)
				{
					success = false;
				}
			}

			if (success && !isCancelled)
			{
				// 外部リソースフォルダ (アーカイブが無くても: 次回のロードチェックはこれで初回ダウンロード済みとみる)
				Directory.CreateDirectory(ExternalResourceDefinition.GetCacheExternalResourceFolderPath());
				var saveData = SaveDataManager.saveData;
				saveData.isExternalResourceFirstDownloadOver = true;
				SaveDataManager.saveData = saveData;
				SaveDataManager.SaveProcess();

				isFinishedFirstDonwload = true;
				load_first = false;
				// 常駐ファイルのキャッシュは次のロードチェックで作る (このロードでは調べていない)
				isNeedUpdateCache = false;
			}
		}
		else if (g_cacheData != null)
		{
			var targets = new List<KeyValuePair<string, ExternalResourceCacheData>>();
			foreach (var pair in g_cacheData)
			{
				if (pair.Value.isUpdate)
				{
					targets.Add(pair);
				}
			}
			foreach (var pair in targets)
			{
				if (isCancelled)
				{
					success = false;
					break;
				}
				bool fileSuccess = false;
				yield return Instance.StartCoroutine(DownloadResidentFile(pair.Key, pair.Value, (_ok) => fileSuccess = _ok));
				if (fileSuccess)
				{
					pair.Value.isUpdate = false;
					load_now_count++;
				}
				else
				{
					// 次回も検証し直す
					g_cacheData.Remove(pair.Key);
					success = false;
				}
			}
			if (success)
			{
				InitializeLoadCheck_NeedCount = 0;
				InitializeLoadCheck_NeedSize = 0;
			}
		}

		if (!success && !ignoreErrorMessage && !isCancelled)
		{
			var errorStruct = new FirstArchiveDLControls.ErrorStruct();
			var errorCodeStr = NetworkDefinition.MakeErrorCode(NetworkDefinition.ERROR_CATEGORY.DR_GENERAL, (int)NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_FAIL);
			errorStruct.Message = string.Format(TextDatabase.Change("C_HTTPDOWNLOADER_MESSAGE_ERROR_FAIL"), errorCodeStr);
			errorStruct.Stat = null;
			errorStruct.IsRecoverable = true;
			controller.ErrorMessageList.Enqueue(errorStruct);
		}

		termCommon();

		first_load_now_flag = false;
		any_load_now_flag = false;
		Debug.Log("-------- InitializeLoad end -------- success=" + success);
	}

	/*************************************************************************/
	/// <summary>
	/// アーカイブを1つ続きから落とし、サイズと CRC32 (バージョン文字列の値) を確かめて外部リソースフォルダに展開する.
	/// </summary>
	private static IEnumerator DownloadArchive(DLAmountStatistics stats, FirstArchiveDLControls controller)
	{
		if (stats.DownloaderResult == NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS && File.Exists(stats.ResumeMetaFilePath))
		{
			// 展開済み
			yield break;
		}

		uint completeSize = 0;
		if (!HttpRecoveryStream.CheckComplete(stats.ResumeFilePath, stats.LoadTotalAmount, ref completeSize))
		{
			controller.IncrementUsingFlag();
			stats.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_WORKING;
			var downloader = HttpDownloaderRange.Create(stats.DownloadURL, stats.ResumeFilePath);
			stats.Downloader = downloader.gameObject;
			yield return Instance.StartCoroutine(downloader.Download(stats));
			controller.DecrementUsingFlag();
			stats.DownloaderResult = downloader.Result;
			if (downloader.Result != NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS)
			{
				Debug.LogError("ExternalResourceManager download failed " + stats.DownloadURL + " : " + downloader.Error);
				stats.DownloaderStatus = isCancelled ? DLAmountStatistics.DOWNLOAD_STATUS.DS_CANCELLED : DLAmountStatistics.DOWNLOAD_STATUS.DS_ERROR;
				stats.Term();
				yield break;
			}
			stats.Term();
		}

		string error = VerifyArchive(stats);
		if (error == null)
		{
			try
			{
				string folderPath = ExternalResourceDefinition.MakePath(string.Empty, false, "0", true, false);
				Directory.CreateDirectory(folderPath);
				new FastZip().ExtractZip(stats.ResumeFilePath, folderPath, null);
				File.WriteAllText(stats.ResumeMetaFilePath, stats.Version);
			}
			catch (Exception e)
			{
				error = "unpack failed: " + e.Message;
			}
		}

		if (error != null)
		{
			Debug.LogError("ExternalResourceManager archive refused " + stats.Identifier + " : " + error);
			// 壊れたものは最初から落とし直す
			if (File.Exists(stats.ResumeFilePath))
			{
				File.Delete(stats.ResumeFilePath);
			}
			stats.LoadNowAmount = 0;
			stats.DownloaderResult = NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_FAIL;
			stats.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_ERROR;
			yield break;
		}

		stats.LoadNowAmount = stats.LoadTotalAmount;
		stats.DownloaderResult = NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS;
		stats.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_NO_ACTION;
	}

	/// <summary>落としたアーカイブのサイズと CRC32 を確かめる (問題なければ null).</summary>
	private static string VerifyArchive(DLAmountStatistics stats)
	{
		var info = new FileInfo(stats.ResumeFilePath);
		if (!info.Exists)
		{
			return "missing";
		}
		if (info.Length != stats.LoadTotalAmount)
		{
			return "size " + info.Length + " != " + stats.LoadTotalAmount;
		}
		var crc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
		crc.Update(File.ReadAllBytes(stats.ResumeFilePath));
		if ((uint)crc.Value != stats.ServerCRC)
		{
			return "crc " + ((uint)crc.Value).ToString("x8") + " != " + stats.ServerCRC.ToString("x8");
		}
		return null;
	}

	/*************************************************************************/
	/// <summary>
	/// 欠けた/古い常駐ファイルを1つ落とし、検証してから置き換える.
	/// </summary>
	private static IEnumerator DownloadResidentFile(string identifier, ExternalResourceCacheData data, Action<bool> onFinished)
	{
		bool isOriginalXml = ExternalResourceDefinition.IgnoreFileXml(identifier);
		string url = ExternalResourceDefinition.MakePath(identifier, true, data.value, isOriginalXml, false);
		string filename = ExternalResourceDefinition.MakePath(identifier, false, "0", isOriginalXml, false);
		string temporary = filename + ".download";
		if (File.Exists(temporary))
		{
			File.Delete(temporary);
		}

		var downloader = HttpDownloaderRange.Create(url, temporary);
		yield return Instance.StartCoroutine(downloader.Download(null));
		UnityEngine.Object.Destroy(downloader.gameObject);
		if (downloader.Result != NetworkDefinition.DOWNLOAD_RESULT.DR_SUCCESS)
		{
			Debug.LogError("ExternalResourceManager download failed " + url + " : " + downloader.Error);
			onFinished(false);
			yield break;
		}

		string hash;
		if (isOriginalXml)
		{
			switch ((HashType)data.hashtype)
			{
				case HashType.MD5: hash = CheckFileHashByMD5(temporary); break;
				case HashType.SizeSum16: hash = CheckFileHashBySizeSum16(temporary); break;
				case HashType.SizeHeadTail: hash = CheckFileHashBySizeHeadTail(temporary); break;
				default: hash = null; break;
			}
		}
		else
		{
			hash = null;
			using (var stream = File.OpenRead(temporary))
			{
				long minVersion;
				byte[] signature;
				Dictionary<string, long> list;
				Dictionary<string, int> types;
				if (ExternalResourceUtility.LoadList(stream, temporary, true, KeyManager.TemporaryPrefKey, out minVersion, out signature, out list, out types))
				{
					hash = minVersion.ToString();
				}
			}
		}

		if (hash != data.value)
		{
			Debug.LogError("ExternalResourceManager file refused " + identifier + " hash=[" + hash + "] version=[" + data.value + "]");
			File.Delete(temporary);
			onFinished(false);
			yield break;
		}

		if (File.Exists(filename))
		{
			File.Delete(filename);
		}
		File.Move(temporary, filename);
		onFinished(true);
	}

	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする実処理.
	/// パックを検証して読み、中の assetName (無ければ fileName、識別子のファイル名) を T にして返す. 失敗は null.
	/// </summary>
	private static IEnumerator LoadProcess<T>(
		string identifier,
		string fileName,
		string assetName,
		bool isForInitialize,
		bool isModal,
		Action<T> onFinished) where T : class
	{
		if (isModal)
		{
			isProcessing = true;
			ContentManager.AddBusyForNoView();
		}

		if (IsDebugLoadDelayTarget(identifier))
		{
			yield return new WaitForSeconds(Instance.debugLoadDelay);
		}
		else
		{
			yield return null;
		}

		T asset = null;
		string path = GetPackPath(identifier);
		string name = !string.IsNullOrEmpty(assetName) ? assetName
					: !string.IsNullOrEmpty(fileName) ? fileName
					: Path.GetFileName(identifier);
		if (File.Exists(path))
		{
			byte[] bytes = ReadFromPack(path, name);
			if (bytes != null)
			{
				asset = MakeAsset<T>(identifier, bytes);
			}
		}
		else
		{
			// パックが無い (絵や音はこのプロジェクトに無い): 端末内リソースを使う
			// パックの中のファイル名が識別子 (フォルダ) と別なら、そのフォルダの中のもの (拡張子付きの識別子はそのファイル: アドベンチャーの脚本)
			string resourcePath = Path.GetFileName(identifier) == name || Path.GetFileNameWithoutExtension(identifier) == name ? identifier : identifier + "/" + name;
			Debug.Log("ExternalResourceManager no pack [" + path + "], Resources.Load(" + resourcePath + ")");
			asset = Resources.Load(resourcePath, typeof(T)) as T;
		}

		if (isModal)
		{
			isProcessing = false;
			ContentManager.SubBusyForNoView();
		}

		if (onFinished != null)
		{
			onFinished(asset);
		}
	}

	/// <summary>デバッグ用ディレイの対象か</summary>
	private static bool IsDebugLoadDelayTarget(string identifier)
	{
		var instance = Instance;
		return instance.debugLoadDelay > 0f
			&& (string.IsNullOrEmpty(instance.debugLoadDelayLimitIdnt) || (identifier != null && identifier.Contains(instance.debugLoadDelayLimitIdnt)));
	}

	/// <summary>識別子のパックのパス</summary>
	internal static string GetPackPath(string identifier)
	{
		bool isRaw = ExternalResourceDefinition.IgnoreFileXml(identifier);
		if (ExternalResourceDefinition.IsLoadFromStreamingAssets)
		{
			string file = isRaw ? identifier : Path.ChangeExtension(identifier, ExternalResourceDefinition.FE_EDITFILE_NAME);
			return Utility.PathCombine(Application.dataPath.Replace("Assets", ExternalResourceDefinition.StreamingAssetsPath), file);
		}
		return ExternalResourceDefinition.MakePath(identifier, false, "0", isRaw, false);
	}

	/// <summary>
	/// パックを検証し (マジック, システムバージョン, サイズ, リストの MD5, データ部の MD5)、名前の一致するファイルのバイト列を返す.
	/// 検証に通らないパック、名前の無いものは null.
	/// </summary>
	internal static byte[] ReadFromPack(string path, string name)
	{
		if (ExternalResourceDefinition.IgnoreFileXml(path))
		{
			return File.ReadAllBytes(path);
		}
		try
		{
			using (var stream = File.OpenRead(path))
			{
				long minVersion;
				byte[] signature;
				Dictionary<string, long> list;
				Dictionary<string, int> types;
				if (!ExternalResourceUtility.LoadList(stream, path, true, KeyManager.TemporaryPrefKey, out minVersion, out signature, out list, out types))
				{
					return null;
				}

				// データ部全体の MD5 をヘッダの値と比べる
				long dataStart = stream.Position;
				byte[] dataPart = new byte[stream.Length - dataStart];
				if (stream.Read(dataPart, 0, dataPart.Length) != dataPart.Length)
				{
					Debug.LogError("ReadFromPack: data part broken path=[" + path + "]");
					return null;
				}
				byte[] md5 = EncryptUtility.GetMD5HashFromByteArray(dataPart);
				if (ExternalResourceUtility.BytesToHex(md5) != ExternalResourceUtility.BytesToHex(signature))
				{
					Debug.LogError("ReadFromPack: MD5 mismatch path=[" + path + "]");
					return null;
				}

				long offset = 0;
				foreach (var pair in list)
				{
					string entry = pair.Key;
					if (entry == name || Path.GetFileName(entry) == name || Path.GetFileNameWithoutExtension(entry) == name)
					{
						if (offset + pair.Value > dataPart.Length)
						{
							Debug.LogError("ReadFromPack: entry out of range [" + entry + "] path=[" + path + "]");
							return null;
						}
						byte[] result = new byte[pair.Value];
						Array.Copy(dataPart, offset, result, 0, result.Length);
						return result;
					}
					offset += pair.Value;
				}
				Debug.LogError("ReadFromPack: [" + name + "] not in pack path=[" + path + "]");
				return null;
			}
		}
		catch (Exception e)
		{
			Debug.LogError("ReadFromPack: fail path=[" + path + "] e=" + e);
			return null;
		}
	}

	/// <summary>パックから出したバイト列を T にする.</summary>
	private static T MakeAsset<T>(string identifier, byte[] bytes) where T : class
	{
		Type type = typeof(T);
		if (type == typeof(byte[]))
		{
			return bytes as T;
		}
		if (type == typeof(TextAsset) || type == typeof(UnityEngine.Object))
		{
			return new TextAsset(System.Text.Encoding.UTF8.GetString(bytes)) as T;
		}
		if (type == typeof(Texture2D) || type == typeof(Texture))
		{
			int width = 2;
			int height = 2;
			// PNG: IHDR の幅と高さ (ビッグエンディアン)
			if (bytes.Length >= 24 && bytes[0] == 0x89 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
			{
				width = (bytes[16] << 24) | (bytes[17] << 16) | (bytes[18] << 8) | bytes[19];
				height = (bytes[20] << 24) | (bytes[21] << 16) | (bytes[22] << 8) | bytes[23];
			}
			var texture = new Texture2D(width, height);
			texture.name = Path.GetFileName(identifier);
			return texture as T;
		}
		// エンジンがシリアライズしたもの (プレハブ, コンポーネント, 音): 端末内リソースから
		return Resources.Load(identifier, type) as T;
	}
}
