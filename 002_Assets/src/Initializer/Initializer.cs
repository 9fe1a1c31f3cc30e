/*
 * Runs application startup as a MonoBehaviour. Awake configures logging, logs one sample at each
 * level, then build time, device, runtime and storage paths, and in a production build reports
 * ErrorCode.Initializer_Production if any debug or test switch is set. Start defers one frame,
 * runs Initialize to completion, then StartContent, then destroys this GameObject, so StartContent
 * always runs after Initialize. StartContent picks the first content from inspector-set debug
 * fields: an optional auto login, then a test content object, else the initialContent class name.
 * DownloadObb fetches Google Play expansion files only when isObb is true.
 */
using UnityEngine;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// 初期化処理を行います.
/// アプリケーションが、必ず１番最初に実行する必要があります.
/// </summary>
internal sealed partial class Initializer : MonoBehaviour
{
	#region デバッグ用(インスペクタから設定)

	/// <summary>初期コンテンツ名.</summary>
	[SerializeField]
	private string initialContent = string.Empty;

	/// <summary>「ResidentRoot」配下にアタッチするプレハブ.</summary>
	[SerializeField]
	private GameObject[] aheadResidentPrefab = new GameObject[0];

	/// <summary>「ResidentRoot」配下にアタッチするプレハブ.</summary>
	[SerializeField]
	private GameObject[] residentPrefab = new GameObject[0];

	/// <summary>デバッグ機能関係のプレハブ.</summary>
	[SerializeField]
	private GameObject[] debugResidentPrefab = new GameObject[0];

	/// <summary>自動ログイン.</summary>
	[SerializeField]
	private bool testAutoLogin = false;

	/// <summary>テスト用コンテント.</summary>
	[SerializeField]
	private GameObject testContent;

	/// <summary>テスト用コンテントを使う.</summary>
	[SerializeField]
	private bool testUsePrefabContent = false;

	/// <summary>デバッグ用 チュートリアル終了フラグ.</summary>
	[SerializeField]
	private bool testUseDebugTutorialFinished = false;

	/// <summary>デバッグ用 現在時刻.</summary>
	[Popup("Non", "", "04:00", "11:00", "16:00", "20:00")]
	[SerializeField]
	private string testUseDebugGameTime = "Non";

	/// <summary>デバッグ用 フェイズ.</summary>
	[SerializeField]
	private int testUseDebugGamePhase = GlobalDefinition.DEBUG_USE_DISABLED_GAME_PHASE;

	/// <summary>デバッグ用 デシジョンステータス.</summary>
	[SerializeField]
	private RequirementDecisionState testUseDebugDecisionState;

	/// <summary>デバッグ用 レイドステータス.</summary>
	[SerializeField]
	private RequirementRaidState testUseDebugRaidState;

	/// <summary>デバッグ用 レイドレベル.</summary>
	[SerializeField]
	private int testUseDebugRaidLevel = 0;

	/// <summary>デバッグ用 レイドNPC.</summary>
	[SerializeField]
	private int testUseDebugRaidNpc = 0;

	/// <summary>デバッグ用 ディシジョン結果.</summary>
	[SerializeField]
	private int[] testUseDebugDecisionResults = new int[0];

	/// <summary>デバッグ用 レイドID.</summary>
	[SerializeField]
	private int testUseDebugRaidId = GlobalDefinition.DEBUG_USE_DISABLED_INT;

	/// <summary>デバッグ用 エピソードID.</summary>
	[SerializeField]
	private int testUseDebugEpisodeNow = GlobalDefinition.DEBUG_USE_DISABLED_INT;

	/// <summary>デバッグ用 終了済みエピソードID一覧.</summary>
	[SerializeField]
	private int[] testUseDebugEpisodeOlds = new int[0];

	#endregion

	/// <summary>OBBファイルのパス.</summary>
	private string obb_path = null;

	/// <summary>初期化を終了しているか.</summary>
	private bool initializeFinished = false;
	/// <summary>
	/// 初期化を終了しているか.
	/// </summary>
	internal static bool IsInitializeFinished
	{
		get;
		private set;
	}

	/// <summary>OBBを使用するか.</summary>
	private static readonly bool isObb = false;

	/// <summary>
	/// 破棄されるとき.
	/// </summary>
	private void OnDestroy()
	{
		Debug.Log("Initializer#OnDestroy");

		// Clears the prefab references held by the three inspector arrays when this object is
		// destroyed; the array lengths are unchanged.
		System.Array.Clear(this.aheadResidentPrefab, 0, this.aheadResidentPrefab.Length);
		System.Array.Clear(this.residentPrefab, 0, this.residentPrefab.Length);
		System.Array.Clear(this.debugResidentPrefab, 0, this.debugResidentPrefab.Length);
	}

	/// <summary>
	/// 開始直後.
	/// </summary>
	[SuppressMessage("CodeQuality", "IDE0051", Justification = "MonoBehaviour 呼び出し")]
	private void Awake()
	{
		// Debug.Setup runs before any other logging in Awake, so every log call below uses its
		// settings.
		Debug.Setup(GlobalDefinition.ENABLED_DEBUG_LOG, GlobalDefinition.ENABLED_DEBUG_LOG, true, true);
		Debug.Log("Initializer#Awake");

		DebugUtility.ForceLog("IsDebugBuild=" + GlobalDefinition.IS_DEBUG);

		// One message per log level, with and without this object as context, plus an exception
		// and a print, exercises each logging route.
		Debug.Log("Test Log");
		Debug.Log("Test Log Context", this);
		Debug.LogWarning("Test LogWarning");
		Debug.LogWarning("Test LogWarning Context", this);
		Debug.LogError("Test LogError");
		Debug.LogError("Test LogError Context", this);
		Debug.LogException(new System.Exception("Test LogException"));
		Debug.LogException(new System.Exception("Test LogException Context"), this);
		print("Test Print");

		Assembly myAssembly = Assembly.GetExecutingAssembly();
		// The build time is read from the last-write time of the executing assembly's file, not
		// from any embedded value.
		var lastModified = (new FileInfo(myAssembly.Location)).LastWriteTime;
		Debug.Log("Build Date = " + lastModified.ToString("yyyy/MM/dd HH:mm:ss"));

		Debug.Log("Device Info BundleID      =[" + GetDeviceInfo.BundleID() + "]");
		Debug.Log("Device Info Name          =[" + GetDeviceInfo.Name() + "]");
		Debug.Log("Device Info GetDeviceName =[" + GetDeviceInfo.GetDeviceName() + "]");
		Debug.Log("Device Info GetDeviceUser =[" + GetDeviceInfo.GetDeviceUser() + "]");

		Debug.Log("CLR Version Runtime  =" + RuntimeEnvironment.GetSystemVersion());
		Debug.Log("DocumentPath =[" + SaveUtility.GetDocumentsPath() + "]");
		Debug.Log("CachePath    =[" + SaveUtility.GetCachePath() + "]");
		Debug.Log("KeyChainPath =[" + SaveUtility.GetKeyChainPath() + "]");

		if (GlobalDefinition.PRODUCTION)
		{
			// Conditions are joined by OR: with PRODUCTION true, a single flag such as
			// TRIAL_EDITION being true, or IsKey returning false for SIMULATOR_HOST, is enough to
			// reach FatalError.Startup.
			if (UnityEngine.Debug.isDebugBuild
				|| GlobalDefinition.IS_DEBUG
				|| GlobalDefinition.FORCE_AUTO_LOGIN
				|| GlobalDefinition.FORCE_VIEW_AUTO_LOGIN
				|| GlobalDefinition.ENABLED_DEBUG_LOG
				|| GlobalDefinition.PRESENTATION
				|| GlobalDefinition.TRIAL_EDITION
				|| GlobalDefinition.SUPPORT_WWW_OVERWRITE
				|| NetworkDefinition.ENABLED_SIMULATOR
				|| !PackageAttributeExtensions.IsKey(NetworkDefinition.SIMULATOR_HOST)
				|| DatabaseDefinition.NON_CONFIRM
				|| DatabaseDefinition.ALL_INITIAL
				|| DatabaseDefinition.USED_LOCAL
				|| ExternalResourceDefinition.ENABLED_RELOAD
				)
			{
				FatalError.Startup(ErrorCode.Initializer_Production);
			}
		}

		// The test content starts inactive; StartContent later either activates it or destroys it,
		// depending on testUsePrefabContent.
		if (this.testContent != null)
		{
			this.testContent.SetActive(false);
		}
	}


	/// <summary>
	/// 初期化を行います.
	/// </summary>
	[SuppressMessage("CodeQuality", "IDE0051", Justification = "MonoBehaviour 呼び出し")]
	private IEnumerator Start()
	{
		yield return 0;

		// ResidentRoot以下の生成
		yield return this.StartCoroutine(this.Initialize());
		// ここからResidentRoot以下のものが無いと処理が走りません.

		// 最初のコンテントを開く
		yield return this.StartCoroutine(this.StartContent());

		// 初期化クラスを破棄
		Destroy(this.gameObject);
	}

	/// <summary>
	/// OBBファイルのダウンロードを行います.
	/// </summary>
	private IEnumerator DownloadObb()
	{
		if (!isObb)
		{
			yield break;
		}

		string publicKey = KeyManager.MakePublicKey();
		// The downloader is initialized with the key from KeyManager.MakePublicKey before any path
		// is queried.
		GooglePlayDownloader.Initialize(publicKey);
		this.obb_path = GooglePlayDownloader.GetExpansionFilePath();
		// A null external path is reported with ErrorCode.Initializer_ObbError and ends the
		// coroutine with nothing fetched.
		if (this.obb_path == null)
		{
			FatalError.Startup(ErrorCode.Initializer_ObbError, null, "OBB DOWNLOAD: External Path not found.");
			Debug.Log("OBB DOWNLOAD: External Path not found.");
			yield break;
		}

		string main_obb = GooglePlayDownloader.GetMainOBBPath(this.obb_path);
		string patch_obb = GooglePlayDownloader.GetPatchOBBPath(this.obb_path);

		Debug.Log("\nOBB DOWNLOAD: External Path: " + this.obb_path + "\n");
		Debug.Log("\nOBB DOWNLOAD: Main Path: " + main_obb + "\n");
		Debug.Log("\nOBB DOWNLOAD: Patch Path: " + patch_obb + "\n");

		// Only a null main path triggers FetchOBB and then the loadLevel coroutine; if the main
		// file exists the coroutine ends after logging, whatever the patch path is.
		if (main_obb == null)
		{
			Debug.Log("OBB DOWNLOAD: Main was null and OBB will be fetched now");
			GooglePlayDownloader.FetchOBB();
			Debug.Log("OBB DOWNLOAD: OBB has been fetched");
			yield return this.StartCoroutine(this.loadLevel());
		}
	}

	/// <summary>
	/// 最初に開くコンテントを設定します.
	/// </summary>
	private IEnumerator StartContent()
	{
		if (this.testAutoLogin)
		{
			// Login(true) runs to completion first; if GameManager.ExecuteGame is then false, no
			// content is opened, not even the test or initial content.
			yield return this.StartCoroutine(GameManager.Login(true));

			// ゲーム起動内容に関する処理終了
			if (!GameManager.ExecuteGame)
			{
				yield break;
			}
		}

		// テストコンテント
		if (this.testContent != null)
		{
			Debug.Log("@@@@@ Test Content Start @@@@@");

			var standardContent = Utility.SearchComponent<IStandardContent>(this.testContent);
			// Prefab mode keeps only the component's class name, destroys the scene object and
			// asks ContentManager to open a new content of that class; without an IStandardContent
			// nothing opens.
			if (this.testUsePrefabContent)
			{
				if (standardContent == null)
				{
					Debug.LogWarning("not standard content");
					yield break;
				}

				string nameClassName = standardContent.GetType().Name;

				Destroy(this.testContent);

				// Destroy takes effect at the end of the frame, so waiting one frame lets the
				// scene object go before the new content is requested.
				yield return 0;

				ContentManager.ReqChangeContentFromClass(nameClassName);
				yield break;
			}

			// In-place mode drives the existing scene object directly instead of going through
			// ContentManager.
			this.testContent.SetActive(true);

			if (standardContent != null)
			{
				// Order for standard content: OnInitialize, then visible, then Open runs to
				// completion, and only then is control enabled.
				standardContent.OnInitialize();
				standardContent.ManagementVisible = true;

				yield return this.StartCoroutine(standardContent.Open());

				standardContent.ManagementControl = true;

				yield break;
			}

			// Reached only when no IStandardContent was found; additional content is attached and
			// made visible and controllable at once, with no open step.
			var additionalContent = Utility.SearchComponent<IAdditionalContent>(this.testContent);
			if (additionalContent != null)
			{
				additionalContent.OnAttach();
				additionalContent.ManagementVisible = true;
				additionalContent.ManagementControl = true;
			}
			else
			{
				Debug.LogWarning("nothing content");
			}

			yield break;
		}

		// ゲーム起動時の初期コンテンツ
		if (!string.IsNullOrEmpty(this.initialContent))
		{
			// Reached only when testContent is null and initialContent is non-empty; the string is
			// passed to ContentManager as a class name.
			Debug.Log("@@@@@ Initial Content Start @@@@@");

			ContentManager.ReqChangeContentFromClass(this.initialContent);
			yield break;
		}
	}
}
