/*
 * Shows a text-entry dialog for an invitation ID, a guild name or a guild title, and reports which
 * of its two buttons was pressed. A caller builds it from a prefab with Create, then calls Init
 * with a target object and a type; Init sets the caption, sets up the text box, clears it and lays
 * out the window for that type. ReqDispIn runs the show tween and opens the keyboard. While the
 * tween object is active, Update marks the first button's sprite enabled or disabled from the
 * current input length. A button click stores result and forwards the dialog itself to the target
 * through SendMessage, where the target can read the text with GetNowValue.
 */
using UnityEngine;
using System;

//-----------------------------------------------------------
// メニュー用入力ダイアログ
//-----------------------------------------------------------
[Serializable]
internal sealed class MenuInputDialog : MonoBehaviour , IMenuDisp
{
	//-----------------------------------------------------------
	// 定義.
	//-----------------------------------------------------------
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuInputDialog/MenuInputDialog";

	//-----------------------------------------------------------
	// 変数.
	//-----------------------------------------------------------
	[SerializeField] private MenuTween					tween;				// エフェクトコンポーネント.
	[SerializeField] private UILabel					labelMessage;		// メッセージラベル.
	[SerializeField] private UILabel					labelTextDisp;		// 入力表示ラベル.
	[SerializeField] private GameObject					groupBox;			// グループボックス.
	[SerializeField] private InputTextBox				textBox;			// テキストボックス.
	[SerializeField] private GameObject					groupButton;		// ボタングループ.
	[SerializeField] private UISprite					spriteButton1;		// ボタン1スプライト.

	[SerializeField] private WindowSetter window;                           //ウインドウセッター

	/// <summary>
	/// Set by Init and only read back through GetInputType, so the target can tell which kind of
	/// input a click refers to.
	/// </summary>
	private DispType									nowDispType;		// 表示タイプ.
	/// <summary>
	/// Holds None until a button is clicked; a click sets Button1 or Button2 before the target is
	/// messaged, so the target sees the new value.
	/// </summary>
	internal Result										result;				// リザルト.

	/// <summary>
	/// May be null, in which case button clicks still set result but notify nobody.
	/// </summary>
	private GameObject									clickEventTarget;	// クリックイベントの対象

	/// <summary>
	/// When true, Update leaves the first button enabled even with zero characters typed. Only the
	/// GuildTitle branch of Init sets it, and nothing in this class sets it back to false.
	/// </summary>
	private bool isInputNullEnable;

	//-----------------------------------------------------------
	// 入力ダイアログタイプ.
	//-----------------------------------------------------------
	internal enum DispType
	{
		Invitation,
		GuildName,
		GuildTitle,

		Max
	}
	//-----------------------------------------------------------
	// リザルト.
	//-----------------------------------------------------------
	internal enum Result
	{
		None,
		Button1,
		Button2,

		Max,
		/// <summary>
		/// INIT is an alias with the same value as None, so comparisons against either name match
		/// the same state.
		/// </summary>
		INIT = None,
	}
	
	//------------------------------------------------------------------------------
	// 生成.
	//------------------------------------------------------------------------------
	internal static MenuInputDialog Create(
											GameObject parent	// 親
											)
	{
		// The prefab instance is attached under parent; Init must be called before the dialog is
		// shown.
		MenuInputDialog dialog = MenuUtility.CreateFromPrefab<MenuInputDialog>(parent, PREFAB_NAME);
		return dialog;
	}
	
	//------------------------------------------------------------------------------
	// 初期化.
	//------------------------------------------------------------------------------
	internal void Init(
						GameObject		target,		// ターゲット
						DispType		type		// 表示タイプ
						)
	{
		// Call after Create and before ReqDispIn: the text box type set here decides the input
		// rules that Update and the keyboard use.
		_Log.W("MenuInputDialog.Init() S type:" + type);
		
		this.nowDispType	= type;
		this.clickEventTarget = target;

		gameObject.SetActive(true);

		//ウインドウの高さ
		const int DEFAULT_H = 280;
		// Guild name and title captions use larger fonts, so their window is 40 units taller than
		// the 280 default.
		const int GUILD_NAME_GUILD_TITLE_H = 320;
		int windowHeight = DEFAULT_H;

		switch(type)
		{
			// 紹介ID.
			case DispType.Invitation:
				labelMessage.text = MenuUtility.GetText("C_MENU_INVITATION_IDINPUT_CAPTION");
				textBox.Init(InputTextBox.InputType.InvitationID);
				break;
			// ギルド名.
			case DispType.GuildName:
				// The caption text is filled in with the maximum guild name length, so the limit
				// shown to the player follows GuildContent.
				labelMessage.text = MenuUtility.GetText("C_MENU_GUILD_CREATE_DIALOG_INPUT_TITLE" , GuildContent.GuildNameLengthMax );
				//文章の幅を拡張
				labelMessage.SetFontWH(45, 50);
				// Recalculates the label size right after the font change so that the layout below
				// uses the new width and height.
				labelMessage.RenewWH();
				labelTextDisp.SetFontWH(45, 50);
				
				textBox.Init(InputTextBox.InputType.GuildName);
				windowHeight = GUILD_NAME_GUILD_TITLE_H;

				break;
			// ギルド称号.
			case DispType.GuildTitle:
				labelMessage.text = MenuUtility.GetText("C_MENU_GUILD_SETTING_COMMON_INPUT_GUILD_TITLE", GuildContent.GuildGuildTitleLengthMax);
				textBox.Init(InputTextBox.InputType.GuildTitle);

				labelTextDisp.SetFontWH(45, 50);
				windowHeight = GUILD_NAME_GUILD_TITLE_H;

				//入力空可
				isInputNullEnable = true;
				// GuildTitle is the only type where an empty entry counts as valid input.
				break;
			// An unknown type only logs an error; the caption and text box keep whatever they held
			// before, but the window is still sized to the 280 default.
			default:
				Debug.LogError("No Support Type:" + type);
				break;
		}

		// Clearing the text here means a reused dialog never shows input left over from an earlier
		// Init.
		textBox.SetText( string.Empty );

		//------------------------------------------
		//ウインドウサイズの更新
		//------------------------------------------

		window.Height = windowHeight;


		//文章
		float posY = windowHeight/2 - 70;
		// Positions are derived from the window height with integer division: for 280 the caption
		// sits at 140 - 70 = 70, and for 320 at 160 - 70 = 90.
		MenuUtility.SetLocalPositionY( labelMessage.gameObject, posY );

		//入力ボックス
		posY = 10;
		MenuUtility.SetLocalPositionY( groupBox, posY );

		//ボタン
		posY = -windowHeight/2 + 50;
		// The buttons sit 50 units above the bottom edge: -90 for a 280 window and -110 for a 320
		// window. The input box stays fixed at 10 in both cases.
		MenuUtility.SetLocalPositionY( groupButton, posY );

		_Log.W("MenuInputDialog.Init() E");
	}

	//------------------------------------------------------------------------------
	// 更新(Unity関数).
	//------------------------------------------------------------------------------
	private void Update()
	{
		// Does nothing until the tween object is active, so the button state is only refreshed
		// while the dialog can be seen.
		if( !tween.gameObject.activeSelf )return;

		bool enable = true;

		//入力文字数
		if(isInputNullEnable == false)
		{
			// With empty input not allowed, the first button is enabled only once at least one
			// character is in the box; for example, 0 characters disables it and 1 enables it.
			enable = textBox.GetCharaNum() > 0;
		}

		MenuUtility.ButtonSpriteEnable( spriteButton1, enable );
	}

	//------------------------------------------------------------------------------
	// 表示リクエスト.
	//------------------------------------------------------------------------------
	public void ReqDispIn()					{ ReqDisp( true ); }				// 表示リクエスト.
	public void ReqDispIn(float addDelay)	{ ReqDisp( true , addDelay ); }		// 表示リクエスト.
	public void ReqDispOut()				{ ReqDisp( false ); }				// 表示リクエスト.
	public void ReqDispOut(float addDelay)	{ ReqDisp( false , addDelay ); }	// 表示リクエスト.
	public void ReqDisp( bool blIn )		{ ReqDisp( blIn , 0.0f ); }			// 表示リクエスト.
	/// <summary>
	/// Every ReqDispIn and ReqDispOut overload ends up here, and a missing delay is passed as 0.
	/// </summary>
	public void ReqDisp( bool blIn, float addDelay )
	{
		tween.ReqDisp( blIn , addDelay );
		
		if( blIn )
		{
			// The keyboard is opened as soon as the show is requested, without waiting for the
			// tween to finish; the caption size is then refreshed.
			OpenKeyboard();
	
			//文章の幅を更新
			labelMessage.RenewWH();
		}
	}

	//------------------------------------------------------------------------------
	// 表示終了を返す.
	//------------------------------------------------------------------------------
	public bool IsDispInEnd(){ return( tween.IsDispInEnd() ); }
	
	//------------------------------------------------------------------------------
	// 出現終了を返す.
	//------------------------------------------------------------------------------
	public bool IsDispOutEnd(){ return( tween.IsDispOutEnd() ); }

	//------------------------------------------------------------------------------
	// キーボードオープン.
	//------------------------------------------------------------------------------
	private void OpenKeyboard()
	{
		// 入力ボックスにカーソルを合わせてキーボードを開く.
		textBox.OpenKeyboard();
	}

	//------------------------------------------------------------------------------
	// 表示タイプ取得.
	//------------------------------------------------------------------------------
	internal DispType GetInputType()
	{
		return( nowDispType );
	}

	//------------------------------------------------------------------------------
	// 入力文字取得.
	//------------------------------------------------------------------------------
	internal string GetNowValue()
	{
		return( textBox.GetText() );
	}

	//------------------------------------------------------------------------------
	// 入力文字設定.
	//------------------------------------------------------------------------------
	internal void SetText( string text )
	{
		textBox.SetText( text );
	}

	//------------------------------------------------------------------------------
	// キーボードタイプ取得.
	//------------------------------------------------------------------------------
	internal UIInput.KeyboardType GetKeyboardType()
	{
		return ( textBox.GetKyeboardType() );
	}

	//------------------------------------------------------------------------------
	// 入力ボックスがクリックされた時.
	//------------------------------------------------------------------------------
	internal void OnClickBox()
	{
		_Log.W("MenuInputDialog.OnClickBox() S");

		// キーボードオープン.
		OpenKeyboard();
		
		_Log.W("MenuInputDialog.OnClickBox() E");
	}
	
	//------------------------------------------------------------------------------
	// 入力確定.
	//------------------------------------------------------------------------------
	internal void OnSubmit( string inputString )
	{
		_Log.W("MenuInputDialog.OnSubmit() S");

		_Log.W("MenuInputDialog.OnSubmit() E");
	}
	
	//------------------------------------------------------------------------------
	// ボタンクリック.
	//------------------------------------------------------------------------------
	internal void OnClickButton1()
	{
		//呼び出し先にいるオブジェクトのメソッド呼び出し
		result = Result.Button1;
		// The message name "OnClickMenuInputDialogButton1" must match a method on a component of
		// the target object, or the call finds no receiver.
		if( clickEventTarget != null )
		{
			clickEventTarget.SendMessage( "OnClickMenuInputDialogButton1", this );
		}
	}
	/// <summary>
	/// Mirrors OnClickButton1, but stores Button2 and sends "OnClickMenuInputDialogButton2"
	/// instead.
	/// </summary>
	internal void OnClickButton2()
	{
		//呼び出し先にいるオブジェクトのメソッド呼び出し
		result = Result.Button2;
		if( clickEventTarget != null )
		{
			clickEventTarget.SendMessage( "OnClickMenuInputDialogButton2", this );
		}
	}
}
