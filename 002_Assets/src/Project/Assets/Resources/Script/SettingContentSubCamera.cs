/*
 * Shows camera control options stored in battleCameraControll, homeCameraControll and
 * evlatroCameraControll, each as a normal/reverse pair of sprite buttons. RunInit copies the three
 * saved values from SaveDataManager.LoadedData into battleSetting, homeSetting and madoSetting and
 * paints each pair with saving off. A click handler updates its field only on a real change, then
 * calls the pair's ButtonSet(true). That call repaints the pair, stores the enum through
 * SaveDataManager.Instance and calls SaveSetting. ReqDisp forwards show and hide requests to the
 * window tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
internal class SettingContentSubCamera : MenuContentSubBase
{
	// 初期
	private static readonly int BATTLE_NORMAL = 0;
	/// <summary>
	/// All three pairs use 0 for normal and 1 for reverse.
	/// </summary>
	private static readonly int HOME_NORMAL   = 0;
	private static readonly int MADO_NORMAL   = 0;

	// //////////////////////////////////////////////////////////////////////////
	// 変数
	// //////////////////////////////////////////////////////////////////////////
	[SerializeField] MenuTween      tweenGraphicSettingWindow;
	/// <summary>
	/// Each pair has two sprites, and its ButtonSet method always gives one the enabled name and
	/// the other the disabled name.
	/// </summary>
	[SerializeField] UISprite       spriteBattleNormalButton;
	[SerializeField] UISprite       spriteBattleReversButton;
	[SerializeField] UISprite       spriteHomeNormalButton;
	[SerializeField] UISprite       spriteHomeReversButton;
	[SerializeField] UISprite       spriteMadoNormalButton;
	[SerializeField] UISprite       spriteMadoReversButton;

	// 設定項目
	private static readonly int BATTLE_REVERS = 1;
	private static readonly int HOME_REVERS   = 1;
	private static readonly int MADO_REVERS   = 1;
	/// <summary>
	/// Each field is compared by its pair's click guard and read by its pair's ButtonSet method to
	/// choose sprites and the value to save.
	/// </summary>
	private int battleSetting = BATTLE_NORMAL;
	private int homeSetting   = HOME_NORMAL;
	private int madoSetting   = MADO_NORMAL;

	/// <summary>
	/// All three pairs use the same four sprite names, which also match the control buttons on the
	/// battle options screen.
	/// </summary>
	private static readonly string SPRITE_BATTLE_REVERS_BUTTON_ENABLE 
		= "uiButtonReverse";
	private static readonly string SPRITE_BATTLE_REVERS_BUTTON_DISABLE 
		= "uiButtonReverseNon";
	private static readonly string SPRITE_BATTLE_NORMAL_BUTTON_ENABLE 
		= "uiButtonNomal";
	private static readonly string SPRITE_BATTLE_NORMAL_BUTTON_DISABLE 
		= "uiButtonNomalNon";
	private static readonly string SPRITE_HOME_REVERS_BUTTON_ENABLE 
		= "uiButtonReverse";
	private static readonly string SPRITE_HOME_REVERS_BUTTON_DISABLE 
		= "uiButtonReverseNon";
	private static readonly string SPRITE_HOME_NORMAL_BUTTON_ENABLE 
		= "uiButtonNomal";
	private static readonly string SPRITE_HOME_NORMAL_BUTTON_DISABLE 
		= "uiButtonNomalNon";
	private static readonly string SPRITE_MADO_REVERS_BUTTON_ENABLE 
		= "uiButtonReverse";
	private static readonly string SPRITE_MADO_REVERS_BUTTON_DISABLE 
		= "uiButtonReverseNon";
	private static readonly string SPRITE_MADO_NORMAL_BUTTON_ENABLE 
		= "uiButtonNomal";
	private static readonly string SPRITE_MADO_NORMAL_BUTTON_DISABLE 
		= "uiButtonNomalNon";

	// //////////////////////////////////////////////////////////////////////////
	// メニューイベント
	// //////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// 初期化
	/// </summary>
	override internal IEnumerator RunInit()
	{
		// Values are read from LoadedData here, but the ButtonSet methods save through
		// SaveDataManager.Instance.
		SaveData sd = SaveDataManager.LoadedData;
		// バトルクローン
		if( sd.battleCameraControll == CameraControll.Normal )
		{
			this.battleSetting = BATTLE_NORMAL;
		}
		else
		{
			// Any value other than Normal counts as reversed, and the other two pairs follow the
			// same rule.
			this.battleSetting = BATTLE_REVERS;
		}
		// Passing false repaints only, so nothing is saved while the screen opens.
		BattleButtonSet( false );
		// マイホームクローン
		if( sd.homeCameraControll == CameraControll.Normal )
		{
			this.homeSetting = HOME_NORMAL;
		}
		else
		{
			this.homeSetting = HOME_REVERS;
		}
		HomeButtonSet( false );
		// 舞踏会クローン
		if( sd.evlatroCameraControll == CameraControll.Normal )
		{
			this.madoSetting = MADO_NORMAL;
		}
		else
		{
			this.madoSetting = MADO_REVERS;
		}
		MadoButtonSet( false );

		// ベースの呼び出し
		yield return StartCoroutine (base.RunInit ());
	}
	
	/// <summary>
	/// 終了
	/// </summary>
	internal override IEnumerator RunEnd()
	{
		// Nothing is written on exit; every change was saved at click time.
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
	/// バトルボタン初期化
	/// </summary>
	private void BattleButtonSet( bool setf=false )
	{
		// タグ初期化
		CameraControll tmpCtrl;

		// Only reverse is tested, so every other code, 0 included, shows normal. For example,
		// battleSetting 1 enables the reverse sprite, disables normal and sets tmpCtrl to Reverse.
		if( this.battleSetting == BATTLE_REVERS )
		{
			// 表示切り替え
			this.spriteBattleReversButton.spriteName 
				= SPRITE_BATTLE_REVERS_BUTTON_ENABLE;
			this.spriteBattleNormalButton.spriteName 
				= SPRITE_BATTLE_NORMAL_BUTTON_DISABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Reverse;
		}
		else
		{
			// 表示切り替え
			this.spriteBattleReversButton.spriteName 
				= SPRITE_BATTLE_REVERS_BUTTON_DISABLE;
			this.spriteBattleNormalButton.spriteName 
				= SPRITE_BATTLE_NORMAL_BUTTON_ENABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Normal;
		}

		// The save runs only for clicks, and it follows the order take Instance, set field,
		// UpdateOptions, assign back, SaveSetting.
		if( true==setf )
		{
			// Save
			SaveData sd = SaveDataManager.Instance;
			// The battle options screen also writes this field through its own control buttons.
			sd.battleCameraControll = tmpCtrl;
			sd.UpdateOptions();
			SaveDataManager.Instance = sd;
			SaveDataManager.SaveSetting();
		}
	}


	/// <summary>
	/// バトルボタンクリック リバース
	/// </summary>
	internal void OnClickBattleReversButton()
	{
		// A repeat click on the selected button neither repaints nor saves.
		if( this.battleSetting != BATTLE_REVERS )
		{
			// 設定更新
			this.battleSetting = BATTLE_REVERS;

			// ボタン表示切り替え
			BattleButtonSet( true );
		}
	}


	/// <summary>
	/// バトルボタンクリック ノーマル
	/// </summary>
	internal void OnClickBattleNormalButton()
	{
		if( this.battleSetting != BATTLE_NORMAL )
		{
			// 設定更新
			this.battleSetting = BATTLE_NORMAL;

			// ボタン表示切り替え
			BattleButtonSet( true );
		}
	}



	/// <summary>
	/// マイホームボタン初期化
	/// </summary>
	private void HomeButtonSet( bool setf=false )
	{
		// タグ初期化
		CameraControll tmpCtrl;

		// This has the same two-way rule as the battle pair, applied to homeSetting.
		if( this.homeSetting == HOME_REVERS )
		{
			// 表示切り替え
			this.spriteHomeReversButton.spriteName 
				= SPRITE_HOME_REVERS_BUTTON_ENABLE;
			this.spriteHomeNormalButton.spriteName 
				= SPRITE_HOME_NORMAL_BUTTON_DISABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Reverse;
		}
		else
		{
			// 表示切り替え
			this.spriteHomeReversButton.spriteName 
				= SPRITE_HOME_REVERS_BUTTON_DISABLE;
			this.spriteHomeNormalButton.spriteName 
				= SPRITE_HOME_NORMAL_BUTTON_ENABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Normal;
		}

		if( true==setf )
		{
			// Save
			SaveData sd = SaveDataManager.Instance;
			// Only homeCameraControll is changed by this save.
			sd.homeCameraControll = tmpCtrl;
			sd.UpdateOptions();
			SaveDataManager.Instance = sd;
			SaveDataManager.SaveSetting();
		}
	}


	/// <summary>
	/// マイホームボタンクリック リバース
	/// </summary>
	internal void OnClickHomeReversButton()
	{
		// The field changes before HomeButtonSet reads it.
		if( this.homeSetting != HOME_REVERS )
		{
			// 設定更新
			this.homeSetting = HOME_REVERS;

			// ボタン表示切り替え
			HomeButtonSet( true );
		}
	}


	/// <summary>
	/// マイホームボタンクリック ノーマル
	/// </summary>
	internal void OnClickHomeNormalButton()
	{
		if( this.homeSetting != HOME_NORMAL )
		{
			// 設定更新
			this.homeSetting = HOME_NORMAL;

			// ボタン表示切り替え
			HomeButtonSet( true );
		}
	}


	/// <summary>
	/// 舞踏会ボタン初期化
	/// </summary>
	private void MadoButtonSet( bool setf=false )
	{
		// タグ初期化
		CameraControll tmpCtrl;

		// This has the same two-way rule, applied to madoSetting.
		if( this.madoSetting == MADO_REVERS )
		{
			// 表示切り替え
			this.spriteMadoReversButton.spriteName 
				= SPRITE_MADO_REVERS_BUTTON_ENABLE;
			this.spriteMadoNormalButton.spriteName 
				= SPRITE_MADO_NORMAL_BUTTON_DISABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Reverse;
		}
		else
		{
			// 表示切り替え
			this.spriteMadoReversButton.spriteName 
				= SPRITE_MADO_REVERS_BUTTON_DISABLE;
			this.spriteMadoNormalButton.spriteName 
				= SPRITE_MADO_NORMAL_BUTTON_ENABLE;

			// 設定保存タグ
			tmpCtrl = CameraControll.Normal;
		}
		
		if( true==setf )
		{
			// Save
			SaveData sd = SaveDataManager.Instance;
			// The madoSetting pair is saved into evlatroCameraControll.
			sd.evlatroCameraControll = tmpCtrl;
			sd.UpdateOptions();
			SaveDataManager.Instance = sd;
			SaveDataManager.SaveSetting();
		}
	}


	/// <summary>
	/// 舞踏会ボタンクリック リバース
	/// </summary>
	internal void OnClickMadoReversButton()
	{
		// The guard skips the save when reverse is already selected.
		if( this.madoSetting != MADO_REVERS )
		{
			// 設定更新
			this.madoSetting = MADO_REVERS;

			// ボタン表示切り替え
			MadoButtonSet( true );
		}
	}


	/// <summary>
	/// 舞踏会ボタンクリック ノーマル
	/// </summary>
	internal void OnClickMadoNormalButton()
	{
		// The guard skips the save when normal is already selected.
		if( this.madoSetting != MADO_NORMAL )
		{
			// 設定更新
			this.madoSetting = MADO_NORMAL;

			// ボタン表示切り替え
			MadoButtonSet( true );
		}
	}




}
