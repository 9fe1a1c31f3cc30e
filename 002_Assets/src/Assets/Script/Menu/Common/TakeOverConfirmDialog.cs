/*
 * Shows a confirmation dialog with the stored user ID and login password, the password masked.
 * Setup records the appearance type and then fills the dialog. Only the Confirm type fills labels
 * and a button; other types change nothing. The masking in OnPasswordShow reads the recorded type,
 * so it acts only once that type is Confirm.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テイクオーバーの確認用ダイアログ。
/// </summary>
internal sealed class TakeOverConfirmDialog : ApplicationDialog<TakeOverConfirmDialog>
{
	/// <summary>
	/// 画面種別。
	/// </summary>
	internal enum AppearanceType
	{
		SystemNotSet = -1,	// システム未設置

		Non = 0,	// 設定なし
		Confirm,	// 確認
	}

	/// <summary>
	/// Each value except SystemNotSet keys a SpriteLabel entry with a sprite name of the same
	/// spelling; looking up SystemNotSet there throws KeyNotFoundException.
	/// </summary>
	internal enum SpriteType
	{
		SystemNotSet = -1,

		ButtonNegative = 0,		// ネガティブボタン
		ButtonPositive,			// ポジティブボタン

		TextAnotherLogin,		// テキスト「別のアカウントでプレイ」
		TextContinue,			// テキスト「引き継ぎ」
		TextDecide,				// テキスト「決定」
		TextInputAgain,			// テキスト「再入力」
		TextLogin,				// テキスト「ログイン」
		TextNew,				// テキスト「新規」
		TextOk,					// テキスト「はい」
		TextQuit,				// テキスト「終了」
		TextReturn,				// テキスト「戻る」
		TextSettingPassword,	// テキスト「パスワードを設定する」
		TextStart,				// テキスト「開始」
		TextRetry,				// テキスト「リトライ」
	}

	internal static readonly string PREFAB_PATH = "Menu/Common/MenuTakeOverDialog/TakeOverConfirmDialog";

	/// <summary>
	/// ボタン群。
	/// </summary>
	[SerializeField]
	private MenuButtonSetterSprite[] buttons = new MenuButtonSetterSprite[0];

	/// <summary>
	/// ラベル群。
	/// </summary>
	[SerializeField]
	private UILabel labelCheckbox			= null;		//! _ラベル_チェックボックス
	[SerializeField]
	private UILabel labelUserIDTitle		= null;		//! _ラベル_ユーザIDタイトル
	[SerializeField]
	private UILabel labelPasswordTitle		= null;		//! _ラベル_パスワードタイトル
	[SerializeField]
	private UILabel labelUserID				= null;		//! _ラベル_ユーザID
	[SerializeField]
	private UILabel labelPassword			= null;		//! _ラベル_パスワード

	/// <summary>
	/// 画面種別。
	/// </summary>
	internal AppearanceType DialogAppearanceType;

	/// <summary>
	/// スプライト名対応表。
	/// </summary>
	internal static Dictionary<SpriteType, string> SpriteLabel = new Dictionary<SpriteType, string>()
	{
		{ SpriteType.ButtonNegative			, "ButtonNegative"			},
		{ SpriteType.ButtonPositive			, "ButtonPositive"			},
		{ SpriteType.TextAnotherLogin		, "TextAnotherLogin"		},
		{ SpriteType.TextContinue			, "TextContinue"			},
		{ SpriteType.TextDecide				, "TextDecide"				},
		{ SpriteType.TextInputAgain			, "TextInputAgain"			},
		{ SpriteType.TextLogin				, "TextLogin"				},
		{ SpriteType.TextNew				, "TextNew"					},
		{ SpriteType.TextOk					, "TextOk"					},
		{ SpriteType.TextQuit				, "TextQuit"				},
		{ SpriteType.TextReturn				, "TextReturn"				},
		{ SpriteType.TextSettingPassword	, "TextSettingPassword"		},
		{ SpriteType.TextStart				, "TextStart"				},
		{ SpriteType.TextRetry				, "TextRetry"				},
	};

	/// <summary>
	/// テキスト。
	/// </summary>
	internal string text1 = string.Empty;
	internal string text2 = string.Empty;

	/// <summary>
	/// オブジェクトの初期化処理。
	/// </summary>
	internal override void OnInitialize()
	{
		if (Initialized) { return; }

		base.OnInitialize();
	}

	/// <summary>
	/// セットアップ。
	/// </summary>
	internal void Setup(AppearanceType type)
	{
		// Recorded before UpdateAppearanceType because OnPasswordShow checks this field; reversing
		// the two steps would test the previous type.
		DialogAppearanceType = type;

		UpdateAppearanceType(type);
	}

	/// <summary>
	/// テキスト付きセットアップ。
	/// </summary>
	internal void Setup(AppearanceType type , string text1, string text2 )
	{
		DialogAppearanceType = type;

		UpdateAppearanceType(type);
	}

	/// <summary>
	/// 画面種別を更新。
	/// </summary>
	private void UpdateAppearanceType(AppearanceType appearanceType)
	{
		// Passing false masks the password label when the type is Confirm.
		OnPasswordShow(false);

		if (appearanceType == AppearanceType.Confirm)
		{
			// The user ID comes from GameManager.SuccessionKey and the password from the saved
			// login data, and both are shown as plain label text.
			string userID = GameManager.SuccessionKey;
			string password = SaveDataManager.SaveData.loginPassword;

			Title   = MenuUtility.TextColorLightYellow + TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_TITLE_B6");
			Message	= TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_MESSAGES_B6");

			// Each title label joins a localized field name with the localized colon text. All
			// five labels are used without null checks, so they must be assigned on the prefab.
			labelUserIDTitle.text	= TextDatabase.Change("C_MENU_COMMON_USERID") + TextDatabase.Change("C_MENU_COMMON_CORON");
			labelPasswordTitle.text	= TextDatabase.Change("C_MENU_COMMON_PASSWORD") + TextDatabase.Change("C_MENU_COMMON_CORON");
			labelUserID.text		= userID;
			labelPassword.text		= password;

			labelCheckbox.text		= TextDatabase.Change("C_MENU_TAKEOVER_DIALOG_SHOW_PASSWORD");

			// Button 0 gets the TextOk sprite name and ButtonPositive as its second sprite name,
			// then is switched on; other slots are left untouched.
			string okSpriteName = SpriteLabel[SpriteType.TextOk];
			string ngSpriteName = SpriteLabel[SpriteType.ButtonPositive];
			buttons[0].ButtonInit(okSpriteName, ngSpriteName);
			buttons[0].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Sets UILabel.password to mask the text when isChecked is false and to show it when true; for
	/// any type other than Confirm it does nothing.
	/// </summary>
	private void OnPasswordShow(bool isChecked)
	{
		if (DialogAppearanceType == AppearanceType.Confirm)
		{
			if (isChecked == false)
			{
				labelPassword.password = true;
			}
			else
			{
				labelPassword.password = false;
			}
		}
	}
}
