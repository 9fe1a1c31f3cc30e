/*
 * Builds file paths and download URLs for external resources, and sorts files by their extension.
 * MakePath builds every path. It picks a base: the bundled streaming-assets folder, a CDN URL, or
 * the documents-folder cache. It then appends the platform folder, adds the app version only for
 * URLs, and adds the file name, giving files other than akb the pack extension.
 * GetNoConvertFilePath and GetCachePath feed into or wrap MakePath. The two extension checks read
 * the CONVERT and NO_CONVERT extension arrays below.
 */
using UnityEngine;
using System.IO;

public static partial class ExternalResourceDefinition
{
	// Editor実行時はLocalから読むのか
	internal static readonly bool FE_IS_EDITOR_EXTERNAL_RESOURCES_LOCAL = false;
	public static readonly string FE_EXTERNAL_RESOURCES_LOCAL_PATH = Utility.PathCombine (Utility.ChangePathSeparator (Application.streamingAssetsPath), "ExternalResources");

    // 圧縮ファイラーとの置換をやるか
    internal static readonly bool FE_IS_EDIT_AMAZON_FIRE = false;
	public static readonly string FE_EDITFILE_NAME = "pack";

    // 外部リソース取得を行うか
	public static readonly bool FE_IS_EXTERNAL_RESOURCES = true;

    public static readonly string FE_EXTERNAL_RESOURCES_UPDATE_PATH = "Assets/Main/ExternalResources";
    public static readonly string FE_APP_VERSION = NetworkDefinition.APP_VERSION;
	internal static readonly string FE_BASE_CACHE_FOLDER = "ExternalResources";
	internal static readonly string[] FE_CONVERT_FILE_EXTENSION = new string[] {"zip","tar"};
	internal static readonly string[] FE_NO_CONVERT_FILE_EXTENSION = new string[] {"","akb"};
	internal static readonly int CHECK_COUNT = 2;
	public static readonly string FE_EXTERNAL_RESOURCE_LIST_NAME = "external_resource_versions.csv";

	// 常駐するか
	public enum RESIDENT_MODE
	{
		NONE,
		ON,
		//ダウンロードしたものと実行環境にバンドルされているもの両対応
		INPACKAGE,
	}

	/// <summary>
	/// The cache root sits under the documents path, for example
	/// &lt;documents&gt;/ExternalResources. MakePath uses it when neither a forced local path nor a
	/// URL is asked for.
	/// </summary>
	internal static string GetCachePath ()
	{
		string cachePath = Utility.PathCombine (SaveUtility.getDocumentsPath (), FE_BASE_CACHE_FOLDER);

		return cachePath;
	}

	/// <summary>
	/// Passes isAkb true, so the file name keeps its extension. Passes isForcePath true, so the
	/// result is always under the bundled streaming-assets folder plus the platform folder.
	/// </summary>
	internal static string GetNoConvertFilePath (string file)
	{
		string path = MakePath (file, false, null, true, false);
		return path;
	}

	internal static string MakePath (
		string file, 
		bool is_url,
		string name,
		bool isAkb,
		bool isForcePath)
	{
		//LOCAL
		//	Local	AkbPath		名称付き
		//SERVER
		//	External	AkbPath		Revision
		//		ExternalResources/Android/TV_ANIME_ID_42/revison/ogg/filename.sound
		//
		//動画URLパス生成
		//動画 Local 名称付き
		//		ExternalResources/Android/TV_ANIME_ID_42/revison/mp4/movie.mov
		//動画 Server 名称付き
		//		http::/{ドメイン}/ExternalResources/Android/TV_ANIME_ID_42/revison/mp4/movie.mov

		string basePath;
		bool useServer = false;

		if( isForcePath ) {
			basePath = FE_EXTERNAL_RESOURCES_LOCAL_PATH;
		} else if( is_url ) {
			// cdnドメインは、URL作成時で生成
			string cdnDomain = GameManager.ResistExternalResourceServerName;
			basePath = "http://" + cdnDomain + "/";
			useServer = true;
		} else if( FE_IS_EDITOR_EXTERNAL_RESOURCES_LOCAL ) {
			basePath = FE_EXTERNAL_RESOURCES_LOCAL_PATH;
		} else {
			basePath = GetCachePath ();
		}
		
		string savePath = file;
		if (!isAkb) {
			string extension = Path.GetExtension(file);
			// Other extensions are replaced, so a.ogg becomes a.pack. An .akb file keeps its
			// extension and gets pack appended, so b.akb becomes b.akb.pack.
			if(extension != ".akb"){
				savePath = Path.ChangeExtension (file, FE_EDITFILE_NAME);
			}
			else{
				savePath = savePath+"."+FE_EDITFILE_NAME;
			}
		}

		basePath = Utility.PathCombine (basePath, GetPlatformFolderName());
		if( is_url ) {
			// AndroidかiOSしかダウンロードしないので明示的な値
			basePath = Utility.PathCombine (basePath, FE_APP_VERSION);
        }
		basePath = Utility.PathCombine(basePath, savePath);

		// Only URL paths get their separators normalized and the name suffix added. Local paths
		// ignore name.
		if( useServer ) {
			basePath = Utility.ChangePathSeparator( basePath );
			basePath = basePath + "." + name;
		}

		return basePath;
	}

	internal static string GetPlatformFolderName()
	{
		string name = "Android";

		return name;
	}

	/*
	 * 変換ファイルかどうか
	 */
	public static bool isChangeTargetFile(string file){
		// The extension is compared without its dot and ignoring case, so a.ZIP and b.tar both
		// match. A name with no extension yields an empty string, which never matches.
		string extension = Path.GetExtension(file).Replace(".","");

		foreach (string i in FE_CONVERT_FILE_EXTENSION) {
			if (string.Compare (extension, i, true) == 0) {
				return true;
			}
		}
		return false;
	}


	/*
	 * 無変換ファイルかどうか
	 */
	public static bool isNoChangeFile(string file){
		// Returns false when the extension is empty or akb, ignoring case, and true for any other
		// extension. For example, movie.mp4 gives true and data gives false.
		string extension = Path.GetExtension(file).Replace(".","");

		//無変換一致を見つける
		foreach (string i in FE_NO_CONVERT_FILE_EXTENSION) {
			if (string.Compare (extension, i, true) == 0) {
				return false;
			}
		}

		//無変換一致が見つからなければ必ず変換ファイル
		return true;
	}
}
