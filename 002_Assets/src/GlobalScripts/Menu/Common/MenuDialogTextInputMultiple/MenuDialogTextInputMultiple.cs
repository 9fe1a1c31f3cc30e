/*
 * Shows a multi-line text input dialog for guild texts, with a remaining-character counter and a
 * submit button. The button is disabled when the text is over the limit or, depending on the box's
 * IsEnableSpace, empty. Init sets up the InputTextBox for the chosen type, clears it and sets the
 * button sprite. While the tween object is active, Update refreshes the counter and button state,
 * and LateUpdate re-sets the scroll bar when its size changes. The button handlers only record
 * result; callers poll IsEnd, read GetText and call ResultReset to wait again.
 */
using UnityEngine;
using System;

[System.Serializable]
internal sealed class MenuDialogTextInputMultiple : MonoBehaviour, IMenuDisp
{
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuDialogTextInputMultiple/MenuDialogTextInputMultiple" ;

	//-------------------------------------------
	//	参照用画面部品
	//-------------------------------------------
	[SerializeField]
	private MenuTween			tween;						// ダイアログ画像

	[SerializeField]
	private UIDraggablePanel	draggablePanel;				// スクロールパネル

	[SerializeField]
	private UILabel				labelInfo;					// 入力文字数

	[SerializeField]
	private UISprite			spriteButton1;				// ボタン1

	[SerializeField]
	private InputTextBox		textBox;					// 入力ウィジェット

	// ダイアログ処理状態
	internal enum Result
	{
		None,
		Button1,
		Button2,
		Max
	};
	/// <summary>
	/// None until a button is pressed; Init and ResultReset put it back to None.
	/// </summary>
	Result result = Result.None;

	internal enum DispType
	{
		GuildMeeting,
		GuildKnowledge,
		GuildIntroduction,

		Max
	}

	/// <summary>
	/// 結果を取得
	/// </summary>
	internal Result GetResult()
	{
		return this.result;
	}

	/// リクエストして完了した？
	internal bool IsEnd()
	{
		if( this.result == Result.None ) {
			return false;
		}
		return true;
	}
	
	internal string GetText()
	{
		return textBox.GetText();
	}
	internal void SetText( string text )
	{
		textBox.SetText(text);
	}

	/// <summary>
	/// Scroll bar size seen in the previous LateUpdate, used to detect a change between frames.
	/// </summary>
	private float barSizeBak = 0;
	private readonly int InputWrapWidth = 530;

	//-------------------------------------------
	// ウィンドウを作成して初期化する
	internal static MenuDialogTextInputMultiple Create( GameObject parent )
	{
		var instance = MenuUtility.CreateFromPrefab< MenuDialogTextInputMultiple >( parent , PREFAB_NAME );

		return instance;
	}

	internal void Init( DispType type )
	{
		_Log.W("MenuDialogTextInputMultiple.Init() S type:" + type);
		
		this.result = Result.None;
		this.barSizeBak = 0;

		// Every type uses "ButtonDeside" except GuildMeeting, which switches to "ButtonSend". A
		// DispType outside the three cases skips textBox.Init.
		string buttonName = "ButtonDeside";

		switch(type)
		{
		case DispType.GuildMeeting:
			textBox.Init(InputTextBox.InputType.MeetingComment);
			buttonName = "ButtonSend";
			break;
		case DispType.GuildKnowledge:
			textBox.Init(InputTextBox.InputType.GuildKnowledge);
			break;
		case DispType.GuildIntroduction:
			textBox.Init(InputTextBox.InputType.GuildIntroduction);
			break;
		}

		MenuUtility.ChangeSpriteTexture( this.spriteButton1 , buttonName );

		// 折り返し幅を設定
		textBox.SetWrapWidth(InputWrapWidth);

		// テキスト消去
		textBox.SetText(string.Empty);

		textBox.UpdateText();

		RenewInputCharaNum();
		
		this.gameObject.SetActive(true);

		_Log.W("MenuDialogTextInputMultiple.Init() E");
	}
	
	/// 更新
	void Update()
	{
		if( !this.tween.gameObject.activeSelf ) {
			return;
		}
		RenewInputCharaNum();
	}

	void LateUpdate()
	{
		if ( textBox != null )
		{
			float diff = draggablePanel.verticalScrollBar.barSize;
			// Acts only when the bar size has moved by more than 0.1 since the last frame. The
			// final value is 1 when the panel should move vertically and 0 otherwise. barSizeBak
			// is updated every frame either way.
			if ( Math.Abs(diff - barSizeBak) > 0.1 )
			{
				float prevPos = 0;
				if ( this.draggablePanel.shouldMoveVertically )
					prevPos = 1;

				// 0.5→前回の位置に移動〜4以下で一瞬最上段へ移動する挙動を利用
				draggablePanel.verticalScrollBar.value = 0.5f;
				draggablePanel.verticalScrollBar.value = prevPos;
			}
			barSizeBak = diff;
		}
	}

	/// 出現リクエスト
	public void ReqDispIn()
	{
		this.ReqDisp( true );
	}
	
	public void ReqDispIn( float addDelay )
	{
		this.ReqDisp( true , addDelay );
	}
	
	/// 消滅リクエスト
	public void ReqDispOut()
	{
		this.ReqDisp( false );
	}
	
	public void ReqDispOut( float addDelay )
	{
		this.ReqDisp( false , addDelay );
	}
	
	public void ReqDisp( bool blIn )
	{
		this.ReqDisp( blIn , 0 );
	}
	
	public void ReqDisp( bool blIn , float addDelay )
	{
		this.tween.ReqDisp( blIn , addDelay );
	}
	
	/// 出現開始？
	public bool IsDispInEnd()
	{
		return this.tween.IsDispInEnd();
	}
	
	/// 消滅完了？
	public bool IsDispOutEnd()
	{
		return this.tween.IsDispOutEnd();
	}
	
	//-------------------------------------------

	// 入力文字数から入力可能文字数を算出する
	private void RenewInputCharaNum()
	{
		int chara_num = textBox.GetCharaNum();
		int chara_max = textBox.DispMaxChars;
		// For example, a maximum of 200 with 205 characters typed gives -5, which is shown in red
		// and disables the button.
		int limit_chara = chara_max - chara_num;
		
		string limitzan = string.Empty + limit_chara;
		if (limit_chara < 0) { // 入力可能文字数オーバー
			limitzan = MenuUtility.TextColorRed + limitzan;
		}
		labelInfo.text = MenuUtility.GetText( "C_MENU_MAIL_DIALOG_CREATE_INFO" , limitzan );
		
		bool enableButton = true;
		if (limit_chara < 0) {
			// 入力オーバー
			enableButton = false;
		} else if ( !textBox.IsEnableSpace && 0 == chara_num) { // 入力なし
			enableButton = false;
		}
		MenuUtility.ButtonSpriteEnable(spriteButton1, enableButton);
	}
	
	// 結果のリセット
	internal void ResultReset()
	{
		this.result = Result.None;
	}

	// --------------------------------------------------------------
	// コールバック処理
	// --------------------------------------------------------------

	internal void OnMenuTweenEndIn()
	{
		_Log.W( "MenuDialogTextInputMultiple.OnMenuTweenEndIn() S" );
		// Opens the text box's keyboard; OnClickBox does the same when the box is tapped.
		textBox.OpenKeyboard();
		_Log.W( "MenuDialogTextInputMultiple.OnMenuTweenEndIn() E" );
	}

	// ボタンをおしたとき
	internal void OnClickBox()
	{
		_Log.W("MenuDialogTextInputMultiple.OnClickBox() S");

		textBox.OpenKeyboard();

		_Log.W("MenuDialogTextInputMultiple.OnClickBox() E");
	}

	internal void OnSubmit( string inputString )
	{
		_Log.W( "MenuDialogTextInputMultiple.OnSubmit() S" );

		_Log.W( "MenuDialogTextInputMultiple.OnSubmit() E" );
	}

	// ボタンをおしたとき
	internal void OnClickButton1()
	{
		// Only records the choice; hiding the dialog and reading the text are left to the caller.
		this.result = Result.Button1;
	}

	// ボタンをおしたとき
	internal void OnClickButton2()
	{
		this.result = Result.Button2;
	}

	//-------------------------------------------
}
