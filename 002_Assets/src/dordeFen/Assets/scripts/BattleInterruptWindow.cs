/*
 * Runs the in-mission settings window where the player picks battle speed, camera distance and
 * camera left/right direction, then resumes or quits. Init pushes each saved choice through the
 * three SetActive methods; each one repaints its button row, applies the value at once to
 * MissionController or MissionCamera, and remembers it in a field. ReqDisp starts the open or
 * close tween and raises isReqDisp, and the tween-end callbacks clear it and toggle the buttons
 * and mask. Both exit buttons turn off input and save the remembered values, then either hand
 * control back to the mission or run the confirmation dialog coroutine.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 任務中断設定ウィンドウ.
/// </summary>
internal class BattleInterruptWindow : MonoBehaviour {

	/*==============================*/
	/* serialize                    */
	/*==============================*/
	[SerializeField] private MenuTween windowTween;
	/// <summary>
	/// Transparent mask that covers the screen while the window is open with mask control on;
	/// hidden at Start.
	/// </summary>
	[SerializeField] private GameObject maskObject;
	// speed
	[SerializeField] private UISprite[] spriteSpeedButtonArray = new UISprite[3];
	// camera pos
	[SerializeField] private UISprite[] spriteCameraPosButtonArray = new UISprite[3];
	// camera controll
	[SerializeField] private UISprite[] spriteCameraControlButtonArray = new UISprite[2];
	
	/*==============================*/
	/* const define                 */
	/*==============================*/
	// speed
	private static readonly string[] SpeedButtonActiveSpriteNameArray = new string[] {
		"uiSettingButtonLate",				// slow
		"uiSettingButtonMidium",			// normal
		"uiSettingButtonDoubleSpeed",		// fast
	};
	/// <summary>
	/// Every sprite and key array is indexed by the integer value of its enum, so entry order must
	/// match the enum: index i in the active, non-active and value-name arrays describes the same
	/// button.
	/// </summary>
	private static readonly string[] SpeedButtonNonActiveSpriteNameArray = new string[] {
		"uiSettingButtonLateNon",			// slow
		"uiSettingButtonMidiumNon",			// normal
		"uiSettingButtonDoubleSpeedNon",	// fast
	};
	/// <summary>
	/// Keys into GameConstantDatabase; the float stored under the chosen key becomes the mission's
	/// base time scale.
	/// </summary>
	internal static readonly string[] SpeedValueName = new string[] {
		"BATTLE_SPEED_SLOW",	// slow
		"BATTLE_SPEED_NORMAL",	// normal
		"BATTLE_SPEED_FAST",	// fast
	};
	// camera pos
	private static readonly string[] CameraPosButtonActiveSpriteNameArray = new string[] {
		"uiSettingButtonNear",		// near
		"uiSettingButtonMidium",	// normal
		"uiSettingButtonFar",		// far
	};
	private static readonly string[] CameraPosButtonNonActiveSpriteNameArray = new string[] {
		"uiSettingButtonNearNon",		// near
		"uiSettingButtonMidiumNon",		// normal
		"uiSettingButtonFarNon",		// far
	};
	/// <summary>
	/// Keys whose float values from GameConstantDatabase become the main camera distance.
	/// </summary>
	internal static readonly string[] CameraPosValueName = new string[] {
		"BATTLE_CAMERA_DISTANCE_NEAR",	// near
		"BATTLE_CAMERA_DISTANCE_NORMAL",// normal
		"BATTLE_CAMERA_DISTANCE_FAR",	// far
	};
	// camera controll
	private static readonly string[] CameraControlButtonActiveSpriteNameArray = new string[] {
		"uiSettingButtonReverse",			// reverse
		"uiSettingButtonMidium",			// normal
	};
	/// <summary>
	/// Only two entries, matching the two-button loop in SetActiveCameraControlButton.
	/// </summary>
	private static readonly string[] CameraControlButtonNonActiveSpriteNameArray = new string[] {
		"uiSettingButtonReverseNon",		// reverse
		"uiSettingButtonMidiumNon",			// normal
	};

	/*==============================*/
	/* member                       */
	/*==============================*/
	private bool isButtonEnable = false;
	/// <summary>
	/// Set on each ReqDisp call; when false, neither the open request nor the tween-end callbacks
	/// touch the mask, so it keeps whatever state it had.
	/// </summary>
	private bool isMaskControl = true;	
	private MenuSimpleDialog simpleDialog = null;
	/// <summary>
	/// True from ReqDisp until a tween-end callback clears it; IsReqDispEnd reports the inverse,
	/// and CheckDialog polls it.
	/// </summary>
	private bool isReqDisp = false;
	// current value
	private BattleSpeed battleSpeedValue = BattleSpeed.Normal;
	/// <summary>
	/// Last applied values. SaveCurrentSetting writes these fields, so a change is persisted only
	/// when the window is left through one of the two exit buttons.
	/// </summary>
	private CameraDistance cameraPosValue = CameraDistance.Normal;
	private CameraControll cameraControllValue = CameraControll.Normal;

	/*==============================*/
	/* MonoBehaviour function       */
	/*==============================*/
	/// <summary>
	/// インスタンスが読み込まれた時に起動する関数（初期化前）
	/// </summary>
	private void Start() {
		// 初期化
		isButtonEnable = false;
		// Buttons stay inert until the open tween finishes and OnMenuTweenEndIn enables them.
		maskObject.SetActive(false);
	}

	/// <summary>
	/// 毎フレーム実行関数
	/// </summary>
	private void Update() {

	}
	
	/// <summary>
	/// オブジェクトリソースを破棄する直前の関数
	/// </summary>
	private void OnDestroy() {
		// ダイアログが生成されていたら破棄
		if (simpleDialog != null) {
			// Removes a confirmation dialog that is still alive if this window is destroyed while
			// CheckDialog runs.
			MenuUtility.Destroy(simpleDialog.gameObject);
			simpleDialog = null;
		}
	}

	/*==============================*/
	/* original function            */
	/*==============================*/
	/// <summary>
	/// 初期化関数
	/// </summary>
	internal void Init() {
		// セーブデータ取得
		SaveData saveData = SaveDataManager.LoadedData;
		// スピード設定
		SetActiveSpeedButton(saveData.battleSpeed);
		// 引き
		SetActiveCameraPosButton(saveData.battleCameraDistance);
		// カメラの左右方向
		SetActiveCameraControlButton(saveData.battleCameraControll);
	}
	
	/// <summary>
	/// 戦闘スピード切り替え
	/// </summary>
	/// <param name='type'>適応させるタイプ</param>
	internal void SetActiveSpeedButton(BattleSpeed type) {
		// ボタン制御更新
		for(int i = 0; i < 3; i++) {
			// ボタン表示初期化
			MenuUtility.ChangeSpriteTexture(spriteSpeedButtonArray[i], SpeedButtonNonActiveSpriteNameArray[i]);
		}
		// 指定されたボタンをアクティブ
		MenuUtility.ChangeSpriteTexture(spriteSpeedButtonArray[(int)type], SpeedButtonActiveSpriteNameArray[(int)type]);
		// 戦闘時間に適応
		MissionController mission = MissionController.Instance;
		// The speed takes effect immediately. For example, Fast reads the float under
		// BATTLE_SPEED_FAST and passes it to SetBaseTimeScale. type must be 0 to 2 because it
		// indexes three-element arrays.
		mission.SetBaseTimeScale(Database<GameConstantDatabase, GameConstantData>.Get(SpeedValueName[(int)type]).FloatValue);
		// 値記憶
		battleSpeedValue = type;
	}
	
	/// <summary>
	/// カメラ位置を変更
	/// </summary>
	/// <param name='type'>適応タイプ</param>
	internal void SetActiveCameraPosButton(CameraDistance type) {
		// ボタン制御更新
		for(int i = 0; i < 3; i++) {
			// ボタン表示初期化
			MenuUtility.ChangeSpriteTexture(spriteCameraPosButtonArray[i], CameraPosButtonNonActiveSpriteNameArray[i]);
		}
		// 指定されたボタンをアクティブ
		MenuUtility.ChangeSpriteTexture(spriteCameraPosButtonArray[(int)type], CameraPosButtonActiveSpriteNameArray[(int)type]);
		// カメラ位置を変更
		MissionCamera mission = MissionCamera.Instance;
		// The normal camera gets the float distance, while the raid camera gets the enum index
		// itself.
		mission.SetCameraDistance(Database<GameConstantDatabase, GameConstantData>.Get(CameraPosValueName[(int)type]).FloatValue);
		mission.SetRaidCameraDistance((int)type);
		// 値記憶
		cameraPosValue = type;
	}

	/// <summary>
	/// カメラの左右方向を更新
	/// </summary>
	/// <param name='type'>適応タイプ</param>
	internal void SetActiveCameraControlButton(CameraControll type) {
		// ボタン制御更新
		for(int i = 0; i < 2; i++) {
			// ボタン表示初期化
			MenuUtility.ChangeSpriteTexture(spriteCameraControlButtonArray[i], CameraControlButtonNonActiveSpriteNameArray[i]);
		}
		// 指定されたボタンをアクティブ
		MenuUtility.ChangeSpriteTexture(spriteCameraControlButtonArray[(int)type], CameraControlButtonActiveSpriteNameArray[(int)type]);
		// カメラの左右方向を更新
		MissionController mission = MissionController.Instance;
		// Only Reverse flips the camera direction; any other value sets it back to false.
		mission.cameraReverse = type == CameraControll.Reverse;
		// 値記憶
		cameraControllValue = type;
	}

	/// <summary>
	/// 表示リクエスト
	/// </summary>
	/// <param name='isIn'>true:OUT→IN, false:IN→OUT</param>
	internal void ReqDisp(bool isIn, bool maskControlEnable) {
		// リクエスト管理フラグ
		isReqDisp = true;
		// タイル・背景マスク制御判定
		isMaskControl = maskControlEnable;
		// 透過マスクの表示制御
		if (isIn && isMaskControl) {
			// On open, the mask appears when the tween starts and is set again when it ends. On
			// close, it is hidden only when the tween ends.
			maskObject.SetActive(true);
		}
		// 表示処理リクエスト
		if (windowTween != null) {
			// isReqDisp is cleared only in OnMenuTweenEndIn and OnMenuTweenEndOut.
			windowTween.ReqDisp(isIn);
		}
	}

	/// <summary>
	/// 現在のインスタンスが管理する表示処理のリクエスト終了判定
	/// </summary>
	/// <returns><c>true</c>終了, <c>false</c>実行中.</returns>
	internal bool IsReqDispEnd() {
		return !isReqDisp;
	}
	
	/// <summary>
	/// 任務中断ダイアログ作成チェック
	/// </summary>
	private IEnumerator CheckDialog() {
		// 終了アニメーション
		ReqDisp(false, false);
		// ReqDisp(false, false) above closes the window without mask control, and this loop yields
		// one frame at a time until the close tween ends.
		while(!IsReqDispEnd()) {
			yield return 0;
		}
		// ダイアログ作成
		simpleDialog = MenuSimpleDialog.Create(gameObject
												, MenuSimpleDialog.Type.BackInterruption
												, string.Empty
												, gameObject);
		// The dialog draws no mask of its own. The close above does not hide the window's mask,
		// because mask control was turned off for it.
		simpleDialog.SetDisplayMask(false);
		string mainStr = MenuUtility.GetText("C_MISSION_INTERRUPT_WINDOW_DIALOG_TEXT01");
		simpleDialog.AddLabel(mainStr, 0f, 100f, 52, 52);
		string subStr = MenuUtility.GetText("C_MISSION_INTERRUPT_WINDOW_DIALOG_TEXT02");
		simpleDialog.AddLabel(subStr, 0f, -25f, 42, 42);
		simpleDialog.ReqDispIn();
		// ダイアログ入場
		while(!simpleDialog.IsDispInEnd()) {
			yield return 0;
		}
		// ダイアログ入場終了
		while(simpleDialog.result == MenuSimpleDialog.Result.Default) {
			yield return 0;
		}
		// 諦めずに続ける選択の場合
		if (simpleDialog.result == MenuSimpleDialog.Result.Button1) {
			// Button1 keeps the mission going: the dialog plays out and is destroyed, then the
			// window reopens without mask control, and its buttons come back when the open tween
			// ends.
			simpleDialog.ReqDispOut();
			while(!simpleDialog.IsDispOutEnd()) {
				yield return 0;
			}
			// ダイアログは破棄
			MenuUtility.Destroy(simpleDialog.gameObject);
			simpleDialog = null;
			// 中断ウィンドウ出す
			ReqDisp(true, false);
			yield break;
		}
		// 任務中断の場合
		if (simpleDialog.result == MenuSimpleDialog.Result.Button2) {
			// Button2 quits: the dialog starts closing but is neither awaited nor destroyed here,
			// and the screen fades out while this coroutine waits on Surrender.Leave.
			MissionController mission = MissionController.Instance;
			simpleDialog.ReqDispOut();
			// フェードアウト開始
			mission.screen.FadeOut();
			Surrender surrender = mission.surrenderButton;
			yield return StartCoroutine(surrender.Leave());
		}
	}

	/// <summary>
	/// 現在の設定を保存
	/// </summary>
	private void SaveCurrentSetting() {
		// セーブデータ
		SaveData saveData = SaveDataManager.Data;
		// 設定値 ※Enumの型を合わせてあるので注意
		saveData.battleSpeed = battleSpeedValue;
		saveData.battleCameraDistance = cameraPosValue;
		saveData.battleCameraControll = cameraControllValue;
		// 保存
		saveData.UpdateOptions();
		// The changed data is assigned back before Save writes it. Init reads from LoadedData,
		// while this method writes through Data.
		SaveDataManager.Data = saveData;
		SaveDataManager.Save();
	}
	
	/*==============================*/
	/* event function               */
	/*==============================*/
	/// <summary>
	/// MenuTween完了時のイベント通知
	/// </summary>
	internal void OnMenuTweenEndIn() {
		// マスクするかどうか
		if (isMaskControl) {
			// Opening is complete: taps are accepted from here on, and the request is marked done.
			maskObject.SetActive(true);
		}
		// アクティブ
		isButtonEnable = true;
		isReqDisp = false;
	}

	/// <summary>
	/// MenuTween完了時のイベント通知
	/// </summary>
	internal void OnMenuTweenEndOut() {
		// マスクするかどうか
		if (isMaskControl) {
			// Buttons are not turned off here; both exit handlers turn them off themselves before
			// leaving the window.
			maskObject.SetActive(false);
		}
		isReqDisp = false;
	}

	/// <summary>
	/// スピード・スロ に切り替え
	/// </summary>
	internal void OnClickSpeedSlowButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		// The new speed applies and shows at once, but it is saved only on exit.
		SetActiveSpeedButton(BattleSpeed.Slow);
	}

	/// <summary>
	/// スピード・ふつう に切り替え
	/// </summary>
	internal void OnClickSpeedNormalButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		SetActiveSpeedButton(BattleSpeed.Normal);
	}

	/// <summary>
	/// スピード・はやい に切り替え
	/// </summary>
	internal void OnClickSpeedFastButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		SetActiveSpeedButton(BattleSpeed.Fast);
	}

	/// <summary>
	/// カメラ位置:近い
	/// </summary>
	internal void OnClickCameraPosNearButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		// The camera distance changes immediately, behind the same tap guard as the speed buttons.
		SetActiveCameraPosButton(CameraDistance.Near);
	}

	/// <summary>
	/// カメラ位置:ふつう
	/// </summary>
	internal void OnClickCameraPosNormalButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		SetActiveCameraPosButton(CameraDistance.Normal);
	}

	/// <summary>
	/// カメラ位置:遠い
	/// </summary>
	internal void OnClickCameraPosFarButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		SetActiveCameraPosButton(CameraDistance.Far);
	}

	/// <summary>
	/// カメラの向き:左右反転
	/// </summary>
	internal void OnClickCameraControlReverseButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		// Only this button sets camera reverse; the normal button below clears it.
		SetActiveCameraControlButton(CameraControll.Reverse);
	}

	/// <summary>
	/// カメラの向き:通常
	/// </summary>
	internal void OnClickCameraControlNormalButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		SetActiveCameraControlButton(CameraControll.Normal);
	}

	/// <summary>
	/// 任務を中断する
	/// </summary>
	internal void OnClickInterruptButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		// タップ不可に
		isButtonEnable = false;
		// 設定を保存
		SaveCurrentSetting();
		// 任務中断確認ダイアログ
		StartCoroutine(CheckDialog());
	}

	/// <summary>
	/// 任務に戻る
	/// </summary>
	internal void OnClickReturnButton() {
		// タップ不可なら処理しない
		if (!isButtonEnable) {
			return;
		}
		// タップ不可に
		isButtonEnable = false;
		// 設定を保存
		SaveCurrentSetting();
		// 処理戻り
		MissionController mission = MissionController.Instance;
		// Settings are saved first. Resuming is left to EndInterruptWindow, which runs as a
		// coroutine hosted by this component and therefore stops if this object is disabled or
		// destroyed.
		StartCoroutine(mission.EndInterruptWindow());
	}
}
