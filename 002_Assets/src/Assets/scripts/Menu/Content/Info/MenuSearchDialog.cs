/*
 * Shows a friend-search dialog that takes a level, name or ID and enables its search button only
 * when the input fits the chosen search type. Create builds it from a prefab and Init stores the
 * target and search type, builds the caption and sets up the text box. After ReqDispIn shows it
 * and opens the keyboard, Update re-checks the input length each frame. The two buttons record
 * result and send the dialog itself to the target, which reads the search type with GetSearchType
 * and the typed text with GetNowValue.
 */
using UnityEngine;
using System;

//-----------------------------------------------------------
// メニュー用検索ダイアログ
//-----------------------------------------------------------
[Serializable]
internal sealed class MenuSearchDialog : MonoBehaviour , IMenuDisp
{
	//-----------------------------------------------------------
	// 定義.
	//-----------------------------------------------------------
	internal static readonly string PREFAB_NAME = "Menu/Common/MenuSearchDialog/MenuSearchDialog";

	/// <summary>
	/// Public limits for use by other code; this class only checks InputNumMaxId itself.
	/// </summary>
	internal static readonly int InputNumMaxLv = 3;		// 検索入力最大文字数
	/// <summary>
	/// An ID search needs exactly this many characters (12) before searching is allowed.
	/// </summary>
	internal static readonly int InputNumMaxId = 12;	// 検索入力最大文字数（ID）
	
	//-----------------------------------------------------------
	// 変数.
	//-----------------------------------------------------------
	[SerializeField] private MenuTween					tween;				// エフェクトコンポーネント.
	[SerializeField] private UILabel					labelMessage;		// メッセージラベル.
	[SerializeField] private InputTextBox				textBox;			// テキストボックス.
	[SerializeField] private UISprite					spriteButtonSearch;	// 検索ボタンスプライト.
	private FriendSearchType							type;				// 表示タイプ.

	/// <summary>
	/// Indexed by the search type's numeric value minus GlobalDefinition.JOIN_FS_SARTCH_LEVEL, so
	/// the order of entries must follow the order of the FriendSearchType values from that starting
	/// value.
	/// </summary>
	private string[] typeNameKey = {
										"C_MENU_COMMON_LV",
										"C_MENU_COMMON_CLASS",
										"C_MENU_COMMON_NAME",
										"C_MENU_COMMON_ID" , 
										"C_MENU_COMMON_ID" , 
										};	//フレンド検索種類の名前

	/// <summary>
	/// Reset to None by Init, then set by the button handlers before the target is messaged.
	/// </summary>
	internal Result										result;				// リザルト.

	private GameObject									clickEventTarget;	// クリックイベントの対象

	//-----------------------------------------------------------
	// リザルト.
	//-----------------------------------------------------------
	internal enum Result
	{
		None,
		Button1,
		Button2,

		Max
	}
	
	//------------------------------------------------------------------------------
	// 生成.
	//------------------------------------------------------------------------------
	internal static MenuSearchDialog Create(
											GameObject parent	// 親
											)
	{
		MenuSearchDialog dialog = MenuUtility.CreateFromPrefab<MenuSearchDialog>(parent, PREFAB_NAME);
		return dialog;
	}
	
	//------------------------------------------------------------------------------
	// 初期化.
	//------------------------------------------------------------------------------
	internal void Init(
						GameObject			target,		// ターゲット
						FriendSearchType	type		// 表示タイプ
						)
	{
		_Log.W("MenuSearchDialog.Init() S type:" + type);
		
		this.type = type;

		// Resetting here lets the same dialog instance be reused for several searches.
		result		= Result.None;

		this.clickEventTarget = target;

		gameObject.SetActive(true);
	
		//表題を設定
		int nameIndex = (int)type - GlobalDefinition.JOIN_FS_SARTCH_LEVEL;//定数依存

		// The type is turned into an index into typeNameKey, and the caption is built from the
		// localized name found there. A type whose index falls outside the array throws here,
		// before the switch below can log it.
		labelMessage.text = MenuUtility.GetText("C_MENU_FRIENDLIST_PLEASE_SEARCH_HOGE" , MenuUtility.GetText(typeNameKey[nameIndex]));

		// Only Name, Level and IdentificationKey get a matching text box type. Any other type logs
		// an error, but the caption built above is kept.
		switch(this.type)
		{
			// 名前.
			case FriendSearchType.Name:
				textBox.Init(InputTextBox.InputType.SearchName);
				break;
			// レベル.
			case FriendSearchType.Level:
				textBox.Init(InputTextBox.InputType.SearchLevel);
				break;
			// ID.
			case FriendSearchType.IdentificationKey:
				textBox.Init(InputTextBox.InputType.SearchID);
				break;
			default:
				Debug.LogError("No Support Type:" + type);
				break;
		}

		textBox.SetText( string.Empty );

		_Log.W("MenuSearchDialog.Init() E");
	}

	//------------------------------------------------------------------------------
	// 更新(Unity関数).
	//------------------------------------------------------------------------------
	private void Update()
	{
		// Refreshes the button state only while the tween object is active.
		if( !tween.gameObject.activeSelf )return;

		bool enable = false;
		
		//入力した文字数
		int inputCharaNum = textBox.GetCharaNum();

		// IDは入力文字最大数以外受け付けない
		if( this.type == FriendSearchType.IdentificationKey )
		{
			// An ID must be exactly InputNumMaxId long: 11 or 13 characters leave the button
			// disabled, and only 12 enables it.
			enable = (InputNumMaxId == inputCharaNum);
		}
		// それ以外は1文字以上入力された場合
		else
		{
			// Any other search type needs at least one character.
			enable = (0 < inputCharaNum);
		}
		
		// 検索開始ボタンの有効状態を更新.
		MenuUtility.ButtonSpriteEnable(spriteButtonSearch, enable);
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
	/// All display overloads end up here, and showing the dialog also opens the keyboard right
	/// away.
	/// </summary>
	public void ReqDisp( bool blIn, float addDelay )
	{
		tween.ReqDisp( blIn , addDelay );
		
		if( blIn )
		{
			OpenKeyboard();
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
	// 入力タイプ取得.
	//------------------------------------------------------------------------------
	internal FriendSearchType GetSearchType()
	{
		return( type );
	}

	//------------------------------------------------------------------------------
	// 入力文字取得.
	//------------------------------------------------------------------------------
	internal string GetNowValue()
	{
		return (textBox.GetText() );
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
		_Log.W("MenuSearchDialog.OnClickBox() S");

		// キーボードオープン.
		OpenKeyboard();
		
		_Log.W("MenuSearchDialog.OnClickBox() E");
	}
	
	//------------------------------------------------------------------------------
	// 入力確定.
	//------------------------------------------------------------------------------
	internal void OnSubmit( string inputString )
	{
		_Log.W("MenuSearchDialog.OnSubmit() S");

		_Log.W("MenuSearchDialog.OnSubmit() E");
	}
	
	//------------------------------------------------------------------------------
	// ボタンクリック.
	//------------------------------------------------------------------------------
	internal void OnClickButton1()
	{
		// Search start: the target receives "OnClickMenuSearchDialogButton1" with this dialog and
		// can read GetSearchType and GetNowValue.
		result = Result.Button1;
		if( clickEventTarget != null )
		{
			// 検索開始の場合.
			clickEventTarget.SendMessage( "OnClickMenuSearchDialogButton1", this );
		}
	}
	/// <summary>
	/// Cancel: the same pattern as OnClickButton1, but it stores Button2 and sends
	/// "OnClickMenuSearchDialogButton2".
	/// </summary>
	internal void OnClickButton2()
	{
		result = Result.Button2;
		if( clickEventTarget != null )
		{
			// キャンセルの場合.
			clickEventTarget.SendMessage( "OnClickMenuSearchDialogButton2", this );
		}
	}
}
