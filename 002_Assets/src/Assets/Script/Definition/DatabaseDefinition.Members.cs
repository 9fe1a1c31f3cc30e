using System;

/// <summary>
/// データベースの定義
/// </summary>
internal static partial class DatabaseDefinition
{
	// ---- マスターデータ CSV の書式 ----------------------------------------------------
	// 1列目が行の種類: LabelToken = 列名の行, DataToken = データ行, CommentToken = コメント行
	// 2列目から各データの列 (tryParse の idx は 1 から)

	/// <summary>データの読み始めの行</summary>
	internal static readonly int DataStartLine = 0;
	/// <summary>列名の行の印</summary>
	internal static readonly string LabelToken = "#";
	/// <summary>データ行の印</summary>
	internal static readonly string DataToken = "@";
	/// <summary>コメント行の印</summary>
	internal static readonly string CommentToken = "//";
	/// <summary>CSV 解析で読み飛ばす行頭 (なし: コメント行は CommentToken で飛ばす)</summary>
	internal static readonly string[] CsvCommentTokens = new string[0];
	/// <summary>登録キーにする列 (既定)</summary>
	internal static readonly string DefaultAutoIdnt = PrimaryKeyColumnName;

	// ---- ローカル (Resources) から読むとき ---------------------------------------------

	/// <summary>Resources の中のマスターデータのパス</summary>
	internal static readonly string LocalPathFormat = MasterDataPathFormat;
	/// <summary>ローカルのマスターデータの版</summary>
	internal static readonly int LocalVersion = 0;
	/// <summary>ローカルのマスターデータを Resources から読む</summary>
	internal static readonly bool IsLoadFromResources = true;

	// ---- データベースごとのセーブ (Database.Save/Load) ------------------------------------

	/// <summary>セーブファイル名 ({0}=データベース名)</summary>
	internal static readonly string SaveFileNameFormat = CacheFileNameFormat;
	/// <summary>セーブの暗号キー</summary>
	internal static readonly string SaveEncryptKey = "DatabaseSaveKey0";
	/// <summary>セーブの暗号 IV</summary>
	internal static readonly string SaveEncryptIV = "DatabaseSaveIV00";
	/// <summary>セーブの圧縮</summary>
	internal static readonly EncryptUtility.CompressType SaveOption = DatabaseCompressType;

	internal static string GetSaveFolderPath()
	{
		return GetCacheDirectoryPath();
	}

	// ---- 全体の設定 ----------------------------------------------------------------

	/// <summary>DatabaseManager が生成するデータベース</summary>
	internal static Type[] AllManagerTypes
	{
		get { return DatabaseTypes; }
	}

	/// <summary>CSV を細かく解析するか (引用符を含む CSV を正しく読むため常に細かく)</summary>
	internal static bool IsNeedDetailedAnalysis(Type managerType)
	{
		return true;
	}

	/// <summary>セットアップ後にデータをログに吐く</summary>
	internal static readonly bool IsDumpLog = false;
	/// <summary>すべてのデータベースのログ</summary>
	internal static readonly bool ShowDbAllLog = false;
	/// <summary>無いテキストを調べる</summary>
	internal static readonly bool CHECK_ABSENCE_TEXT = true;
	/// <summary>無いテキストをログに出す</summary>
	internal static readonly bool LOG_ABSENCE_TEXT = true;
	/// <summary>組み込みのマスターデータだけで動く (サーバーから取らない)</summary>
	internal static readonly bool IsBuiltInOnly = false;
	/// <summary>(開発用) 更新確認をしない</summary>
	internal static readonly bool NON_CONFIRM = false;
	/// <summary>(開発用) 毎回すべて初期化する</summary>
	internal static readonly bool ALL_INITIAL = false;
	/// <summary>(開発用) ローカルのマスターデータを使う</summary>
	internal static readonly bool USED_LOCAL = false;

	// ---- DatabasePopupAttribute --------------------------------------------------------

	/// <summary>ポップアップのデータのコメント文字</summary>
	internal static readonly char[] PopupCommentChars = new char[] { '/' };
	/// <summary>ポップアップのデータの列名の行</summary>
	internal static readonly int PopupLabelLine = 0;
}
