/*
 * Holds the client's session-wide game state as static members of a Unity singleton: the session
 * id, the player's server data in per-kind holders, tutorial state, debug overrides, clock helpers
 * and a cached user avatar. Login, password and character-creation coroutines run on the
 * singleton's instance and send server messages. Each successful reply is applied with
 * ReflectedGame, and a failure falls back to a callback result, GotoLogin or a fatal error.
 * ClearGame resets the state: OnInitialize, PreStartGame and ExitGame call it directly, and
 * GotoLogin reaches it through ExitGame. It rebuilds every holder through ClearVariableData and
 * ClearWorkData, and the item, box, deck and episode queries further down read those holders.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class GameManager : SingletonMonoBehaviour<GameManager>
{
	#region フィールド紐付け
	/// <summary>
	/// Serialized, so it can be set and watched in the Unity inspector; unlike almost everything
	/// below, it is an instance field, not a static one.
	/// </summary>
	[SerializeField]
	internal int debugEpsordIdView = 0;// エピソードID変更確認用debugラベル表示数値

	#endregion

	#region フィールド

	/// <summary>
	/// Wall-clock UTC time seen by the previous Update. ClearGame puts it back to
	/// DateTime.MinValue, so on the first frame after a reset MinValue minus now is hugely negative
	/// and the backward-time check cannot trip.
	/// </summary>
	private static DateTime prevTime = DateTime.MinValue;

	/// <summary>
	/// A plain static delegate rather than an event, so assigning it replaces any earlier handler
	/// and outside code may invoke it directly.
	/// </summary>
	internal static System.Action OnStartGame;

	/// <summary>
	/// Raised by ExitGame only while ExecuteGame is still true, and before ClearGame wipes the
	/// session data the handlers may want to read.
	/// </summary>
	internal static event System.Action OnExitGame;

	/// <summary>
	/// Hidden template of the user's avatar, parented under the GameManager. CreateUserAvatar hands
	/// out clones of it, and ClearGame destroys it.
	/// </summary>
	private static GameObject userAvatarObject = null; //ユーザアバター

	/// <summary>
	/// Copy of the avatar information the template was built from. CreateUserAvatar compares the
	/// requested information against it to decide whether the template must be rebuilt.
	/// </summary>
	private static AvatarInformation userAvatarInformation = new AvatarInformation(); //ユーザアバターのインスタンス

	/// <summary>
	/// Backing value of GamePhase; reads go through the property so that a debug phase can override
	/// it.
	/// </summary>
	private static int gamePhase = 0;

	/// <summary>
	/// Progress bar of the start-up sequence. ExternalResourceUpdateCheckProgressCoroutine keeps
	/// updating it until this field is set back to null.
	/// </summary>
	private static ProgressbarAdditionalContent startProcessProgressbar = null;
	/// <summary>
	/// Last step passed to GetCurrentProgress, exposed as an int through StartProcessValue.
	/// ClearGame resets it to Non only on a non-start clear.
	/// </summary>
	private static Progress startProcessValue = Progress.Non;

	/// <summary>
	/// Relative weight of each Progress step, indexed by the enum value. It needs exactly one entry
	/// per step from MasterDataStrageLoad (0) to GetHomeInfo (23), and its 24 entries match Max.
	/// Only ratios within one phase matter, because GetCurrentProgress divides by the phase's
	/// summed weight.
	/// </summary>
	private static readonly float[] progressAmount = new float[]{
		5.412254f,
		0.1661835f,
		0.3409958f,
		11.41856f,
		23.39402f,
		0.001f,
		0.1666298f,
		0.0331192f,
		0.03367805f,
		0.03349686f,
		0.333334f,
		0.03406525f,
		0.03f,
		0.1664085f,
		0.166172f,
		0.630825f,
		0.1668091f,
		0.1661396f,
		0.1734943f,
		0.1321373f,
		0.434103f,
		0.1653042f,
		0.1670437f,
		0.1661301f,
	};

	/// <summary>
	/// Shares of the whole bar for the three phases; they add up to 1.0 (0.3 + 0.5 + 0.2).
	/// </summary>
	private static readonly float TOTALPROGRESS_LOGIN_BASE = 0.3f;
	private static readonly float TOTALPROGRESS_DATACHECKING_BASE = 0.5f;
	private static readonly float TOTALPROGRESS_AFTERDOWNLOAD_BASE = 0.2f;

	/// <summary>
	/// Span and starting point of each phase on the bar. GetCurrentProgress reads the login,
	/// data-check and after-download pairs and maps a step to offset plus phase fraction times
	/// total.
	/// </summary>
	private static float loginTotalProgress;
	private static float datacheckTotalProgress;
	private static float datadownloadTotalProgress;
	private static float afterdownloadTotalProgress;
	private static float loginProgressOffset;
	private static float datacheckProgressOffset;
	private static float datadownloadProgressOffset;
	private static float afterdownloadProgressOffset;

	#endregion

	internal GameManager() : base(false)
	{
	}

	/// <summary>
	/// Runs when the singleton is set up. The instance is registered as resident, all game state is
	/// cleared as for a full exit, and the registration host name is resolved for the active
	/// server.
	/// </summary>
	protected override void OnInitialize()
	{
		ResidentRoot.Add(SingletonMonoBehaviour<GameManager>.Instance);
		
		// Passing false also resets the settings that a fresh start keeps, such as ForceTimeCheck
		// and the external resource server name.
		ClearGame(false);
		
		RegistServerName = PackageAttributeExtensions.GetHostName(NetworkDefinition.RegistHost, DatabaseManager.ActiveServer);
	}

	#region 進行制御

	/// <summary>
	/// Steps of the start-up sequence in the order they run; each value also indexes
	/// progressAmount. The Top/Btm aliases split the steps into three half-open phases: login is
	/// 0–1, data checking is 2–4, and after download is 5–23. Each Btm equals the next Top, and
	/// GetCurrentProgress tests with &gt;= Top and &lt; Btm, so each step lands in exactly one
	/// phase.
	/// </summary>
	private enum Progress
	{
		Non = -1,

		// MasterData
		MasterDataStrageLoad		,
		MasterDataCheckUpdate		,
		MasterDataReceieveServer	,
		MasterDataAnalysisCsv		,

		// ExternalResource
		ExternalResourceUpdateCheck	,

		// ResendReceipt
		ResendReceipt				,
		// Equip
		GetUserData,
		CorrectDecks,
		CorrectMissionStatuses,
		CorrectEventStatuses,
		CorrectQuestStatuses,
		CorrectNpcStatuses,
		CorrectItemPurchases,

		// userFull
		GetCourInfo,
		GetFriendships,
		GetRaidStatus,
		GetUserItems,
		GetUserDecks,
		GetMissionStatuses,
		GetQuestUserEvents,
		GetQuestUserQuests,
		GetQuestUserQuestHistories,
		GetUserNpcStatuses,
		GetHomeInfo,

		Max,

		LoginTop = MasterDataStrageLoad,
		LoginBtm = MasterDataReceieveServer,
		DataCheckingTop = MasterDataReceieveServer,
		DataCheckingBtm = ResendReceipt,
		AfterDownloadTop = ResendReceipt,
		AfterDownloadBtm = Max,

		/// <summary>
		/// Alias for the last step of the full user-data fetch.
		/// </summary>
		GetUserFull = GetHomeInfo
	}

	/// <summary>
	/// Start Process からの引き渡し用.
	/// </summary>
	/// <value>
	/// The start process value.
	/// </value>
	internal static int StartProcessValue
	{
		get
		{
			// Non reads as -1.
			return (int)startProcessValue;
		}
	}

	/// <summary>
	/// 進捗率計算.
	/// </summary>
	/// <param name='progress'>
	/// Progress Enum.
	/// </param>
	/// <param name='rate'>
	/// 0～1.
	/// </param>
	private static float GetCurrentProgress(Progress progress, float rate)
	{
		// Records the step as a side effect, so StartProcessValue shows the last step whose
		// progress was computed. Callers pass a step from MasterDataStrageLoad through
		// GetHomeInfo, because the step's value indexes progressAmount.
		startProcessValue = progress;

		// These defaults cover the whole table at full scale; they apply only when the step falls
		// into none of the three phases.
		int start = 0;
		int end = (int)Progress.Max;
		float total = 1.0f;
		float offset = 0.0f;
		if (((int)progress >= (int)Progress.LoginTop) && ((int)progress < (int)Progress.LoginBtm))
		{
			start = (int)Progress.LoginTop;
			end = (int)Progress.LoginBtm;
			total = loginTotalProgress;
			offset = loginProgressOffset;
		}
		else if (((int)progress >= (int)Progress.DataCheckingTop) && ((int)progress < (int)Progress.DataCheckingBtm))
		{
			start = (int)Progress.DataCheckingTop;
			end = (int)Progress.DataCheckingBtm;
			total = datacheckTotalProgress;
			offset = datacheckProgressOffset;
		}
		else if (((int)progress >= (int)Progress.AfterDownloadTop) && ((int)progress < (int)Progress.AfterDownloadBtm ))
		{
			start = (int)Progress.AfterDownloadTop;
			end = (int)Progress.AfterDownloadBtm;
			total = afterdownloadTotalProgress;
			offset = afterdownloadProgressOffset;
		}

		// Denominator: the summed weight of every step in the step's phase.
		float totalPrg = 0.0f;
		for (int p = start; p < end; p++) {
			totalPrg += progressAmount[p];
		}

		int cnt = (int)progress;//現在の項目番号
		float prgs = 0.0f;
		// Adds the weights of the finished steps in this phase, then the current step's weight
		// scaled by rate (0 to 1). Example: ExternalResourceUpdateCheck at rate 0.5 lies in phase
		// 2–4, whose total weight is 35.1535758. The finished weight is 0.3409958 + 11.41856 =
		// 11.7595558, and 23.39402 × 0.5 = 11.69701 is added, giving 23.4565658, or about 0.667 of
		// the phase.
		for (int p = start; p < cnt; p++) {
			prgs += progressAmount[p];
		}
		prgs += progressAmount[cnt] * rate;

		// Maps the phase fraction onto the phase's slice of the bar. On the phase's last step at
		// rate 1 the result reaches offset + total.
		float rtn = offset + prgs / totalPrg * total;
		return rtn;
	}

	/// <summary>
	/// Polls the external resource check counters once per frame and pushes the mapped rate into
	/// the progress bar; the loop ends once startProcessProgressbar is null.
	/// </summary>
	private IEnumerator ExternalResourceUpdateCheckProgressCoroutine()
	{
		while (startProcessProgressbar != null)
		{
			float curr = ExternalResourceManager.InitializeLoadCheck_NowCount;
			float total = ExternalResourceManager.InitializeLoadCheck_TotalCount;
			float rate = 0;
			// A total of 0 leaves the rate at 0 instead of dividing by zero, which for floats
			// would give NaN or infinity.
			if (total > 0)
			{
				rate = curr / total;
			}
			startProcessProgressbar.SetRate(
				GetCurrentProgress(
					Progress.ExternalResourceUpdateCheck
					, rate));
			
			yield return 0;
		}
	}

	#endregion

	#region プロパティ

	/// <summary>
	/// True while a game session runs. ClearGame sets it false, and Update and the notification
	/// scheduling in OnApplicationPause act only while it is set.
	/// </summary>
	internal static bool ExecuteGame { get; private set; }

	internal static bool IsSession
	{
		// A session exists whenever SessionId is non-null. ClearGame nulls it, and PreStartGame
		// sets it as its last step.
		get { return (SessionId != null); }
	}

	internal static string SessionId { get; private set; }

	/// <summary>
	/// 登録サーバ名.
	/// </summary>
	/// <value>
	/// The name of the regist server.
	/// </value>
	internal static string RegistServerName { get; set; }

	/// <summary>
	/// 外部リソースアクセス先サーバ名.
	/// </summary>
	/// <value>
	/// The name of the resist external resource server.
	/// </value>
	internal static string ResistExternalResourceServerName { get; set; }

	#endregion

	#region パブリック

	/// <summary>
	/// ゲーム開始前の準備.
	/// </summary>
	private static void PreStartGame(string sessionId, DateTime loginTime, DateTime lastLoginTime)
	{
		// The whole preparation runs in one try block, so any exception, including one from
		// saving, ends in a fatal error.
		try
		{
			Debug.Log("GameManager#PreStartGame");

			// Starting again while a game runs, or while a session id is still held, is reported
			// as a fatal error.
			if (ExecuteGame)
			{
				FatalError.App(ErrorCode.GameManager_StartGame_AlreadyRunning, description: "already running game");
			}

			if (IsSession)
			{
				FatalError.App(ErrorCode.GameManager_StartGame_WrongSituation, description: "situation is not correct");
			}

			// 前回ログインから時間が動いていたら、継続データ消去。
			SaveData saveData = SaveDataManager.Data;
			// If the saved last-login time differs from the lastLoginTime given by the caller, the
			// locally kept continuation data is dropped. The new login time is stored either way.
			if (saveData.lastLoginTime != lastLoginTime)
			{
				Debug.Log("- DELETE CONTINUE DATA");

				saveData.ClearContinuationData();
			}
			// セーブデータ更新.

			saveData.lastLoginTime = loginTime;
			// The edited SaveData is assigned back before Save. Every SaveData change in this
			// class follows the same get, edit, assign, Save order.
			SaveDataManager.Data = saveData;
			SaveDataManager.Save();

			// 以前のデータを消去.
			ClearGame(isStart: true);


			// Logs only whether a session id exists, masking its value.
			Debug.Log("- SessionId=[" + (sessionId != null ? "***" : string.Empty) + "]");
			// Must come after ClearGame, because ClearGame nulls SessionId; reversing the two
			// would leave the game without a session.
			SessionId = sessionId;


		}
		catch (Exception e)
		{
			FatalError.App(ErrorCode.GameManager_StartGame_StartGame, description: "fail PreStartGame()", exception: e);
		}
	}

	/// <summary>
	/// ログイン.
	/// </summary>
	internal static IEnumerator Login(bool isTest, System.Action onSuccessed = null)
	{
		// Ensures the singleton exists before its Instance runs the coroutine. All three login
		// entry points wait for LoginProcess and differ only in the flags they pass.
		SingletonMonoBehaviour<GameManager>.GetInstance();
		yield return Instance.StartCoroutine(LoginProcess(isTest: isTest, isAfterFirst: false, isAnotherLogin: false, onSuccessed: onSuccessed));
	}

	/// <summary>
	/// 名前登録後ログイン.
	/// </summary>
	internal static IEnumerator LoginAfterFirst(System.Action onSuccessed = null)
	{
		SingletonMonoBehaviour<GameManager>.GetInstance();
		// Same sequence, flagged as following name registration.
		yield return Instance.StartCoroutine(LoginProcess(isTest: false, isAfterFirst: true, isAnotherLogin: false, onSuccessed: onSuccessed));
	}

	/// <summary>
	/// 名前登録後or引継ぎ成功後ログイン.
	/// </summary>
	internal static IEnumerator LoginAnotherId(bool isAfterFirst ,System.Action onSuccessed = null)
	{
		SingletonMonoBehaviour<GameManager>.GetInstance();
		// Same sequence, flagged as a login under another id; the caller decides whether it also
		// follows name registration.
		yield return Instance.StartCoroutine(LoginProcess(isTest: false, isAfterFirst: isAfterFirst, isAnotherLogin: true, onSuccessed: onSuccessed));
	}

	/// <summary>
	/// 非推奨端末の警告.
	/// </summary>
	internal static IEnumerator NastyModelWarning(System.Action onCompleted = null)
	{
		// Looks up this device's setting, allowing an entry for unknown devices. A setting with a
		// deprecation text shows that text, a setting without one shows nothing, and no setting at
		// all shows the not-guaranteed warning. onCompleted runs after each of the three cases.
		InitDeviceSettingData settingData = InitDeviceSettingDatabase.GetDataIncludingUnknown();
		if (settingData != null)
		{
			string message = settingData.deprecation_text;
			if (message != null)
			{
				NastyAlertDialog dialog = ApplicationDialog<NastyAlertDialog>.Create();
				dialog.SetupForNonRecommended(message);
				yield return Instance.StartCoroutine(dialog.Show());
			}
			else
			{
				// With nothing to show, a modal is held for a single frame and then released.
				ContentManager.AddModal();
				yield return null;
				ContentManager.SubModal();
			}
		}
		else
		{
			NastyAlertDialog dialog = ApplicationDialog<NastyAlertDialog>.Create();
			dialog.SetupForNotGuarantee();
			yield return Instance.StartCoroutine(dialog.Show());
		}

		if (onCompleted != null) { onCompleted(); }
	}

	/// <summary>
	/// キーチェーンからログイン情報を読み込む.
	/// </summary>
	internal static IEnumerator LoadLoginDataProcessForKeyChain(System.Action<string, string, bool> onFinished)
	{
		// Each pass reads both credentials from the keychain. A retry choice starts another pass;
		// every other outcome reports once through onFinished and leaves the loop.
		while (true)
		{
			Debug.Log("GetLoginDataProcess start");
			bool success = true;
			string loginUsername = KeyChainUtility.LoadUsername();
			// Each load result is read right after its own load. Below, a result above 0 counts as
			// a successful read.
			int resultUsername = KeyChainUtility.GetLoadResult();
			string loginPassword = KeyChainUtility.LoadPassword();
			int resultPassword = KeyChainUtility.GetLoadResult();
			Debug.Log("- load loginUsername=[" + loginUsername + "]  resultUsername=[" + resultUsername + "]");
			Debug.Log("- load loginPassword=[" + (loginPassword != null ? "***" : string.Empty) + "]  resultPassword=[" + resultPassword + "]");

			// Exactly one of the two values being null is a broken pair, even when both loads
			// reported success.
			bool isMismatch = (loginUsername == null && loginPassword != null) || (loginUsername != null && loginPassword == null);
			if (isMismatch)
			{
				Debug.LogError("- no one");
			}

			// The credentials are usable only when both loads succeeded and the pair is
			// consistent. Otherwise the player chooses between retrying and logging in another
			// way.
			if (!(resultUsername > 0 && resultPassword > 0 && !isMismatch))
			{
				TakeOverSmallDialog dialog = ApplicationDialog<TakeOverSmallDialog>.Create();
				string labelTitleText = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_TITLE_A3");
				string labelMessageText = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_MESSAGES_A3");
				dialog.TwoButtonSetup(labelTitleText, labelMessageText, TakeOverSmallDialog.SpriteType.TextRetry, TakeOverSmallDialog.SpriteType.TextAnotherLogin);
				// Kept alive after Show so that Result can still be read; it is destroyed by hand
				// right after.
				dialog.AutoDestroy = false;

				UILabel labelTitle = dialog.LabelTitle;
				UILabel labelMessage = dialog.LabelMessage;
				// Applies a font size of 45 × 50 to both labels, refreshes them, and raises the
				// title to local y 200.
				labelTitle.SetFontWH(45, 50);
				labelTitle.RenewWH();
				labelMessage.SetFontWH(45, 50);
				labelMessage.RenewWH();
				MenuUtility.SetLocalPositionY(labelTitle.gameObject, 200f);

				yield return Instance.StartCoroutine(dialog.Show());

				// The No button carries the retry choice, so No loops back and reads the keychain
				// again.
				bool isRetry = dialog.Result == DialogButtonId.No;
				dialog.Destroy();
				if (isRetry)
				{
					continue;
				}

				Debug.LogError("- RESET LOGIN DATA User's choice");
				// Any other choice wipes the stored login data and reports null credentials with
				// success false.
				KeyChainUtility.DeleteAllLoginData();
				loginUsername = null;
				loginPassword = null;
				success = false;
			}

			// The values are reported as read; success is false only after the reset branch above.
			if (onFinished != null) { onFinished(loginUsername, loginPassword, success); }
			break;
		}

		Debug.Log("GetLoginDataProcess end");
	}

	/// <summary>
	/// 引き継ぎ用パスワード設定.
	/// </summary>
	internal static IEnumerator SetUserPassword(bool isReset, System.Action<bool> finishedCallback)
	{
		bool success = false;
		Debug.Log("##### SetUserPassword start");

		// Loops only to ask again after the server rejects the password as invalid. Every other
		// outcome calls finishedCallback exactly once and ends the coroutine. finishedCallback is
		// invoked without a null check, so a callback must be supplied.
		while (true)
		{
			// The succession key is fetched from the server only while SuccessionKey is null and
			// is then cached there, so retries reuse it.
			string loginId = SuccessionKey;
			if (loginId == null)
			{
				MessageUserGetSuccessionKey keyMessage = new MessageUserGetSuccessionKey(null);
				yield return Instance.StartCoroutine(keyMessage.Send());
				if (!keyMessage.IsSuccess)
				{
					// Failing to get the key ends the process with false, before any dialog is
					// shown.
					success = false;
					finishedCallback(success);
					yield break;
				}
				SuccessionKey = keyMessage.getSuccessionKey();
				loginId = SuccessionKey;
			}

			TakeOverInputDialog inputDialog = ApplicationDialog<TakeOverInputDialog>.Create();
			inputDialog.Setup(TakeOverInputDialog.AppearanceType.Password, isReset);
			// Kept after Show so that Result and text1 can be read before it is destroyed.
			inputDialog.AutoDestroy = false;
			yield return Instance.StartCoroutine(inputDialog.Show());

			// The No button means cancel, which reports false.
			bool isCancel = inputDialog.Result == DialogButtonId.No;
			string inputText = inputDialog.text1;
			inputDialog.Destroy();
			if (isCancel)
			{
				success = false;
				finishedCallback(success);
				yield break;
			}

			string loginPassword = inputText;
			Debug.Log("- input loginId=[" + loginId + "] loginPassword=[***]");

			MessageUserChangePassword changeMessage = new MessageUserChangePassword(loginPassword, null);
			// Generic errors get their dialog from the message itself. An invalid-password reply
			// is handled below with a dedicated dialog and another input round.
			changeMessage.IsAutoErrorDialog = true;
			yield return Instance.StartCoroutine(changeMessage.Send());

			if (changeMessage.IsInvalidPassword)
			{
				SystemDialog errorDialog = ApplicationDialog<SystemDialog>.Create();
				string errorText = TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_PASSWORD_FAIL1");
				errorDialog.Setup(SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, errorText);
				yield return Instance.StartCoroutine(errorDialog.Show());

				Debug.LogError("##### ANOTHER-LOGIN fail");
				continue;
			}

			// Any other failure ends the process with false, and nothing is stored locally.
			if (!changeMessage.IsSuccess)
			{
				Debug.LogError("##### ANOTHER-LOGIN fail");
				success = false;
				finishedCallback(success);
				yield break;
			}

			// Only after the server accepts the change is the password written locally, first to
			// SaveData and then to the keychain. A keychain save result below 0 is a fatal error.
			Debug.Log("- save new password");
			SaveData saveData = SaveDataManager.Data;
			saveData.loginPassword = loginPassword;
			SaveDataManager.Data = saveData;
			SaveDataManager.Save();

			if (KeyChainUtility.SavePassword(loginPassword) < 0)
			{
				FatalError.App(ErrorCode.GameManager_KeyChain, description: "fail save password");
			}

			// The confirmation dialog is shown before true is reported.
			TakeOverConfirmDialog confirmDialog = ApplicationDialog<TakeOverConfirmDialog>.Create();
			confirmDialog.Setup(TakeOverConfirmDialog.AppearanceType.Confirm);
			yield return Instance.StartCoroutine(confirmDialog.Show());

			success = true;
			finishedCallback(success);
			yield break;
		}
	}

	/// <summary>
	/// キャラクター作成.
	/// </summary>
	private static IEnumerator MakeCharacter(CharMakeData makeData, System.Action<bool> onFinished)
	{
		// Sends the character creation. On success the reply is applied and the other overload
		// continues with the initial save, then reports the result. On failure only
		// onFinished(false) is called, with no return to login.
		Message msg = new MessageUserMakeChar(makeData, null);
		msg.IsAutoErrorDialog = true;
		yield return Instance.StartCoroutine(msg.Send());
		if (!msg.IsSuccess)
		{
			if (onFinished != null) { onFinished(false); }
		}
		else
		{
			msg.ReflectedGame();
			yield return Instance.StartCoroutine(MakeCharacter(onFinished));
		}
	}

	/// <summary>
	/// キャラクター作成後の初期データ保存.
	/// </summary>
	internal static IEnumerator MakeCharacter(System.Action<bool> onFinished)
	{
		// Stays false unless every step below succeeds; onFinished is called once at the very end
		// either way.
		bool success = false;

		// The made-character flag is saved locally before any server call, so it stays set even if
		// a later step fails.
		SaveData saveData = SaveDataManager.Data;
		saveData.isMakedCharacter = true;
		SaveDataManager.Data = saveData;
		SaveDataManager.Save();

		UserData userData = UserData.Value;
		userData.SetDefault();

		// Four server steps run in order: save the user, get the abilities, get the decks, then
		// save each deck. Each reply is applied with ReflectedGame before the next request. The
		// first failure calls GotoLogin and skips the rest.
		Message msg = new MessageUserSaveUser(userData, null);
		msg.IsAutoErrorDialog = true;
		yield return Instance.StartCoroutine(msg.Send());
		if (!msg.IsSuccess)
		{
			GotoLogin();
		}
		else
		{
			msg.ReflectedGame();

			msg = new MessageAbilityGetUserAbilities(null);
			msg.IsAutoErrorDialog = true;
			yield return Instance.StartCoroutine(msg.Send());
			if (!msg.IsSuccess)
			{
				GotoLogin();
			}
			else
			{
				msg.ReflectedGame();

				msg = new MessageDeckGetUserDecks(null);
				msg.IsAutoErrorDialog = true;
				yield return Instance.StartCoroutine(msg.Send());
				if (!msg.IsSuccess)
				{
					GotoLogin();
				}
				else
				{
					msg.ReflectedGame();

					bool isFailed = false;
					foreach (DeckData deckData in Decks.Value)
					{
						// Empty decks are not sent.
						if (deckData.IsEmpty)
						{
							continue;
						}

						// Each non-empty deck is recalculated and saved with its own request. A
						// failed save calls GotoLogin and stops the loop, and success stays false.
						deckData.Recalc();
						msg = new MessageDeckSaveUserDeck(deckData, null);
						msg.IsAutoErrorDialog = true;
						yield return Instance.StartCoroutine(msg.Send());
						if (!msg.IsSuccess)
						{
							GotoLogin();
							isFailed = true;
							break;
						}
						msg.ReflectedGame();
					}

					if (!isFailed)
					{
						success = true;
					}
				}
			}
		}

		if (onFinished != null) { onFinished(success); }
	}

	/// <summary>
	/// Starts StartGameAfterMakeCharacter on the singleton and returns without waiting for it.
	/// </summary>
	internal static void CallStartGameAfterMakeCharacter()
	{
		SingletonMonoBehaviour<GameManager>.GetInstance();
		SingletonMonoBehaviour<GameManager>.Instance.StartCoroutine(StartGameAfterMakeCharacter(false, false));
	}

	/// <summary>
	/// チュートリアルへ復帰.
	/// </summary>
	private static bool GotoTutorial()
	{
		// Returns false once the basic tutorial has ended, so the caller proceeds normally.
		// Otherwise it requests the content where the saved step resumes and returns true.
		if (!InTutorial)
		{
			return false;
		}

		// Steps up to the opening battle resume before the opening raid. The home-related steps
		// resume at the tutorial home, the three mission steps at mission select, and the last
		// three steps at HomeContent with a delivery flag of true. Any other step is a fatal error
		// and returns false.
		switch ((TutorialBasicStep)GetTutorialState(TutorialType.Basic))
		{
			case TutorialBasicStep.Create:
			case TutorialBasicStep.CharaMake:
			case TutorialBasicStep.InitializeGacha:
			case TutorialBasicStep.OpeningEvent:
			case TutorialBasicStep.OpeningBattle:
				Debug.Log("- goto tutorial - point 0A");
				ContentManager.ReqChangeContentFromClass(typeof(OpeningRaidBeforeContent), null, null);
				return true;

			case TutorialBasicStep.OpeningHome:
			case TutorialBasicStep.OpenSpace:
			case TutorialBasicStep.OpenSpace_enterGotoZone:
			case TutorialBasicStep.Classroom_ToHome:
			case TutorialBasicStep.Home_ToMission:
				Debug.Log("- goto tutorial - point 0B");
				ContentManager.ReqChangeContentFromClass(typeof(TutorialHomeContent), null, null);
				return true;

			case TutorialBasicStep.Mission_To1Stage:
				Debug.Log("- goto tutorial - point 4A");
				ContentManager.ReqChangeContentFromClass(typeof(MissionSelectContent), null, null);
				return true;

			case TutorialBasicStep.Mission_To2Stage:
				Debug.Log("- goto tutorial - point 4B");
				ContentManager.ReqChangeContentFromClass(typeof(MissionSelectContent), null, null);
				return true;

			case TutorialBasicStep.Mission_ToHome:
				Debug.Log("- goto tutorial - point 4C");
				ContentManager.ReqChangeContentFromClass(typeof(MissionSelectContent), null, null);
				return true;

			case TutorialBasicStep.Home_ToPresentBox:
				Debug.Log("- goto tutorial - point 5A");
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent), new HomeContentDelivery(true), null);
				return true;

			case TutorialBasicStep.Home_ToClassroom:
				Debug.Log("- goto tutorial - point 5B");
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent), new HomeContentDelivery(true), null);
				return true;

			case TutorialBasicStep.Classroom_ToEnd:
				Debug.Log("- goto tutorial - point 6");
				ContentManager.ReqChangeContentFromClass(typeof(HomeContent), new HomeContentDelivery(true), null);
				return true;

			default:
				FatalError.App(ErrorCode.GameManager_GotoTutorial, description: "チュートリアル復帰処理が正しくない");
				return false;
		}
	}

	/// <summary>
	/// ゲーム終了.
	/// </summary>
	private static void ExitGame()
	{
		SingletonMonoBehaviour<GameManager>.GetInstance();

		Debug.Log("GameManager#ExitGame");

		// Handlers run only when a game was actually executing, and before ClearGame wipes the
		// state.
		if (ExecuteGame && OnExitGame != null)
		{
			OnExitGame();
		}

		ClearGame(false);
	}

	private static void ClearGame(bool isStart)
	{
		// フラグクリア.
		ExecuteGame = false; 
		// isStart is true only when PreStartGame clears for a new session. In that case
		// ForceTimeCheck, the screen mask, preload data, the progress step and the external
		// resource server name survive; everything else is reset either way.
		if( !isStart ) ForceTimeCheck = false;

		// フレーム変数クリア.
		prevTime = DateTime.MinValue;

		// データをクリア.
		ClearVariableData();
		// Every data holder and work value is replaced by a new one, so a holder reference kept
		// from before the clear no longer shows the current data.
		ClearWorkData();

		// Destroys all stacked content screens and resets the busy state.
		ContentManager.DestroyAllStackedContent();
		ContentManager.ResetEasyBusy();

		// 画面マスクしてたら戻しておく.
		if(!isStart) ResidentTopView.ClearScreenMask();

		// アバターの破棄.
		UnityEngine.Object.Destroy(GameManager.userAvatarObject);
		// The field is nulled so that the next CreateUserAvatar rebuilds the template; the cached
		// information is cleared with it.
		GameManager.userAvatarObject = null;
		userAvatarInformation.Clear();

		// プリロード情報の破棄.
		if (!isStart) Instance.StartCoroutine(PreloadManager.ClearPreload());

		// プログレス制御値のクリア.
		if(!isStart) startProcessValue = Progress.Non;

		// セッションIDを消す.
		SessionId = null;

		// Clears the GotoLogin guard. GotoLogin sets it again only after its call to ExitGame,
		// which reaches this line.
		CallGotoLogin = false;
		if(!isStart) ResistExternalResourceServerName = null;

		// Both member-select dialogs are shown again in the next session.
		MenuContentMemberSelectBase.IsDispMemberSelectDialog = true;
		MenuContentMemberSelectBase.IsDispBondMemberSelectDialog = true;
	}

	/// <summary>
	/// Re-entry guard for GotoLogin. It is true from the moment a return to the title is requested
	/// until the title content is shown.
	/// </summary>
	private static bool CallGotoLogin { get; set; }

	/// <summary>
	/// ログインシーンに戻る.
	/// </summary>
	internal static void GotoLogin()
	{
		SingletonMonoBehaviour<GameManager>.GetInstance();

		Debug.Log("GameManager#GotoLogin");

		// A second call while a return is still in progress does nothing.
		if (CallGotoLogin)
		{
			Debug.Log("skip");
			return;
		}

		// ゲームマネージャのクリア.
		ExitGame();

		// コール済み.
		CallGotoLogin = true;


		// When the title is not current, the current content is hidden and a change to
		// TitleContent is requested. The guard is cleared in the completion callback only on
		// success; on failure a fatal error is raised, the guard stays set, and later calls are
		// skipped.
		if (!ContentManager.CheckNowContentId(typeof(TitleContent).Name))
		{
			// ログインシーンに遷移.
			Debug.Log("change login scene");

			if (ContentManager.NowContent != null){
				ContentManager.NowContent.gameObject.SetActive ( false );
			}
			ContentManager.ReqChangeContentFromClass(typeof(TitleContent), null, delegate (bool success)
			{
				if (!success)
				{
					FatalError.App(ErrorCode.GameManager_GotoLogin, description: "NowContentId=[" + ContentManager.NowContentId + "]");
					return;
				}

				CallGotoLogin = false;
			});
			
		}
		else
		{
			// Already on the title: the content is made visible again, and the guard is cleared at
			// once. The title content is treated as a StandardContentAdapter.
			StandardContentAdapter standardContentAdapter = ContentManager.NowContent as StandardContentAdapter;
			standardContentAdapter.LocalVisible = true;

			CallGotoLogin = false;
		}
	}

	#endregion

	#region ゲーム内時間

	private static DateTime UtcTime
	{
		get
		{
			return DateTime.UtcNow;
		}
	}

	private static DateTime ClientTime
	{
		get
		{
			// UTC now shifted by UnixTimeForClient's base UTC offset.
			DateTime clientTime = UtcTime;
			clientTime += UnixTimeForClient.BaseUtcOffset;
			return clientTime;
		}
	}

	/// <summary>サーバ時間.</summary>
	internal static DateTime ServerTime
	{
		get
		{
			// UTC now shifted by the server's base offset. In debug-server-time mode the
			// client-minus-server gap captured by CheckTime is subtracted, so the value follows
			// the server clock instead of the device clock.
			DateTime serverTime = UtcTime;
			serverTime += UnixTimeForServer.BaseUtcOffset;

			TimeSpan? debugGap = DebugServerTimeGap;
			if (debugGap.HasValue)
			{
				serverTime -= debugGap.Value;
			}
			return serverTime;
		}
	}

	/// <summary>ゲーム内時間.</summary>
	internal static DateTime GameTime
	{
		get
		{
			// サーバの時間を取得.
			DateTime realTime = ServerTime;

			// リアルタイムをゲーム内時間に変換する.
			DateTime convertedTime = ChangeRealToGameTime(realTime);

			return convertedTime;
		}
	}

	/// <summary>リアルタイムをゲーム内時間に変換する.</summary>
	internal static DateTime ChangeRealToGameTime(DateTime realTime)
	{
		DateTime? gameTime = null;
		{
			// A debug game time replaces the conversion entirely, but it is still cut down to its
			// time of day below.
			DateTime? temp = DebugGameTime;
			if (temp.HasValue)
			{
				gameTime = temp.Value;	// 時間制御された値.
			}
		}

		DateTime convertedTime;
		if (gameTime.HasValue)
		{
			// 値があった場合.
			convertedTime = gameTime.Value;
		}
		else
		{
			// Scales the time of day by the multiplier; checked makes an overflow throw
			// OverflowException. TimeSpan.Hours drops whole days, so the result wraps: with a
			// multiplier of 4, 07:30 becomes 30:00, which turns into 06:00. While the multiplier
			// is 0, as after ClearWorkData, every time maps to 00:00.
			int real2GameTime = RealToGameTime;

			long ticks = realTime.TimeOfDay.Ticks;
			ticks = checked(ticks * real2GameTime);

			TimeSpan timeSpan = new TimeSpan(ticks);
			// realTime's date is used only to build this value; the next step drops it.
			convertedTime = new DateTime(realTime.Year, realTime.Month, realTime.Day,
				timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds, DateTimeKind.Utc);
		}

		// 日付切り捨て.
		TimeSpan convertedTimeSpan = convertedTime.TimeOfDay;
		// Rebuilding from TimeOfDay ticks alone puts the result on DateTime's tick-zero day in
		// UTC, so game times compare only by time of day.
		convertedTime = new DateTime(convertedTimeSpan.Ticks, DateTimeKind.Utc);

		return convertedTime;
	}

	/// <summary>ゲーム時の日付境界線時間.</summary>
	internal static TimeSpan DateBoundaryTime
	{
		get
		{
			// Read from the TIME_DATE_BOUNDARY game constant on every access.
			TimeSpan dateBoundaryTime = GameConstantDatabase.Get("TIME_DATE_BOUNDARY").TimeValue;
			return dateBoundaryTime;
		}
	}

	/// <summary>ゲーム時間内でのToday（日付境界線時間からの計算）.</summary>
	internal static DateTime TodayStartDateTime
	{
		get
		{
			TimeSpan dateBoundaryTime = GameManager.DateBoundaryTime;
			DateTime gameNow = GameManager.ServerTime;	// 変換処理不要.

			// Shifting back by the boundary makes times before the boundary count as the previous
			// day. With a 04:00 boundary, 02:00 becomes 22:00 the day before, so today started on
			// that earlier day at 04:00. 05:00 becomes 01:00 on the same day, so today started
			// that day at 04:00. Milliseconds of the boundary are dropped.
			DateTime diffTime = gameNow - dateBoundaryTime;
			DateTime todayStartDateTime = new DateTime(
				diffTime.Year, diffTime.Month, diffTime.Day,
				dateBoundaryTime.Hours, dateBoundaryTime.Minutes, dateBoundaryTime.Seconds,
				DateTimeKind.Utc);
			return todayStartDateTime;
		}
	}

	/// <summary>
	/// ゲーム時，日付境界線をまたいでいるか.
	/// </summary>
	/// <returns>The cross days.</returns>
	/// <param name="checkA">比較対象A.</param>
	/// <param name="checkB">比較対象b.</param>
	internal static bool CheckCrossDays(DateTime checkA, DateTime checkB)
	{
		// 境界線時間を切り出す.
		TimeSpan dateBoundaryTime = GameManager.DateBoundaryTime;

		// 境界線基準で日付を切り捨てる.
		DateTime castA = (checkA - dateBoundaryTime).Date;
		// Both times are shifted back by the boundary before their dates are taken. With a 04:00
		// boundary, 03:00 and 05:00 on the same calendar day fall on different game days and
		// return true. 05:00 and 03:00 the next morning fall on the same game day and return
		// false.
		DateTime castB = (checkB - dateBoundaryTime).Date;

		bool Ret = castA != castB;
		return (Ret);
	}

	/// <summary>
	/// 時間チェックを強制するか.
	/// </summary>
	internal static bool ForceTimeCheck{ get; set;}

	/// <summary>
	/// 指定時刻とクライアント時刻の差が許容範囲内かチェックする.
	/// </summary>
	internal static bool CheckTime(DateTime time)
	{
		// 比較対象の時刻
		DateTime realTime = time;

		// クライアントの時刻
		DateTime clientTime = UtcTime;

		// 差異時刻
		TimeSpan timeGap = clientTime - realTime;

		// サーバー時刻 と クライアント時刻 のギャップ時刻
		TimeSpan? debugTime = DebugServerTimeGap;

		// The gap is the device's UTC now minus the given time, with no offset applied to either.
		// In debug-server-time mode the first call stores this gap as the debug gap, so that call
		// passes and later calls measure drift relative to it.
		if (GlobalDefinition.IsDebugServerTime && !debugTime.HasValue)
		{
			// デバッグギャップ時間を適応
			debugTime = timeGap;
			DebugServerTimeGap = debugTime;

			NetworkDefinition.LogWarning("- CHECK TIME setup debugGap=" + debugTime);
		}

		if (debugTime.HasValue)
		{
			timeGap -= debugTime.Value;
		}

		NetworkDefinition.Log("- CHECK TIME client=" + clientTime + " server=" + realTime + " gap=" + timeGap + " debugGap=" + debugTime);

		// Passing requires TimeLeewayMin ≤ gap ≤ TimeLeewayMax, with both ends inclusive.
		bool isOver = timeGap < NetworkDefinition.TimeLeewayMin || NetworkDefinition.TimeLeewayMax < timeGap;
		if (isOver)
		{
			//オーバー判定
			NetworkDefinition.LogWarning("- CHECK TIME OVER GAP TIME client=" + clientTime + " server=" + realTime + " gap=" + timeGap + " debugGap=" + debugTime);
		}

		return !isOver;
	}

	#endregion

	#region Unity

	void OnApplicationPause(bool pause)
	{
		Debug.Log("GameManager#OnApplicationPause pause=" + pause);

		// バックグラウンドに行くタイミングで一回だけ判定する.
		if (pause)
		{
			Debug.Log("ForceTimeCheck SET");
			// Set on every pause. Only a non-start ClearGame clears it again, so it survives a
			// following PreStartGame.
			ForceTimeCheck = true;
		}

		if (pause == false)
		{
			Debug.Log("OnApplicationPause: PushNCMB.RemoteNotificationPayload()");
			// A false result means no push payload was handled on resume, and the icon badge count
			// is then cleared.
			if (PushNCMB.RemoteNotificationPayload() == false)
			{
				// プッシュ通知が無い場合はアイコンバッジを削除
				PushNCMB.ClearApplicationIconBadgeNumber();
			}
		}

		if (pause)
		{
			// Local notifications are checked and scheduled on pause only for a running game, and
			// they are removed on every resume.
			if (ExecuteGame)
			{
				Debug.Log("applicationWillResignActive or onPause:");
				// ローカルノティフィケーションの時刻をチェック・登録
				LocalNotificationUtility.CheckAllNotifications();
			}
		}
		else
		{
			Debug.Log("applicationDidBecomeActive or onResume");

			// ローカルノティフィケーションの削除
			LocalNotificationUtility.Remove();
		}
	}

	void Update()
	{
		// ゲーム開始完了状態ならば.
		if (!ExecuteGame)
		{
			return;
		}

		DateTime now = UtcTime;
		// prevTime minus now is positive when the clock went backwards. A step back larger than
		// LEEWAY_TIMESPAN_BACK_FRAMETIME between two frames is fatal, and prevTime is still
		// updated after the report.
		TimeSpan span = prevTime - now;
		if (span > NetworkDefinition.LEEWAY_TIMESPAN_BACK_FRAMETIME)
		{
			Debug.LogError("- FATAL ERROR FrameTime back now=" + now + " prev=" + prevTime + " gap=" + span);
			FatalError.App(ErrorCode.GameManager_FrameTimeBack, description: "gap=" + span);
		}
		prevTime = now;

		// ユーザデータ ゲーム状態更新.
		UserData userData = UserData.ReferenceValue;
		// The user data's status is advanced once per frame while a game runs.
		userData.UpdateStatus();
	}

	#endregion

	#region ログ出力

	internal static void DumpLog()
	{
		// Writes a snapshot of the clocks, session flags, progress values and every data holder;
		// the session id itself is masked.
		DumpLog log = new DumpLog();
		log.Append("===== GameManager START =========================");
		log.Append("DateTime.Now           = " + DateTime.Now);
		log.Append("DateTime.UtcNow        = " + DateTime.UtcNow);
		log.Append("GameManager.UtcTime    = " + UtcTime);
		log.Append("GameManager.ClientTime = " + ClientTime + " ( BaseUtcOffset=" + UnixTimeForClient.BaseUtcOffset + " )");
		log.Append("GameManager.ServerTime = " + ServerTime + " ( BaseUtcOffset=" + UnixTimeForServer.BaseUtcOffset + " DebugServerTimeGap=" + DebugServerTimeGap + " )");
		log.Append(string.Empty);
		log.Append("ExecuteGame = " + ExecuteGame);
		log.Append("SessionId = [" + (IsSession ? "***" : string.Empty) + "]");
		log.Append(string.Empty);
		log.Append("GameCour = " + GameCour);
		log.Append("GamePhase = " + GamePhase);
		log.Append("GameScenario = " + GameScenario);
		log.Append(string.Empty);
		UserData.DumpLog(log);
		log.Append(string.Empty);
		TutorialStateData.DumpLog(log);
		log.Append(string.Empty);
		log.Append("FriendCount = " + FriendCount);
		log.Append(string.Empty);
		HomeInfoData.DumpLog(log);
		log.Append(string.Empty);
		RaidStatusData.DumpLog(log);
		log.Append(string.Empty);
		ConsumableItems.DumpLog(log);
		log.Append(string.Empty);
		EquippableItems.DumpLog(log);
		log.Append(string.Empty);
		FigureItems.DumpLog(log);
		log.Append(string.Empty);
		Abilities.DumpLog(log);
		log.Append(string.Empty);
		MaterialItems.DumpLog(log);
		log.Append(string.Empty);
		ItemSynthRecipes.DumpLog(log);
		log.Append(string.Empty);
		HouseItems.DumpLog(log);
		log.Append(string.Empty);
		DeliveryItems.DumpLog(log);
		log.Append(string.Empty);
		Decks.DumpLog(log);
		log.Append(string.Empty);
		MissionStatuses.DumpLog(log);
		log.Append(string.Empty);
		EventStatuses.DumpLog(log);
		log.Append(string.Empty);
		QuestStatuses.DumpLog(log);
		log.Append(string.Empty);
		log.Append("QuestAcceptCount = " + QuestAcceptCount + " / " + QuestStatusData.LimitAcceptCount);
		log.Append(string.Empty);
		QuestHistories.DumpLog(log);
		log.Append(string.Empty);
		NpcStatuses.DumpLog(log);
		log.Append(string.Empty);
		LikeGrantHistories.DumpLog(log);
		log.Append(string.Empty);
		ItemPurchases.DumpLog(log);
		log.Append(string.Empty);
		log.Append("====== GameManager END ========================");
		log.Flush();
	}

	#endregion

	#region データ初期化

	private static void ClearVariableData()
	{
		// Replaces every holder with a new empty one. Each list holder gets the key name it
		// indexes entries by.
		GameCour = 0;
		GamePhase = 0;
		GameScenario = 0;
		SuccessionKey = null;
		IsChangedPassword = true;
		UserData = new VariableDataHolder<UserData>();
		TutorialStateData = new VariableDataHolder<TutorialStateData>();
		FriendCount = 0;
		HomeInfoData = new VariableDataHolder<HomeInfoData>();
		RaidStatusData = new VariableDataHolder<RaidStatusData>();
		ConsumableItems = new VariableListDataHolder<OwnedConsumableItemData>(OwnedData.KEY_NAME);
		EquippableItems = new VariableListDataHolder<OwnedEquippableItemData>(OwnedData.KEY_NAME);
		FigureItems = new VariableListDataHolder<OwnedFigureItemData>(OwnedData.KEY_NAME);
		Abilities = new VariableListDataHolder<OwnedAbilityData>(OwnedData.KEY_NAME);
		MaterialItems = new VariableListDataHolder<OwnedMaterialItemData>(OwnedData.KEY_NAME);
		ItemSynthRecipes = new VariableListDataHolder<OwnedItemSynthRecipeData>(OwnedData.KEY_NAME);
		HouseItems = new VariableListDataHolder<OwnedHouseItemData>(OwnedData.KEY_NAME);
		DeliveryItems = new VariableListDataHolder<DeliveryItemData>(OwnedData.KEY_NAME);
		Decks = new VariableListDataHolder<DeckData>(DeckData.KEY_NAME);
		MissionStatuses = new VariableListDataHolder<MissionStatusData>(MissionStatusData.KEY_NAME);
		EventStatuses = new VariableListDataHolder<EventStatusData>(EventStatusData.KEY_NAME);
		// Quest statuses use the server-side key name, not the client data type's.
		QuestStatuses = new VariableListDataHolder<QuestStatusData>(QuestStatusDataForServer.KEY_NAME);
		QuestAcceptCount = 0;
		QuestHistories = new VariableListDataHolder<QuestHistoryData>(QuestHistoryData.KEY_NAME);
		NpcStatuses = new VariableListDataHolder<NpcStatusData>(NpcStatusData.KEY_NAME);
		LikeGrantHistories = new VariableListDataHolder<PointHistoryData>(PointHistoryData.KEY_NAME);
		ItemPurchases = new VariableListDataHolder<ItemPurchaseData>(ItemPurchaseData.KEY_NAME);
	}

	private static void ClearWorkData()
	{
		// A multiplier of 0 maps every real time to 00:00 until it is set again.
		RealToGameTime = 0;
		ClearLastUpdateHomeInfoTime();

		// Tick 0 in UTC stands for "never" in these time stamps.
		DateTime initialTime = new DateTime(0L, DateTimeKind.Utc);
		LastRecieveBonusTime = initialTime;
		IsViewBoxWarningEnable = true;
		LastBulkLikeTime = initialTime;
		// INVALID_ID cast to the enum marks that there is no previous location.
		LastHouseLocate = (HouseItemCategory)GlobalDefinition.INVALID_ID;
		LastReceiveClassAwardItemList = null;
		LastReceiveAllResult = null;
		LastReceiveRaidAwardItemList = null;
		LastReceiveTermRankingAwardItemList = null;
		LastReceiveLvResetAwardItemList = null;
		LastReceiveClassId = SchoolClass.Class12;
		ReceiveClassIdFlag = false;
		SelectMaxClassFlag = false;
		IsMenuToEachContent = false;
		EvlatroNavigationState = new Dictionary<string, bool>();
		PriorityHomeIconData = null;
	}

	#endregion

	#region プロパティ

	// ゲーム進行.
	internal static int GameCour { get; set; }
	internal static int GamePhase
	{
		get
		{
			int value = gamePhase;

			// A debug phase overrides the stored value on read only; the setter always writes the
			// real value.
			int? gamePhaseDebug = GameManager.DebugGamePhase;
			if(gamePhaseDebug.HasValue){
				value = gamePhaseDebug.Value;
			}

			return value;
		}

		set
		{
			gamePhase = value;
		}
	}
	internal static int GamePhaseId {
		get
        {
			int courId = GameManager.GameCour;
			int phaseId = GameManager.GamePhase;
			// Looks up the phase record by cour and by the phase, which may be the debug override.
			return PhaseDatabase.GetData(courId, phaseId).id;
		}
	}
	internal static int GameScenario { get; set; }

	// ユーザIDを取得
	internal static int UserId { get { return UserData.ReferenceValue.id; } }

	//継承キー
	internal static string SuccessionKey { get; set; }

	//パスワードチェンジしているかどうか
	internal static bool IsChangedPassword { get; set; }

	/// <summary>
	/// ユーザデータ.
	/// </summary>
	/// <value>
	/// The user data.
	/// </value>
	internal static VariableDataHolder<UserData> UserData { get; private set; }

	/// <summary>
	/// チュートリアルステートデータ.
	/// </summary>
	/// <value>
	/// The tutorial state data.
	/// </value>
	internal static VariableDataHolder<TutorialStateData> TutorialStateData { get; private set; }

	/// <summary>
	/// フレンド数.
	/// </summary>
	/// <value>
	/// フレンド数.
	/// </value>
	internal static int FriendCount { get; set; }

	/// <summary>
	/// ホーム情報.
	/// </summary>
	/// <value>
	/// The home info data.
	/// </value>
	internal static VariableDataHolder<HomeInfoData> HomeInfoData { get; private set; }

	internal static VariableDataHolder<RaidStatusData> RaidStatusData { get; private set; }

	/// <summary>
	/// 一覧.
	/// </summary>
	internal static VariableListDataHolder<OwnedConsumableItemData> ConsumableItems { get; private set; }
	internal static VariableListDataHolder<OwnedEquippableItemData> EquippableItems { get; private set; }
	internal static VariableListDataHolder<OwnedFigureItemData> FigureItems { get; private set; }
	internal static VariableListDataHolder<OwnedAbilityData> Abilities { get; private set; }
	internal static VariableListDataHolder<OwnedMaterialItemData> MaterialItems { get; private set; }
	internal static VariableListDataHolder<OwnedItemSynthRecipeData> ItemSynthRecipes { get; private set; }
	internal static VariableListDataHolder<OwnedHouseItemData> HouseItems { get; private set; }
	internal static VariableListDataHolder<DeliveryItemData> DeliveryItems { get; private set; }

	/// <summary>
	/// デッキ.
	/// </summary>
	internal static VariableListDataHolder<DeckData> Decks { get; private set; }

	/// <summary>
	/// 現在デッキを返す.
	/// </summary>
	/// <value>
	/// The battle deck data.
	/// </value>
	internal static BattleDeckData BattleDeckData
	{
		get
		{
			// Builds a new wrapper on every read, from the deck whose id DeckData reports as
			// current.
			int deckId = DeckData.GetCurrentDeckId();
			DeckData deck = GameManager.Decks.GetListItemAtType(deckId);

			BattleDeckData battleDeckData = new BattleDeckData(deck);
			return battleDeckData;
		}
	}

	/// <summary>
	/// ミッションステータス.
	/// </summary>
	/// <value>
	/// The mission statuses.
	/// </value>
	internal static VariableListDataHolder<MissionStatusData> MissionStatuses { get; private set; }

	/// <summary>
	/// イベントステータス.
	/// </summary>
	/// <value>
	/// The event statuses.
	/// </value>
	internal static VariableListDataHolder<EventStatusData> EventStatuses { get; private set; }

	/// <summary>
	/// クエストステータス.
	/// </summary>
	/// <value>
	/// The quest statuses.
	/// </value>
	internal static VariableListDataHolder<QuestStatusData> QuestStatuses { get; private set; }

	/// <summary>
	/// クエスト受注数.
	/// </summary>
	/// <value>
	/// クエスト受注数.
	/// </value>
	internal static int QuestAcceptCount { get; private set; }

	/// <summary>
	/// クエスト完了履歴.
	/// </summary>
	/// <value>
	/// クエスト完了履歴.
	/// </value>
	internal static VariableListDataHolder<QuestHistoryData> QuestHistories { get; private set; }

	/// <summary>
	/// NPCステータス.
	/// </summary>
	/// <value>
	/// The npc statuses.
	/// </value>
	internal static VariableListDataHolder<NpcStatusData> NpcStatuses { get; private set; }

	/// <summary>
	/// 好感度付与履歴.
	/// </summary>
	/// <value>
	/// 好感度付与履歴.
	/// </value>
	internal static VariableListDataHolder<PointHistoryData> LikeGrantHistories { get; private set; }

	/// <summary>
	/// 商品購入履歴.
	/// </summary>
	/// <value>
	/// 商品購入履歴.
	/// </value>
	internal static VariableListDataHolder<ItemPurchaseData> ItemPurchases { get; private set; }

	#endregion

	#region 補助プロパティ

	internal static IVariableListDataHolder GetOwnedList(ItemCategory itemCategory)
	{
		// Maps a category to its holder. Categories without a case, such as System, throw.
		// Delivery items are reachable only through the OwnedData overload.
		switch (itemCategory)
		{
			default: throw new Exception("wrong item category=" + itemCategory);
			case ItemCategory.Consumable: return ConsumableItems;
			case ItemCategory.Equippable: return EquippableItems;
			case ItemCategory.Figure: return FigureItems;
			case ItemCategory.Ability: return Abilities;
			case ItemCategory.Material: return MaterialItems;
			case ItemCategory.ItemSynthRecipe: return ItemSynthRecipes;
			case ItemCategory.House: return HouseItems;
		}
	}

	internal static IVariableListDataHolder GetOwnedList(OwnedData ownedData)
	{
		// Deliverable entries are looked up by item category. Of the rest, only the delivery-item
		// category is accepted, and anything else throws.
		if (ownedData.IsDeliverable)
		{
			return GetOwnedList(ownedData.ItemCategory);
		}

		switch (ownedData.OwnedCategory)
		{
			case OwnedCategory.DeliveryItem: return DeliveryItems;
		}

		throw new Exception("wrong owned category=" + ownedData.OwnedCategory);
	}

	/// <summary>
	/// 保持済みの所持データを取得.
	/// </summary>
	/// <param name="ownedData"></param>
	/// <returns></returns>
	internal static OwnedData GetPrevOwnedData(OwnedData ownedData)
	{
		IVariableListDataHolder ownedlist = GameManager.GetOwnedList(ownedData);
		object newOwedData;
		// The lookup's success flag is ignored. The as-cast yields null unless an OwnedData came
		// back.
		ownedlist.TryGetListItem(ownedData.id, out newOwedData);

		OwnedData prevData = newOwedData as OwnedData;

		return prevData;
	}

	/// <summary>
	/// 指定アイテムのデータを追加または更新.
	/// </summary>
	/// <param name='ownedData'>
	/// アイテムデータ.
	/// </param>
	internal static void UpdateOwnedData(OwnedData ownedData)
	{
		// Null is ignored. A deleted entry is removed by id; any other entry is added or replaced.
		if (ownedData == null)
		{
			return;
		}

		IVariableListDataHolder ownedList = GetOwnedList(ownedData);

		if (ownedData.IsDeleted)
		{
			ownedList.RemoveListItem(ownedData.id);
		}
		else
		{
			ownedList.UpdateListItem(ownedData);
		}
	}

	/// <summary>
	/// 指定アイテムのデータを追加または更新.
	/// </summary>
	/// <param name='ownedDataList'>
	/// アイテムデータ.
	/// </param>
	internal static void UpdateOwnedDatas(System.Collections.IList ownedDataList)
	{
		if (ownedDataList == null)
		{
			return;
		}

		if (ownedDataList.Count <= 0)
		{
			return;
		}

		// The target holder is chosen from the first element only, so every element must belong to
		// that holder.
		IVariableListDataHolder ownedList = GetOwnedList(ownedDataList[0] as OwnedData);

		List<int> removeIdList = new List<int>();
		System.Collections.IList updateIdList = ownedList.CreateListInstance();

		// Elements are split into ids to remove and items to upsert. Removals are applied first,
		// then all upserts in one batch with the same-item check skipped.
		for (int i = 0; i < ownedDataList.Count; i++)
		{
			OwnedData ownedData = ownedDataList[i] as OwnedData;

			if (ownedData.IsDeleted)
			{
				removeIdList.Add(ownedData.id);
			}
			else
			{
				updateIdList.Add(ownedData);
			}
		}

		if (removeIdList.Count > 0)
		{
			ownedList.RemoveListItems(removeIdList);
		}

		if (updateIdList.Count > 0)
		{
			ownedList.UpdateListItems(updateIdList, skipCheckSame: true);
		}
	}

	/// <summary>
	/// 成功したリストの削除処理.
	/// </summary>
	internal static void EraseOwnedDatas(IVariableListDataHolder holder, List<int> specifiedIds, List<int> failedIds = null)
	{
		List<int> succeededIds;

		// Without failed ids, the caller's list is handed on as it is. Otherwise a copy minus the
		// failed ids is removed: specified [3, 5, 8] with failed [5] removes 3 and 8. List.Remove
		// drops only the first match of each failed id.
		if (failedIds == null)
		{
			succeededIds = specifiedIds;
		}
		else
		{
			succeededIds = new List<int>(specifiedIds);
			foreach (int failedId in failedIds)
			{
				succeededIds.Remove(failedId);
			}
		}

		holder.RemoveListItems(succeededIds);
	}

	/// <summary>
	/// 指定カテゴリの所持枠数を返す.
	/// </summary>
	internal static int GetItemBoxMax(ItemCategory itemCategory)
	{
		// Consumables and figures use fixed game constants. Equippables and materials share the
		// user's item box size, and abilities and houses have their own user values. System,
		// MissingNumber6 and LimitValue throw, and recipes throw because they count against the
		// material box.
		switch (itemCategory)
		{
			default: throw new Exception("wrong item category=" + itemCategory);
			case ItemCategory.System:
			case ItemCategory.MissingNumber6:
            case ItemCategory.LimitValue:
				throw new Exception("このカテゴリの枠数は取得できません. item category=" + itemCategory);
			case ItemCategory.Consumable:
				return GameConstantDatabase.Get("MAX_CONSUMABLE_ITEM_BOX_NUM").IntValue;
			case ItemCategory.Figure:
				return GameConstantDatabase.Get("INIT_ITEM_BOX_NUM").IntValue;
			case ItemCategory.Equippable:
			case ItemCategory.Material:
				return UserData.ReferenceValue.item_box_num;
			case ItemCategory.ItemSynthRecipe:
				throw new Exception("素材側で対応するので、レシピ側の上限数は取得できません.");
			case ItemCategory.Ability:
				return UserData.ReferenceValue.ability_box_num;
			case ItemCategory.House:
				return UserData.ReferenceValue.house_box_num;
		}
	}

	/// <summary>
	/// 最大所持数を超えている数があるか.
	/// </summary>
	internal static bool CheckItemStackOver(IVariableListDataHolder holder)
	{
		// True when GetItemStackOver found an item.
		return GetItemStackOver(holder) == 0 ? false : true;
	}

	/// <summary>
	/// 最大所持数を超えているアイテムのID.0なら無かった場合.
	/// </summary>
	internal static int GetItemStackOver(IVariableListDataHolder holder)
	{
		// Returns the item id of the first entry whose count exceeds the global stack limit, or 0
		// when none does. Entries that aren't OwnedItemData are skipped even when over the limit.
		int maxStackCount = OwnedData.GetMaxStackCount();
		foreach (object value in holder.ListReferenceValue)
		{
			OwnedData owned = value as OwnedData;

			if (owned.Count > maxStackCount)
			{
				// 見つけた.
				OwnedItemData item = value as OwnedItemData;
				if(item != null){
					return item.item_id;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// 最大所持数を超えているアイテムのID.0なら無かった場合.
	/// </summary>
	internal static int GetItemStackOver(ItemCategory itemCategory)
	{
		IVariableListDataHolder owned = GetOwnedList(itemCategory);
		return GetItemStackOver(owned);
	}

	/// <summary>
	/// 指定アイテムが使用中かどうか
	/// </summary>
	internal static bool CheckItemInUse(OwnedData ownedData)
	{
		if (ownedData == null)
		{
			return false;
		}

		// An item counts as in use when it is equipped, attached as a figure, placed in the house
		// or set in a deck; the first match returns true.
		UserData userData = UserData.ReferenceValue;

		// 装備中かどうか.
		if (userData.equipment.IsEquipped(ownedData))
		{
			return true;
		}

		// 装着中かどうか.
		if (userData.figure.IsEquipped(ownedData))
		{
			return true;
		}

		// 設置中かどうか.
		if (userData.house.IsEquipped(ownedData))
		{
			return true;
		}

		// デッキに配置済みかどうか.
		if (MenuUtility.IsDeckSet(ownedData))
		{
			return true;
		}

		// 家具設置中かどうか.
		if (userData.house.IsEquipped(ownedData))
		{
			return true;
		}

		// 使用していない.
		return false;
	}

	/// <summary>
	/// アイテムの所持量を列挙して返す.
	/// </summary>
	internal static int GetItemCount(int itemId)
	{
		return GetItemCount(itemId, false);
	}

	/// <summary>
	/// アイテムの所持量を列挙して返す.
	/// </summary>
	internal static int GetItemCount(int itemId, bool isExceptUse)
	{
		// Unknown ids log an error and count as 0.
		if (!ItemDatabase.ContainsId(itemId))
		{
			Debug.LogError("GetItemCount wrong itemId=" + itemId);
			return 0;
		}
		ItemData itemData = ItemDatabase.Get(itemId);

		// System items keep their amount in the item data, not in an owned list.
		if (itemData.category_id == ItemCategory.System)
		{
			int ret = itemData.systemItemData.GetAmountForInt();
			return ret;
		}

		IVariableListDataHolder ownedList = GetOwnedList(itemData.category_id);

		System.Collections.IList list = ownedList.ListReferenceValue;
		// Sums Count over every owned entry with this master id. With isExceptUse, entries in use
		// are left out.
		List<OwnedItemData> ownedByMasterId = OwnedItemData.SearchOwnedListFromMasterId(itemId, list);
		int count = 0;
		foreach(OwnedItemData data in ownedByMasterId){
			if (isExceptUse == true && CheckItemInUse(data)){
				continue;
			}
			count += data.Count;
		}

		return count;
	}

	/// <summary>
	/// 効果付き回復アイテムの所持量を列挙して返す.
	/// </summary>
	internal static int GetCategoryItemCount(ConsumableItemCategory category)
	{
		// Adds up the free counts of all items in the category; entries in use are excluded.
		int[] itemIds = ConsumableItemDatabase.MakeCategoryList(category);
		int sum = 0;
		foreach (int itemId in itemIds)
		{
			sum += GetItemCount(itemId, true);
		}
		return sum;
	}

	/// <summary>
	/// 効果付き回復アイテムを使用する.
	/// </summary>
	internal static int UseFeatureItemId(ConsumableItemCategory category)
	{
		// Returns the first id, in the category list's order, that has a free count above 0, or
		// INVALID_ID. No count is changed here.
		int[] itemIds = ConsumableItemDatabase.MakeCategoryList(category);
		foreach (int itemId in itemIds)
		{
			if (GetItemCount(itemId, true) > 0)
			{
				return itemId;
			}
		}
		return GlobalDefinition.INVALID_ID;
	}

	/// <summary>
	/// 所持しているアイテムのうち、一番高いレベルを返す.
	/// </summary>
	internal static int GetItemLevel(int itemId)
	{
		if (!ItemDatabase.ContainsId(itemId))
		{
			Debug.LogError("GetItemLevel wrong itemId=" + itemId);
			return 0;
		}
		ItemData itemData = ItemDatabase.Get(itemId);

		IVariableListDataHolder ownedList = GetOwnedList(itemData.category_id);

		System.Collections.IList list = ownedList.ListReferenceValue;
		List<OwnedItemData> ownedByMasterId = OwnedItemData.SearchOwnedListFromMasterId(itemId, list);

		// Highest level among owned entries of this item, or 0 when none is owned.
		int level = 0;
		foreach(OwnedItemData data in ownedByMasterId){
			int ownedLevel = data.Level;
			level = Math.Max(level, ownedLevel);
		}
		return level;
	}

	/// <summary>
	/// 銀の英気を返す.
	/// </summary>
	internal static int GetSilverSymbolCount()
	{
		// These counts include entries in use, because the one-argument overload passes false.
		return GetItemCount(MaterialItemDatabase.ID_SILVER_SYMBOL);
	}

	/// <summary>
	/// 金の英気を返す.
	/// </summary>
	internal static int GetGoldSymbolCount()
	{
		return GetItemCount(MaterialItemDatabase.ID_GOLD_SYMBOL);
	}

	/// <summary>
	/// プラチナの英気を返す.
	/// </summary>
	internal static int GetPlatinumSymbolCount()
	{
		return GetItemCount(MaterialItemDatabase.ID_PLATINUM_SYMBOL);
	}

	/// <summary>
	/// アジトの英気を返す.
	/// </summary>
	internal static int GetAgitoSymbolCount()
	{
		return GetItemCount(MaterialItemDatabase.ID_AGITO_SYMBOL);
	}


	/// <summary>
	/// デッキを補正.
	/// </summary>
	internal static void CorrectDecks(bool clear)
	{
		// With clear, all decks are dropped first, so every slot is rebuilt as an empty deck.
		if (clear)
		{
			GameManager.Decks.Clear();
		}

		List<DeckData> decks = GameManager.Decks.Value;

		int num = UserData.ReferenceValue.deck_num;
		// Adds an empty deck for each missing slot id from DECK_NO_OFFSET up to DECK_NO_OFFSET +
		// deck_num − 1; deck_num 3 gives three consecutive ids starting at the offset. Existing
		// decks are kept as they are.
		for (int i = 0; i < num; i++)
		{
			int deckId = i + GlobalDefinition.DECK_NO_OFFSET;

			if (GameManager.Decks.ContainsListItem(deckId))
			{
				continue;
			}

			DeckData deck = new DeckData(deckId);
			decks.Add(deck);
		}

		// Writes the extended list back through Value.
		GameManager.Decks.Value = decks;

		// Ending with more decks than deck_num throws; decks with extra ids are not trimmed.
		if (GameManager.Decks.ListItemCount > num)
		{
			throw new Exception("wrong deck Count=" + GameManager.Decks.ListItemCount + "/" + num);
		}
	}

	/// <summary>
	/// ミッションステータスを補正.
	/// </summary>
	internal static void CorrectMissionStatuses(bool clear)
	{
		if (clear)
		{
			GameManager.MissionStatuses.Clear();
		}

		List<MissionStatusData> missionStatuses = GameManager.MissionStatuses.Value;

		// Adds a default status for each master mission that has none. Statuses whose ids are
		// missing from the master data are kept. The event, quest, NPC and purchase versions below
		// follow the same pattern.
		foreach (MissionData masterMission in MissionDatabase.AllData)
		{
			int missionId = masterMission.id;
			
			if (GameManager.MissionStatuses.ContainsListItem(missionId))
			{
				continue;
			}
			
			MissionStatusData missionStatus = new MissionStatusData(missionId);
			missionStatuses.Add(missionStatus);
		}

		GameManager.MissionStatuses.Value = missionStatuses;
	}

	/// <summary>
	/// イベントステータスを補正.
	/// </summary>
	internal static void CorrectEventStatuses(bool clear)
	{
		if (clear)
		{
			GameManager.EventStatuses.Clear();
		}

		List<EventStatusData> eventStatuses = GameManager.EventStatuses.Value;

		foreach (EventData masterEvent in EventDatabase.AllData)
		{
			// Event ids are long, unlike the int ids of the other kinds.
			long eventId = masterEvent.id;
			
			if (GameManager.EventStatuses.ContainsListItem(eventId))
			{
				continue;
			}

			EventStatusData eventStatus = new EventStatusData(eventId);
			eventStatuses.Add(eventStatus);
		}

		GameManager.EventStatuses.Value = eventStatuses;
	}

	/// <summary>
	/// クエストステータスを補正.
	/// </summary>
	internal static void CorrectQuestStatuses(bool clear)
	{
		if (clear)
		{
			GameManager.QuestStatuses.Clear();
		}

		List<QuestStatusData> questStatuses = GameManager.QuestStatuses.Value;

		foreach (QuestData masterQuest in QuestDatabase.AllData)
		{
			int questId = masterQuest.id;
			
			if (GameManager.QuestStatuses.ContainsListItem(questId))
			{
				continue;
			}

			QuestStatusData questStatus = new QuestStatusData(questId);
			questStatuses.Add(questStatus);
		}

		GameManager.QuestStatuses.Value = questStatuses;
	}

	/// <summary>
	/// クエスト受注数を補正.
	/// </summary>
	internal static void UpdateQuestAcceptCount()
	{
		int count = 0;
		// Any status other than NotAccept counts as accepted. The property is written and logged
		// only when the count changed.
		foreach (QuestStatusData data in GameManager.QuestStatuses.ReferenceValue){
			if (data.client_accept_status != QuestAcceptStatus.NotAccept){
				++count;
			}
		}

		int previous = GameManager.QuestAcceptCount;
		if (previous != count)
		{
			GameManager.QuestAcceptCount = count;
			Debug.Log("UpdateQuestAcceptCount " + previous + " => " + count);
		}
	}

	/// <summary>
	/// NPCステータスを補正.
	/// </summary>
	internal static void CorrectNpcStatuses(bool clear)
	{
		if (clear)
		{
			GameManager.NpcStatuses.Clear();
		}

		List<NpcStatusData> npcStatuses = GameManager.NpcStatuses.Value;

		foreach (NpcData masterNpcStatus in NpcDatabase.AllData)
		{
			int npcId = masterNpcStatus.id;
			
			if (GameManager.NpcStatuses.ContainsListItem(npcId))
			{
				continue;
			}
			
			NpcStatusData npcStatus = new NpcStatusData(npcId);
			npcStatuses.Add(npcStatus);
		}

		GameManager.NpcStatuses.Value = npcStatuses;
	}

	/// <summary>
	/// 商品購入ステータスを補正.
	/// </summary>
	internal static void CorrectItemPurchases(bool clear)
	{
		if (clear)
		{
			GameManager.ItemPurchases.Clear();
		}

		List<ItemPurchaseData> itemPurchases = GameManager.ItemPurchases.Value;

		foreach (ShopItemData masterShopItem in ShopItemDatabase.AllData)
		{
			int shopItemId = masterShopItem.id;
			
			if (GameManager.ItemPurchases.ContainsListItem(shopItemId))
			{
				continue;
			}
			
			ItemPurchaseData itemPurchase = new ItemPurchaseData(shopItemId);
			itemPurchases.Add(itemPurchase);
		}

		GameManager.ItemPurchases.Value = itemPurchases;
	}

	#endregion

	#region プロパティ

	/// <summary>
	/// リアルタイムをゲーム内時間に変換する倍率.
	/// </summary>
	private static int RealToGameTime { get; set; }

	/// <summary>ホーム情報更新時間.</summary>
	internal static DateTime LastUpdateHomeInfoTime { get; set; }

	/// <summary>
	/// ホーム情報更新時間の初期化.
	/// </summary>
	internal static void ClearLastUpdateHomeInfoTime()
	{
		Debug.Log("ClearLastUpdateHomeInfoTime");
		// Tick 0 in UTC, the same "never" value ClearWorkData uses for the other time stamps.
		DateTime lastUpdateUtcTime = new DateTime(0, DateTimeKind.Utc);
		LastUpdateHomeInfoTime = lastUpdateUtcTime;
	}

	/// <summary>連続リロールの時間経過内で報酬を受け取った時間.</summary>
	internal static DateTime LastRecieveBonusTime { get; set; }

	/// <summary>所持枠超過警告を行うか否か.</summary>
	internal static bool IsViewBoxWarningEnable { get; set; }

	/// <summary>クラス授与報酬リスト.</summary>
	internal static List<ReceiveClassAwardData> LastReceiveClassAwardItemList { get; set; }

	/// <summary>トータル報酬リスト.</summary>
	internal static List<ReceiveAllResultData> LastReceiveAllResult { get; set; }

	/// <summary>レイド報酬リスト.</summary>
	internal static List<ReceiveRaidAwardData> LastReceiveRaidAwardItemList { get; set; }

	/// <summary>期間順位報酬リスト.</summary>
	internal static List<ReceiveTermRankingAwardData> LastReceiveTermRankingAwardItemList { get; set; }

	/// <summary>レベルリセット報酬.</summary>
	internal static ReceiveLvResetAwardData LastReceiveLvResetAwardItemList { get; set; }

	/// <summary>選択したクラスID.</summary>
	internal static SchoolClass LastReceiveClassId { get; set; }

	/// <summary>クラス授与メッセージ送信.</summary>
	internal static bool ReceiveClassIdFlag { get; set; }

	/// <summary>マックスクラスを表示(ON)させるか.</summary>
	internal static bool SelectMaxClassFlag { get; set; }

	/// <summary>メニューから各コンテンツに飛んだかどうか.</summary>
	internal static bool IsMenuToEachContent { get; set; }

	/// <summary>ペリストリウム内コンテンツの子ナビゲーションの状態.</summary>
	internal static Dictionary<string, bool> EvlatroNavigationState { get; set; }

	/// <summary>優先的に表示するアイコン情報.</summary>
	internal static HomeIconData PriorityHomeIconData { get; set; }

	/// <summary>家具一括お気に入り変更最終通信時間.</summary>
	internal static DateTime LastBulkLikeTime { get; set; }

	/// <summary>家具セットのための直前のロケート値.</summary>
	internal static HouseItemCategory LastHouseLocate { get; set; }

	#endregion

	#region チュートリアル

	/// <summary>
	/// チュートリアル状態取得.
	/// </summary>
	internal static bool InTutorial
	{
		get
		{
			// DebugTutorialBasicStep の独自処理もあるので、GetTutorialState を使用する.
			int tutorialState = GetTutorialState(TutorialType.Basic);

			// Any state other than End counts as in the tutorial, including the Create value that
			// a missing entry reads as.
			bool inTutorial = (tutorialState != (int)TutorialBasicStep.End);

			return inTutorial;
		}
	}

	/// <summary>
	/// チュートリアルステート取得.
	/// </summary>
	internal static int GetTutorialState(TutorialType tutorialType)
	{
		// In debug builds, a set debug step is returned for every tutorial type, not just Basic.
		if (GlobalDefinition.IsDebug && DebugTutorialBasicStep != TutorialBasicStep.Non)
		{
			return (int)DebugTutorialBasicStep;
		}

		int key = (int)tutorialType;
		Dictionary<int, int> tutorialStates = GameManager.TutorialStateData.ReferenceValue.tutorial_states;
		if (tutorialStates.ContainsKey(key))
		{
			return tutorialStates[key];
		}

		return (int)TutorialBasicStep.Create; // 未初期化＝チュートリアル中である場合.
	}

	/// <summary>
	/// チュートリアルステートの保存.
	/// </summary>
	internal static void SaveTutorialState(TutorialType tutorialType, int tutorialState, System.Action onCompleted = null)
	{
		GameManager gameManager = SingletonMonoBehaviour<GameManager>.Instance;
		// Fire and forget: the coroutine runs on the singleton, and the caller learns of
		// completion only through onCompleted.
		gameManager.StartCoroutine(SaveTutorialStateProcess(tutorialType, tutorialState, onCompleted));
	}

	internal static IEnumerator SaveTutorialStateProcess(TutorialType tutorialType, int tutorialState, System.Action onCompleted = null)
	{
		// DebugTutorialBasicStep 解除.
		if (GlobalDefinition.IsDebug && (tutorialType == TutorialType.Basic) && DebugTutorialBasicStep != TutorialBasicStep.Non)
		{
			DebugTutorialBasicStep = TutorialBasicStep.Non;
		}

		MessageUserSaveTutorialStates msg = new MessageUserSaveTutorialStates(tutorialType, tutorialState, null);
		GameManager gameManager = SingletonMonoBehaviour<GameManager>.Instance;

		yield return gameManager.StartCoroutine(msg.Send());
		// On failure, onCompleted is never called.
		if (!msg.IsSuccess)
		{
			yield break;
		}
		msg.ReflectedGame();

		if (tutorialType == TutorialType.Basic && tutorialState == (int)TutorialBasicStep.End)
		{
			// チュートリアル終了時の処理
			// クライアントにてクエストステータスを再計算する
			Debug.Log("TutorialType.Basic FINISHED");
			// Finishing the basic tutorial hands onCompleted to the quest recalculation, which
			// calls it. Nulling it afterwards keeps it from running a second time.
			yield return gameManager.StartCoroutine(QuestManager.Recalculation(onCompleted));

			// 完了通知は再計算側で行う.
			onCompleted = null;
		}

		if (onCompleted != null) { onCompleted(); }
	}

	/// <summary>
	/// ペリストリウムチュートリアル状態取得.
	/// </summary>
	internal static bool EvlatroTutorialFinished
	{
		get
		{
			// True when the saved Evlatro state is End. Otherwise the EvlatroTutorialBasicStep
			// flag decides, and that flag is all the setter writes.
			if(TutorialStateData != null){
				int tutorialState = GetTutorialState(TutorialType.Evlatro);
				if(tutorialState == (int)TutorialEvlatroStep.End){
					return true;
				}
			}
			return EvlatroTutorialBasicStep;
		}

		set
		{
			EvlatroTutorialBasicStep = value;
		}
	}

	/// <summary>
	/// ペリストリウムチュートリアル.
	/// </summary>
	internal static bool EvlatroTutorialBasicStep { get; set; }

	#endregion

	#region プロパティ-デバッグ用

	/// <summary>
	/// デバッグ_無限回復設定.
	/// </summary>
	internal static bool DebugNoEvent
	{
		get
		{
            // Like every debug override below, the getter returns the stored value only in debug
            // builds and a neutral value otherwise, while the setter always stores.
            if (GlobalDefinition.IsDebug)
            {
                return debugNoEvent;
            }
            return false;
		}
		set
        {
			debugNoEvent = value;
		}
	}
	private static bool debugNoEvent = false;

	/// <summary>
	/// デバッグ_チュートリアル状態.
	/// </summary>
	internal static TutorialBasicStep DebugTutorialBasicStep
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugTutorialBasicStep;
            }
            return TutorialBasicStep.Non;
		}
		set
        {
			debugTutorialBasicStep = value;
		}
	}
	private static TutorialBasicStep debugTutorialBasicStep = TutorialBasicStep.Non;
	/// <summary>
	/// デバッグ_チュートリアル終了済み.
	/// </summary>
	internal static bool DebugTutorialFinished
	{
		get
		{
			// Finished means the debug step is End. Setting false clears the override back to Non
			// rather than to an unfinished step.
			return DebugTutorialBasicStep == TutorialBasicStep.End;
		}
		set
		{
			if (value)
			{
				DebugTutorialBasicStep = TutorialBasicStep.End;
			}
			else
			{
				DebugTutorialBasicStep = TutorialBasicStep.Non;
			}
		}
	}

	/// <summary>
	/// デバッグ用.
	/// サーバ時間とクライアント時間のギャップ
	/// </summary>
	internal static TimeSpan? DebugServerTimeGap
	{
		get
		{
			// Gated by IsDebugServerTime instead of IsDebug. CheckTime fills it on its first call
			// in that mode.
			if (GlobalDefinition.IsDebugServerTime)
			{
				return debugServerTimeGap;
			}
			return null;
		}
		set { debugServerTimeGap = value; }
	}
	private static TimeSpan? debugServerTimeGap = null;

	/// <summary>
	/// デバッグ用.
	/// ゲーム時間.
	/// </summary>
	internal static DateTime? DebugGameTime
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugGameTime;
            }
            return null;
		}
		set
        {
			debugGameTime = value;
		}
	}
	private static DateTime? debugGameTime = null;

	/// <summary>
	/// デバッグ用.
	/// フェイズIdを強制的にいじれるようにする.
	/// </summary>
	internal static int? DebugGamePhase
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugGamePhase;
            }
            return null;
		}
		set
        {
			debugGamePhase = value;
		}
	}
	private static int? debugGamePhase = null;

	/// <summary>
	/// デバッグ用.
	/// 要件を満たしているかの判定状態を指定することが出来る.
	/// </summary>
	internal static RequirementDecisionState? DebugDecisionState
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugDecisionState;
            }
            return null;
		}
		set
        {
			debugDecisionState = value;
		}
	}
	private static RequirementDecisionState? debugDecisionState = null;

	/// <summary>
	/// デバッグ用.
	/// 要件を満たしているかの判定結果を指定することが出来る.
	/// </summary>
	internal static int[] DebugDecisionResults
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugDecisionResults;
            }
            return null;
		}
		set
        {
			debugDecisionResults = value;
		}
	}
	private static int[] debugDecisionResults = null;

	/// <summary>
	/// デバッグ用.
	/// 前回レイドライブ受信状態を強制するようにする。
	/// </summary>
	internal static RequirementRaidState? DebugRaidState
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugRaidState;
            }
            return null;
		}
		set
        {
			debugRaidState = value;
		}
	}
	private static RequirementRaidState? debugRaidState = null;

	/// <summary>
	/// デバッグ用.
	/// ライブボタンの画像となるレイドIdを強制するようにする.
	/// </summary>
	internal static int? DebugRaidId
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugRaidId;
            }
            return null;
		}
		set
        {
			debugRaidId = value;
		}
	}
	private static int? debugRaidId = null;

	/// <summary>
	/// デバッグ用.
	/// レイドレベルを強制するようにする.
	/// </summary>
	internal static int? DebugRaidLevel
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugRaidLevel;
            }
            return null;
		}
		set
        {
			debugRaidLevel = value;
		}
	}
	private static int? debugRaidLevel = null;

	/// <summary>
	/// デバッグ用.
	/// ライブボタンに対応するNPCを強制するようにする.
	/// </summary>
	internal static int? DebugRaidNpc
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugRaidNpc;
            }
            return null;
		}
		set
        {
			debugRaidNpc = value;
		}
	}
	private static int? debugRaidNpc = null;

	/// <summary>
	/// デバッグ用.
	/// 現在のエピソードを強制するようにする.
	/// </summary>
	internal static int? DebugEpisodeNow
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugEpisodeNow;
            }
            return null;
		}
		set
        {
			debugEpisodeNow = value;
		}
	}
	private static int? debugEpisodeNow = null;

	/// <summary>
	/// デバッグ用.
	/// クリア済みのエピソードを強制するようにする.
	/// </summary>
	internal static int[] DebugEpisodeOlds
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugEpisodeOlds;
            }
            return null;
		}
		set
        {
			debugEpisodeOlds = value;
		}
	}
	private static int[] debugEpisodeOlds = null;

	/// <summary>
	/// デバッグ用.
	/// クールを強制するようにする.
	/// </summary>
	internal static int? DebugCreatedCour
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugCreatedCour;
            }
            return null;
		}
		set
        {
			debugCreatedCour = value;
		}
	}
	private static int? debugCreatedCour = null;

	/// <summary>
	/// RAIN 削除設定.
	/// </summary>
	internal static int? DebugRAINRemoveSetting
	{
		get
		{
            if (GlobalDefinition.IsDebug)
            {
                return debugRAINRemoveSetting;
            }
            return null;
		}
		set
        {
			debugRAINRemoveSetting = value;
		}
	}
	private static int? debugRAINRemoveSetting = null;

	#endregion

	#region セーブデータ完全消去処理

	/// <summary>
	/// セーブデータ、データベース、外部リソースキャッシュを削除.
	/// </summary>
	internal static void ClearAllSaveData(bool isTargetExternalResource, bool isTargetKeyChain)
	{
		bool playing = Application.isPlaying;
		Debug.Log("CLEAR ALL SAVE DATA - isPlaying=" + playing);

		// Keychain login data is deleted only when asked for.
		if (isTargetKeyChain)
		{
			KeyChainUtility.DeleteAllLoginData();
		}

		// SaveData削除.
		SaveDataManager.Delete();
		// While playing, the in-memory save data is reset too. The external resource
		// first-download flag survives unless external resources are being cleared as well, and
		// then the reset data is saved and loaded again.
		if (playing)
		{
			SaveData saveData = SaveDataManager.Data;
			bool isExternalResourceFirstDownloadOver = saveData.isExternalResourceFirstDownloadOver;
			SaveDataManager.ClearSaveData();
			saveData = SaveDataManager.Data;
			if (!isTargetExternalResource)
			{
				saveData.isExternalResourceFirstDownloadOver = isExternalResourceFirstDownloadOver;
			}
			SaveDataManager.Data = saveData;
			SaveDataManager.Save();
			SaveDataManager.Load();
		}

		// データベースを初期化.
		DatabaseManager.DeleteDatabases();

		// Databases are reloaded right away only while playing and when not limited to built-in
		// data.
		if (playing && !DatabaseDefinition.IsBuiltInOnly)
		{
			DatabaseManager.CorrectActiveDatabaseType();
			DatabaseManager.LoadDatabases();
		}

		// 外部リソースキャッシュ削除.
		if (isTargetExternalResource)
		{
			ExternalResourceManager.ClearCache();
		}

		// 各テストデータの消去.
		GameManager.ClearTestData();
	}

	/// <summary>
	/// テストデータを差し込み.
	/// </summary>
	internal static void SetupTestData()
	{
		if (GlobalDefinition.TEST_DATA_MACHINE_ENVIRONMENT)
        {
            return;
        }
	}

	/// <summary>
	/// テストデータを削除.
	/// </summary>
	internal static void ClearTestData()
	{
		if (GlobalDefinition.TEST_DATA_MACHINE_ENVIRONMENT)
        {
            return;
        }
	}

	#endregion

	#region  アイテムの数による行動制限の解除

	/// <summary>
	/// 行動制限の解除した状態を得る	
	///	ACTION_TIMING
	/// ① ログイン完了
	/// ② ゲーム起動
	/// ③ 各種アイテム数変動
	/// ④ 家具設置変更
	/// ⑤ リロール可能アイテムが消費、設置変更、出力等も含めて減った時
	/// ⑥ 撤退した時
	/// </summary>
	internal static bool IsCanAction
	{
		get
		{
			// LimitValue is the marker for "no category blocked" that CheckCannotAction returns.
			return CheckCannotAction == ItemCategory.LimitValue;
		}
	}

	/// <summary>行動制限を付ける対象を得る.</summary>
	internal static ItemCategory CheckCannotAction
	{
		get
		{
			// Checks every ItemCategory value in Enum.GetValues order, which sorts by value, and
			// returns the first one that fails. CheckCanAction throws on values it has no case
			// for, so each enum value must be listed there.
			foreach (ItemCategory itemCategory in Enum.GetValues(typeof(ItemCategory)) as ItemCategory[])
			{
				// それぞれ相応の値が制限を超えていないかをチェック
				if (CheckCanAction(itemCategory) == false)
				{
					return itemCategory;
				}
			}
			return ItemCategory.LimitValue;
		}
	}

	/// <summary>
	/// アイテム数により行動制限の解除した状態を得る	
	/// </summary>
	/// <param name="itemCategory">アイテムカテゴリ</param>
	/// <returns>行動制限の解除した状態</returns>
	internal static bool CheckCanAction(ItemCategory itemCategory)
	{
		// それぞれ相応の値が制限を超えていないかをチェック
		switch (itemCategory)
		{
			default:
				throw new Exception("wrong itemCategory=" + itemCategory);

			// Categories without item boxes always pass.
			case ItemCategory.NONE:
			case ItemCategory.System:
			case ItemCategory.MissingNumber6:
            case ItemCategory.LimitValue:
				break;

			case ItemCategory.Consumable:
			case ItemCategory.Equippable:
			case ItemCategory.Figure:
			case ItemCategory.Ability:
			case ItemCategory.House:
				{
					// Fails when the number of entries exceeds the box size, or when any entry
					// exceeds the stack limit.
					int maxBoxNum = GetItemBoxMax(itemCategory);
					IVariableListDataHolder ownedList = GetOwnedList(itemCategory);
					if (ownedList.ListItemCount > maxBoxNum)
					{
						// 枠超過製限以上の場合は false
						return false;
					}

					// スタック超過があった場合も false
					if (GameManager.CheckItemStackOver(ownedList))
					{
						return false;
					}
				}
				break;

			case ItemCategory.Material:
			case ItemCategory.ItemSynthRecipe:
				{
					// Materials and recipes share the material box, so their entry counts are
					// added. With a box of 100, 60 materials and 45 recipes give 105, and both
					// categories fail.
					itemCategory = ItemCategory.Material;
					int maxBoxNum = GetItemBoxMax(itemCategory);
					IVariableListDataHolder ownedList = GetOwnedList(ItemCategory.Material);
					IVariableListDataHolder ownedList2 = GetOwnedList(ItemCategory.ItemSynthRecipe);
					if ((ownedList.ListItemCount + ownedList2.ListItemCount) > maxBoxNum)
					{
						// 枠超過製限以上の場合は false
						return false;
					}

					// スタック超過があった場合も false
					if (GameManager.CheckItemStackOver(ownedList))
					{
						return false;
					}
					if (GameManager.CheckItemStackOver(ownedList2))
					{
						return false;
					}
				}

				break;
		}

		return true;
	}

	/// <summary>
	/// ユーザのアバター(3Dモデル)の作成
	/// </summary>
	/// <param name="layer">
	/// 作成したアバターに適用するレイヤー
	/// </param>
	/// <param name="callback">
	/// コールバック
	/// </param>
	internal static IEnumerator CreateUserAvatar(int layer, Action<AvatarController> callback)
	{
		// Uses the avatar information the player has saved.
		yield return Instance.StartCoroutine(CreateUserAvatar(layer, AvatarUserType.Mission, callback));
	}

	/// <summary>
	/// ユーザのアバター(3Dモデル)の作成
	/// </summary>
	/// <param name="type">ユーザ情報を取得する先</param>
	/// <param name="layer">作成オブジェクトのレイヤー</param>
	/// <param name="callback">作成完了後のコールバック</param>
	internal static IEnumerator CreateUserAvatar(int layer, AvatarUserType type, Action<AvatarController> callback)
	{
		SingletonMonoBehaviour<GameManager>.GetInstance();
		
		AvatarInformation info = null;
		switch (type)
		{
			case AvatarUserType.Mission:
				{
					info = GameManager.UserData.ReferenceValue.avatarInformation;
					break;
				}
			case AvatarUserType.EventEquip:
				{
					//イベントのため、装備情報を利用する
					System.Collections.Generic.List<OwnedFigureItemData> figures =
						GameManager.FigureItems.ReferenceValue;
					System.Collections.Generic.List<OwnedEquippableItemData> equips =
						GameManager.EquippableItems.ReferenceValue;
					// Event avatars start from the player's current items. The looped parts and
					// the weapon are then replaced with initial equipment, the weapon chosen by
					// the player's weapon category.
					CharMakeData makeData = CharMakeData.Create(GameManager.UserData.ReferenceValue, figures, equips);
					for (int partId = GlobalDefinition.DECK_NO_OFFSET; partId < 8; partId++)
					{
						makeData.SetEquipment(
							(EquipmentPart)partId, InitEquippableItemDatabase.GetEquipment((EquipmentPart)partId));
					}
					makeData.SetEquipment(EquipmentPart.Weapon,
						InitEquippableItemDatabase.GetWeapon(GameManager.UserData.ReferenceValue.avatarInformation.weaponCategory));
					makeData.UpdateWorkAvatar();
					
					info = makeData.avatarInformation;

					break;
				}
		}

		// 情報が変わっていたらアバターの作り直し
		bool recreate = false;
		// The hidden template is rebuilt when it is missing or when the requested information
		// differs from the copy it was built from; otherwise it is cloned directly.
		if (GameManager.userAvatarObject == null)
		{
			recreate = true;
		} else if (!GameManager.userAvatarInformation.Equals(info))
		{
			recreate = true;
		}

		if (recreate)
		{
			Debug.Log("GameManager#CreateUserAvatar info=" + info);

			UnityEngine.Object.Destroy(GameManager.userAvatarObject);
			GameManager.userAvatarObject = null;
			// The requested information is recorded before the template is created.
			GameManager.userAvatarInformation.CopyFrom(info);

			AvatarController avatarController = null;
			AvatarController.Create(info, ctl =>
			{
				avatarController = ctl;
                
				GameManager.userAvatarObject = avatarController.gameObject;
				GameManager.userAvatarObject.name = "UserAvatar";
				GameManager.userAvatarObject.transform.parent = Instance.transform;
				// The template stays inactive under the GameManager, and only clones are handed
				// out.
				GameManager.userAvatarObject.SetActive(false);

				// 一回実体を出して、内部パーツ等をアクティブにしておく。
				Animator animatorBody = avatarController.GetAnimator(AvatarObjectPart.Body);
				if (animatorBody != null)
				{
					animatorBody.gameObject.SetActive(true);
				}
				Animator animatorWeapon = avatarController.GetAnimator(AvatarObjectPart.Weapon);
				if (animatorWeapon != null)
				{
					animatorWeapon.gameObject.SetActive(true);
				}

				// レイヤー設定.
				AvatarController apply = GameManager.userAvatarObject.GetComponent<AvatarController>().Clone();
				apply.gameObject.SetActive(true);
				// LayerDefinition.Non keeps the model's own layers.
				if (layer != LayerDefinition.Non)
				{
					Utility.SetLayerRecursively(apply.gameObject, layer);
				}

				callback(apply);
			});
		} else
		{
			// 3Dモデル複製
			AvatarController apply = GameManager.userAvatarObject.GetComponent<AvatarController>().Clone();
			apply.gameObject.SetActive(true);
			if (layer != LayerDefinition.Non)
			{
				Utility.SetLayerRecursively(apply.gameObject, layer);
			}

			// 複製済みの値を返してあげる
			callback(apply);
		}

		// The coroutine ends without waiting for creation, so callers get the avatar only through
		// callback.
		yield break;
	}

	#endregion

	#region 補助メソッド

	/// <summary>
	/// 特定のメインストーリークリアチェック.
	/// </summary>
	internal static bool CheckFinis()
	{
        // False before all databases are loaded or outside a running game.
        if (!DatabaseManager.DatabaseAllLoaded)
        {
            return false;
        }

        if (!ExecuteGame)
        {
            return false;
        }

		// プレイヤーのとこにある「エピソードの進行度」から推測.
		int episodeId = UserData.ReferenceValue.episode_id;

		// 召喚士遭遇イベントがストーリーの切り替わりとなる場合
		if (AdventureManager.IsPlaying &&
			AdventureManager.instance.eventData != null &&
			AdventureManager.instance.eventData.requirementData == null)
		{
			// While an adventure event without requirement data is playing and no raid, class,
			// term-ranking or level-reset reward is pending, the episode comes from the event. One
			// fixed event id maps to episode 10000. Otherwise the first mission whose pre or post
			// event is this event supplies its current episode, and if none matches, the player's
			// episode_id stays.
			if (LastReceiveRaidAwardItemList == null || LastReceiveRaidAwardItemList.Count == 0)
			{
				if (LastReceiveClassAwardItemList == null || LastReceiveClassAwardItemList.Count == 0)
				{
					if (LastReceiveTermRankingAwardItemList == null || LastReceiveTermRankingAwardItemList.Count == 0)
					{
						if (LastReceiveLvResetAwardItemList == null)
						{
							long eventId = AdventureManager.instance.eventData.eventId;

							// 次のエピソードに遷移する場合は次のエピソードのフィニスを表示する.
							if (eventId == 1002001000L)
							{
								episodeId = 10000;
							}
							else
							{
								foreach (MissionData masterMission in MissionDatabase.AllDataToArray)
								{
									if (eventId == masterMission.pre_event_id ||
										eventId == masterMission.post_event_id)
									{
										episodeId = masterMission.current_episode_id;
										break;
									}
								}
							}
						}
					}
				}
			}
		}

		// The finis flag of that episode in the episode status data decides the result.
		return EpisodeStatusDatabase.IsFinis(episodeId);
	}

	/// <summary>
	/// 特定のメインストーリークリア状態でTerraceの建物が封鎖になっている場合はTrue.
	/// </summary>
	/// <returns><c>true</c>, if finis blockade TERRACE was checked, <c>false</c> otherwise.</returns>
	internal static bool CheckFinisTerraceBlockade()
	{
		// プレイヤーのとこにある「エピソードの進行度」から推測.
		int episodeId = UserData.ReferenceValue.episode_id;

		return CheckFinisTerraceBlockade(episodeId);
	}

	internal static bool CheckFinisTerraceBlockade(int episode_id)
	{
		bool checkFinisTerraceBlockade = false;

		// The finis check uses the player's or the playing event's episode, while the blockade
		// lookup uses the id passed in.
		if (CheckFinis() == true)
		{
			checkFinisTerraceBlockade = EpisodeStatusDatabase.IsFinisTerraceBlockade(episode_id);
		}

		return checkFinisTerraceBlockade;
	}

	/// <summary>
	/// 「マップ画像ファイル名」を変更するかどうか用の処理.
	/// 特定のメインストーリークリアチェック.
	/// </summary>
	internal static bool CheckFinisMissionMap()
	{
		bool checkFinisMissionMap = false;

		// When finis applies, main-area missions always count, episode-area missions count only if
		// their own episode is finis, and missions in other areas don't. This needs
		// MissionController's start data for the current mission.
		if (CheckFinis() == true)
		{
			// 現在のミッションのエピソードIDで判定処理を行う
			MissionController missionController = MissionController.Instance;
			MissionData useMission = Database<MissionDatabase, MissionData>.Get(missionController.missionStartRecieveData.missionId);
			MissionAreaData useMissionAreaData = Database<MissionAreaDatabase, MissionAreaData>.Get(useMission.area_id);
			if (useMissionAreaData.category_id == MissionAreaCategory.Main)
			{
				checkFinisMissionMap = true;
			}
			else if (useMissionAreaData.category_id == MissionAreaCategory.Episode)
			{
				checkFinisMissionMap = EpisodeStatusDatabase.IsFinis(useMission.current_episode_id);
			}
		}

		return checkFinisMissionMap;
	}

	/// <summary>
	/// 運営サポートページを開く
	/// </summary>
	internal static IEnumerator ViewSupport()
	{
		Debug.Log("call WebView");
		// Opens the operator host URL outside the app and yields one frame.
		string URL = NetworkDefinition.GetOperatorHostUrl();
		Application.OpenURL(URL);
		yield return 0;
	}

	/// <summary>
	/// 各キャラのキズナストーリーをそれぞれ序章(0)・終章(12)で表す
	/// </summary>
	/// <returns></returns>
	internal static int GetEndingKizunaCharacter()
	{
		int ret = 0;

		// Checks the twelve constant events in order and returns the number of the first cleared
		// one, so the lowest number wins when several are cleared; 0 when none is.
		if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_01").LongValue).IsCleared)
		{
			ret = 1;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_02").LongValue).IsCleared)
		{
			ret = 2;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_03").LongValue).IsCleared)
		{
			ret = 3;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_04").LongValue).IsCleared)
		{
			ret = 4;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_05").LongValue).IsCleared)
		{
			ret = 5;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_06").LongValue).IsCleared)
		{
			ret = 6;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_07").LongValue).IsCleared)
		{
			ret = 7;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_08").LongValue).IsCleared)
		{
			ret = 8;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_09").LongValue).IsCleared)
		{
			ret = 9;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_10").LongValue).IsCleared)
		{
			ret = 10;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_11").LongValue).IsCleared)
		{
			ret = 11;
		}
		else if (GameManager.EventStatuses.ReferenceListItemAtType(GameConstantDatabase.Get("KNOW_TAG_EVENT_ID_12").LongValue).IsCleared)
		{
			ret = 12;
		}

		return ret;
	}

	/// <summary>
	/// 英気エンチャントの売却時のレアリティ制限を確認する
	/// </summary>
	/// <returns>The sell symbol rarity category min.</returns>
	internal static RarityCategory GetSellSymbolRarityCategoryMin()
	{
		RarityCategory sellSymbolRarityCategoryMin = RarityCategory.Common;

		// Maps the constant to a rarity floor. A value below 0 or up to 1 gives Common, 2 gives
		// Uncommon, 3 gives Rare, 4 gives SuperRare, 5 gives SuperSuperRare, and anything above 5
		// gives LimitValue.
		int rarityMinNo = GameConstantDatabase.Get("SELL_SYMBOL_RARITY_MIN").IntValue;
		if (rarityMinNo >= 0) {
			if (rarityMinNo <= 1) {
				sellSymbolRarityCategoryMin = RarityCategory.Common;
			} else if (rarityMinNo <= 2) {
				sellSymbolRarityCategoryMin = RarityCategory.Uncommon;
			} else if (rarityMinNo <= 3) {
				sellSymbolRarityCategoryMin = RarityCategory.Rare;
			} else if (rarityMinNo <= 4) {
				sellSymbolRarityCategoryMin = RarityCategory.SuperRare;
			} else if (rarityMinNo <= 5) {
				sellSymbolRarityCategoryMin = RarityCategory.SuperSuperRare;
			} else {
				sellSymbolRarityCategoryMin = RarityCategory.LimitValue;
			}
		}

		return sellSymbolRarityCategoryMin;
	}

	#endregion
}
