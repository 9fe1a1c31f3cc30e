/*
 * Shows a dialog with one, two or three buttons. Each button pairs a text sprite name or caller
 * text with a ButtonNegative or ButtonPositive sprite name. Every setup method sets title and
 * message through ApplicationDialog.Setup, then fills and switches on a fixed group of slots in
 * the buttons array: slot 0 for one button, slots 1 and 2 for two, slots 3 to 5 for three. Slots
 * are only switched on here, never off.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// テイクオーバー用ダイアログ。
/// </summary>
internal sealed class TakeOverDialog : ApplicationDialog<TakeOverDialog>
{
	/// <summary>
	/// SpriteLabel has an entry for every value except SystemNotSet, so passing SystemNotSet to the
	/// sprite setups throws KeyNotFoundException.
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

	/// <summary>
	/// Read by ApplicationDialog.Create through reflection to load the prefab from Resources.
	/// </summary>
	internal static readonly string PREFAB_PATH = "Menu/Common/MenuTakeOverDialog/TakeOverDialog";

	/// <summary>
	/// ボタン群。
	/// </summary>
	[SerializeField]
	private MenuButtonSetterSprite[] buttons = new MenuButtonSetterSprite[0];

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
	/// オブジェクトの初期化処理。
	/// </summary>
	internal override void OnInitialize()
	{
		if (Initialized) { return; }

		base.OnInitialize();
	}

	/// <summary>
	/// ボタンを一つ設置する。 [ sprite1 ]
	/// </summary>
	internal void OneButtonSetup(string title, string message, SpriteType sprite1)
	{
		Setup(title, message);

		// The chosen text sprite goes with ButtonPositive on slot 0, so the buttons array needs at
		// least one element.
		string spriteName1 = SpriteLabel[sprite1];
		string ButtonType = SpriteLabel[SpriteType.ButtonPositive];
		buttons[0].ButtonInit(spriteName1, ButtonType);
		buttons[0].gameObject.SetActive(true);
	}

	/// <summary>
	/// ボタンを二つ設置する。 [ sprite1 , sprite2 ]
	/// </summary>
	internal void TwoButtonSetup(string title, string message, SpriteType sprite1, SpriteType sprite2)
	{
		Setup(title, message);

		// The first choice pairs with ButtonNegative on slot 1 and the second with ButtonPositive
		// on slot 2.
		string spriteName1 = SpriteLabel[sprite1];
		string ButtonType1 = SpriteLabel[SpriteType.ButtonNegative];
		buttons[1].ButtonInit(spriteName1, ButtonType1);
		buttons[1].gameObject.SetActive(true);

		string spriteName2 = SpriteLabel[sprite2];
		string ButtonType2 = SpriteLabel[SpriteType.ButtonPositive];
		buttons[2].ButtonInit(spriteName2, ButtonType2);
		buttons[2].gameObject.SetActive(true);
	}

	/// <summary>
	/// ボタンを三つ設置する。 [ sprite1 , sprite2 , sprite3 ]
	/// </summary>
	internal void ThreeButtonSetup(string title, string message, SpriteType sprite1, SpriteType sprite2, SpriteType sprite3)
	{
		Setup(title, message);

		// The first choice pairs with ButtonNegative on slot 3 and the second and third with
		// ButtonPositive on slots 4 and 5, so the array needs at least six elements.
		string spriteName1 = SpriteLabel[sprite1];
		string ButtonType1 = SpriteLabel[SpriteType.ButtonNegative];
		buttons[3].ButtonInit(spriteName1, ButtonType1);
		buttons[3].gameObject.SetActive(true);

		string spriteName2 = SpriteLabel[sprite2];
		string ButtonType2 = SpriteLabel[SpriteType.ButtonPositive];
		buttons[4].ButtonInit(spriteName2, ButtonType2);
		buttons[4].gameObject.SetActive(true);

		string spriteName3 = SpriteLabel[sprite3];
		string ButtonType3 = SpriteLabel[SpriteType.ButtonPositive];
		buttons[5].ButtonInit(spriteName3, ButtonType3);
		buttons[5].gameObject.SetActive(true);
	}

	/// <summary>
	/// ボタンを一つ設置する。 [ string1 ]
	/// </summary>
	internal void OneButtonSetup(string title, string message, string string1)
	{
		Setup(title, message);

		// Caller text goes to ButtonLabelInit as is, with no SpriteLabel lookup. Here slot 0 pairs
		// with ButtonNegative, whereas the sprite overload uses ButtonPositive.
		string spriteName1 = string1;
		string ButtonType = SpriteLabel[SpriteType.ButtonNegative];
		buttons[0].ButtonLabelInit(spriteName1, ButtonType);
		buttons[0].gameObject.SetActive(true);
	}

	/// <summary>
	/// ボタンを二つ設置する。 [ string1 , string2 ]
	/// </summary>
	internal void TwoButtonSetup(string title, string message, string string1, string string2)
	{
		Setup(title, message);

		// Same slots and background pairing as the sprite overload, but both strings go to
		// ButtonLabelInit directly.
		string spriteName1 = string1;
		string ButtonType1 = SpriteLabel[SpriteType.ButtonNegative];
		buttons[1].ButtonLabelInit(spriteName1, ButtonType1);
		buttons[1].gameObject.SetActive(true);

		string spriteName2 = string2;
		string ButtonType2 = SpriteLabel[SpriteType.ButtonPositive];
		buttons[2].ButtonLabelInit(spriteName2, ButtonType2);
		buttons[2].gameObject.SetActive(true);
	}

	/// <summary>
	/// ボタンを三つ設置する。 [ string1 , string2 , string3 ]
	/// </summary>
	internal void ThreeButtonSetup(string title, string message, string string1, string string2, string string3)
	{
		Setup(title, message);

		// Uses slots 3 to 5 as in the sprite overload; each string, even an empty one, is passed
		// on unchanged.
		string spriteName1 = string1;
		string ButtonType1 = SpriteLabel[SpriteType.ButtonNegative];
		buttons[3].ButtonLabelInit(spriteName1, ButtonType1);
		buttons[3].gameObject.SetActive(true);

		string spriteName2 = string2;
		string ButtonType2 = SpriteLabel[SpriteType.ButtonPositive];
		buttons[4].ButtonLabelInit(spriteName2, ButtonType2);
		buttons[4].gameObject.SetActive(true);

		string spriteName3 = string3;
		string ButtonType3 = SpriteLabel[SpriteType.ButtonPositive];
		buttons[5].ButtonLabelInit(spriteName3, ButtonType3);
		buttons[5].gameObject.SetActive(true);
	}
}
