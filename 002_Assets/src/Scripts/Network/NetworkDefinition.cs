using System;

internal static partial class NetworkDefinition
{
	//============================================================
	// 接続先
	//============================================================

	internal const string GAME_SERVER_HOST_VARIABLE = "GAME_SERVER_HOST";

	/// <summary>接続先ホスト ("host" または "host:port")</summary>
	internal static string GameServerHost
	{
		get
		{
			string host = Environment.GetEnvironmentVariable(GAME_SERVER_HOST_VARIABLE);
			return string.IsNullOrEmpty(host) ? "127.0.0.1" : host;
		}
	}

	/// <summary>スキームのない URL ("//host/...") に付けるスキーム</summary>
	internal static readonly string MASTER_SERVER = "http:";

	internal static readonly Server serverType = Server.Production;
	internal static readonly Server RegistHost = Server.Production;
	internal static readonly Server HostKind = Server.Production;
	internal static readonly Server SIMULATOR_HOST = Server.Production;

	internal static string baseUrl
	{
		get { return MASTER_SERVER + "//" + GameServerHost + "/"; }
	}

	internal static string apiVersionUrl
	{
		get { return baseUrl + Client_OSPlatformName + "/application/get_application_status"; }
	}

	//============================================================
	// クライアント情報
	//============================================================

	internal static readonly ClientType ClientType = ClientType.Now;
	internal static readonly ClientType CLIENT_TYPE = ClientType.Now;
	internal static readonly ClientType Client_Type = ClientType.Now;
	internal static readonly ClientType clientType = ClientType.Now;
	internal static readonly ClientType platformType = ClientType.Now;

	/// <summary>URL のプラットフォーム部分</summary>
	internal static string Client_OSPlatformName
	{
		get
		{
			switch (Client_Type)
			{
			case ClientType.iOS:
				return "ios";
			case ClientType.Android:
				return "android";
			default:
				return "editor";
			}
		}
	}

	internal const string Version = "1.0.0";
	internal const string VersionString = Version;
	internal const string ClientVersion = Version;
	internal const string Client_Version = Version;
	internal const string clientVersion = Version;
	internal const string AppVersionString = Version;
	internal const string APP_VERSION = Version;

	//============================================================
	// 通信設定
	//============================================================

	/// <summary>タイムアウト秒</summary>
	internal static readonly float timeout = 30.0f;

	/// <summary>サーバーとの時刻差の許容範囲</summary>
	internal static readonly TimeSpan TimeLeewayMin = TimeSpan.FromMinutes(-10);
	internal static readonly TimeSpan TimeLeewayMax = TimeSpan.FromMinutes(10);

	/// <summary>フレーム間で時刻が戻ってよい幅</summary>
	internal static readonly TimeSpan LEEWAY_TIMESPAN_BACK_FRAMETIME = TimeSpan.FromMinutes(1);

	// 通信せずに空応答を返す (テスト用). 使わない.
	internal static readonly bool isTest = false;
	internal static readonly bool USE_MOCK = false;
	internal static readonly bool IS_LOCALDEBUG = false;
	internal static readonly bool DEBUG_SKIP_ENABLE = false;
	internal static readonly bool ENABLED_SIMULATOR = false;
	internal static readonly bool isWholeAPIOnTestServer = false;
	internal static readonly bool isCustom = false;
	internal static readonly bool bIsGeneratingFail = false;
	internal static readonly bool BypassForBattle = false;
	internal static readonly bool ForceError = false;

	/// <summary>通信停止中 (メンテナンス等でホームの通信を止める)</summary>
	internal static bool IsStop { get; set; }

	//============================================================
	// Web ページ
	//============================================================

	internal static string GetWebUrl(string page)
	{
		return baseUrl + "web/" + page;
	}

	internal static string ConvertUrl(string page)
	{
		return GetWebUrl(page);
	}

	internal static string GetInfoUrl(string page)
	{
		return GetWebUrl("info/" + page);
	}

	internal static string GetHomepageUrl(string page)
	{
		return GetWebUrl("official/" + (page ?? string.Empty));
	}

	internal static string GetOperatorHostUrl()
	{
		return GetWebUrl("support/");
	}

	internal static string GetCalendarUrl(string page)
	{
		return GetWebUrl("calendar/" + page);
	}

	internal static string EmergencyScheduleUrl(string page)
	{
		return GetWebUrl("schedule/" + page);
	}

	internal static string AddQueryToUrl(string page)
	{
		string url = page.IndexOf("://") >= 0 ? page : GetWebUrl(page);
		return url + (url.IndexOf('?') >= 0 ? "&" : "?") + "client_type=" + (int)Client_Type + "&client_version=" + Client_Version;
	}

	//============================================================
	// ダウンロード結果
	//============================================================

	internal enum DOWNLOAD_RESULT
	{
		DR_NONE,
		DR_SUCCESS,
		DR_ERROR_FAIL,
		DR_ERROR_DISKFULL,
	}

	internal enum ERROR_CATEGORY
	{
		DR_GENERAL = 1,
	}

	internal static string MakeErrorCode(ERROR_CATEGORY category, int code)
	{
		return string.Format("{0:D2}-{1:D4}", (int)category, code);
	}

	//============================================================
	// ログ
	//============================================================

	internal static void Log(string text)
	{
		UnityEngine.Debug.Log(text);
	}

	internal static void LogWarning(string text)
	{
		UnityEngine.Debug.LogWarning(text);
	}

	internal static void Error(string text)
	{
		UnityEngine.Debug.LogError(text);
	}

	internal static void DebugWriteLine(string text)
	{
		UnityEngine.Debug.Log(text);
	}

	internal static void DebugWarning(string text)
	{
		UnityEngine.Debug.LogWarning(text);
	}
}
