/*
 * Checks, counts and loads the external resource files kept on device storage. InitializeLoadCheck
 * walks the resource version database and tests each resident file in one of two ways: by a
 * content hash, or by the version read from the file's header. A per-identifier verification
 * cache, saved encrypted and tied to the app version, lets later runs skip reading files that
 * already match. The progress properties read either the download statistics list, during the
 * first archive download, or the counters set by that check. RestartDownload and
 * DownloadInitialArchive rebuild the statistics list, and CheckDownloaderInternalError turns a
 * lasting IOException into a cancel plus an error dialog. The many FunctionalLoad overloads fill
 * in defaults and all end in FunctionalLoadProcess, which loads either from Resources or through
 * LoadProcess.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/******************************************************************************
 * <summary>
 * 外部リソースマネージャークラス.
 * "obb"ファイルのロードをハンドリングする.
 * </summary>
 *
 */
internal sealed partial class ExternalResourceManager : SingletonMonoBehaviour<ExternalResourceManager>
{
	/// <summary>初期化ロードの際の最初のチェックカウント</summary>
	private static readonly int INITIAL_CHECK_COUNT_THRESHHOLD = 200;

	/// <summary>IOExceptionError catchからTimeout検知までの秒数</summary>
	static readonly float IOEXCEPTION_ERROR_CATCH_TIME = 6.0f;

	/// <summary>
	/// Timeout検知から「IsOccuredIOException」をクリアするまでの秒数
	/// (Download側との競合回避のため若干のディレイをかけてクリアする)
	/// </summary>
	static readonly float IOEXCEPTION_ERROR_WAIT_USING_FLAG_CLEAR = 4.0f;

	/// <summary>ロードサンプル用のディレイ秒数</summary>
	[SerializeField]
	private float debugLoadDelay;
	/// <summary>ロードサンプル用のディレイ条件識別子</summary>
	[SerializeField]
	private string debugLoadDelayLimitIdnt = string.Empty;

	/// <summary>
	/// Passes false to the SingletonMonoBehaviour base constructor; this class adds no construction
	/// logic of its own.
	/// </summary>
	internal ExternalResourceManager() : base(false)
	{
	}

	/// <summary>
	/// 初回の端末ストレージ展開ロード識別子
	/// (端末ストレージ展開ロードのトリガーである obb のダウンロードを伴うかどうか)
	/// </summary>
	internal static bool load_first = true;

	/// <summary>ロード総数</summary>
	internal static int load_total_count = 0;
	/// <summary>現在のロード数</summary>
	internal static int load_now_count = 0;

	/// <summary>ロードが必要な総数</summary>
	internal static int InitializeLoadCheck_NeedCount { get; private set; }
	/// <summary>ロードが必要な総サイズ</summary>
	internal static ulong InitializeLoadCheck_NeedSize { get; private set; }

	/// <summary>ロードチェック 中の現在の進行カウント</summary>
	internal static int InitializeLoadCheck_NowCount { get; private set; }
	/// <summary>ロードチェック 中の必要総数</summary>
	internal static int InitializeLoadCheck_TotalCount { get; private set; }

	/// <summary>ロードが必要な総サイズ</summary>
	internal static ulong load_need_size = 0;

	/// <summary>ベースとなるのに必要な初回ダウンロードファイル(カテゴリ指定)の完了可否フラグ</summary>
	internal static bool isFinishedFirstDonwload = false;

	/// <summary>ロード済み率(％)</summary>
	internal static float LoadNowAmount
	{
		// On the first load this sums the progress of every download statistics entry, or reports
		// 1 once the first download has finished. Otherwise it reports load_now_count, the number
		// of files InitializeLoadCheck found valid. It is paired with LoadTotalAmount, so a
		// finished first download reads as 1 of 1.
		get
		{
			// The per-entry amounts are summed as UInt32 and only converted to float on return.
			var now = (UInt32)0;

			if (load_first)
			{
				if (isFinishedFirstDonwload)
				{
					now = (UInt32)1;
				}
				else
				{
					foreach (DLAmountStatistics stats in dlAmountStatistics)
					{
						now += stats.LoadNowAmount;
					}
				}
				// 初回用データ(obb)の読み込み
				return (float)now;
			}
			else
			{
				return load_now_count;
			}
		}
	}

	/// <summary>ロード総数量</summary>
	internal static float LoadTotalAmount
	{
		// Mirrors LoadNowAmount: on the first load it sums the per-entry totals, or reports 1 once
		// the first download has finished.
		get
		{
			if (load_first)
			{
				var total = (UInt32)0;
				if (isFinishedFirstDonwload)
				{
					total = (UInt32)1;
				}
				else
				{
					foreach (DLAmountStatistics stats in dlAmountStatistics)
					{
						total += stats.LoadTotalAmount;
					}
					// Keeps the total non-zero while no statistics entry has reported a size yet,
					// so a now/total ratio reads 0/1 rather than 0/0.
					if (0 == total) total = 1;
				}
				// 初回用データ(obb)の読み込み
				return (float)total;
			}
			else
			{
				// Outside the first load the total is InitializeLoadCheck_NeedCount, which
				// InitializeLoadCheck sets to load_total_count minus load_now_count, or to 0 when
				// every file was already valid.
				return InitializeLoadCheck_NeedCount;
			}
		}
	}

	/// <summary>ダウンロード処理中断を要求された場合 true</summary>
	internal static bool IsCancelled { get { return isCancelled; } }

	/// <summary>catch中のIOExceptionError発生からの経過時間</summary>
	static float catchIOExceptionTime = 0.0f;

	/// <summary>ダウンロード処理が完了後もエラーで終了した場合のエラーメッセージを未表示にさせる場合 true</summary>
	static bool ignoreErrorMessage = false;

	/// <summary>ダウンロード量統計情報</summary>
	private static List<DLAmountStatistics> dlAmountStatistics = new List<DLAmountStatistics>();

	/// <summary>処理進捗ステートラベル</summary>
	static GameObject firstArchiveDLControlObject = null;

	/// <summary>処理中フラグ</summary>
	private static bool isProcessing = false;
	/// <summary>キャンセルフラグ</summary>
	private static bool isCancelled = false;


	/// <summary>初期ダウンロード中フラグ</summary>
	internal static bool first_load_now_flag = false;

	/// <summary>何かしらのリソースダウンロード中フラグ</summary>
	internal static bool any_load_now_flag = false;


	/// <summary>
	/// ロードチェック時のファイル検証を高速化するためのキャッシュDBファイル名
	///  - ここでキャッシュに用いるデータは、外部リソースバージョンリストのデータ項目に含まれているレコード値
	///  - 項目値が更新(改変)されることで該当外部リソースのバージョンの項目も必ず変わっている
	/// </summary>
	private static readonly string CACHE_EXTERNAL_RESOURCE_DB = "cacheExternalResource.db";

	/// <summary>
	/// One entry in the verification cache, keyed by resource identifier. Only value is written to
	/// the cache file; the other fields are filled in memory by InitializeLoadCheck when it
	/// rewrites an entry.
	/// </summary>
	private class ExternalResourceCacheData
	{
		public bool isUpdate;
		public int hashtype;
		public int category;
		public string value = string.Empty;
		public int resident = -1;
	}
	/// <summary>
	/// Built by InitializeLoadCheck with room for every version record. termCommon releases it
	/// after optionally saving it, but only when no cancel was requested.
	/// </summary>
	private static Dictionary<string, ExternalResourceCacheData> g_cacheData = null;
	private static string cacheFilePath = null;
	/// <summary>
	/// True only when the cache file existed, its header matched the current app version, and every
	/// body record was read without error.
	/// </summary>
	private static bool isLoadSuccessCache = false;
	/// <summary>
	/// Starts as the inverse of isLoadSuccessCache and is raised whenever an entry is rewritten;
	/// termCommon saves the file only while this is true.
	/// </summary>
	private static bool isNeedUpdateCache = true;

	/// <summary>
	/// Registers the singleton under ResidentRoot and makes leaving the game cancel all running
	/// load coroutines through CancelAllRequest.
	/// </summary>
	protected override void OnInitialize()
	{
		ResidentRoot.Add(Instance);
		GameManager.OnExitGame += () =>
		{
			CancelAllRequest();
		};
	}

	/// <summary>
	/// Places the cache file in the folder that MakePath returns for an empty identifier, the same
	/// root folder cleanupBugFolderInExternalResources works in.
	/// </summary>
	private static string getExternalResourceCacheFilePath()
	{
		return Utility.PathCombine(ExternalResourceDefinition.MakePath(string.Empty, false, "0", true, false), CACHE_EXTERNAL_RESOURCE_DB);
	}

	/// <summary>
	/// Reads the encrypted cache written by saveExternalResourceCacheFile. The header is one app
	/// version string; the body is an Int32 count followed by that many key/value string pairs. It
	/// returns false when the file is missing, either stream is absent, the version differs or a
	/// read throws.
	/// </summary>
	private static bool loadExternalResourceCacheFile(string cacheFilePath, ref Dictionary<string, ExternalResourceCacheData> cacheList)
	{
		var result = true;

		if (File.Exists(cacheFilePath))
		{
			// DecryptKeyFunc is a static setting on SaveUtility, so it is assigned right before
			// each load or save that depends on it.
			SaveUtility.DecryptKeyFunc = KeyManager.CachedPrefKey;
			var loadedData = SaveUtility.EasyLoadStream(Path.GetDirectoryName(cacheFilePath), Path.GetFileName(cacheFilePath), true,
													DatabaseDefinition.EMBEDDED_KEY768_PADSALT, DatabaseDefinition.EMBEDDED_KEY768_SALT, true);
			if (null != loadedData && null != loadedData.headerStream && null != loadedData.bodyStream)
			{
				try
				{
					if (null != loadedData.headerStream)
					{
						var headerReader = new BinaryReader(loadedData.headerStream);
						var appVer = headerReader.ReadString();
						headerReader = null;
						// A different app version invalidates the whole cache, so after an app
						// update every resident file is verified again from scratch.
						if (NetworkDefinition.AppVersionString != appVer)
						{
							result = false;
							Debug.LogError("Cache Version is invalid : appVer(" + NetworkDefinition.AppVersionString + ") cacheVer(" + appVer + ")");
						}
					}
				}
				catch (System.Exception ex)
				{
					Debug.LogError(ex);
					result = false;
				}

				if (result)
				{
					try
					{
						var reader = new BinaryReader(loadedData.bodyStream);
						try
						{
							int count = reader.ReadInt32();
							// A count of 0 gives an empty cache that still counts as loaded. A
							// repeated key makes Dictionary.Add throw, which the catch below turns
							// into a failed load.
							for (long i = 0; i < count; ++i)
							{
								var key = reader.ReadString();
								var value = reader.ReadString();
								var cData = new ExternalResourceCacheData();
								cData.value = value;
								// The file stores only key and value, so the hash type is fixed
								// and resident is marked as unknown with -1.
								cData.hashtype = 1;
								cData.resident = -1; // unknown
								cacheList.Add(key, cData);
							}
						}
						catch (System.Exception e)
						{
							Debug.LogError(" e=" + e);
							result = false;
						}
						reader = null;
					}
					finally
					{
						loadedData.Term();
						loadedData = null;
					}
				}

			}
			else
			{
				result = false;
			}
		}
		else
		{
			result = false;
		}

		return result;
	}

	/// <summary>
	/// Writes the cache in the layout loadExternalResourceCacheFile expects: the app version in the
	/// header, then the count and the key/value pairs in the body. The encrypted save runs only if
	/// the body was written without error.
	/// </summary>
	private static void saveExternalResourceCacheFile(string cacheFilePath, Dictionary<string, ExternalResourceCacheData> cacheList)
	{
		var saveData = new SaveLoadStreamData();
		try
		{
			bool isResult = true;

			//---------------------
			// make header object
			saveData.headerStream = new MemoryStream();
			var headerWriter = new BinaryWriter(saveData.headerStream);
			headerWriter.Write(NetworkDefinition.AppVersionString);
			headerWriter = null;

			//---------------------
			// make body object
			saveData.bodyStream = new MemoryStream();
			var bodyWriter = new BinaryWriter(saveData.bodyStream);

			try
			{
				// write data
				bodyWriter.Write(cacheList.Count);
				foreach (var pair in cacheList)
				{
					bodyWriter.Write(pair.Key);
					bodyWriter.Write(pair.Value.value);
				}
			}
			catch (System.Exception e)
			{
				Debug.LogError(" e=" + e);
				isResult = false;
			}
			bodyWriter = null;


			//---------------------
			// make save file
			if (isResult)
			{
				SaveUtility.DecryptKeyFunc = KeyManager.CachedPrefKey;
				isResult = SaveUtility.EasySaveStream(Path.GetDirectoryName(cacheFilePath), Path.GetFileName(cacheFilePath), true,
												DatabaseDefinition.EMBEDDED_KEY768_PADSALT, DatabaseDefinition.EMBEDDED_KEY768_SALT,
												DatabaseDefinition.ENCRYPTED_KEY768_PADSALT, saveData);
			}
		}
		finally
		{
			// Term runs whether or not the save was attempted, releasing the two memory streams
			// created above.
			saveData.Term();
			saveData = null;
		}

	}


	/*************************************************************************/
	/// <summary>
	/// 初期化ロードの全ロードチェック処理
	/// </summary>
	/// <returns></returns>
	internal static IEnumerator InitializeLoadCheck()
	{
		// Run as a coroutine before downloading. It resets the counters, decides whether this is
		// the first load, then classifies every version record. The results feed LoadNowAmount,
		// LoadTotalAmount and the InitializeLoadCheck_Need values.
		Debug.Log("-------- InitializeLoadCheck --------");

		load_total_count = 0;
		load_now_count = 0;
		load_need_size = 0;

		InitializeLoadCheck_NeedCount = 0;
		InitializeLoadCheck_NeedSize = 0;

		var saveData = SaveDataManager.saveData;

		// The first load lasts until the save data records that the first external resource
		// download is over.
		load_first = !saveData.isExternalResourceFirstDownloadOver;
		if (!load_first && !ExternalResourceDefinition.FORCE_LOAD_SYNC)
		{
			// obbと外部リソースフォルダの整合性が崩れた場合は再ダウンロード
			var folderPath = ExternalResourceDefinition.GetCacheExternalResourceFolderPath();
			// If the save data says the download is done but the cache folder is gone (ClearCache
			// deletes it), the first download is forced again and this is saved at once.
			if (!Directory.Exists(folderPath))
			{
				Debug.LogError("ExternalResourceManager.InitializeLoadCheck missing cache folder!");

				load_first = true;
				saveData.isExternalResourceFirstDownloadOver = false;

				SaveDataManager.saveData = saveData;
				SaveDataManager.SaveProcess();
			}
		}

		if (load_first)
		{
			// Statistics from an earlier run are dropped only on a first load, when the progress
			// properties start reading them.
			dlAmountStatistics.Clear();
			isFinishedFirstDonwload = false;
		}

		// デバッグモードFORCE_LOAD_SYNCロードの場合、全データチェック処理をスキップ
		if (!ExternalResourceDefinition.FORCE_LOAD_SYNC)
		{
			// ロード開始
			var decryptKey = new Func<string>(KeyManager.TemporaryPrefKey);
			var versions = Database<ExternalResourceVersionDatabase, ExternalResourceVersionData>.AllDataToArray;

			InitializeLoadCheck_NowCount = 0;
			InitializeLoadCheck_TotalCount = versions.Length;

			// 外部リソースデータのハッシュ値と検証結果のキャッシュデータ
			g_cacheData = new Dictionary<string, ExternalResourceCacheData>(versions.Length);
			cacheFilePath = getExternalResourceCacheFilePath();
			isLoadSuccessCache = loadExternalResourceCacheFile(cacheFilePath, ref g_cacheData);
			// When no valid cache was loaded, the cache file is rewritten at the end even if no
			// entry changes.
			isNeedUpdateCache = !isLoadSuccessCache;

			for (var i = 0; i < versions.Length; ++i)
			{
				var identifier = versions[i].identifier;
				var version = versions[i].version;
				var hashType = versions[i].hashtype;
				var resident = versions[i].resident;
				var category = versions[i].category;
				var fileSize = versions[i].filesize;

				// NowCount holds the index being checked, so during the loop it reaches at most
				// Length-1.
				InitializeLoadCheck_NowCount = i;
				// Yields at i = 0 and after every 200 records; 1000 records give pauses at 0, 200,
				// 400, 600 and 800, five frames in all.
				if (i % INITIAL_CHECK_COUNT_THRESHHOLD == 0)
				{
					//INITIAL_CHECK_COUNT_THRESHHOLD件ごとにメインスレッドに処理を戻す
					yield return null;
				}

				// On a first load, load_total_count ends up as the number of IgnoreFile entries
				// and load_now_count stays 0, since every other record is skipped below. After the
				// first load these entries are skipped without counting.
				if (ExternalResourceDefinition.IgnoreFile(identifier))
				{
					// アーカイブファイルは初回ダウンロード時のみロード対象として数える
					if (load_first) load_total_count++;
					continue;
				}
				// 初回ダウンロード時はファイルチェックの対象外とする
				if (load_first)
				{
					continue;
				}
				// 該当カテゴリのダウンロードが無効なファイルはロード対象外とする
				switch (category)
				{
					case ResourceCategory.BGM: if (!saveData.enableBGMDownload) continue; break;
					case ResourceCategory.SE: if (!saveData.enableSEDownload) continue; break;
					case ResourceCategory.Voice: if (!saveData.enableVoiceDownload) continue; break;
					case ResourceCategory.MP: if (!saveData.enableMPDownload) continue; break;
					default: break;
				}

				// Only records with resident == 1 are counted and verified; any other value is
				// skipped without counting.
				if (resident == 1)
				{
					// 常駐リソースのみ処理対象とする
					var logHeader = "InitializeLoadCheck: ";
					var isNotExistOrHashFalse = false;
					var cacheFileHash = string.Empty;
					var isUpdateCache = false;
					var isOriginalXml = ExternalResourceDefinition.IgnoreFileXml(identifier);
					// The IgnoreFileXml result decides both the path MakePath builds and which of
					// the two checks below is used.
					var filename = ExternalResourceDefinition.MakePath(identifier, false, "0", isOriginalXml, false);

					// A missing file counts as needing download and always gets a fresh cache
					// entry.
					if (!File.Exists(filename))
					{
						isNotExistOrHashFalse = true;
						isUpdateCache = true;
					}
					else
					{
						// A cached value is used only when the whole cache file loaded; otherwise
						// cacheFileHash stays empty.
						if (isLoadSuccessCache)
						{
							// キャッシュが有効な場合
							if (g_cacheData.ContainsKey(identifier))
							{
								cacheFileHash = g_cacheData[identifier].value;
							}
						}

						// Files of this kind are always read and hashed, whether or not a cached
						// value exists. The cache only decides whether the entry is rewritten. The
						// hash helpers return an empty string on a read error, which never equals
						// a non-empty version.
						if (isOriginalXml)
						{
							// 独自暗号化xmlはファイルチェック
							if (String.IsNullOrEmpty(cacheFileHash))
							{
								isUpdateCache = true;
							}

							if (HashType.MD5 == hashType)
							{
								cacheFileHash = CheckFileHashByMD5(filename);
							}
							else if (HashType.SizeSum16 == hashType)
							{
								cacheFileHash = CheckFileHashBySizeSum16(filename);
							}
							else if (HashType.SizeHeadTail == hashType)
							{
								cacheFileHash = CheckFileHashBySizeHeadTail(filename);
							}
							else
							{
								Debug.Assert("不明なハッシュタイプが指定されています"+hashType);
							}

							// The computed hash string must equal the version field exactly. Any
							// difference marks the file for download and for a cache rewrite.
							if (cacheFileHash != version)
							{
								Debug.LogError(logHeader + "ファイルのハッシュが違います path=[" + filename + "]");
								isNotExistOrHashFalse = true;
								isUpdateCache = true;
							}
						}
						else
						{
							// 通常ファイルはヘッダチェックのみ
							if (String.IsNullOrEmpty(cacheFileHash))
							{
								isUpdateCache = true;
								Stream stream = null;
								try
								{
									using (var stream2 = File.OpenRead(filename))
									{
										stream = stream2;
										if (null != stream)
										{
											long minVersion;
											byte[] publicKey;
											Dictionary<string, long> extDataList;
											Dictionary<string, int> assetList;
											// A header that fails to parse, or an open that
											// throws, marks the file as needing download without
											// going through the version comparison.
											if (ExternalResourceUtility.LoadList(stream, filename, true, decryptKey, out minVersion, out publicKey, out extDataList, out assetList))
											{
												cacheFileHash = minVersion.ToString();
											}
											else
											{
												isNotExistOrHashFalse = true;
											}
										}
										else
										{
											isNotExistOrHashFalse = true;
										}
									}
								}
								catch (Exception e)
								{
									Debug.LogError(logHeader + "ファイルが存在しません path=[" + filename + "] e=" + e);
									isNotExistOrHashFalse = true;
								}
							}

							// For example, a cached or parsed value of "12" against a version of
							// "12" counts the file as valid; "11" marks it for download and
							// rewrites its cache entry.
							if (!isNotExistOrHashFalse && cacheFileHash != version)
							{
								isNotExistOrHashFalse = true;
								isUpdateCache = true;
							}
						}
					}

					// The rewritten entry stores the expected version from the database, not the
					// computed value, together with the record's hash type, resident flag and
					// category.
					if (isUpdateCache)
					{
						var data = new ExternalResourceCacheData();
						data.value = version;
						data.isUpdate = isNotExistOrHashFalse;
						data.hashtype = (int)hashType;
						data.resident = resident;
						data.category = (int)category;
						g_cacheData[identifier] = data;
						isNeedUpdateCache = true;
					}
					// Each checked resident file raises load_total_count. A valid one also raises
					// load_now_count; an invalid one adds its filesize to load_need_size instead.
					if (isNotExistOrHashFalse == false)
					{
						load_now_count++;
					}
					else if (isNotExistOrHashFalse == true)
					{
						load_need_size += fileSize;
						Debug.LogError(filename+" miss!");
					}
					load_total_count++;
				}
			}
		}

		Debug.Log("load_total_count=" + load_total_count);
		Debug.Log("load_now_count=" + load_now_count);
		Debug.Log("load_need_size=" + load_need_size);

		// Example: 10 checked files with 8 valid and 2 missing of 1 MB each give NeedCount 2 and
		// NeedSize 2 MB. Only when every counted file is valid does termCommon run here, saving
		// the cache and cleaning up folders.
		if (load_total_count == load_now_count)
		{
			InitializeLoadCheck_NeedCount = 0;
			InitializeLoadCheck_NeedSize = 0;
			termCommon();
		}
		else
		{
			InitializeLoadCheck_NeedCount = load_total_count - load_now_count;
			InitializeLoadCheck_NeedSize = load_need_size;
		}

		yield return null;
	}

	/*************************************************************************/
	/// <summary>
	/// ダウンロード中のIOException発生を監視し、一定時間継続した場合はダウンロードを強制的に中断してエラーを表示する
	/// </summary>
	/// <returns></returns>
	internal static IEnumerator CheckDownloaderInternalError()
	{
		// error catchカウンタ加算処理
		if (HttpDownloaderRange.IsOccuredIOException)
		{
			// 初回のIOExceptionError catch時からの時間を取得
			if (catchIOExceptionTime <= 0.0f)
			{
				// The coroutine contains no loop, so a caller must invoke it repeatedly. The first
				// call that sees the flag set stores the current real time, and later calls
				// measure from it.
				catchIOExceptionTime = Time.realtimeSinceStartup;
			}
			else
			{
				// 指定時間X秒経てば、IOExceptionError catch 終了とする(Timeout検知とし、ダウンロード処理を強制的に中断)
				var diffTime = Time.realtimeSinceStartup - catchIOExceptionTime;
				// Example: first seen at 100.0 s and checked again at 106.2 s gives a difference
				// of 6.2, at least the 6-second limit, so the forced cancel begins.
				if (diffTime >= IOEXCEPTION_ERROR_CATCH_TIME)
				{
					// Needs firstArchiveDLControlObject to hold a FirstArchiveDLControls component
					// at this point, because the error is queued and the flags are reset through
					// it.
					var controller = firstArchiveDLControlObject.GetComponent<FirstArchiveDLControls>();
					Debug.LogError("### CheckDownloaderInternalError ### IOException Throw Error detected !!! ----------");

					// 強制的なキャンセル処理に移行、ダウンロード完了後のエラーメッセージは表示しないようにする。
					ignoreErrorMessage = true;
					// ignoreErrorMessage is raised before the cancel so that a later failure
					// result is not reported a second time.
					RequestCancelDownload();
					Debug.LogError("### CheckDownloaderInternalError ### Task calceling...");

					// ダウンロードとの競合を回避するため、若干のディレイをかけたのち、キャッシュ削除とロード中フラグをクリアし、エラーUIを表示する
					yield return new WaitForSeconds(IOEXCEPTION_ERROR_WAIT_USING_FLAG_CLEAR);

					// ダウンロードを停止しているため、UIは未更新のままになるので、データ状態を再設定する。
					Debug.LogError("### CheckDownloaderInternalError ### Delete old archives and fixed status.");

					// Deleting the resume files makes the next attempt start each archive from
					// zero. Entries that had not stopped are then forced into the error state,
					// since their downloaders will no longer update them.
					foreach (var stats in dlAmountStatistics)
					{
						if (File.Exists(stats.ResumeFilePath))
						{
							File.Delete(stats.ResumeFilePath);
						}

						if (false == stats.IsStopped())
						{
							stats.DownloaderResult = NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_FAIL;
							stats.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_ERROR;
						}
					}

					// ディスクフルエラーのUIを表示
					Debug.LogError("### CheckDownloaderInternalError ### Popup dialog.");
					var errorStruct = new FirstArchiveDLControls.ErrorStruct();
					// The dialog reports a disk-full error code in the general download category,
					// and IsRecoverable false marks it as not recoverable.
					var errorCodeStr = NetworkDefinition.MakeErrorCode(NetworkDefinition.ERROR_CATEGORY.DR_GENERAL, (int)NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_DISKFULL);
					errorStruct.Message = string.Format(TextDatabase.Change("C_HTTPDOWNLOADER_MESSAGE_ERROR_DISKFULL"), errorCodeStr);
					errorStruct.Stat = null;
					errorStruct.IsRecoverable = false;
					controller.ErrorMessageList.Enqueue(errorStruct);
					Debug.LogError("### CheckDownloaderInternalError ### Rseet using flag.");

					// ロード中フラグのリセット
					controller.ResetUsingFlag();
					Debug.LogError("### CheckDownloaderInternalError ### IsOccuredIOException flag reset.");

					// これ以降の通常エラー検知はリトライ中であってもダイアログ表示されないので最後に下ろす
					HttpDownloaderRange.IsOccuredIOException = false;
					Debug.LogError("### CheckDownloaderInternalError ### finished. ---------- ");
				}
			}
		}
		else
		{
			// 未検知状態は値を 0 に戻し続ける
			catchIOExceptionTime = 0.0f;
		}
	}
	/*************************************************************************/
	/*************************************************************************/
	internal static void RequestCancelDownload()
	{
		// Runs once: isCancelled blocks repeat calls. Working downloaders are asked to cancel, and
		// entries still waiting with a DR_NONE result are marked cancelled and failed at once.
		// Entries already finished are left as they are.
		if (isCancelled == false)
		{
			foreach (var stats in dlAmountStatistics)
			{
				if (stats.DownloaderStatus == DLAmountStatistics.DOWNLOAD_STATUS.DS_WORKING)
				{
					var downloader = stats.Downloader.GetComponent<HttpDownloaderRange>();
					if (downloader)
					{
						downloader.RequestCancel();
						Debug.Log("## " + stats.DownloadURL + " -> request cancel");
					}
				}
				else if (stats.DownloaderResult == NetworkDefinition.DOWNLOAD_RESULT.DR_NONE)
				{
					stats.DownloaderStatus = DLAmountStatistics.DOWNLOAD_STATUS.DS_CANCELLED;
					stats.DownloaderResult = NetworkDefinition.DOWNLOAD_RESULT.DR_ERROR_FAIL;
					Debug.Log("## " + stats.DownloadURL + " -> cancelled");
				}
			}

			isCancelled = true;
		}
	}

	internal static void RestartDownload()
	{
		// Rebuilds the statistics list from every archive (IgnoreFile) record whose category
		// download is enabled. It does not start any download itself.
		dlAmountStatistics.Clear();
		var versions = Database<ExternalResourceVersionDatabase, ExternalResourceVersionData>.AllDataToArray;
		var saveData = SaveDataManager.saveData;

		for (int i = 0; i < versions.Length; ++i)
		{
			var identifier = versions[i].identifier;
			var version = versions[i].version;
			var category = versions[i].category;

			if (!ExternalResourceDefinition.IgnoreFile(identifier))
			{
				// アーカイブファイル以外はダウンロード対象外
				continue;
			}

			if (category == ResourceCategory.BGM && !saveData.enableBGMDownload)
			{
				continue;
			}
			else if (category == ResourceCategory.SE && !saveData.enableSEDownload)
			{
				continue;
			}
			else if (category == ResourceCategory.Voice && !saveData.enableVoiceDownload)
			{
				continue;
			}
			else if (category == ResourceCategory.MP && !saveData.enableMPDownload)
			{
				continue;
			}

			var statistics = new DLAmountStatistics();
			statistics.MakeURL_and_ResumeFilePath(identifier, version);
			dlAmountStatistics.Add(statistics);
		}
	}
	/*************************************************************************/
	/// <summary>
	/// 中途離脱した必須ファイルのダウンロードをコールされた時点から再開する
	/// </summary>
	/// <returns></returns>
	internal static IEnumerator DownloadInitialArchive(ResourceCategory downloadCategory)
	{
		// Unlike RestartDownload, this keeps only archive records of the one requested category
		// and ignores the per-category enable settings.
		dlAmountStatistics.Clear();
		isFinishedFirstDonwload = false;

		// Setting load_first makes the progress properties read the statistics list rebuilt here.
		load_first = true;

		var versions = Database<ExternalResourceVersionDatabase, ExternalResourceVersionData>.AllDataToArray;
		for (int i = 0; i < versions.Length; ++i)
		{
			var identifier = versions[i].identifier;
			var version = versions[i].version;
			var category = versions[i].category;
			if (!ExternalResourceDefinition.IgnoreFile(identifier))
			{
				// アーカイブファイル以外はダウンロード対象外
				continue;
			}
			else if (downloadCategory != category)
			{
				continue;
			}
			var statistics = new DLAmountStatistics();
			statistics.MakeURL_and_ResumeFilePath(identifier, version);
			dlAmountStatistics.Add(statistics);
			Debug.LogError("DOWNLOAD ARCHIVE: "+identifier);
		}
		// When no archive matches the category, Debug.Break pauses the editor player before
		// InitializeLoad runs with an empty list.
		if (dlAmountStatistics.Count == 0)
		{
			Debug.Break();
		}
		yield return Instance.StartCoroutine(InitializeLoad());
	}
	/*************************************************************************/
	/*************************************************************************/
	private static void termCommon()
	{
		// After a cancel the cache is neither saved nor released. It is saved only outside a first
		// load and only when something marked it for update.
		if (isCancelled == false)
		{
			// ロードチェック時関連キャッシュファイルの保存
			if (load_first == false && true == isNeedUpdateCache)
			{
				saveExternalResourceCacheFile(cacheFilePath, g_cacheData);
			}

			// キャッシュ情報破棄
			if (null != g_cacheData)
			{
				g_cacheData.Clear();
				g_cacheData = null;
			}
		}

		// 展開用バグフォルダの後始末
		cleanupBugFolderInExternalResources();
	}

	internal static void cleanupBugFolderInExternalResources()
	{
		// Removes the three named subfolders under the external resource root if they exist; a
		// failed delete is ignored and the loop moves on.
		string folderPath = ExternalResourceDefinition.MakePath(string.Empty, false, "0", true, false);
		var bugFolderName = new[]
		{
			"_Parts",
			"Content",
			"NPCListContent",
		};
		foreach (var name in bugFolderName)
		{
			var targetPath = Utility.PathCombine(folderPath, name);
			if (Directory.Exists(targetPath))
			{
				try
				{
					Directory.Delete(targetPath, true);
				}
				catch (System.Exception)
				{ }
			}
		}
	}

	/// <summary>
	/// ファイル全体のMD5からハッシュ文字列を生成する
	/// </summary>
	/// <returns></returns>
	internal static string CheckFileHashByMD5(string filename)
	{
		// 初期化処理
		string hashResult = string.Empty;

		// Reads the whole file into memory before hashing. Any exception, such as a missing file,
		// is logged and returns an empty string.
		try
		{
			byte[] data = System.IO.File.ReadAllBytes(filename);

			// オブジェクト化したデータからハッシュ文字列生成を行い、戻り値に返す
			hashResult = ExternalResourceUtility.MakeMD5StringFromBytes(EncryptUtility.GetMD5HashFromByteArray(data));
			data = null;
		}
		catch (System.Exception e)
		{
			Debug.LogError("InitializeLoadCheck: " + "ファイルが存在しません path=[" + filename + "] e=" + e);
		}

		return hashResult;
	}

	/// <summary>
	/// ファイルサイズ先頭後尾16バイトからハッシュ生成時の高速化のためのハッシュ生成処理
	/// </summary>
	/// <returns></returns>
	internal static string CheckFileHashBySizeHeadTail(string filename)
	{
		// 初期化処理
		string hashResult = string.Empty;

		try
		{
			// Reads the whole file even though the summary names only its size, head and tail;
			// errors give an empty string, as in the MD5 variant.
			byte[] data = System.IO.File.ReadAllBytes(filename);

			hashResult = ExternalResourceUtility.MakeSizeHeadTailStringFromBytes(data);
			data = null;
		}
		catch (System.Exception e)
		{
			Debug.LogError("InitializeLoadCheck: " + "ファイルが存在しません path=[" + filename + "] e=" + e);
		}

		return hashResult;
	}

	/// <summary>
	/// ファイルサイズとSum16からハッシュ文字列を生成する
	/// </summary>
	/// <returns></returns>
	internal static string CheckFileHashBySizeSum16(string filename)
	{
		// 初期化処理
		string hashResult = string.Empty;

		try
		{
			// Like the other two checks, this returns an empty string on any read error, which
			// then fails the comparison with the version.
			byte[] data = System.IO.File.ReadAllBytes(filename);

			hashResult = ExternalResourceUtility.MakeSizeSum16StringFromBytes(data);
			data = null;
		}
		catch (System.Exception e)
		{
			Debug.LogError("InitializeLoadCheck: " + "ファイルが存在しません path=[" + filename + "] e=" + e);
		}

		return hashResult;
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 指定された文言の外部コンテンツファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列</param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static void StartLoad<T>(string identifier, string fileName, string assetName, System.Action<T> onFinished) where T : class
	{
		// Fire-and-forget: the load runs on the singleton with isForInitialize false and modal
		// true, and the result arrives only through onFinished.
		Instance.StartCoroutine(LoadProcess<T>(identifier, fileName, assetName, false, true, onFinished));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 指定された文言の外部コンテンツファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列</param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator Load<T>(
		string identifier,
		string fileName,
		string assetName,
		System.Action<T> onFinished) where T : class
	{
		// Same as StartLoad, but the caller's coroutine waits until LoadProcess has finished.
		yield return Instance.StartCoroutine(LoadProcess<T>(identifier, fileName, assetName, false, true, onFinished));
	}

	/*************************************************************************/
	/*************************************************************************/
	internal static bool Exists(string identifier)
	{
		// The local load_first hides the static field and is always false here, so the path is
		// built as for a non-first load.
		var load_first = false;
		var filename = string.Empty;
		if (ExternalResourceDefinition.IsLoadFromStreamingAssets)
		{
			// For StreamingAssets loading, the path swaps "Assets" in Application.dataPath for the
			// StreamingAssetsPath setting and appends the identifier.
			filename = Utility.PathCombine(Application.dataPath.Replace("Assets", ExternalResourceDefinition.StreamingAssetsPath), identifier);
		}
		else
		{
			filename = ExternalResourceDefinition.MakePath(identifier, false, "0", true, load_first);
		}
		Debug.Log("Exists=" + filename);
		return System.IO.File.Exists(filename);
	}
	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 現在実施中のロード処理のリターン値(onFinished)がnullでコールバックされるように機能させる
	/// </summary>
	internal static void CancelAllRequest()
	{
		Debug.Log("ExternalResourceManager.CancelAllRequest");
		// Stops every coroutine started on the singleton, including nested load coroutines. The
		// busy count is released only if isProcessing was set, so it is never decreased twice.
		Instance.StopAllCoroutines();
		if (ExternalResourceManager.isProcessing)
		{
			ExternalResourceManager.isProcessing = false;
			ContentManager.SubBusyForNoView();
		}
	}
	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoad<T>(string resourcePath, string fileExtension, System.Action<T> onFinished, bool isInternal) where T : class
	{
		// Uses ExternalResourceDefinition.IsLoadFromStreamingAssets as the default for isSkip.
		yield return Instance.StartCoroutine(FunctionalLoad<T>(resourcePath, fileExtension, onFinished, isInternal, ExternalResourceDefinition.IsLoadFromStreamingAssets));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoad<T>(string resourcePath, string fileExtension, System.Action<T> onFinished, bool isInternal, bool isSkip) where T : class
	{
		// The extension is added only when given: "chara/a" with "prefab" becomes
		// "chara/a.prefab", and an empty extension leaves "chara/a". The resource path is also
		// used as the identifier.
		var editorPath = resourcePath + (string.IsNullOrEmpty(fileExtension) ? string.Empty : "." + fileExtension);
		var identifier = resourcePath;
		string fileName = null;
		string assetName = null;
		yield return Instance.StartCoroutine(FunctionalLoad<T>(resourcePath, editorPath, identifier, fileName, assetName, onFinished, isInternal, isSkip));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoadForGameObject(
		string resourcePath,
		System.Action<GameObject> onFinished,
		bool isInternal)
	{
		yield return Instance.StartCoroutine(FunctionalLoadForGameObject(resourcePath, onFinished, isInternal, ExternalResourceDefinition.IsLoadFromStreamingAssets));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoadForGameObject(
		string resourcePath,
		System.Action<GameObject> onFinished,
		bool isInternal,
		bool isSkip)
	{
		// Fixes the extension to "prefab" and the type to GameObject.
		yield return Instance.StartCoroutine(FunctionalLoad<GameObject>(resourcePath, "prefab", onFinished, isInternal, isSkip));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoadForComponent<T>(string resourcePath, System.Action<T> onFinished, bool isInternal = false) where T : class
	{
		yield return Instance.StartCoroutine(FunctionalLoadForComponent<T>(resourcePath, onFinished, isInternal, ExternalResourceDefinition.IsLoadFromStreamingAssets));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoadForComponent<T>(string resourcePath, System.Action<T> onFinished, bool isInternal, bool isSkip) where T : class
	{
		var editorPath = resourcePath + "." + "prefab";
		var identifier = resourcePath;
		string fileName = null;
		// The asset name is the last path segment, so "ui/Window" gives assetName "Window" and
		// editorPath "ui/Window.prefab".
		string assetName = Path.GetFileName(resourcePath);
		yield return Instance.StartCoroutine(FunctionalLoad<T>(resourcePath, editorPath, identifier, fileName, assetName, onFinished, isInternal, isSkip));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoad<T>(
		string resourcePath,
		string editorPath,
		string identifier,
		string fileName,
		string assetName,
		System.Action<T> onFinished,
		bool isInternal = false) where T : class
	{
		yield return Instance.StartCoroutine(FunctionalLoad<T>(resourcePath, editorPath, identifier, fileName, assetName, onFinished, isInternal, ExternalResourceDefinition.IsLoadFromStreamingAssets));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoad<T>(
		string resourcePath,
		string editorPath,
		string identifier,
		string fileName,
		string assetName,
		System.Action<T> onFinished,
		bool isInternal,
		bool isSkip) where T : class
	{
		// Standard path: not an initialize load, and shown with the loading modal.
		yield return Instance.StartCoroutine(FunctionalLoadProcess<T>(resourcePath, editorPath, identifier, fileName, assetName, onFinished, isInternal, isSkip, false, true));
	}

	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする (ロード中モーダル無し = ロード中の画面遷移が可能)
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoadWithNoModal<T>(
		string resourcePath,
		string editorPath,
		string identifier,
		string fileName,
		string assetName,
		System.Action<T> onFinished,
		bool isInternal,
		bool isSkip) where T : class
	{
		// Same as FunctionalLoad but with isModal false, so screen changes stay possible during
		// the load.
		yield return Instance.StartCoroutine(FunctionalLoadProcess<T>(resourcePath, editorPath, identifier, fileName, assetName, onFinished, isInternal, isSkip, false, false));
	}
	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	internal static IEnumerator FunctionalLoadForInitialize<T>(
		string resourcePath,
		string editorPath,
		string identifier,
		string fileName,
		string assetName,
		System.Action<T> onFinished,
		bool isInternal,
		bool isSkip) where T : class
	{
		// Marks the load as an initialize load and keeps the modal.
		yield return Instance.StartCoroutine(FunctionalLoadProcess<T>(resourcePath, editorPath, identifier, fileName, assetName, onFinished, isInternal, isSkip, true, true));
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// 外部コンテンツのファイルをロードする実処理 (プライベート)
	/// </summary>
	/// <param name="identifier"> ロードするファイル識別子文字列 / モデルリソース ~ "|Model_Pattern(パターン番号)||Model(キャラNO)|" </param>
	/// <param name="fileName"> 自分で指定したファイル名をロードする場合に使用する (指定を推奨しない)</param>
	/// <param name="onFinished"> ロード成功後にコールバックされる。 引数にはロードしたデータが渡される</param>
	/// <returns></returns>
	private static IEnumerator FunctionalLoadProcess<T>(
		string resourcePath,
		string editorPath,
		string identifier,
		string fileName,
		string assetName,
		System.Action<T> onFinished,
		bool isInternal,
		bool isSkip,
		bool isForInitialize,
		bool isModal) where T : class
	{
		T asset = default(T);
		// Internal loads come from Resources by path. The "as T" cast yields null when nothing is
		// found or the type does not match.
		if (isInternal)
		{
			// 常時端末ストレージリソースのロード
			asset = UnityEngine.Resources.Load(resourcePath, typeof(T)) as T;
		}
		else
		{
			// LoadProcess hands its result to the lambda, which stores it in asset, read after the
			// nested coroutine ends.
			yield return Instance.StartCoroutine(LoadProcess<T>(identifier, fileName, assetName, isForInitialize, isModal, (_asset) => asset = _asset));
		}
		// The callback receives the asset even when it is null. With no callback, the loaded asset
		// is destroyed instead of being left loaded.
		if (null != onFinished)
		{
			onFinished(asset);
		}
		else
		{
			Utility.DestroyResource(asset, true);
		}
	}

	/*************************************************************************/
	/*************************************************************************/
	/// <summary>
	/// キャッシュファイルのクリア
	/// </summary>
	internal static void ClearCache()
	{
		Debug.Log("ExternalResourceManager.ClearCache");

		// キャッシュフォルダ名を決定して、削除する
		var folderPath = ExternalResourceDefinition.GetCacheExternalResourceFolderPath();
		// Deletes the whole cache folder recursively. The next InitializeLoadCheck, unless
		// FORCE_LOAD_SYNC is set, finds it missing and restarts the first download.
		if (System.IO.Directory.Exists(folderPath))
		{
			System.IO.Directory.Delete(folderPath, true);
		}
	}
}
