/*
 * Shows the battle options screen with three groups of exclusive choices: camera distance, battle
 * speed and camera control. Each group is a set of sprite buttons, and only the selected button
 * gets its enabled sprite. RunInit copies the saved values into cameraSetting, speedSetting and
 * ctrlSetting, then calls each XxxButtonSet(false) to paint the buttons without saving. A click
 * handler changes its field only when the choice differs, then calls XxxButtonSet(true), which
 * repaints the group and stores the matching enum in SaveDataManager.Instance. ReqDisp only
 * forwards show and hide requests to the window tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
internal class SettingContentSubBattle : MenuContentSubBase
{
	// 初期
	private static readonly int CAMERA_NORMAL = 0;

	// //////////////////////////////////////////////////////////////////////////
	// 変数
	// //////////////////////////////////////////////////////////////////////////
	[SerializeField] MenuTween      tweenGraphicSettingWindow;
	/// <summary>
	/// Each group's sprites are repainted only by that group's ButtonSet method, and only with the
	/// name constants below.
	/// </summary>
	[SerializeField] UISprite       spriteCameraFarButton;
	[SerializeField] UISprite       spriteCameraNearButton;
	[SerializeField] UISprite       spriteCameraNormalButton;
	[SerializeField] UISprite       spriteSpeedFarstButton;
	[SerializeField] UISprite       spriteSpeedNormalButton;
	[SerializeField] UISprite       spriteSpeedSlowButton;
	[SerializeField] UISprite       spriteCtrlNormalButton;
	[SerializeField] UISprite       spriteCtrlReversButton;

	// 設定項目
	private static readonly int SPEED_NORMAL = 0;
	private static readonly int CTRL_NORMAL = 0;
	/// <summary>
	/// These ints hold the current choice per group and are what the click guards compare against;
	/// all three start at 0, the normal code, until RunInit overwrites them.
	/// </summary>
	private int cameraSetting = CAMERA_NORMAL;
	private int speedSetting = SPEED_NORMAL;
	private int ctrlSetting = CTRL_NORMAL;

	// カメラアングル
	private static readonly int CAMERA_NEAR = 1;
	/// <summary>
	/// Camera codes are 0 normal, 1 near and 2 far; CameraButtonSet paints and saves any other
	/// value as normal.
	/// </summary>
	private static readonly int CAMERA_FAR  = 2;
	// 動作速度
	private static readonly int SPEED_FARST = 1;
	/// <summary>
	/// Speed codes are 0 normal, 1 fast and 2 slow; SpeedButtonSet tests fast and normal first, so
	/// any other value is shown and saved as slow.
	/// </summary>
	private static readonly int SPEED_SLOW = 2;
	// カメラコントローラ
	private static readonly int CTRL_REVERS = 1;


	/// <summary>
	/// Every choice has an enabled and a disabled sprite name, and the disabled one is the enabled
	/// name with "Non" added.
	/// </summary>
	private static readonly string SPRITE_CAMERA_FAR_BUTTON_ENABLE 
		= "uiButtonFar";
	private static readonly string SPRITE_CAMERA_FAR_BUTTON_DISABLE 
		= "uiButtonFarNon";
	private static readonly string SPRITE_CAMERA_NEAR_BUTTON_ENABLE 
		= "uiButtonNear";
	private static readonly string SPRITE_CAMERA_NEAR_BUTTON_DISABLE
		= "uiButtonNearNon";
	private static readonly string SPRITE_CAMERA_NORMAL_BUTTON_ENABLE 
		= "uiButtonSNomal";
	private static readonly string SPRITE_CAMERA_NORMAL_BUTTON_DISABLE
		= "uiButtonSNomalNon";
	private static readonly string SPRITE_SPEED_SLOW_BUTTON_ENABLE 
		= "uiButtonLate";
	private static readonly string SPRITE_SPEED_SLOW_BUTTON_DISABLE 
		= "uiButtonLateNon";
	private static readonly string SPRITE_SPEED_FARST_BUTTON_ENABLE 
		= "uiButtonFast";
	private static readonly string SPRITE_SPEED_FARST_BUTTON_DISABLE 
		= "uiButtonFastNon";
	/// <summary>
	/// These are the same names as the camera normal button, so both normal buttons use the same
	/// sprites.
	/// </summary>
	private static readonly string SPRITE_SPEED_NORMAL_BUTTON_ENABLE 
		= "uiButtonSNomal";
	private static readonly string SPRITE_SPEED_NORMAL_BUTTON_DISABLE 
		= "uiButtonSNomalNon";
	private static readonly string SPRITE_CTRL_REVERS_BUTTON_ENABLE 
		= "uiButtonReverse";
	private static readonly string SPRITE_CTRL_REVERS_BUTTON_DISABLE 
		= "uiButtonReverseNon";
	private static readonly string SPRITE_CTRL_NORMAL_BUTTON_ENABLE 
		= "uiButtonNomal";
	private static readonly string SPRITE_CTRL_NORMAL_BUTTON_DISABLE 
		= "uiButtonNomalNon";

	// //////////////////////////////////////////////////////////////////////////
	// メニューイベント
	// //////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 初期化
	/// </summary>
	override internal IEnumerator RunInit()
	{
		// Values are read from SaveDataManager.LoadedData here, while the ButtonSet methods write
		// through SaveDataManager.Instance.
		SaveData sd = SaveDataManager.LoadedData;
		// カメラアングルCクローン
		if( sd.battleCameraDistance == CameraDistance.Normal )
		{
			this.cameraSetting = CAMERA_NORMAL;
		}
		else if( sd.battleCameraDistance == CameraDistance.Far )
		{
			this.cameraSetting = CAMERA_FAR;
		}
		else
		{
			// Any distance that is neither Normal nor Far, Near included, becomes CAMERA_NEAR.
			this.cameraSetting = CAMERA_NEAR;
		}
		// Passing false repaints the buttons only, so opening the screen never triggers a save.
		CameraButtonSet( false );
		// 動作速度クローン
		if( sd.battleSpeed == BattleSpeed.Normal )
		{
			this.speedSetting = SPEED_NORMAL;
		}
		else if( sd.battleSpeed == BattleSpeed.Fast )
		{
			this.speedSetting = SPEED_FARST;
		}
		else
		{
			// Any speed that is neither Normal nor Fast becomes SPEED_SLOW.
			this.speedSetting = SPEED_SLOW;
		}
		SpeedButtonSet( false );
		// カメラコントロールクローン
		if( sd.battleCameraControll == CameraControll.Normal )
		{
			this.ctrlSetting = CTRL_NORMAL;
		}
		else
		{
			// Every control value other than Normal counts as reversed.
			this.ctrlSetting = CTRL_REVERS;
		}
		CtrlButtonSet( false );

		// ベースの呼び出し
		yield return StartCoroutine (base.RunInit ());
	}
	
	/// <summary>
	/// 終了
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		// Nothing is written here; each change was already saved when its button was clicked.
		yield return StartCoroutine (base.RunEnd ());
	}
	
	/// <summary>
	/// メニュー表示
	/// </summary>
	/// <param name="blIn">If set to <c>true</c> bl in.</param>
	/// <param name="addDelay">Add delay.</param>
	override public void ReqDisp (bool blIn, float addDelay) {
		// IN/OUT
		if (blIn) {
			// INリクエスト
			this.tweenGraphicSettingWindow.ReqDispIn ();
		} else {
			// OUTリクエスト
			this.tweenGraphicSettingWindow.ReqDispOut ();
		}
	}

	// //////////////////////////////////////////////////////////////////////////
	// 設定更新
	// //////////////////////////////////////////////////////////////////////////

	/// <summary>
	/// スピードボタン初期化
	/// </summary>
	private void SpeedButtonSet( bool setf=false )
	{
		// タグ初期化
		BattleSpeed tmpSpeed;

		// Fast is tested first, then normal, and any other code falls to slow, so exactly one
		// sprite is enabled. For example, speedSetting 2 disables fast and normal, enables slow
		// and sets tmpSpeed to Slow.
		if( this.speedSetting == SPEED_FARST )
		{
			// 表示切り替え
			this.spriteSpeedFarstButton.spriteName 
				= SPRITE_SPEED_FARST_BUTTON_ENABLE;
			this.spriteSpeedNormalButton.spriteName 
				= SPRITE_SPEED_NORMAL_BUTTON_DISABLE;
			this.spriteSpeedSlowButton.spriteName
				= SPRITE_SPEED_SLOW_BUTTON_DISABLE;

			// 設定保存タグ
			tmpSpeed = BattleSpeed.Fast;
		}
		else if( this.speedSetting == SPEED_NORMAL )
		{
			// 表示切り替え
			this.spriteSpeedFarstButton.spriteName 
				= SPRITE_SPEED_FARST_BUTTON_DISABLE;
			this.spriteSpeedNormalButton.spriteName 
				= SPRITE_SPEED_NORMAL_BUTTON_ENABLE;
			this.spriteSpeedSlowButton.spriteName
				= SPRITE_SPEED_SLOW_BUTTON_DISABLE;

			// 設定保存タグ
			tmpSpeed = BattleSpeed.Normal;
		}
		else
		{
			// 表示切り替え
			this.spriteSpeedFarstButton.spriteName 
				= SPRITE_SPEED_FARST_BUTTON_DISABLE;
			this.spriteSpeedNormalButton.spriteName 
				= SPRITE_SPEED_NORMAL_BUTTON_DISABLE;
			this.spriteSpeedSlowButton.spriteName
				= SPRITE_SPEED_SLOW_BUTTON_ENABLE;

			// 設定保存タグ
			tmpSpeed = BattleSpeed.Slow;
		}

		// With setf false, the enum worked out in tmpSpeed is simply dropped.
		if( true==setf )
		{
			// Save
			SaveData sd = SaveDataManager.Instance;
			// Only battleSpeed changes. The record is taken from SaveDataManager.Instance,
			// UpdateOptions is called on it, it is assigned back, and then SaveSetting is called;
			// CameraButtonSet and CtrlButtonSet close with the same four steps.
			sd.battleSpeed = tmpSpeed;
			sd.UpdateOptions();
			SaveDataManager.Instance = sd;
			SaveDataManager.SaveSetting();
		}
	}


	/// <summary>
	/// スピードボタンクリック時処理 低速
	/// </summary>
	internal void OnClickSpeedSlowButton()
	{
		// A repeat click on the button that is already selected does nothing, so no save happens.
		if( this.speedSetting != SPEED_SLOW )
		{
			// The field must change before SpeedButtonSet runs, because that method reads it to
			// choose both the sprites and the value to save.
			this.speedSetting = SPEED_SLOW;

			// ボタン表示切り替え
			SpeedButtonSet( true );
		}
	}


	/// <summary>
	/// スピードボタンクリック時処理 高速
	/// </summary>
	internal void OnClickSpeedFastButton()
	{
		if( this.speedSetting != SPEED_FARST )
		{
			// Same order as the slow handler: set the field, then repaint and save.
			this.speedSetting = SPEED_FARST;

			// ボタン表示切り替え
			SpeedButtonSet( true );
		}
	}


	/// <summary>
	/// スピードボタンクリック時処理 通常速
	/// </summary>
	internal void OnClickSpeedNormalButton()
	{
		if( this.speedSetting != SPEED_NORMAL )
		{
			// Same guard-then-save pattern as the other speed buttons.
			this.speedSetting = SPEED_NORMAL;

			// ボタン表示切り替え
			SpeedButtonSet( true );
		}
	}


	/// <summary>
	/// カメラアングルボタン初期化
	/// </summary>
	private void CameraButtonSet( bool setf=false )
	{
		// タグ初期化
		CameraDistance tmpCamera;

		// Far is tested, then near, and anything else is treated as normal. For example,
		// cameraSetting 1 enables the near sprite, disables far and normal, and sets tmpCamera to
		// Near.
		if( this.cameraSetting == CAMERA_FAR )
		{
			// 表示切り替え
			this.spriteCameraFarButton.spriteName 
				= SPRITE_CAMERA_FAR_BUTTON_ENABLE;
			this.spriteCameraNearButton.spriteName 
				= SPRITE_CAMERA_NEAR_BUTTON_DISABLE;
			this.spriteCameraNormalButton.spriteName
				= SPRITE_CAMERA_NORMAL_BUTTON_DISABLE;

			// 設定保存タグ
			tmpCamera = CameraDistance.Far;
		}
		else if( this.cameraSetting == CAMERA_NEAR )
		{
			// 表示切り替え
			this.spriteCameraFarButton.spriteName 
				= SPRITE_CAMERA_FAR_BUTTON_DISABLE;
			this.spriteCameraNearButton.spriteName 
				= SPRITE_CAMERA_NEAR_BUTTON_ENABLE;
			this.spriteCameraNormalButton.spriteName
				= SPRITE_CAMERA_NORMAL_BUTTON_DISABLE;

			// 設定保存タグ
			tmpCamera = CameraDistance.Near;
		}
		else
		{
			// 表示切り替え
			this.spriteCameraFarButton.spriteName 
				= SPRITE_CAMERA_FAR_BUTTON_DISABLE;
			this.spriteCameraNearButton.spriteName 
				= SPRITE_CAMERA_NEAR_BUTTON_DISABLE;
			this.spriteCameraNormalButton.spriteName
				= SPRITE_CAMERA_NORMAL_BUTTON_ENABLE;

			// 設定保存タグ
			tmpCamera = CameraDistance.Normal;
		}

		if( true==setf )
		{
			// Save
			SaveData sd = SaveDataManager.Instance;
			// Only battleCameraDistance is changed by this save.
			sd.battleCameraDistance = tmpCamera;
			sd.UpdateOptions();
			SaveDataManager.Instance = sd;
			SaveDataManager.SaveSetting();
		}

	}


	/// <summary>
	/// カメラアングルボタンクリック 遠距離
	/// </summary>
	internal void OnClickCameraFarButton()
	{
		// The guard skips the save when far is already selected.
		if( this.cameraSetting != CAMERA_FAR )
		{
			// 設定更新
			this.cameraSetting = CAMERA_FAR;

			// ボタン表示切り替え
			CameraButtonSet( true );
		}
	}


	/// <summary>
	/// カメラアングルボタンクリック 近距離
	/// </summary>
	internal void OnClickCameraNearButton()
	{
		// The guard skips the save when near is already selected.
		if( this.cameraSetting != CAMERA_NEAR )
		{
			// 設定更新
			this.cameraSetting = CAMERA_NEAR;

			// ボタン表示切り替え
			CameraButtonSet( true );
		}
	}


	/// <summary>
	/// カメラアングルボタンクリック Normal
	/// </summary>
	internal void OnClickCameraNormalButton()
	{
		// The guard skips the save when normal is already selected.
		if( this.cameraSetting != CAMERA_NORMAL )
		{
			// 設定更新
			this.cameraSetting = CAMERA_NORMAL;

			// ボタン表示切り替え
			CameraButtonSet( true );
		}
	}


	/// <summary>
	/// カメラコントロールボタン初期化
	/// </summary>
	private void CtrlButtonSet( bool setf=false )
	{
		// タグ初期化
		CameraControll tmpCtrl;

		// This is a two-button group: code 1 means reverse and every other code means normal.
		if( this.ctrlSetting == CTRL_REVERS )
		{
			// 表示切り替え
			this.spriteCtrlReversButton.spriteName 
				= SPRITE_CTRL_REVERS_BUTTON_ENABLE;
			this.spriteCtrlNormalButton.spriteName 
				= SPRITE_CTRL_NORMAL_BUTTON_DISABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Reverse;
		}
		else
		{
			// 表示切り替え
			this.spriteCtrlReversButton.spriteName 
				= SPRITE_CTRL_REVERS_BUTTON_DISABLE;
			this.spriteCtrlNormalButton.spriteName 
				= SPRITE_CTRL_NORMAL_BUTTON_ENABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Normal;
		}

		if( true==setf )
		{
			// Save
			SaveData sd = SaveDataManager.Instance;
			// The camera settings screen's battle buttons also write battleCameraControll, and
			// each screen loads that value into its own field only in its RunInit.
			sd.battleCameraControll = tmpCtrl;
			sd.UpdateOptions();
			SaveDataManager.Instance = sd;
			SaveDataManager.SaveSetting();
		}
	}


	/// <summary>
	/// カメラコントロールボタンクリック リバース
	/// </summary>
	internal void OnClickCtrlReverslButton()
	{
		// The field is set before CtrlButtonSet reads it; a repeat click does nothing.
		if( this.ctrlSetting != CTRL_REVERS )
		{
			// 設定更新
			this.ctrlSetting = CTRL_REVERS;

			// ボタン表示切り替え
			CtrlButtonSet( true );
		}
	}


	/// <summary>
	/// カメラコントロールボタンクリック ノーマル
	/// </summary>
	internal void OnClickCtrlNormalButton()
	{
		// The guard skips the save when normal control is already selected.
		if( this.ctrlSetting != CTRL_NORMAL )
		{
			// 設定更新
			this.ctrlSetting = CTRL_NORMAL;

			// ボタン表示切り替え
			CtrlButtonSet( true );
		}
	}



}
