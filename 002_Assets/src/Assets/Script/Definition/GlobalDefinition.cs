/// <summary>
/// ゲーム全体の定義（ビルド設定、無効値、画面の基準値など）
/// </summary>
internal static class GlobalDefinition
{
	//-------------------------------------------------------------------------
	// ビルド設定（リリース版）
	//-------------------------------------------------------------------------

	/// <summary>本番ビルド（Initializer で本番ガードを行う）</summary>
	internal static readonly bool PRODUCTION = true;

	/// <summary>デバッグビルド</summary>
	internal static readonly bool IS_DEBUG = false;

	/// <summary>デバッグログ出力</summary>
	internal static readonly bool ENABLED_DEBUG_LOG = false;

	/// <summary>自動ログイン強制</summary>
	internal static readonly bool FORCE_AUTO_LOGIN = false;

	/// <summary>自動ログイン画面表示強制</summary>
	internal static readonly bool FORCE_VIEW_AUTO_LOGIN = false;

	/// <summary>プレゼンテーション版</summary>
	internal static readonly bool PRESENTATION = false;

	/// <summary>体験版</summary>
	internal static readonly bool TRIAL_EDITION = false;

	/// <summary>WWW の上書き対応（開発用）</summary>
	internal static readonly bool SUPPORT_WWW_OVERWRITE = false;

	/// <summary>致命的エラーにプログラマ用の情報を付ける</summary>
	internal static readonly bool FE_PrepareDiagnosticLog = false;

	/// <summary>デバッグ機能</summary>
	internal static readonly bool DEBUG = false;

	/// <summary>デバッグ機能</summary>
	internal static readonly bool Debug = false;

	/// <summary>デバッグ機能</summary>
	internal static readonly bool IsDebug = false;

	/// <summary>デバッグ機能</summary>
	internal static readonly bool isDebug = false;

	/// <summary>デバッグ機能</summary>
	internal static readonly bool ENABLE_DEBUG = false;

	/// <summary>デバッグ機能（イベント）</summary>
	internal static readonly bool EDebug = false;

	/// <summary>デバッグビルド</summary>
	internal static readonly bool isDebugBuild = false;

	/// <summary>デバッグ機能（陣形）</summary>
	internal static readonly bool isDebugEchelon = false;

	/// <summary>サーバー時刻のデバッグ指定</summary>
	internal static readonly bool IsDebugServerTime = false;

	/// <summary>テストモード</summary>
	internal static readonly bool IsTestMode = false;

	/// <summary>デバッグメニュー</summary>
	internal static readonly bool DEBUG_MENU = false;

	/// <summary>共通デバッグモード</summary>
	internal static readonly bool DEBUG_COMMON_DEBUG_MODE = false;

	/// <summary>フレンドボーナスのデバッグ表示</summary>
	internal static readonly bool DEBUG_MY_FRIEND_BONUS = false;

	/// <summary>タッチ制限のデバッグ表示</summary>
	internal static readonly bool DISPLAY_TOUCH_RESTRICTION = false;

	/// <summary>テストデータ（開発機環境）</summary>
	internal static readonly bool TEST_DATA_MACHINE_ENVIRONMENT = false;

	/// <summary>通信エラーに接続情報を付ける（開発用）</summary>
	internal static readonly bool ENABLE_NETWORK_MESSAGE_ERROR_CONNECT_INFO = false;

	/// <summary>SE を鳴らさない（開発用）</summary>
	internal static readonly bool DISABLE_SE = false;

	/// <summary>
	/// 救援機能を使う
	/// </summary>
	internal static readonly bool USE_RESCUE = false;

	/// <summary>ダイアログ本文の自動改行</summary>
	internal static readonly bool USE_DIALOG_MESSAGE_AUTO_LINE_FEED = false;

	/// <summary>ダイアログ本文の自動改行幅</summary>
	internal static readonly float DIALOG_MESSAGE_AUTO_LINE_FEED_WIDTH = 600f;

	// 家具アイテムを報酬に指定できない検査（開発用のデータ検査）
	internal static readonly bool CANMAKE_AND_COMPLETE = false;
	internal static readonly bool DEV_EXIST_MODE = false;
	internal static readonly bool DISALLOW_HOUSE_ITEM_REWARD = false;
	internal static readonly bool GIFT_BOX_HOUSE_ITEM_IS_INVALID = false;
	internal static readonly bool IS_ENABLE_FURNITURE_CHECK = false;

	/// <summary>デバッグ指定を使わない値（int）</summary>
	internal const int DEBUG_USE_DISABLED_INT = -1;

	/// <summary>デバッグ指定を使わない値（フェイズ）</summary>
	internal const int DEBUG_USE_DISABLED_GAME_PHASE = -1;

	/// <summary>既定のフレームレート</summary>
	internal const int TARGET_FRAME_RATE_DEFAULT = 30;

	//-------------------------------------------------------------------------
	// 無効値（マスターの空欄は 0、インデックスは -1）
	//-------------------------------------------------------------------------

	internal const int INVALID_ID = 0;
	internal const int InvalidId = 0;
	internal const int ID_INVALID = 0;
	internal const int INVALID_INT_ID = 0;
	internal const int INVALID_MASTER_ID = 0;
	internal const int INVALID_VALUE = 0;
	internal const int InvalidItemId = 0;
	internal const int NON_ID = 0;
	internal const int NONE_ID = 0;
	internal const int NONE_VALUE = 0;
	internal const int NONE_DATAID = 0;
	internal const int UNUSED_ID = 0;
	internal const int UNDEFINED_ID = 0;
	internal const int UNKNOWN_INT = 0;
	internal const int NOT_AVAILABLE_INT = 0;
	internal const int DISABLE = 0;
	internal const int ConstSkipIndex = 0;
	internal const int NOTHING_EQUIPMENT_MID = 0;
	internal const int NO_CHARACTER = 0;

	/// <summary>ID の対象外</summary>
	internal const int OUT_OF_RANGE = -1;

	/// <summary>インデックスの無効値</summary>
	internal const int INVALID_INDEX_M = 0;

	/// <summary>未登録</summary>
	internal const int NO_ENTRY_ID = -1;

	/// <summary>職業の指定なし（Job の 0：定数 0 は列挙型へそのまま変換される）</summary>
	internal const int NONE = 0;

	/// <summary>プレイヤー本人（NPC ではない）を表すパーツ ID</summary>
	internal const int EN_ACE = 0;

	/// <summary>表示しないログインボーナス項目のアイテム ID</summary>
	internal const int PIECE_EP = 0;

	/// <summary>スタイル変更クエストの対象 ID</summary>
	internal const int EDIT_STYLE = 0;

	/// <summary>使えるアイテムが無い（クリスタルを使う）</summary>
	internal const int EXTENSION_BATTLE_POINT_ITEM = INVALID_ID;

	/// <summary>使えるアイテムが無い（クリスタルを使う）</summary>
	internal const int clZERO_CRYSTAL_ID = INVALID_ID;

	/// <summary>ログインボーナスのフレンドポイントのアイテム ID</summary>
	internal const int LOGIN_BONUS_FRIEND_POINT_ITEM_ID = 2;

	/// <summary>ボイス ID のずれ</summary>
	internal const int VoiceIdOffset = 0;

	//-------------------------------------------------------------------------
	// 先頭の値（マスター・列挙は 1 から）
	//-------------------------------------------------------------------------

	internal const int FirstIndex = 1;
	internal const int FIRST_INDEX = 1;
	internal const int DECK_ID1 = 1;
	internal const int DECK_NO_OFFSET = 1;
	internal const int EquipmentPartStart = 1;
	internal const int EquipmentSoul = 1;

	/// <summary>ItemCategory.System の値</summary>
	internal const int ITEM_CATEGORY_SYSTEM = 1;

	/// <summary>FriendSearchType.Level の値</summary>
	internal const int JOIN_FS_SARTCH_LEVEL = 1;

	/// <summary>イベント選択結果の先頭</summary>
	internal const int EVENT_SELECT_RESULT_START_ID = 1;

	internal const int MIN_CHAPTER_NUMBER = 1;

	/// <summary>章の最大</summary>
	internal const int MAX_CHAPTER_NUMBER = 12;

	//-------------------------------------------------------------------------
	// フェイズ
	//-------------------------------------------------------------------------

	internal const int INVALID_GAME_PHASE = 0;
	internal const int MIN_PHASE = 1;
	internal const int MinGamePhase = 1;

	/// <summary>第12フェイズ（これ未満がリリース対象）</summary>
	internal const int START_PHASE_12 = 12;

	/// <summary>フェイズの最大</summary>
	internal const int MaxGamePhase = 12;

	/// <summary>牧場のチョコボを隠すフェイズ</summary>
	internal const int HIDE_PASTURE_CHOCOBO_PHASE = 1;

	//-------------------------------------------------------------------------
	// 画面（NGUI の基準 960x640）
	//-------------------------------------------------------------------------

	internal const float BaseScreenWidth = 960f;
	internal const float BaseScreenHeight = 640f;
	internal const float HEIGHT = 640f;
	internal const float FORWARD_SCREEN_WIDTH = 960f;
	internal const float MENU_SCREEN_WIDTH = 960f;
	internal const float MenuLayoutBaseWidth = 960f;

	/// <summary>スクロール領域の幅</summary>
	internal const float SCROLLABLE_CONTENTS_WIDTH = 768f;

	/// <summary>画面下への退避量</summary>
	internal const float SCREEN_UNDER = 640f;

	/// <summary>下ベゼル分の退避量</summary>
	internal const float VIRTUAL_SCREEN_SIZE_Y_BOTTOM_BEZEL = 640f;

	/// <summary>最大の高さと基準の高さの差</summary>
	internal const float SCREEN_MAX_HEIGHT_TO_DEVIATION = 0f;
}
