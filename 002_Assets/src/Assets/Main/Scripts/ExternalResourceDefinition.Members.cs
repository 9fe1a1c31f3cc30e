using UnityEngine;
using System.IO;

public static partial class ExternalResourceDefinition
{
	/// <summary>再読み込みのデバッグ機能 (製品版では無効)</summary>
	internal static readonly bool ENABLED_RELOAD = false;
	/// <summary>全データチェックを飛ばして同期ロードするデバッグモード</summary>
	internal static readonly bool FORCE_LOAD_SYNC = false;
	/// <summary>外部リソースを StreamingAssets から読むか (false: ダウンロードしたキャッシュから)</summary>
	internal static readonly bool IsLoadFromStreamingAssets = false;
	internal static readonly string StreamingAssetsPath = "Assets/StreamingAssets/" + FE_BASE_CACHE_FOLDER;
	/// <summary>パックにしない生のリソース (.png/.prefab) を読むか</summary>
	internal static readonly bool useRawResource = false;
	internal static string VersionFileName { get { return FE_EXTERNAL_RESOURCE_LIST_NAME; } }

	/// <summary>外部リソースのルート (サーバ名が決まればそのURL、それまでは端末内)</summary>
	internal static string RootPath
	{
		get
		{
			string server = GameManager.ResistExternalResourceServerName;
			return string.IsNullOrEmpty(server) ? FE_EXTERNAL_RESOURCES_LOCAL_PATH : "http://" + server + "/";
		}
	}

	internal static string GetRootPath () { return RootPath; }

	internal static string GetPlatformFolder () { return GetPlatformFolderName(); }

	internal static string GetCacheExternalResourceFolderPath ()
	{
		return Utility.PathCombine (GetCachePath (), GetPlatformFolderName ());
	}

	internal static string GetInternalPath (string file)
	{
		return Utility.PathCombine (Utility.ChangePathSeparator (Application.streamingAssetsPath), file);
	}

	/// <summary>アーカイブ (zip/tar): 1ファイルずつのロードチェックから外し、まとめてダウンロードする</summary>
	internal static bool IgnoreFile (string identifier)
	{
		return isChangeTargetFile (identifier);
	}

	/// <summary>独自暗号化xml: パックにせずそのまま置き、ファイル全体のハッシュで検証する</summary>
	internal static bool IgnoreFileXml (string identifier)
	{
		return string.Compare (Path.GetExtension (identifier), ".xml", true) == 0;
	}

	/// <summary>設定画面でカテゴリ毎にダウンロードできるリソース (アーカイブ)</summary>
	internal static bool IsDownloadableResource (string identifier)
	{
		return IgnoreFile (identifier);
	}
}
