/*
 * Hosts a menu as additional content. Init hides it, initializes the menu with the tutorial state
 * and the camera controller with the owning content, and sets up the child ContentAllSetter
 * components, after which isStart is true. PlayResident shows it again. The other methods toggle
 * input, forward late updates to the camera controller and start the home-return event.
 */
using UnityEngine;

/// <summary>
/// ペリステリウムメニュー AdditionalContent
/// </summary>
internal class EvlatroMenuAdditionalContent : AdditionalContentAdapterForNGUI 
{
	/// <summary>
	/// リソースパス
	/// </summary>
	internal static readonly string	PREFAB_NAME	= "Event/AdditionalContent/EvlatroMenuAdditionalContent/EvlatroMenuAdditionalContent";
	
	[SerializeField]	[ImplAttribute]	private EvlatroMenu		mMenu			= null;				// ※シーンと対をなすので初期化している
	[SerializeField]	[ImplAttribute]	private UIRootEx			mUIRoot			= null;				// ※シーンと対をなすので初期化している
	[SerializeField]	[ImplAttribute]	private UICamera			mUICamera		= null;				// ※シーンと対をなすので初期化している
	[SerializeField]	[ImplAttribute]	private EventCameraController mCameraController	= null;		// ※シーンと対をなすので初期化している
	[SerializeField]	private SceneChangeEvent				homeReturnEvent;
	
	public EvlatroMenu		menu			{ get { return this.mMenu; } }
	/// <summary>
	/// fadeScreen and joystic are read through the menu, so they need mMenu to be assigned.
	/// </summary>
	internal EvlatroMenuFadeScreen fadeScreen	{ get { return menu.fadeScreen; } }
	internal EvlatroJoystic	joystic			{ get { return menu.joystic; } }
	internal UIRootEx			uiRoot			{ get { return this.mUIRoot; } }
	internal UICamera			uiCamera		{ get { return this.mUICamera; } }
	internal EventCameraController cameraController		{ get { return this.mCameraController; } }
	
	public bool					isStart			{ get; private set; }										// 処理開始フラグ
	
	internal bool IsVisibleSideMenu	{ get { return this.mMenu.IsVisibleSideMenu; } }	// 左側のメニュー
	internal bool IsVisibleMapMenu	{ get { return this.mMenu.IsVisibleMapMenu; } }		// マップ
	
	/// <summary>
	/// 自分より下の階層のキー操作を許可するか
	/// </summary>
	public override bool LowerControl
	{
		// Always true, so input may pass to the layers below this one.
		get { return true; }
	}


	/// <summary>
	/// 操作を全て無効化する
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void SetEnableControl( bool enable )
	{
		// Only LocalControl changes here; visibility is handled by Init and PlayResident.
		LocalControl = enable;
	}
	
	
	// << パブリック関数 >>
	
	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init( 
		EvlatroContent content,
		EvlatroMenu.TutorialState state )
	{
		this.LocalVisible	= false;
		
		this.mMenu.Init( state );
		this.cameraController.Init( content );
		
		// The true argument includes inactive children, and each setter gets Setup(false).
		ContentAllSetter[] 	allSetter 	= GetComponentsInChildren<ContentAllSetter>( true );
		foreach( ContentAllSetter setter in allSetter )
		{
			setter.Setup( false );
		}
		
		this.isStart		= true;
	}

	/// <summary>
	/// アドベンチャー後にメニューを再開する
	/// </summary>
	internal void PlayResident( CommonDirFunctionParameter param )
	{
		this.LocalVisible	= true;
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	internal void OnReturn()
	{
		homeReturnEvent.StartEvent();
	}
	
	public void SetEnableCharactorControll( bool enable )
	{
		// Each collider is toggled only when its owner exists, so a missing joystick or camera
		// controller is skipped.
		if( joystic != null )
		{
			joystic.joystic.collider.enabled = enable;
		}
		
		
		if( cameraController != null )
		{
			cameraController.boxCollider.enabled = enable;
		}
	}


	public void ContentLateUpdate()
	{
		cameraController.ContentLateUpdate();
	}
}
