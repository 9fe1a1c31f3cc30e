/*
 * Runs the home overlay, which holds three submenus (HOME, OTHER, MAP) in menuList, plus a return
 * button, a menu button with lockable input, and a fade player. Create loads the prefab through
 * ExternalResourceManager and hands an instance parented under the caller to onComplete, or null
 * on failure. Start registers the menus, waits for the home menu, runs ContentAllSetter.Setup,
 * hides everything and sets isStart. Callers then use StartMenu, ChangeMenu and OnReturn, which
 * track the current and previous menu. The lock/unlock pairs record the collider state in
 * LOCK_STATE so that unlocking restores it. fadeIn and fadeOut wait until fadeEnd is called.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



[System.Serializable]
sealed class HomeAdditionalContent : AdditionalContentAdapterForNGUI
{
	/* SerializeField定義 */
	[ImplAttribute][SerializeField] HomeContentHomeMenu mHomeMenu;
	[ImplAttribute][SerializeField] HomeContentOtherMenu mOtherMenu;
	[ImplAttribute][SerializeField] HomeContentMapMenu mMapMenu;
	[ImplAttribute][SerializeField] GameObject mMenuButton;
	[ImplAttribute][SerializeField] TweenPosButton mReturnButton;
	[ImplAttribute][SerializeField] internal ContentAllSetter mContentAllSetter;
	[ImplAttribute][SerializeField] internal UIPlayTween mFadePlayer;
	[ImplAttribute][SerializeField] internal BoxCollider mMaskCollider;
	[ImplAttribute][SerializeField] internal GameObject mSkipButton;
	[ImplAttribute][SerializeField] internal UIAtlas mAtlas;//background用
	[SerializeField, ImplAttribute] internal HomeCameraController cameraController;//背景スクロール制御用

	[SerializeField]
	internal UIPanel panelRoot = null;

	/// <summary>
	/// menuList is filled in Start, so ChangeMenu must run after it. menu is the shown menu and
	/// starts as HOME, the enum's default first member.
	/// </summary>
	Dictionary<MENU, GameObject> menuList = new Dictionary<MENU, GameObject>();
	MENU menu;
	List<GameObject> moveObjList;


	//--------------------------
	// メニュー名称
	//--------------------------
	internal enum MENU
	{
		HOME,
		OTHER,
		MAP,
		NONE,
	}


	//--------------------------
	// ロック状態
	//--------------------------
	internal enum LOCK_STATE
	{
		NON,			// ロックしていない
		LOCK,			// ロック無効だが有効状態に戻せるよ
		LOCK_AND_DISABLE,// ロック無効で無効状態
	}
	/// <summary>
	/// Both start as NON, meaning not locked.
	/// </summary>
	LOCK_STATE mMenuButtonLockState;
	LOCK_STATE mReturnButtonLockState;
	internal TweenPosButton returnButton { get { return mReturnButton; } }



	//----
	bool mFadeEnd;
	/// <summary>
	/// Invoked by OnMaskClick and OnSkipClick only when assigned.
	/// </summary>
	internal Action OnMaskClickCallBack;
	internal Action OnSkipButtonCallBack;

	/// <summary>
	/// Set true by OnReturn and cleared by ChangeMenu.
	/// </summary>
	public bool returnFlag
	{
		get;
		private set;
	}

	internal bool isOverlay
	{
		get;
		set;
	}


	//***************************************
	// 外部からダウンロードDLアセットバンドル時.
	//***************************************
	internal static void Create( MonoBehaviour parent, Action<HomeAdditionalContent> onComplete )
	{
		string path = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContent";

		string editorPath = path;
		// packPath is the directory of path joined to its file name with "/".
		string packPath = System.IO.Path.GetDirectoryName( editorPath );
		string fileName = System.IO.Path.GetFileName( path );
		packPath += "/" + fileName;

		Debug.Log ("**[S]editorPath=" + editorPath);
		Debug.Log ("**[S]packPath=" + packPath);
		Debug.Log ("**[S]fileName=" + fileName);

		// The load runs on the parent's coroutine and is not awaited here; results arrive only
		// through onComplete.
		parent.StartCoroutine(
			ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContent>(
				packPath,
				delegate(HomeAdditionalContent _asset) {
				if( _asset == null ) {
					Debug.LogError( "HomeAdditionalContent#LoadAsset 指定ファイルが見つかりません。path=" + path + " type=HomeAdditionalContent" );
					onComplete( null );
					return;
				}			
				onComplete( Utility.Instantiate<HomeAdditionalContent>( parent.gameObject, _asset.gameObject ) );
				},
				false, true
			)
		);
	}



	protected override void Awake()
	{
		base.Awake();

		// Defaults to opening HOME directly; StartMenu reads this flag.
		IsMenuToEachContentBefor = false;

		this.isOverlay = true;
		menuPrev = MENU.NONE;
	}



	/// <summary>
	/// 下にあるコンテンツを操作制御をするかを操作する
	/// </summary>
	public override bool LowerControl
	{
		get { return true; }
	}

	protected override IEnumerator Start()
	{
		yield return base.Start();

		// Passes the button's current x and a y of minus half the screen height.
		returnButton.Init( new Vector2( returnButton.transform.localPosition.x, -Screen.height * 0.5f ) );

		// Menuを登録する.
		menuList.Add( MENU.HOME,			mHomeMenu.gameObject );
		menuList.Add( MENU.OTHER,			mOtherMenu.gameObject );
		menuList.Add( MENU.MAP,				mMapMenu.gameObject );

		// The home menu must be started before Setup runs and the menus are hidden.
		while( mHomeMenu.isStart == false ) { yield return null; }
		mContentAllSetter.Setup( false );

		foreach( GameObject obj in menuList.Values ) {
			obj.SetActive( false );
		}

		returnButton.gameObject.SetActive( false );

		isStart = true;
	}

	internal bool isStart
	{
		get;
		private set;
	}



	internal void StartMenu()
	{
		if( IsMenuToEachContentBefor == false )
		{
			// In this branch menu is not assigned and keeps its previous value.
			mHomeMenu.gameObject.SetActive( true );
			mHomeMenu.OnMove( true );
		}
		else
		{
			// Opens OTHER first and records it as current, then also shows HOME with its
			// open-menu-button step skipped.
			mOtherMenu.gameObject.SetActive( true );
			mOtherMenu.OnMove( true );

			menu = MENU.OTHER;

			mHomeMenu.gameObject.SetActive( true );
			mHomeMenu.isSkipOpenMenuButton = true;
			mHomeMenu.OnMove( true );
		}
		menuPrev = MENU.NONE;
	}

	internal void EndMenu()
	{
		mHomeMenu.OnMove( false );
	}

	internal bool IsMoveEnd()
	{
		return( mHomeMenu.IsMoveEnd() );
	}
	public bool IsMenuToEachContentBefor { get; set; }
	public MENU menuPrev { get; set; }

	internal void PreChangeMenu( MENU newMenuNo )
	{
		switch( newMenuNo ) {
		case MENU.MAP:
			mMapMenu.Init( this );
			break;
		default:
			break;
		}
	}

	internal void ChangeMenu( MENU newMenuNo )
	{
		// Only the HOME to OTHER move keeps the old menu visible underneath, with the return
		// button slid in and locked; any other move hides the current menu. For example, HOME to
		// MAP hides HOME, shows MAP and sets menuPrev to HOME. MENU.NONE has no entry in menuList,
		// so it cannot be used as a target.
		bool overlayUpdate = false;

		switch( newMenuNo ) {
		case MENU.OTHER:
			if( menu == MENU.HOME ) {
				returnButton.OnMove( true, 0.0f );// 今の所は、HOMEメニューからOTHERメニューへ遷移する場合のみ代替え画像だし.
				LockReturnButton();
				overlayUpdate = true;
			}
			break;
		default:
			break;
		}

		if( overlayUpdate == false ) {
			menuList[ menu ].SetActive( false );
		}

		menuPrev = menu;

		GameObject obj = menuList[ newMenuNo ];
		obj.SetActive( true );
		// The new menu's OnMove(true) is reached by SendMessage because the three menus have
		// different component types.
		obj.SendMessage ("OnMove", true);

		menu = newMenuNo;

		returnFlag = false;
	}

	internal void DownMenuRedraw()
	{
		mHomeMenu.DownMenuRedraw();
	}


	void OnReturn()
	{
		// Only OTHER reacts: its menu and the return button slide out and the return button is
		// locked. menu itself is not changed here.
		returnFlag = true;

		switch( menu ) {
		case MENU.OTHER:
			mOtherMenu.OnMove( false );
			returnButton.OnMove( false, 0.0f );
			LockReturnButton();
			break;
		default:
			break;
		}
	}



	void OnMaskClick()
	{
		if( OnMaskClickCallBack != null ) {
			OnMaskClickCallBack();
		}
	}



	void OnSkipClick()
	{
		if( OnSkipButtonCallBack != null ) {
			OnSkipButtonCallBack();
		}
	}



	internal HomeContentHomeMenu GetRightMenu()
	{
		return( mHomeMenu );
	}



	internal void DisableMenuButton()
	{
		GameObject target = mMenuButton;
		// When the button is locked, the state is set so that unlocking leaves it disabled.
		target.GetComponent<BoxCollider>().enabled = false;
		if( mMenuButtonLockState == LOCK_STATE.LOCK )
			mMenuButtonLockState = LOCK_STATE.LOCK_AND_DISABLE;

		UISprite sprite = target.transform.GetComponentInChildren<UISprite>();
		if( sprite != null ) { sprite.color = Color.gray; }
	}



	internal void EnableMenuButton()
	{
		GameObject target = mMenuButton;
		// While the button is locked, the collider stays off and the enabled state is only
		// recorded for the unlock. The sprite turns white in every case.
		if( mMenuButtonLockState == LOCK_STATE.NON )
			target.GetComponent<BoxCollider>().enabled = true;
		if( mMenuButtonLockState == LOCK_STATE.LOCK_AND_DISABLE )
			mMenuButtonLockState = LOCK_STATE.LOCK;

		UISprite sprite = target.transform.GetComponentInChildren<UISprite>();
		if( sprite != null ) { sprite.color = Color.white; }
	}



	internal void LockMenuButton()
	{
		GameObject target = mMenuButton;
		// The first lock records whether the collider was on (LOCK) or off (LOCK_AND_DISABLE);
		// repeated locks keep that first record. The collider is turned off every time.
		if( mMenuButtonLockState == LOCK_STATE.NON )
		{
			bool isEnable = target.GetComponent<BoxCollider>().enabled;
			if( isEnable ) mMenuButtonLockState = LOCK_STATE.LOCK;
			else mMenuButtonLockState = LOCK_STATE.LOCK_AND_DISABLE;
		}
		target.GetComponent<BoxCollider>().enabled = false;
	}



	internal bool UnlockMenuButton( GameObject obj )
	{
		// obj's first child must be the menu button, otherwise it returns false with nothing
		// changed. obj needs at least one child. From state NON the collider is left as it is.
		Transform tf = obj.transform.GetChild( 0 );
		if( tf != null && tf.gameObject != mMenuButton ) return false;

		BoxCollider boc = mMenuButton.GetComponent<BoxCollider>();
		if( mMenuButtonLockState == LOCK_STATE.LOCK )
		{
			boc.enabled = true;
		}
		else if( mMenuButtonLockState == LOCK_STATE.LOCK_AND_DISABLE )
		{
			boc.enabled = false;
		}

		mMenuButtonLockState = LOCK_STATE.NON;
		return true;
	}

	internal void LockReturnButton()
	{
		// The collider sits on the return button's first child.
		GameObject target = mReturnButton.transform.GetChild( 0 ).gameObject;//bg

		if( mReturnButtonLockState == LOCK_STATE.NON )
		{
			bool isEnable = target.GetComponent<BoxCollider>().enabled;
			if( isEnable ) mReturnButtonLockState = LOCK_STATE.LOCK;
			else mReturnButtonLockState = LOCK_STATE.LOCK_AND_DISABLE;
		}
		target.GetComponent<BoxCollider>().enabled = false;
	}



	/// <summary>
	/// Same restore rules as UnlockMenuButton, with no object check, so it always returns true.
	/// </summary>
	internal bool UnlockReturnButton()
	{
		BoxCollider boc = mReturnButton.transform.GetChild( 0 ).gameObject.GetComponent<BoxCollider>();
		if( mReturnButtonLockState == LOCK_STATE.LOCK )
		{
			boc.enabled = true;
		}
		else if( mReturnButtonLockState == LOCK_STATE.LOCK_AND_DISABLE )
		{
			boc.enabled = false;
		}

		mReturnButtonLockState = LOCK_STATE.NON;
		return true;
	}



	internal void EnableRightMenuAll()
	{
		mHomeMenu.EnableRightMenuAll();
	}



	internal IEnumerator fadeIn()
	{
		// The flag is cleared before playing. The loop exits only when fadeEnd() is called, so
		// without that call the coroutine never finishes.
		mFadeEnd = false;
		mFadePlayer.gameObject.SetActive( true );
		mFadePlayer.enabled = true;
		mFadePlayer.Play( true );
		while( mFadeEnd == false )
		{
			yield return null;
		}
	}



	internal IEnumerator fadeOut()
	{
		mFadeEnd = false;
		mFadePlayer.gameObject.SetActive( true );
		mFadePlayer.enabled = true;
		// Plays the same tween in reverse.
		mFadePlayer.Play( false );
		while( mFadeEnd == false )
		{
			yield return null;
		}
	}



	public void fadeEnd()
	{
		// Releases whichever fade coroutine is waiting.
		mFadeEnd = true;
	}
}
