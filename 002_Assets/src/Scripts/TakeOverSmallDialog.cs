using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 引継ぎのツモリダイアログ.
/// </summary>
internal sealed class TakeOverSmallDialog : ApplicationDialog<TakeOverSmallDialog>
{
	// ----------------------------------------
	// member
	// ----------------------------------------

	/// <summary>使用するラベルのタイプ</summary>
	internal enum SpriteType
	{
		SystemNotSet = -1,

		/// <summary>「いいえ」</summary>
		ButtonNegative = 0,

		/// <summary>「はい」</summary>
		ButtonPositive = 1,

		/// <summary>別のログインで登録</summary>
		TextAnotherLogin = 2,

		/// <summary>前のログインで登録</summary>
		TextContinue = 3,

		/// <summary>決定</summary>
		TextDecide = 4,

		/// <summary>引継ぎに失敗した本人</summary>
		TextInputAgain = 5,

		TextLogin = 6,

		TextNew = 7,

		TextOk = 8,

		TextQuit = 9,

		TextReturn = 10,

		/// <summary>パスワードの設定</summary>
		TextSettingPassword = 11,

		TextStart = 12,
		
		TextRetry = 13,
	}

	/// <summary>Prefabへのパス</summary>
	internal static readonly string PREFAB_PATH = "Menu/Common/MenuTakeOverDialog/TakeOverSmallDialog";

	/// <summary>使われるラベルと種類の組み合わせ</summary>
	internal
#if UNITY_EDITOR
		new
#endif // UNITY_EDITOR
		static Dictionary<SpriteType, string> SpriteLabel = new Dictionary<SpriteType, string>()
	{
		{ SpriteType.ButtonNegative, "ButtonNegative" },
		{ SpriteType.ButtonPositive, "ButtonPositive" },
		{ SpriteType.TextAnotherLogin, "TextAnotherLogin" },
		{ SpriteType.TextContinue, "TextContinue" },
		{ SpriteType.TextDecide, "TextDecide" },
		{ SpriteType.TextInputAgain, "TextInputAgain" },
		{ SpriteType.TextLogin, "TextLogin" },
		{ SpriteType.TextNew, "TextNew" },
		{ SpriteType.TextOk, "TextOk" },
		{ SpriteType.TextQuit, "TextQuit" },
		{ SpriteType.TextReturn, "TextReturn" },
		{ SpriteType.TextSettingPassword, "TextSettingPassword" },
		{ SpriteType.TextStart, "TextStart" },
		{ SpriteType.TextRetry, "TextRetry" },
	};

	/// <summary>OK, NOボタン</summary>
	[SerializeField]
	private MenuButtonSetterSprite[] buttons = new MenuButtonSetterSprite[0];

	// ----------------------------------------
	// Internal function
	// ----------------------------------------

	/// <summary>
	/// 初期化.
	/// </summary>
	internal override void OnInitialize()
	{
		if (Initialized)
		{
			return;
		}

		base.OnInitialize();
	}


	internal void OneButtonSetup( string title, string message, SpriteType sprite1 )
	{
		Setup( title, message );

		string string1 = SpriteLabel[sprite1];
		string string4 = SpriteLabel[SpriteType.ButtonPositive];
		this.buttons[0].ButtonInit( string1, string4 );
		this.buttons[0].gameObject.SetActive( true );
	}

	internal void TwoButtonSetup( string title, string message, SpriteType sprite1, SpriteType sprite2 )
	{
		Setup( title, message );

		// cancel
		string string1 = SpriteLabel[sprite1];
		string string2 = SpriteLabel[SpriteType.ButtonNegative];
		this.buttons[1].ButtonInit( string1, string2 );
		this.buttons[1].gameObject.SetActive( true );

		// decide
		string string3 = SpriteLabel[sprite2];
		string string4 = SpriteLabel[SpriteType.ButtonPositive];
		this.buttons[2].ButtonInit( string3, string4 );
		this.buttons[2].gameObject.SetActive( true );
	}

	internal void OneButtonSetup( string title, string message, string string1 )
	{
		Setup( title, message );

		string string2 = SpriteLabel[SpriteType.ButtonNegative];

		this.buttons[0].ButtonLabelInit( string1, string2 );
		this.buttons[0].gameObject.SetActive( true );
	}

	internal void TwoButtonSetup( string title, string message, string string1, string string2 )
	{
		Setup( title, message );

		// cancel
		string string2_ = SpriteLabel[SpriteType.ButtonNegative];//label_no
		this.buttons[1].ButtonLabelInit( string1, string2_ );
		this.buttons[1].gameObject.SetActive( true );

		// decide
		string string4 = SpriteLabel[SpriteType.ButtonPositive];//label_yes
		this.buttons[2].ButtonLabelInit( string2, string4 );
		this.buttons[2].gameObject.SetActive( true );
	}
}
