/*
 * Shows a system dialog whose title comes from a localized name tied to an appearance type and
 * whose visible buttons come from a bit mask tied to a button type. The Setup overloads first set
 * title and message through ApplicationDialog, then call the type setters. Those setters raise
 * Change, so the next UpdateLayout pass runs.
 */
using UnityEngine;

/// <summary>
/// システムダイアログ。
/// </summary>
internal sealed class SystemDialog : ApplicationDialog<SystemDialog>
{
	/// <summary>
	/// 画面種別。
	/// </summary>
	internal enum AppearanceType
	{
		[NameText("C_MENU_SYSTEMDIALOG_TITLE_SYSTEM_NOT_SET")]		SystemNotSet				= -1,	// システム未設置

        [NameText("C_MENU_SYSTEMDIALOG_TITLE_NON")]					Non							=  0,	// 設定なし
		[NameText("C_MENU_SYSTEMDIALOG_TITLE_ERROR")]				Error		,		                // エラー
		[NameText("C_MENU_SYSTEMDIALOG_TITLE_WARNING")]				Warning		,						// 警告
		[NameText("C_MENU_SYSTEMDIALOG_TITLE_CONFIRM")]				Confirm		,						// 確認
		[NameText("C_MENU_SYSTEMDIALOG_TITLE_INFORMATION")]			Information	,						// お知らせ

		/// <summary>
		/// Not a screen type: it equals 5, the count of values from Non to Information, and carries
		/// no NameText.
		/// </summary>
		Kind,					// 数
	}

	/// <summary>
	/// ボタン種別。
	/// </summary>
	internal enum ButtonType
	{
		/// <summary>
		/// Bit i of this number shows button i of the buttons array. For example, 12 is binary
		/// 1100, so buttons 2 and 3 show and buttons 0 and 1 hide; 0 hides them all.
		/// </summary>
		[IntValue(0)]													SystemNotSet	= -1,	// システム未設置
		[IntValue(2)]													Ok				=  0,	// ＯＫのみ
		[IntValue(12)]													YesNo			=  1,   // 二択型
		[IntValue(14)]
                                                                        TestThreeChoices=  2,   // 三択型
	}
	internal static readonly string PREFAB_PATH = "Menu/Common/SystemDialog/SystemDialog";

	/// <summary>
	/// ボタン群。
	/// </summary>
	[SerializeField]
	private MenuButtonSetterSimple[] buttons = new MenuButtonSetterSimple[0];

	/// <summary>
	/// オブジェクトの初期化処理。
	/// </summary>
	internal override void OnInitialize()
	{
		if (Initialized) { return; }

		base.OnInitialize();

		// Mask 0 hides every button, and the title becomes the SystemNotSet name text.
		Setup(AppearanceType.SystemNotSet, ButtonType.SystemNotSet, string.Empty);
	}

	/// <summary>
	/// セットアップ。
	/// </summary>
	internal void Setup(AppearanceType appearanceType, ButtonType buttonType, string message)
	{
		Setup(string.Empty, message);
		// Must follow the base Setup, which blanked the title, so the localized appearance name is
		// what stays.
		DialogAppearanceType = appearanceType;
		DialogButtonType = buttonType;
	}

	/// <summary>
	/// セットアップ。
	/// </summary>
	internal void Setup(string title, ButtonType buttonType, string message)
	{
		Setup(title, message);
		DialogButtonType = buttonType;
	}

	internal ButtonType DialogButtonType
	{
		set
		{
			Change |= true;

			int buttonMask = value.GetIntValue();
			UpdateButtonType(buttonMask);
		}
	}

	internal AppearanceType DialogAppearanceType
	{
		set
		{
			Change |= true;

			UpdateAppearanceType(value);
		}
	}

	/// <summary>
	/// ボタン種別を更新。
	/// </summary>
	private void UpdateButtonType(int buttonMask)
	{
		if (buttons == null) { return; }

		for (int i = 0; i < buttons.Length; i++)
		{
			MenuButtonSetterSimple buttonSetter = buttons[i];

			if (buttonSetter == null){ continue; }

			bool			valid = (((buttonMask >> i) & 1) != 0);
			buttonSetter.gameObject.SetActive(valid);
		}
	}

	/// <summary>
	/// 画面種別を更新。
	/// </summary>
	private void UpdateAppearanceType(AppearanceType appearanceType)
	{
		string		name = appearanceType.GetNameText();
		Title			 = name;
	}

	/// <summary>
	/// 継承先でレイアウトを更新する。
	/// </summary>
	protected override void OnUpdateLayout()
	{
	}
}
