/*
 * Drives the in-field menu layer: a side menu, a virtual joystick, a fade screen, a map menu built
 * on first use, and two colliders that block input. Several lock channels share the top mask
 * collider, and it turns off only when UnlockButton finds every channel released. Init must run
 * once before the other calls. It raises the top mask so nothing can be tapped until a call such
 * as OnTop releases a channel. The tutorial state limits which side-menu buttons work, and it
 * reaches the map menu both when it changes and when the map menu is first built.
 */
using UnityEngine;
using System.Collections;

public sealed class EvlatroMenu : MonoBehaviour {
	/// <summary>
	/// チュートリアル状態(チュートリアルで利用可能なボタンの状態を作る)
	/// </summary>
	internal enum TutorialState {
		Non,		//メニューを作成していない状態
		Close,		//チュートリアル中のため、操作不可
		Disable,	//チュートリアル中のため、操作不可
		MapOnly,	//「地図」のみ操作可能
		ReturnOnly,	//「帰る」のみ操作可能
		MissionLight,	//「ミッション」のみ操作可能
	}

	/// <summary>
	/// Independent reasons for raising the top mask; NUM sizes topMaskEnableList, so it must stay
	/// last.
	/// </summary>
	internal enum LockChannel
	{
		MENU_IO,
		MAP_MENU_IO,
		JOY_STICK,
		EVENT,
		
		NUM,
	}

	[SerializeField]
	internal EvlatroSideMenu sideMenu;

	[SerializeField]
	internal EvlatroJoystic mJoystic;
	internal EvlatroJoystic joystic { get { return mJoystic; } }
	
	[SerializeField]
	private EvlatroMenuFadeScreen mFadeScreen;
	internal EvlatroMenuFadeScreen fadeScreen { get { return mFadeScreen; } }

	[SerializeField]
	private Collider mMaskCollider;
	internal bool maskColliderEnable {
		get { return mMaskCollider.enabled; }
		set { mMaskCollider.enabled = value; }
	}

	[SerializeField]
	private Collider mMaskColliderTop;
    internal bool topMaskColliderEnable { 
		get { return mMaskColliderTop.enabled; } 
	}

	private TutorialState tutorialState_;
	internal TutorialState tutorialState {
		get { return tutorialState_; }
		set {
			tutorialState_ = value;
			if (tutorialState_ == TutorialState.Disable)	{ sideMenu.SetTutorialState(EvlatroSideMenu.ButtonID.Disable); }
			else if (tutorialState_ == TutorialState.MapOnly)	{ sideMenu.SetTutorialState(EvlatroSideMenu.ButtonID.Map); }
			else if (tutorialState_ == TutorialState.ReturnOnly)	{ sideMenu.SetTutorialState(EvlatroSideMenu.ButtonID.Return); }
			else if (tutorialState_ == TutorialState.MissionLight) { sideMenu.SetTutorialStateLight(EvlatroSideMenu.ButtonID.Mission); }

			//MAP_MENUにステートを設定して状態を作る
			if (mapMenu != null) {
				// The map menu is updated here only if it already exists; OnMapCoroutine applies
				// the same rules when it creates it. The terrace state is only ever switched off
				// here, never back on.
				if (tutorialState_ == TutorialState.MapOnly) {
					mapMenu.SetTutorialState(typeof(TutorialClassroomContent).Name);
				}
				else {
					mapMenu.SetTutorialState(null);
				}
				if (GameManager.CheckFinisTerraceBlockade())
				{
					mapMenu.SetTerraceState(false);
				}
			}

		}
	}

    internal EvlatroMapMenu mapMenu;

    public bool isStart {
		get { return sideMenu.isStart && mFadeScreen.isStart; }
	}

	public bool IsVisibleSideMenu
    {
        get { return sideMenu.Visible; }
    }

    public bool IsVisibleMapMenu
    {
        get { return sideMenu.DispMap; }
    }

    /// <summary>
    /// One flag per LockChannel; true means that channel currently wants the top mask on.
    /// </summary>
    private bool[] topMaskEnableList = new bool[(int)LockChannel.NUM];

	/// <summary>
	/// False only in the Close tutorial state; MenuOut, MenuIn, OnTop, StartEvent and EndEvent then
	/// skip moving the side menu.
	/// </summary>
	private bool isSideMenuControll {
		get { return tutorialState != TutorialState.Close; }
	}

	#region API

	/// <summary>
	/// 初期化(最初の１回だけ呼ぶ)
	/// </summary>
	/// <param name="tutorialState">チュートリアル状態</param>
	internal void Init(TutorialState tutorialState)
	{
		EvlatroContent.Log("EvlatroMenu Init S");

		this.tutorialState = tutorialState;
		//メニューがフェードインしきるまではタップさせない
		mMaskColliderTop.enabled = true;
		mMaskCollider.enabled = false;
		mFadeScreen.gameObject.SetActive(true);
		
		// Clears every channel but leaves the top mask on, so the first UnlockButton call (for
		// example MENU_IO from OnTop) finds no lock left and drops it.
		for (int i = 0; i < topMaskEnableList.Length; ++i) {
			topMaskEnableList[i] = false;
		}
		
		sideMenu.Init();
		mFadeScreen.Init();
		
		EvlatroContent.Log("EvlatroMenu Init E");
	}
	
	/// <summary>
	/// SideMenu表示物のx座標を外にして全ての表示物を隠す
	/// </summary>
	public void SetAllOutPos()
	{
		sideMenu.SetAllOutPos();
		// Alpha 0 hides the joystick at once with no fade; SetAllInPos sets it back to 1.
		joystic.alpha = 0f;
	}

	/// <summary>
	/// SideMenu表示物のx座標を中に戻して全ての表示物を表示する
	/// </summary>
	public void SetAllInPos()
	{
		sideMenu.SetAllInPos();
		joystic.alpha = 1f;
	}

	/// <summary>
	/// 地図メニューを表示する
	/// </summary>
	public void OnMap()
	{
		StartCoroutine(OnMapCoroutine());
	}

	/// <summary>
	/// Builds the map menu on first use, waiting for EvlatroMapMenu.Create to finish, then fades it
	/// in on every call. The callback repeats the tutorial and terrace setup from the tutorialState
	/// setter, because the setter skips the map menu while it is null.
	/// </summary>
	internal IEnumerator OnMapCoroutine() {
		if(mapMenu == null){
			yield return StartCoroutine(EvlatroMapMenu.Create(this, gameObject, delegate(EvlatroMapMenu obj){
				mapMenu = obj;
				mapMenu.Init(this);

				//チュートリアルの地図のみステート
				if (tutorialState == TutorialState.MapOnly) {
					mapMenu.SetTutorialState(typeof(TutorialClassroomContent).Name);
				}

				if (GameManager.CheckFinisTerraceBlockade())
				{
					mapMenu.SetTerraceState(false);
				}
					
			}));
		}
		//fadeInを呼ぶ
		mapMenu.FadeIn();
	}
	
	/// <summary>
	/// メニューを表示する
	/// </summary>
	public void OnTop()
	{
		EvlatroContent.Log("EvlatroMenu OnTop");

		//メニュー非表示ボタンUIが移動しきるまではタップさせない
		if ( isSideMenuControll ) {
			// Both branches release MENU_IO; only the side-menu move depends on the tutorial
			// state.
			sideMenu.MoveIn();
			UnlockButton(LockChannel.MENU_IO);
		}
		else
		{
			UnlockButton(LockChannel.MENU_IO);
		}

		mMaskCollider.enabled = false;
		//バーチャルスティックを出す
		joystic.FadeIn();

        // イベント中はコントローラをアクティブにしない
        EvlatroMenuAdditionalContent content = ContentManager.SearchFromClass(typeof(EvlatroMenuAdditionalContent), true) as EvlatroMenuAdditionalContent;
        // If no EvlatroMenuAdditionalContent is found, character control is left as it is.
        if (content != null)
        {
            content.SetEnableCharactorControll(true);
        }
        
        // 地図より戻って来た時にカメラが動かなくなるバグの修正 （EvlatroGuiCaptureContent.EndDoubleTapで解除）
        EvlatroContent evlatroContent = ContentManager.NowContent as EvlatroContent;
        if (evlatroContent != null)
        {
            evlatroContent.cameraController.UnLock();
        }

	}

	/// <summary>
	/// メニュー非表示ボタンを出す
	/// </summary>
	public void MenuOut()
	{
		if ( isSideMenuControll == false ) { return; }
		sideMenu.MoveOut();
	}

	/// <summary>
	/// メニュー非表示ボタンを消す
	/// </summary>
	public void MenuIn()
	{
		if ( isSideMenuControll == false ) { return; }
		sideMenu.MoveIn();
	}

	public bool IsSideMenuControll {
		get { return isSideMenuControll; }
	}

	/// <summary>
	/// サイドメニューとバーチャルスティックを閉じる
	/// </summary>
	public void StartEvent()
	{
		if ( isSideMenuControll ) { sideMenu.MoveOut(); }
		joystic.FadeOut();

		// Keeps taps blocked until EndEvent releases the EVENT channel, unless another channel
		// still holds the mask.
		LockButton(LockChannel.EVENT);
	}

	/// <summary>
	/// サイドメニューとバーチャルスティックを開く
	/// </summary>
	public void EndEvent()
	{
		// While the map is shown, the side menu and joystick stay hidden; the EVENT lock is
		// released either way.
		if ( IsVisibleMapMenu == false )
        {
		    if ( isSideMenuControll ) { sideMenu.MoveIn(); }
		    joystic.FadeIn();
        }
		UnlockButton(LockChannel.EVENT);
	}

	#endregion


	#region
	//MaskCollider関連

	//モーダルレス禁止
	internal void LockButton(LockChannel channel){
		// Locking any channel turns the top mask on at once.
		topMaskEnableList[(int)channel] = true;
		mMaskColliderTop.enabled = true;
	}

	//モーダルレス解除
	internal void UnlockButton(LockChannel channel){
		topMaskEnableList[(int)channel] = false;
		// Example: after LockButton(EVENT) and LockButton(MENU_IO), UnlockButton(MENU_IO) returns
		// here because EVENT is still true; the mask goes off only once UnlockButton(EVENT) is
		// called.
		foreach(bool value in topMaskEnableList){
			if(value)return;
		}
		mMaskColliderTop.enabled = false;
	}

	#endregion
}
