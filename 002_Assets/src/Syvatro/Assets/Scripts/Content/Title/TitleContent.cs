/*
 * Runs the title screen. OnInitialize sets three flags, and they drive everything after it:
 * isFirstStart (no content came before this one), isCreatedUser (a login identity exists) and
 * isFirstScreen (no character has been made yet). From those flags OnInitialize chooses which menu
 * groups stay visible and which effects to spawn. Open then plays the warning, the news, and
 * either the first-screen fade-in or the returning-player mask fade with BGM. The start buttons
 * run StartGame, which plays an exit sequence, logs in through GameManager and restores the menu
 * if no session results. Most other handlers are test tools that read and write GameManager debug
 * overrides, the KeyChain and save data through panels and dialogs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;

/**
 * タイトル画面コンテンツ.
 */
internal sealed class TitleContent : StandardContentAdapterForNGUI
{
	// インターナル リソース.
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly bool INTERNAL_RESOURCE = true;

	// プレハブ名.
	[System.Reflection.ObfuscationAttribute(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/TitleContent/TitleContent";
	
	/// <summary>
	/// Menu groups hidden on the returning-player branch of OnInitialize, so they stay visible only
	/// on the first screen.
	/// </summary>
	[SerializeField] private GameObject[] releaseFirstStartMenuParents = null;
	/// <summary>
	/// Menu groups hidden on the first-screen branch of OnInitialize, so they appear only once a
	/// character has been made.
	/// </summary>
	[SerializeField] private GameObject[] releaseSecondStartMenuParents = null;
	
	/// <summary>
	/// Every element is deactivated when test mode is off, with no null check, so each slot must be
	/// filled in the inspector.
	/// </summary>
	[SerializeField] private GameObject[] testMenuParents = null;
	
	/** エフェクトのアタッチ対象 */
	[SerializeField] private GameObject attachBack = null;
	/// <summary>
	/// Parent for the logo effect that OnInitialize spawns on the returning-player branch.
	/// </summary>
	[SerializeField] private GameObject attachLogo = null;
	/// <summary>
	/// Parent for the load-button effect spawned in OnInitialize and for the start effect spawned
	/// by StartGame.
	/// </summary>
	[SerializeField] private GameObject attachMenu = null;
	/// <summary>
	/// These three objects are hidden in OnInitialize on the first screen and then shown one after
	/// another by Open's fade-in sequence.
	/// </summary>
	[SerializeField] private GameObject spriteMessageLeft = null;
	[SerializeField] private GameObject spriteMessageRight = null;
	[SerializeField] private GameObject spriteTouch = null;

	// ボタンオブジェクト.
	[SerializeField]	// シリアライズ参照設定.
	private GameObject[] buttonAfters = null;
	/// <summary>
	/// Hidden when StartGame begins on the returning-player path and shown again if login ends
	/// without a session; null slots are skipped both times.
	/// </summary>
	[SerializeField]	// シリアライズ参照設定.
	private GameObject[] buttonStartErases = null;

	/** テスト時に表示される情報ラベル */
	[SerializeField]
	private UILabel testInfoLabel = null;
		
	// 追加のテストボタンの親オブジェクト.
	[SerializeField]	// シリアライズ参照設定.
	private GameObject testExtraButtonsParent = null;
	
	// 追加のテストボタン.
	[SerializeField]	// シリアライズ参照設定.
	private GameObject testButtonsBack = null;
	
	// 分岐応戦オーバーライド：親オブジェクト.
	[SerializeField]	// シリアライズ参照設定.
	private GameObject testDebugDecisionParent = null;
	
	// 分岐応戦オーバーライド：状態.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput testDebugDecisionState = null;
	
	// 分岐応戦オーバーライド：状態（参照）.
	[SerializeField]	// シリアライズ参照設定.
	private UILabel testDebugDecisionStateView = null;
	
	// 分岐応戦オーバーライド：結果.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput[] testDebugDecisionResults = null;
	
	// レイドオーバーライド：親オブジェクト.
	[SerializeField]	// シリアライズ参照設定.
	private GameObject testDebugRaidParent = null;
	
	// レイドオーバーライド：状態.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput testDebugRaidState = null;
	
	// レイドオーバーライド：状態（参照）.
	[SerializeField]	// シリアライズ参照設定.
	private UILabel testDebugRaidStateView = null;
	
	// レイドオーバーライド：レイドID.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput testDebugRaidId = null;
	
	// レイドオーバーライド：レイドレベル.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput testDebugRaidLevel = null;
	
	// レイドオーバーライド：劇場ノード.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput testDebugRaidNpc = null;

	// 各章オーバーライド：親オブジェクト.
	[SerializeField]	// シリアライズ参照設定.
	private GameObject testDebugEpisodeParent = null;
	
	// 各章オーバーライド：最大到達章.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput testDebugEpisodeNow = null;
	
	// 各章オーバーライド：別扱い章.
	[SerializeField]	// シリアライズ参照設定.
	private UIInput[] testDebugEpisodeOlds = null;

	// 過去のデータからの起動か.
	private bool isFirstStart = false;

	// ユーザー作成済みか.
	private bool isCreatedUser = false;

	// 初期画面か.
	private bool isFirstScreen = false;

	// ロードボタン
	private GameObject effectLoadGameButton = null;

	// テストユーザーのID
	private static readonly int TestMainUserId = 6;

	/**
	 * 初期化.
	 */
	public override void OnInitialize (object delivery)
	{
		Debug.Log ("TitleContent.OnInitialize");
		// isFirstStart, computed next, is true only when no content preceded this one, which is
		// the launch case rather than a return to title.
		base.OnInitialize (delivery);

		// 起動状態を判定する.
		isFirstStart = (ContentManager.PrevContentId == null);
		// A user counts as created when either the saved login name or the KeyChain uid is
		// non-null, so an empty string still counts; isFirstScreen stays true until the save data
		// records a made character.
		isCreatedUser = (SaveDataManager.SaveData.loginUsername != null || KeyChainUtility.GetUid () != null);
		isFirstScreen = !SaveDataManager.SaveData.isMakedCharacter;
		Debug.Log ("isFirstStart=" + isFirstStart);
		Debug.Log ("isCreatedUser=" + isCreatedUser);
		Debug.Log ("isFirstScreen=" + isFirstScreen);

		// Clears BGM left over from earlier content; on the returning-player path Open starts the
		// title track again.
		SoundUtility.StopAllBGM ();

		// テストメニューの表示切替.
		if (GlobalDefinition.IsTestMode == false) {
			// With test mode off, all test groups and both extra-button objects are hidden. With
			// it on, only the extra-button parent is hidden and the info label is filled.
			foreach (GameObject parent in testMenuParents) {
				parent.SetActive (false);
			}
			testExtraButtonsParent.SetActive (false);
			testButtonsBack.SetActive (false);
		} else {
			testExtraButtonsParent.SetActive (false);
			SetupTestInfo ();
		}

		// 初期画面.
		if (isFirstScreen) {
			// First screen: the returning-player menus, both messages and the touch prompt start
			// hidden, because Open fades them in after the content becomes visible.
			foreach (GameObject parent in releaseSecondStartMenuParents) {
				parent.SetActive (false);
			}
			spriteMessageLeft.SetActive (false);
			spriteMessageRight.SetActive (false);
			spriteTouch.SetActive (false);
			// Null slots in buttonAfters are skipped here and again when Open reactivates the
			// buttons.
			foreach (GameObject button in buttonAfters) {
				// 未実装なら、処理を進める.
				if (button == null) { continue; }

				button.SetActive (false);
			}
		} else { // 2回目以降.
			foreach (GameObject parent in releaseFirstStartMenuParents) {
				parent.SetActive (false);
			}
			// The background and logo effects are not kept. Only the load-button instance is
			// stored, so StartGame can hide it and restore it after a failed login.
			InitEffect ("title_effect00", attachBack);
			InitEffect ("title_effect01", attachBack);
			InitEffect ("title_effect02", attachLogo);
			effectLoadGameButton = InitEffect ("titlebutton_load", attachMenu);
		}
	}

	/**
	 * 終了処理.
	 */
	public override void OnFinalize ()
	{
		Debug.Log ("TitleContent.OnFinalize");
		base.OnFinalize ();
	}

	/**
	 * タイトル画面を開く.
	 */
	public override IEnumerator Open (ContentCompletedCallback onCompleted)
	{
		// base.Open gets a null callback so that completion can be reported here instead. The
		// report is made while the content is still hidden, before the warning and news steps.
		yield return StartCoroutine (base.Open (null));
		
		// 自身は非表示にしておく.
		LocalVisible = false;
		
		// 開始完了通知.
		ContentManager.CallCompleted (onCompleted);

		// 規約確認
		if (isFirstStart == true) {
			// Shown only at launch, not when the player returns to title from other content.
			yield return StartCoroutine (GameManager.NastyModelWarning ());
		}

		// 初回起動時でかつ初期画面でないなら、ニュースによる通達のみで起動する.	
		if (isFirstStart == true
		    && isFirstScreen == false) 
		{
			// At launch, news is shown only to returning players; first-screen players skip it.
			yield return StartCoroutine (ViewNews ());
		}
		
		// 自分自身の表示判定をする.
		LocalVisible = true;
		
		//  初期画面
		if(isFirstScreen){

			// AddBusyForNoView is paired with SubBusyForNoView in the finally block, so the busy
			// count is released even if the sequence throws.
			try {
				ContentManager.AddBusyForNoView();
				// One frame passes before the first sprite is activated.
				yield return null;
				
				// 文字を暗→明で表示する.
				float duration = 1f;
				
				spriteMessageLeft.SetActive(true);
				// TweenAlpha.Begin targets alpha 1 over duration, and setting both alpha and from
				// to 0 makes it start fully transparent. Each step waits duration + 1 = 2 seconds,
				// so the touch prompt appears about 4 seconds after the frame wait.
				TweenAlpha alpha = TweenAlpha.Begin(spriteMessageLeft, duration, 1f);
				alpha.alpha = alpha.from = 0.0f;
				
				yield return new WaitForSeconds(duration + 1f);
				
				spriteMessageRight.SetActive(true);
				alpha = TweenAlpha.Begin(spriteMessageRight, duration, 1f);
				alpha.alpha = alpha.from = 0.0f;
				
				yield return new WaitForSeconds(duration + 1f);
				
				spriteTouch.SetActive(true);
				
				foreach (GameObject button in buttonAfters) {
					// 未実装なら、処理を進める.
					if (button == null) { continue; }
					
		            button.SetActive(true);
				}

			} finally {
				ContentManager.SubBusyForNoView();
			}
			
		} else { // 2回目以降.
			
			// 色をフェイドアウトさせる.
			float time = 3f;  //　演出の時間.
			
			// The mask goes from opaque black to the same colour at alpha 0 over 3 seconds. No
			// callback is passed, so the BGM starts as soon as the fade begins rather than after
			// it.
			Color from = Color.black; // 演出前の色.
			Color to = from;          // 演出後の色.
			
			to.a = 0f; // アルファだけ透明化する.			
			
			ResidentTopView.ChangeScreenMaskColor (from, to, time, null);
			
			//　BGMの再生
			SoundUtility.PlayBGM("TITLE");
		}
	}

	/**
	 * TitleContent閉じる.
	 */
	public override IEnumerator ReqClose (ContentFinishedCallback onFinished)
	{
		// The base close runs with a null callback, and completion is reported here with true only
		// after it returns.
		yield return StartCoroutine (base.ReqClose (null));

		// 打ち切り完了通知.
		ContentManager.CallFinished (onFinished, true);
	}

	/**
	 * WebViewを開き、お知らせ情報を表示する.
	 */
	private IEnumerator ViewNews ()
	{
		Debug.Log("call WebView");
		
		// お知らせ画面を作成.
		WebView newsWebView = WebView.Create();
		// The WebView is registered as content while it is open. Once WaitClose finishes, it is
		// removed from ContentManager first and only then destroyed.
		newsWebView.Url = NetworkDefinition.ConvertUrl("news.php");
		ContentManager.AddContent(newsWebView.gameObject);
			
		// webViewが有効な限り待機.
		yield return StartCoroutine(newsWebView.WaitClose());
			
		// Webviewを破棄.
		ContentManager.RemoveContent(newsWebView.gameObject);
		Destroy(newsWebView.gameObject);
	}

	/** エフェクトを生成 */
	private GameObject InitEffect(string name, GameObject parent){
		// Loads the prefab from Resources under System/Effect and returns the instance that
		// Utility.Instantiate creates under parent.
		GameObject effect = Resources.Load("System/Effect/" + name) as GameObject;
		return Utility.Instantiate(parent, effect);
	}

	/**
	 * スタートボタンが押下された.
	 * @return なし.
	 */
	private void OnStartMainButtonClick (GameObject button)
	{
		Debug.Log("OnStartMainButtonClick");
		
		// Both start buttons share StartGame; only the isAnotherLogin flag differs.
		StartCoroutine(StartGame(false));
	}
	
	/**
	 * 別アカウントでログインボタンが押下された.
	 * @return なし.
	 */
	private void OnAnotherLoginButtonClick (GameObject button)
	{
		Debug.Log("OnAnotherLoginButtonClick");

		StartCoroutine(StartGame(true));
	}
	
	/**
	 * ゲーム開始処理
	 * @param isAnotherLogin 別アカウントでログインするかどうか(true:別アカウントでログイン、false:すでに作成しているアカウントでログイン).
	 */
	private IEnumerator StartGame(bool isAnotherLogin)
	{
		// First screen: the mask fades from transparent to opaque black over 1 second and the
		// content is hidden. The remaining 3 - 1 = 2 seconds are waited before login, all under
		// the busy count.
		if(isFirstScreen){
			ContentManager.AddBusyForNoView();
			
			try {
				// 色をフェイドアウトさせる.
				float duration = 1f;  //　演出の時間.
				
				Color from = Color.black; // 演出前の色.
				Color to = from;          // 演出後の色.
				
				from.a = 0f; // アルファだけ透明化する.
				
				ResidentTopView.ChangeScreenMaskColor (from, to, duration, null);
				
				// フェードアウトの演出時間待機
				yield return new WaitForSeconds(duration);
				
				LocalVisible = false;
				
				//　残りの時間待機して、初期画面の演出を見せる.
				yield return new WaitForSeconds(3f - duration);
				
			} finally {
				ContentManager.SubBusyForNoView();
			}


		}else{
			// Returning-player path: spawns the start effect, then hides the load effect and the
			// erase buttons. effectLoadGameButton was created in OnInitialize on this same path.
			InitEffect("title_start", attachMenu);

			effectLoadGameButton.SetActive(false);

			foreach (GameObject button in buttonStartErases) {
				// 未実装なら、処理を進める.
				if (button == null) { continue; }
				
				button.SetActive(false);
				
			}
		}
		
		// 別アカウントかどうかで、処理を分ける.
		if (isAnotherLogin == true) {
			
			// LoginAnotherId receives isFirstScreen. Without another account, first-screen players
			// use LoginAfterFirst and returning players use Login(false).
			yield return StartCoroutine (GameManager.LoginAnotherId (isFirstScreen));
		} else {
	
			// 初期画面
			if(isFirstScreen){
				yield return StartCoroutine(GameManager.LoginAfterFirst());
			}else{
				// 2回目以降はログインする.
				yield return StartCoroutine (GameManager.Login(false));
			}
			
		}
		
		// セッションを確認する.
		if(GameManager.IsSession == false){
			
			// セッションが存在しない場合は失敗なので、セッション生成前の状態へ戻す.
			if( effectLoadGameButton != null )
			{
				// A missing session after login counts as failure. The load effect, the erase
				// buttons, the cleared mask and visibility are all restored so that start can be
				// pressed again. The null check covers the first-screen path, where the effect was
				// never created.
				effectLoadGameButton.SetActive(true);
			}

			foreach (GameObject button in buttonStartErases) {
				// 未実装なら、処理を進める.
				if (button == null) { continue; }
				
				button.SetActive(true);
			}	

			ResidentTopView.ClearScreenMask();
			
			LocalVisible = true;
		}
		
	}

	/**
	 * 新着情報ボタンが押下された.
	 * @return なし.
	 */
	private IEnumerator OnNewsMainButtonClick (GameObject button)
	{
		Debug.Log("OnNewsMainButtonClick");

		// WebViewを表示する.
		yield return StartCoroutine(ViewNews());
	}

	/**
	 * 設定ボタンが押下された.
	 * @return なし.
	 */
	private void OnSettingButtonClick (GameObject button)
	{
		Debug.Log("OnSettingButtonClick");

		// 設定画面の生成.
		SettingContentDelivery delivery = SettingContentDelivery.CreateFromTitle();
		// Pushes settings on top of the title instead of replacing it, using a delivery built for
		// the title context.
		ContentManager.ReqPushContentFromClass(typeof(SettingContent), delivery, null);
	}

	/**
	 * スタートボタンが押下された(オープンスペーステスト).
	 * @return なし.
	 */
	private void OnStartMainButtonClickForOpenSpaceTest (GameObject button)
	{
		Debug.Log("OnStartMainButtonClickForOpenSpaceTest");
		
		// The tutorial flag is set before Login(true, ...). The change to open space is requested
		// from the callback passed to Login.
		GameManager.DebugTutorialFinished = true;
		OpenSpaceContentDelivery delivery = new OpenSpaceContentDelivery(true);

		StartCoroutine(GameManager.Login(true, () => {
			ContentManager.ReqChangeContentFromClass(typeof(OpenSpaceContent), delivery);
		}));
	}
	
	/**
	 * スタートボタンが押下された(テスト).
	 * @return なし.
	 */
	private void OnStartMainButtonClickForTest (GameObject button)
	{
		Debug.Log("OnStartMainButtonClickForTest");

		// These debug flags are only ever switched on in this class, so they stay set for later
		// starts.
		if(GameManager.DebugTutorialFinished == false) {
			GameManager.DebugTutorialFinished = true;
		}

		StartCoroutine(GameManager.Login(true, () => {
			ContentManager.ReqChangeContentFromClass(typeof(HomeContent), new HomeContentDelivery (true));
		}));
	}
	
	/**
	 * スタートボタンが押下された(テスト、イベントなし).
	 * @return なし.
	 */
	private void OnStartMainButtonClickForTestNoEvent (GameObject button)
	{
		Debug.Log("OnStartMainButtonClickForTestNoEvent");
		
		if (GameManager.DebugTutorialFinished == false) {
			GameManager.DebugTutorialFinished = true;
		}

		// Adds the no-event flag on top of the tutorial flag before the same Home login path.
		if (GameManager.DebugNoEvent == false) {
			GameManager.DebugNoEvent = true;
		}

		StartCoroutine (GameManager.Login (true, () => {
			ContentManager.ReqChangeContentFromClass (typeof(HomeContent), new HomeContentDelivery (true));
		}));
	}

	/**
	 * アタッチ直後の初期化.
	 */
	private void Awake ()
	{
		Debug.Log ("TitleContent.Awake");
	}

	/**
	 * 初期化開始.
	 */
	private void Start ()
	{
		Debug.Log ("TitleContent.Start");
	}

	/** テスト時のデバッグ情報を設定する.
	 */
	private void SetupTestInfo ()
	{
		// Builds one line of space-separated fields for device, build time, version, region and
		// server.
		string text = string.Empty;
		
		// デバイス名を追加.
		text += "  Device=[" + GetDeviceInfo.GetDeviceName() + "]";

		// ビルド日時を取得しておく.
		string dateBuild;
		try {
			// The build time is the timestamp of the running assembly's entry inside the package
			// archive. For a location like dir/x.apk/assets/a.dll, the internal path is
			// assets/a.dll, and the archive path is the text before it minus the trailing slash,
			// which gives dir/x.apk. Any exception along the way sets the build text to unknown.
			Assembly asm = Assembly.GetExecutingAssembly();
			string dllFile = Utility.ChangePathSeparator(asm.Location);
			string apkSeparator = ".apk/";
			int apkSeparatorIndex = dllFile.IndexOf(apkSeparator);
			string dllFileInternalPath = dllFile.Substring(apkSeparatorIndex + apkSeparator.Length);
			string apkFile = dllFile.Substring(0, dllFile.Length - dllFileInternalPath.Length - 1);
			using(ZipFile zipFile = new ZipFile(apkFile))
			{
				ZipEntry entry = zipFile.GetEntry(dllFileInternalPath);
				DateTime buildDate = entry.DateTime;
				zipFile.Close();
				// The entry timestamp is formatted as month/day-hour:minute.
				dateBuild = buildDate.ToString("MM/dd-HH:mm");
			}
		} catch (Exception exception) {
			Debug.LogWarning("build date fail. e=" + exception);
			dateBuild = "unknown";
		}

		// ビルド日時を追加.
		text += "  Build=" + dateBuild;
		
		//　バージョン.
		string versionCode = GetDeviceInfo.GetVersionCode();
		// The version field combines the network version string with the device's version code in
		// parentheses.
		text += "  Version=" + NetworkDefinition.VersionString + " ( "+versionCode+" )";
		
		// ビルド地域を追加.
		text += "  Region=" + DatabaseManager.MasterDBRegion;
		
		// 接続先を追加.
		text += "  Server=" + NetworkDefinition.baseUrl;
		// Trailing spaces pad the last field, matching the two leading spaces of each field.
		text += "  ";

		// 文字列を適用する.
		testInfoLabel.text = text;
		
	}
	
	/**
	 * 決定オーバーライド：開くボタンが押下された.
	 * @return なし.
	 */
	private void OnTestDebugDecisionOpenButtonClick (GameObject button)
	{
		// Loads the current overrides into the panel: the state as its integer value, and the
		// results one per input field.
		Debug.Log ("OnTestDebugDecisionOpenButtonClick");
		
		// 親を有効にする.
		testDebugDecisionParent.SetActive (true);

		// 状態を参照.
		string stateText;
		RequirementDecisionState? state = GameManager.DebugDecisionState;
		if (state != null) {
			stateText = ((int) state).ToString ();
		} else {
			stateText = string.Empty;
		}

		// 状態を設定する.
		testDebugDecisionState.value = stateText;
		
		// 結果を参照.
		int[] results = GameManager.DebugDecisionResults;
		
		// 結果群を設定する.
		for (int index = 0; index < testDebugDecisionResults.Length; ++index) {

			// 結果を参照.
			string resultText;
			// Fields past the end of results, or every field when results is null, are blanked.
			// Results beyond the field count are not shown.
			if (results != null && index < results.Length) {
				resultText = results [index].ToString ();
			} else {
				resultText = string.Empty;
			}
			
			// 結果を設定する.
			testDebugDecisionResults [index].value = resultText;
		}
	}
	
	/**
	 * 決定オーバーライド：閉じるボタンが押下された.
	 * @return なし.
	 */
	private void OnTestDebugDecisionCloseButtonClick (GameObject button)
	{
		Debug.Log ("OnTestDebugDecisionCloseButtonClick");
		
		// 結果群の一時変数.
		bool resultUsed = false;
		// Blank fields keep their index and stay 0, so the inputs '' and '5' give [0, 5]. If every
		// field is blank, the override becomes null. Text must be an integer, because int.Parse
		// throws otherwise.
		int[] resultApps = new int[testDebugDecisionResults.Length];

		// 結果群を参照する.
		for (int index = 0; index < testDebugDecisionResults.Length; ++index) {
			
			// 結果のテキストを参照する.
			string resultText = testDebugDecisionResults [index].value;

			// 設定されていなければ、処理を進める.
			if (string.IsNullOrEmpty (resultText)) { continue; }

			// 結果を変換する.
			resultApps [index] = int.Parse (resultText);
			resultUsed = true;
		}

		// 結果のオーバーライドを反映する.
		if (resultUsed == true) {
			GameManager.DebugDecisionResults = resultApps;
		} else {
			GameManager.DebugDecisionResults = null;
		}

		// 状態を参照する.
		string stateText = testDebugDecisionState.value;

		// 状態のオーバーライドを反映する.
		RequirementDecisionState? decisionState;
		if (string.IsNullOrEmpty (stateText) == false) {
			// Enum.ToObject accepts any integer, including values with no named member.
			decisionState = (RequirementDecisionState) Enum.ToObject (typeof (RequirementDecisionState), int.Parse (stateText));
		} else {
			decisionState = null;
		}
		GameManager.DebugDecisionState = decisionState;

		// 親を無効にする.
		testDebugDecisionParent.SetActive (false);
	}
	
	/**
	 * 決定オーバーライド：状態が更新された.
	 * @return なし.
	 */
	private void OnTestDebugDecisionStateUpdate ()
	{
		Debug.Log ("OnTestDebugDecisionStateUpdate");
		
		// 状態を参照する.
		string stateText = testDebugDecisionState.value;
		
		// 状態を更新する.
		string stateUse;
		if (string.IsNullOrEmpty (stateText) == false) {
			// Shows the enum name for the typed number; a value with no named member prints as its
			// digits.
			stateUse = Enum.ToObject (typeof (RequirementDecisionState), int.Parse (stateText)).ToString ();
		} else {
			stateUse = string.Empty;
		}
		testDebugDecisionStateView.text = stateUse;
	}
	
	/**
	 * レイドオーバーライド：開くボタンが押下された.
	 * @return なし.
	 */
	private void OnTestDebugRaidOpenButtonClick (GameObject button)
	{
		// Same fill rule as the decision panel: each null override shows as an empty field,
		// otherwise as its integer text.
		Debug.Log ("OnTestDebugRaidOpenButtonClick");
		
		// 親を有効にする.
		testDebugRaidParent.SetActive (true);
		
		// 状態を参照.
		string stateText;
		RequirementRaidState? state = GameManager.DebugRaidState;
		if (state != null) {
			stateText = ((int) state).ToString ();
		} else {
			stateText = string.Empty;
		}

		// 状態を設定する.
		testDebugRaidState.value = stateText;
		
		// レイドIDを参照.
		string raidIdText;
		int? raidId = GameManager.DebugRaidId;
		if (raidId != null) {
			raidIdText = ((int) raidId).ToString ();
		} else {
			raidIdText = string.Empty;
		}

		// レイドIDを設定する.
		testDebugRaidId.value = raidIdText;
		
		// レイドレベルを参照.
		string raidLevelText;
		int? raidLevel = GameManager.DebugRaidLevel;
		if (raidLevel != null) {
			raidLevelText = ((int) raidLevel).ToString ();
		} else {
			raidLevelText = string.Empty;
		}

		// レイドレベルを設定する.
		testDebugRaidLevel.value = raidLevelText;
		
		// 劇場ノードを参照.
		string raidNpcText;
		int? raidNpc = GameManager.DebugRaidNpc;
		if (raidNpc != null) {
			raidNpcText = ((int)raidNpc).ToString ();
		} else {
			raidNpcText = string.Empty;
		}
		
		// 劇場ノードを設定する.
		testDebugRaidNpc.value = raidNpcText;
	}
	
	/**
	 * レイドオーバーライド：閉じるボタンが押下された.
	 * @return なし.
	 */
	private void OnTestDebugRaidCloseButtonClick (GameObject button)
	{
		Debug.Log ("OnTestDebugRaidCloseButtonClick");

		// 状態を参照する.
		string stateText = testDebugRaidState.value;
		
		// 状態のオーバーライドを反映する.
		RequirementRaidState? state;
		if (string.IsNullOrEmpty (stateText) == false) {
			// Each field is applied on its own: empty text clears that override to null, otherwise
			// the parsed value is stored. If a later field fails to parse, the earlier overrides
			// are already written and the panel stays open.
			state = (RequirementRaidState) Enum.ToObject (typeof (RequirementRaidState), int.Parse (stateText));
		} else {
			state = null;
		}
		GameManager.DebugRaidState = state;

		// レイドIDを参照する.
		string raidIdText = testDebugRaidId.value;
		
		// レイドIDのオーバーライドを反映する.
		int? raidId;
		if (string.IsNullOrEmpty (raidIdText) == false) {
			raidId = int.Parse (raidIdText);
		} else {
			raidId = null;
		}
		GameManager.DebugRaidId = raidId;
		
		// レイドレベルを参照する.
		string raidLevelText = testDebugRaidLevel.value;
		
		// レイドレベルのオーバーライドを反映する.
		int? raidLevel;
		if (string.IsNullOrEmpty (raidLevelText) == false) {
			raidLevel = int.Parse (raidLevelText);
		} else {
			raidLevel = null;
		}
		GameManager.DebugRaidLevel = raidLevel;
		
		// 劇場ノードを参照する.
		string raidNpcText = testDebugRaidNpc.value;
		
		// 劇場ノードのオーバーライドを反映する.
		int? raidNpc;
		if (string.IsNullOrEmpty (raidNpcText) == false) {
			raidNpc = int.Parse (raidNpcText);
		} else {
			raidNpc = null;
		}
		GameManager.DebugRaidNpc = raidNpc;
		
		// 親を無効にする.
		testDebugRaidParent.SetActive (false);
	}
	
	/**
	 * レイドオーバーライド：状態が更新された.
	 * @return なし.
	 */
	private void OnTestDebugRaidStateUpdate ()
	{
		Debug.Log ("OnTestDebugRaidStateUpdate");
		
		// 状態を参照する.
		string stateText = testDebugRaidState.value;
		
		// 状態を更新する.
		string stateUse;
		if (string.IsNullOrEmpty (stateText) == false) {
			// Shows the raid state's enum name, or its digits when the value has no named member.
			stateUse = Enum.ToObject (typeof (RequirementRaidState), int.Parse (stateText)).ToString ();
		} else {
			stateUse = string.Empty;
		}
		testDebugRaidStateView.text = stateUse;
	}
	
	/**
	 * 各章オーバーライド：開くボタンが押下された.
	 * @return なし.
	 */
	private void OnTestDebugEpisodeOpenButtonClick (GameObject button)
	{
		Debug.Log ("OnTestDebugEpisodeOpenButtonClick");
		
		// 親を有効にする.
		testDebugEpisodeParent.SetActive (true);
		
		// 最大到達章を参照.
		string nowText;
		// Loads the highest-reached-episode override and the separately handled episodes into the
		// panel.
		int? now = GameManager.DebugEpisodeNow;
		if (now != null) {
			nowText = ((int)now).ToString ();
		} else {
			nowText = string.Empty;
		}
		
		// 最大到達章を設定する.
		testDebugEpisodeNow.value = nowText;
		
		// 別扱い章群を参照する.
		int[] olds = GameManager.DebugEpisodeOlds;
		
		// Same fill rule as the decision results: fields past the array's end, or all fields when
		// it is null, are blanked.
		for (int index = 0; index < testDebugEpisodeOlds.Length; ++index) {
			
			// 別扱い章を参照.
			string oldText;
			if (olds != null && index < olds.Length) {
				oldText = olds [index].ToString ();
			} else {
				oldText = string.Empty;
			}
			
			// 別扱い章を設定する.
			testDebugEpisodeOlds [index].value = oldText;
		}
	}
	
	/**
	 * 各章オーバーライド：閉じるボタンが押下された.
	 * @return なし.
	 */
	private void OnTestDebugEpisodeCloseButtonClick (GameObject button)
	{
		Debug.Log ("OnTestDebugEpisodeCloseButtonClick");
		
		// 最大到達章を参照する.
		string nowText = testDebugEpisodeNow.value;
		
		// 最大到達章のオーバーライドを反映する.
		int? now;
		if (string.IsNullOrEmpty (nowText) == false) {
			now = int.Parse (nowText);
		} else {
			now = null;
		}
		GameManager.DebugEpisodeNow = now;

		// 別扱い章群の一時変数.
		bool olded = false;
		// Unlike the decision results, blank fields are dropped instead of kept as 0, so the
		// inputs '', '3', '' give [3]. All fields blank gives null.
		List<int> oldApp = new List<int> ();
		
		// 別扱い章群を参照する.
		for (int index = 0; index < testDebugEpisodeOlds.Length; ++index) {
			
			// 別扱い章のテキストを参照する.
			string oldText = testDebugEpisodeOlds [index].value;
			
			// 設定されていなければ、処理を進める.
			if (string.IsNullOrEmpty (oldText)) { continue; }
			
			// 別扱い章を変換する.
			oldApp.Add (int.Parse (oldText));
			olded = true;
		}
		
		// 別扱い章のオーバーライドを反映する.
		if (olded == true) {
			GameManager.DebugEpisodeOlds = oldApp.ToArray ();
		} else {
			GameManager.DebugEpisodeOlds = null;
		}

		// 親を無効にする.
		testDebugEpisodeParent.SetActive (false);
	}

	/**
	 * ネイティブオブジェクトの削除の無効化ボタンが押下された.
	 * @return なし.
	 */
	private void OnTestRainRemoveSettingButtonClick (GameObject button)
	{
		Debug.Log ("OnTestRainRemoveSettingButtonClick");

		// Cycles the override null → 0 → 1 → 2 → 0. For example, 2 becomes 3, which is over
		// maxSetting, so it wraps to 0; it never returns to null.
		int minSetting = 0;

		// 制御には0,1,2のみ使う	
		int maxSetting = 2;

		// 初回は0にする.
		int? setting;
		if (GameManager.DebugRAINRemoveSetting != null) {
			int? addSetting = GameManager.DebugRAINRemoveSetting;
			
			// 次へすすめる
			addSetting += 1;
			
			// 次へすすめられる値かどうか
			if( addSetting <= maxSetting){
				setting = addSetting;
			}else{
				setting = minSetting;
			}
		} else {
			setting = minSetting;
		}
		
		// オーバーライドを反映する.
		GameManager.DebugRAINRemoveSetting = setting;
		
		//　反映した値で、設定を更新する.
		string memoText = string.Empty;
		if (GameManager.DebugRAINRemoveSetting != null) {
			// A value of 0 only relabels and leaves every class flag as it was; 1 sets all seven
			// IsEnableRAINRemove flags true, and 2 sets all seven false.
			switch(GameManager.DebugRAINRemoveSetting.Value){
				case 0:
					memoText = "MasterSetting";
					break;
				case 1:
					memoText = "Enable";
					MissionController.IsEnableRAINRemove = true;
					MissionCamera.IsEnableRAINRemove = true;
					PlayerCharacterOnMission.IsEnableRAINRemove = true;
					EnemyCommonData.IsEnableRAINRemove = true;
					EvlatroPlayer.IsEnableRAINRemove = true;
					EvlatroOptionNpcBace.IsEnableRAINRemove = true;
					HomeContentMoogle.IsEnableRAINRemove = true;
					break;
				case 2:
					memoText = "Disable";
					MissionController.IsEnableRAINRemove = false;
					MissionCamera.IsEnableRAINRemove = false;
					PlayerCharacterOnMission.IsEnableRAINRemove = false;
					EnemyCommonData.IsEnableRAINRemove = false;
					EvlatroPlayer.IsEnableRAINRemove = false;
					EvlatroOptionNpcBace.IsEnableRAINRemove = false;
					HomeContentMoogle.IsEnableRAINRemove = false;
					break;
			}
		}
		
		// メモを参照.
		string initMemoText = "RAINRemove " + memoText;
		
		// メモを設定する.
		UILabel label = Utility.SearchComponentInChildren<UILabel>(button, "Label");
		label.text = initMemoText;		
	}

	/**
	 * 初期化服着替えボタンが押下された.
	 * @return なし.
	 */
	private void OnTestInitialClothesButtonClick (GameObject button)
	{
		Debug.Log ("OnTestInitialClothesButtonClick");
		
		// 初期着替え機能
		CharMakeData.testClothes = !CharMakeData.testClothes;
	
		// メモを設定する.
		UILabel label = Utility.SearchComponentInChildren<UILabel>(button, "Label");
		// Convert.ToInt32 turns true into 1 and false into 0, so the label reads 'InitClothes 1'
		// after switching on.
		label.text = "InitClothes "+Convert.ToInt32( CharMakeData.testClothes);		
	}

	/** 動画再生テストが押下された.
	 * @ return なし */
	private void OnTestMovieButtonClick (GameObject button)
	{
		Debug.Log ("OnTestMovieButtonClick");
		// Replaces the title with the movie test content without logging in.
		ContentManager.ReqChangeContentFromClass(typeof(TestMovieContent), null);
	}
		
	/**
	 * ビヘイビアーテストが押下された.
	 * @return なし.
	 */
	private void OnTestBehaviorButtonClick (GameObject button)
	{
		// Only logs a warning; no content is opened.
		Debug.LogWarning("現在は使用出来ません、使用したい場合はプログラマに封印を解いてもらって下さい。");
	}
	
	/**
	 * サウンドテストが押下された.
	 * @return なし.
	 */
	private void OnTestSoundButtonClick (GameObject button)
	{
		Debug.Log ("OnTestSoundButtonClick");
		ContentManager.ReqChangeContentFromClass(typeof(TestSoundContent), null);
	}
	
	/**
	 * QuestEventViewContentが押下された.
	 * @return なし.
	 */
	private void OnTestQuestListButtonClick ()
	{
		Debug.Log ("OnTestQuestListButtonClick");
		// Logs in first, then changes to the quest list test from the login callback.
		StartCoroutine(GameManager.Login(true, () => {
			ContentManager.ReqChangeContentFromClass(typeof(TestQuestListContent), null);
		}));
	}
	
	/**
	 * TestEtcContentが押下された.
	 * @return なし.
	 */
	private void OnTestEtcButtonClick (GameObject button)
	{
		Debug.Log ("OnTestEtcButtonClick");												
		StartCoroutine (TestEtcProcess (true));
	}
	
	/**
	 * TestEtcPageが押下された.
	 * @return コルーチンの列挙子.
	 */
	private IEnumerator TestEtcProcess (bool dispose)
	{
		// ログインへ移行.
		GameManager.GotoLogin();
		// GotoLogin is called straight away and the coroutine ends in the same step; the dispose
		// argument is not read.
		yield break;
	}

	/** Maptesterを開きます
	 * タイトルから起動できるテスト機能
	 * 普通にゲームを進行させても使うことは無い
	 */
	private void OnMapViewerButtonClick (){
		// Same pattern as the other viewer buttons: log in, then change content from the callback.
		StartCoroutine(GameManager.Login(true, () => {
			ContentManager.ReqChangeContentFromClass(typeof(TestMapContent), null);
		}));
	}
	
	/** TestAdventureを開きます
	 * タイトルから起動できるテスト機能
	 * 普通にゲームを進行させても使うことは無い
	 */
	private void OnAdventureViewerButtonClick (){
		StartCoroutine(GameManager.Login(true, () => {
			ContentManager.ReqChangeContentFromClass(typeof(TestAdventureContent), null);
		}));
	}
	
	/** 
	 * セーブデータをすべて削除するボタンが押下された.
	 * @return コルーチンの列挙子.
	 */
	private IEnumerator OnTestClearSaveButtonClick (GameObject button)
	{
		Debug.Log ("OnTestClearSaveButtonClick");
		
		// セーブデータのダイアログを用意する.
		string textMessage = "clear SaveData?";
		// The confirmation text shows the stored login name, password and user id, with an empty
		// value when the id is null.
		string loginName = SaveDataManager.SaveData.loginUsername;
		string password = SaveDataManager.SaveData.loginPassword;
		textMessage += "\n";
		textMessage += "\nLoginName=[" + loginName + "]";
		textMessage += "\nPassword=[" + password + "]";
		SaveData saveData = SaveDataManager.SaveData;
		textMessage += "\nUserId=[" + (saveData.userId != null ? saveData.userId.ToString () : string.Empty) + "]";
		textMessage += "\n";
		Debug.Log ("ClearTarget=[LoginName=" + loginName + "]");
		SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
		dialog.Setup (SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.YesNo, textMessage);
		// With AutoDestroy off, the dialog survives Show so its Result can be read, and it is then
		// destroyed explicitly.
		dialog.AutoDestroy = false;
		yield return StartCoroutine (dialog.Show());
		bool answerYes = (dialog.Result == DialogButtonId.Yes);
		dialog.Destroy ();
		if (answerYes == true) {
			// The modal count is held until DatabaseManager stops reporting busy, which is checked
			// once per frame.
			ContentManager.AddModal();
			GameManager.ClearAllSaveData(false, true);
			while (DatabaseManager.IsBusy) {
				yield return 0;
			}
			ContentManager.SubModal();
			Debug.Log ("CLEAR ALL SAVE DATA - done");
		}
	}
	
	/**
	 * KeyChainをすべて削除するボタンが押下された.
	 * @return コルーチンの列挙子.
	 */
	private IEnumerator OnTestClearKeyChainButtonClick (GameObject button)
	{
		// KeyChainのダイアログを用意する.
		string textMessage = "変更ボタンでKeyChainを編集することができます。\n削除ボタンでKeyChainを削除します。";
		string loginName = KeyChainUtility.GetUid();
		string password = KeyChainUtility.GetPassword();
		textMessage += "\n";
		textMessage += "\nLoginName=[" + loginName + "]";
		textMessage += "\nPassword=[" + password + "]";
		Debug.Log ("ClearTarget=[LoginName=" + loginName + "]");
		TakeOverDialog dialog = ApplicationDialog<TakeOverDialog>.Create();
		string title = "Edit KeyChain?";
		// Of the three buttons, the code treats Ok as delete and Yes as edit; any other result
		// changes nothing.
		dialog.ThreeButtonSetup(title, textMessage, "戻る", "変更する", "削除する");
		dialog.AutoDestroy = false;
		yield return GameManager.Instance.StartCoroutine (dialog.Show());
		bool answerYes = (dialog.Result == DialogButtonId.Yes);
		bool answerOk = (dialog.Result == DialogButtonId.Ok);
		dialog.Destroy ();		
		if (answerOk == true){
			ContentManager.AddModal();
			KeyChainUtility.DeleteKeyChain();
			ContentManager.SubModal();
			Debug.Log ("CLEAR KeyChain DATA - done");
		}
		
		if (answerYes == true){
			ContentManager.AddModal();
			TakeOverInputDialog inputDialog = ApplicationDialog<TakeOverInputDialog>.Create();
			// The input dialog is pre-filled with the current uid and password.
			inputDialog.Setup(TakeOverInputDialog.AppearanceType.DebugTool, loginName, password);
			inputDialog.AutoDestroy = false;
			yield return GameManager.Instance.StartCoroutine (inputDialog.Show());
			bool answerNo = (inputDialog.Result == DialogButtonId.No);
			// Any result except No writes text1 as the uid and text2 as the password.
			if (answerNo == false ) {
				/** キーチェーンの値を書き換える**/	
				KeyChainUtility.SetUid(inputDialog.text1);
				KeyChainUtility.SetPassword(inputDialog.text2);
			}

			inputDialog.Destroy();
			ContentManager.SubModal();
			Debug.Log ("Edit KeyChain DATA - done");
		}
	}
	
	/**
	 * SaveDataをすべて削除するボタンが押下された.
	 * @return コルーチンの列挙子.
	 */
	private IEnumerator OnTestClearSaveDataButtonClick (GameObject button)
	{
		// SaveDataのダイアログを用意する.
		string textMessage = "変更ボタンでSaveDataを編集することができます。\n削除ボタンでSaveDataを削除します。";
		string loginName = SaveDataManager.SaveData.loginUsername;
		string password = SaveDataManager.SaveData.loginPassword;
		textMessage += "\n";
		textMessage += "\nLoginName=[" + loginName + "]";
		textMessage += "\nPassword=[" + password + "]";
		Debug.Log ("ClearTarget=[LoginName=" + loginName + "]");
		TakeOverDialog dialog = ApplicationDialog<TakeOverDialog>.Create();
		string title = "Edit SaveData?";
		dialog.ThreeButtonSetup(title, textMessage, "戻る", "変更する", "削除する");
		dialog.AutoDestroy = false;
		yield return GameManager.Instance.StartCoroutine (dialog.Show());
		bool answerYes = (dialog.Result == DialogButtonId.Yes);
		bool answerOk = (dialog.Result == DialogButtonId.Ok);
		dialog.Destroy ();		
		if (answerOk == true){
			ContentManager.AddModal();
			// Clears with (false, false), unlike the full clear's (false, true), and does not wait
			// on DatabaseManager.IsBusy.
			GameManager.ClearAllSaveData(false, false);
			ContentManager.SubModal();
			Debug.Log ("CLEAR SaveData DATA - done");
		}
		
		if (answerYes == true){
			ContentManager.AddModal();
			TakeOverInputDialog inputDialog = ApplicationDialog<TakeOverInputDialog>.Create();
			inputDialog.Setup(TakeOverInputDialog.AppearanceType.DebugTool, loginName, password);
			inputDialog.AutoDestroy = false;
			yield return GameManager.Instance.StartCoroutine (inputDialog.Show());
			bool isNo = (inputDialog.Result == DialogButtonId.No);
			if (isNo == false ) {
				/** SaveDataの値を書き換える**/
				SaveData saveData = SaveDataManager.SaveData;
				saveData.loginUsername = inputDialog.text1;
				saveData.loginPassword = inputDialog.text2;
				SaveDataManager.SaveData = saveData;
				SaveDataManager.SetSaveData();
			}
			inputDialog.Destroy();
			ContentManager.SubModal();
			Debug.Log ("Edit SaveData DATA - done");
		}
	}
	
	/**
	 * 外部リソースキャッシュをすべて削除するボタンが押下された.
	 * @return コルーチンの列挙子.
	 */
	private IEnumerator OnTestClearExternalResourceButtonClick (GameObject button)
	{
		// 外部リソースのダイアログを用意する.
		string textMessage = "clear ExternalResource?";
		SystemDialog dialog = ApplicationDialog<SystemDialog>.Create();
		dialog.Setup (SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.YesNo, textMessage);
		dialog.AutoDestroy = false;
		yield return StartCoroutine (dialog.Show());
		bool answerYes = (dialog.Result == DialogButtonId.Yes);
		dialog.Destroy ();
		if (answerYes == true ) {
			// After clearing the cache, the first-download flag is reset and persisted so that it
			// matches the emptied cache.
			ExternalResourceManager.ClearCache();
			
			// 外部リソースでキャッシュ終了したかのフラグを更新.
			var saveData = SaveDataManager.SaveData;
			saveData.isExternalResourceFirstDownloadOver = false;
			SaveDataManager.SaveData = saveData;
			SaveDataManager.SetSaveData();
			
			Debug.Log ("CLEAR EXTERNAL RESOURCE - done");
		}
	}

	/**
	 * スタートへ戻るボタンが押下された.
	 * @return なし.
	 */
	private void OnTestReturnStartButtonClick (GameObject button)
	{
		// Requests a content change back to TitleContent.
		ContentManager.ReqChangeContentFromClass(typeof(TitleContent), null);
	}

	/**
	 * アバターテストが押下された.
	 * @return なし.
	 */
	private void OnTestAvatarButtonClick (GameObject button)
	{
		// Replaces the title with the avatar test content without logging in.
		ContentManager.ReqChangeContentFromClass(typeof(TestAvatarContent), null);
	}
	
	/**
	 * テストボタンのFatalErrorが押下された.
	 * @return コルーチンの列挙子.
	 */
	private IEnumerator OnTestFatalErrorButtonClick (GameObject button)
	{
		Debug.Log ("OnTestFatalErrorButtonClick");

		// Starts a second coroutine that logs a counter forever. This loop raises the fatal error
		// only when count is 0, and both loops keep logging every frame afterwards.
		StartCoroutine (TestFatalErrorAnotherProcess());
		Debug.Log ("TestFatalError start A");
		for(int count = 0; true; ++count) {
			Debug.Log("A count=" + count);
			if ( count == 0 ) { FatalError.ErrorDisplayWithCodeMessageMemo(ErrorCode.Test, "本番でも表示される情報。", "デバッグ版のみ表示される情報。"); }
			yield return 0;
		}
	}

	/**
	 * テストボタンのFatalErrorAnotherProcess.
	 * @return コルーチンの列挙子.
	 */
	private IEnumerator TestFatalErrorAnotherProcess()
	{
		// Never ends on its own; it logs its counter once per frame until it is stopped from
		// outside.
		Debug.Log ("TestFatalError start B");
		for(int count = 0; true; ++count) {
			Debug.Log("B count=" + count);
			yield return 0;
		}
	}
	
	/// <summary>
	/// チュートリアル段階ボタンが押下された.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnTestDebugTutorialFinishedButtonClick(GameObject button)
	{
		Debug.Log("OnTestDebugTutorialFinishedButtonClick");
		
		
		// メモを設定する.
		UILabel label = Utility.SearchComponentInChildren<UILabel>(button, "Label");
		
		//　パターンの数だけループ
		bool next = false;
		// Walks the enum values in declaration order and assigns the value after the current step.
		// If no value matches the current step, the step is left as it is.
		foreach (TutorialBasicStep value in Enum.GetValues(typeof(TutorialBasicStep)))
		{
			if (next) {
				GameManager.DebugTutorialBasicStep = value;
				next = false;
				break;
			}else{
				if(GameManager.DebugTutorialBasicStep == value) {
					next = true;
				}
			}
		}
		
		
		// next is still true only when the current step was the last enum value; the step then
		// wraps to Non and the label resets.
		if (next == true) {
			// 最後のパターン
			GameManager.DebugTutorialBasicStep = TutorialBasicStep.Non;
			
			label.text = "DebugTutorial";
		}else{
			label.text = string.Concat("Tutorial ", GameManager.DebugTutorialBasicStep.ToString());
		}
		
	}
	
	/// <summary>
	/// テスト時間ボタンが押下された.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnTestDebugTimeButtonClick(GameObject button)
	{
		Debug.Log("OnTestDebugTimeButtonClick");
		
		// 時間のプリセット群.
		DateTime[] presets = new DateTime[] {
			new DateTime (1970, 1, 1, 4, 0, 0, DateTimeKind.Utc),
			new DateTime (1970, 1, 1, 11, 0, 0, DateTimeKind.Utc),
			new DateTime (1970, 1, 1, 16, 0, 0, DateTimeKind.Utc),
			new DateTime (1970, 1, 1, 20, 0, 0, DateTimeKind.Utc),
		};
		
		// 時間を変更.
		DateTime? time = null;
		// Cycles through the four presets: null goes to the first, each preset goes to the next,
		// and the last preset or a value matching none goes back to null.
		if (GameManager.DebugGameTime != null) {
			DateTime gameTime = GameManager.DebugGameTime.Value;
			for (int index = 0; index < presets.Length; ++index) {
				if (gameTime.CompareTo (presets [index]) == 0) {
					if (index + 1 < presets.Length) {
						time = presets [index + 1];
					}
					break;
				}
			}
		} else {
			time = presets [0];
		}
		
		// オーバーライドを反映する.
		GameManager.DebugGameTime = time;
		
		// メモを設定する.
		UILabel label = Utility.SearchComponentInChildren<UILabel>(button, "Label");
		// Only the time of day is shown, as Time=HH:mm; null shows DebugTime.
		label.text = time != null ? "Time=" + time.Value.ToString ("HH:mm") : "DebugTime";
		
	}
	
	/// <summary>
	/// テストフェイズボタンが押下された.
	/// </summary>
	/// <param name="button">Button.</param>
	private void OnTestDebugPhaseButtonClick (GameObject button)
	{
		Debug.Log ("OnTestDebugPhaseButtonClick");
		
		int minPhase = GlobalDefinition.MinGamePhase;
		int maxPhase = GlobalDefinition.MaxGamePhase;
		
		// 初回は最小へ.
		int? phase;
		// Cycles null → MinGamePhase → one step up per press → null once it passes MaxGamePhase.
		// With a minimum of 1 and a maximum of 3, the presses give 1, 2, 3, null.
		if (GameManager.DebugGamePhase != null) {
			int addPhase = GameManager.DebugGamePhase.Value;
			
			// 次へすすめる.
			addPhase += 1;
			
			// 最大を越えない確認.
			if( addPhase <= maxPhase){
				phase = addPhase;
			}else{
				phase = null;
			}
			
		} else {
			phase = minPhase;
		}
		
		// オーバーライドを反映する.
		GameManager.DebugGamePhase = phase;
		
		//　反映した値で、設定を更新する.
		string phaseText = null;
		if (GameManager.DebugGamePhase != null) {
			phaseText = "Phase=" + GameManager.DebugGamePhase.Value;
		}
		
		// メモを設定する.
		UILabel label = Utility.SearchComponentInChildren<UILabel>(button, "Label");
		// A null phase restores the default DebugPhase label.
		label.text = phaseText != null ? phaseText : "DebugPhase";
		
	}
}
