/*
 * Hosts the quest sub list and runs the transitions around it. Run sizes the bottom band to the
 * screen and plays the fade-out tween. It waits for the fade-out callback, then creates the title
 * counter and background. Next it plays menu-in, switches to the List sub scene and plays fade-in.
 * It then waits until isEnd. RunChangeSubScene is the single path for switching: it hides and ends
 * the current sub screen, activates the next one, then initialises and shows it. Returning
 * switches to Max, which has no sub screen, and then sets isEnd.
 */
using UnityEngine;
using System.Collections;

// メニュー履歴追加コンテンツ
internal sealed class QuestListAdditionalContent : AdditionalContentAdapterForNGUI
{
	// サブシーン一覧
	internal enum SubScene
	{
		// リスト画面
		List,
		// 最大数及び無し状態
		Max,
	}
	
	// プレハブ名
	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/QuestListAdditionalContent/QuestListAdditionalContent";
	
	/////////////////////////////////////////////////
	
	// 再生するPlayTween
	private enum playTweenIndex
	{
		// フェードアウト開始
		StartFadeOut,
		// フェードイン完了
		StartFadeIn,
		// メニューイン開始
		MenuIn,
	}
	
	/// <summary>
	/// Shared with the sub list and the title counter.
	/// </summary>
	[SerializeField]
	internal UIAtlas atlas;
	
	// Rootとなるパネル
	[SerializeField]
	internal UIPanel panelRoot;

	// クエストリストの親オブジェクト
	[SerializeField]
	internal GameObject setUpRoot;

	// サブ画面
	[SerializeField]
	private QuestListAdditionalContentSubList subList;
	
	// 使用するPlayTween
	[SerializeField]
	private GameObject playTweenObject;

	// 下部帯
	[SerializeField]
	private UILabel	bottomLabel;

	/// <summary>
	/// Sized with its partner in Run to half the screen width each.
	/// </summary>
	[SerializeField]
	private UISprite bottomSpriteL;

	[SerializeField]
	private UISprite bottomSpriteR;

	/// <summary>
	/// Active only during RunChangeSubScene.
	/// </summary>
	[SerializeField]
	private GameObject objectFade;
	
	// 画面遷移終了フラグ
	private bool isEnd = false;
	// フェードアウト完了フラグ
	private bool isStartFadeOut = false;
	// フェードイン完了フラグ
	private bool isStartFadeIn = false;
	
	// PlayTween
	private UIPlayTween[] playTween;
	
	/// <summary>
	/// Replaced by MenuBgCreate; any existing background is destroyed first.
	/// </summary>
	internal MenuBg menuBg;
	
	/// <summary>
	/// Created under setUpRoot once; every helper below checks it for null, so they do nothing
	/// before TitleAmountCreate.
	/// </summary>
	private MenuTitleAmount titleAmount;

	/// <summary>
	/// Starts at Max, so the first switch has no current sub screen to hide.
	/// </summary>
	private SubScene				subScene = SubScene.Max;

	/// <summary>
	/// Indexed by (int)subScene; only List (0) has an entry, and Max is filtered out before
	/// indexing.
	/// </summary>
	private MenuTitleAmount.Type[]	menuTitleAmountTypeData = new MenuTitleAmount.Type[]
	{
		MenuTitleAmount.Type.QuestList,
	};

	/// <summary>
	/// The sub list reads NpcId when accepting and GroupId to build its issue list.
	/// </summary>
	internal int NpcId { get; private set; }
	internal int GroupId { get; private set; }
	
	/// <summary>
	/// Refreshes the title counter every frame once it exists.
	/// </summary>
	private void Update() {
		if(titleAmount != null)
		{
			TitleAmountRenew();
		}
	}
	
	//Creates this object, and attaches it to the given parent.
	internal static QuestListAdditionalContent Create()
	{
		return MenuUtility.CreateFromPrefab< QuestListAdditionalContent >( null, PREFAB_NAME );
	}
	
	//Override OnDetach to handle cleaning up this object.
	public override void OnDetach()
	{
		//Make sure this function is called.
		base.OnDetach();
	}
	
	// Adoy用実行
	internal IEnumerator Run(int npcId, int gorupId) {

		//===========================================================
		// offset
		//===========================================================
		bottomLabel.transform.localPosition = new Vector3(-Screen.width/2 + 4,
		                                                  bottomLabel.transform.localPosition.y,
		                                                  bottomLabel.transform.localPosition.z);

		// Integer division: a screen 1280 wide gives each sprite width 640 and places the label at
		// x = -636.
		bottomSpriteL.width = Screen.width/2;
		bottomSpriteR.width = Screen.width/2;
		//===========================================================
		playTween = playTweenObject.GetComponents<UIPlayTween>();
		
		NpcId = npcId;
		GroupId = gorupId;

		yield return 0;
		
		// Menu Fade out
		playTween[(int)playTweenIndex.StartFadeOut].Play(true);
		
		// Fade Out待ち
		while(!isStartFadeOut)
		{
			// Set by the OnStartFadeOutEnd callback; the title counter and background are created
			// only after this.
			yield return 0;
		}
		
		// タイトル付帯情報
		TitleAmountCreate();
		
		// 背景
		MenuBgCreate();

		yield return 0;

		// Menu Fade in
		playTween[(int)playTweenIndex.MenuIn].Play(true);
		
		// 初期サブ画面へ
		yield return StartCoroutine(RunChangeSubScene(SubScene.List));

		yield return 0;
		// Only logs; the flow goes on whatever the group is.
		if( playTween[ (int)playTweenIndex.StartFadeOut ].tweenGroup!=10 )
		{
			Debug.LogError( "bad group" );
		}
		
		// Menu Fade in
		playTween[(int)playTweenIndex.StartFadeIn].Play(true);
		
		// Fade In待ち
		while(!isStartFadeIn)
		{
			// Set by the OnStartFadeInEnd callback.
			yield return 0;
		}

		// Set by OnClickReturnButton after the return switch completes.
		while (!isEnd) {
			yield return 0;
		}
	}

	/// <summary>
	/// Max deactivates the sub list; List activates it.
	/// </summary>
	private void RenewActive()
	{
		//サブ画面のオン、オフ
		subList.gameObject.SetActive( subScene == SubScene.List );
	}

	// サブシーン変更
	private IEnumerator RunChangeSubScene(SubScene nextSubScene) {
		Debug.Log("QuestListAdditionalContent.RunChangeSubScene() S " + subScene + "->" + nextSubScene);

		// Local コントロール切る
		BoxCollider[] colliders = transform.GetComponentsInChildren<BoxCollider>();

		foreach (BoxCollider collider in colliders)
		{
			if(collider.gameObject.name.IndexOf("MaskColider") >= 0)
				continue;

			collider.enabled = false;
		}
	
		// Stays on until the next sub screen has fully slid in.
		objectFade.SetActive(true);

		TitleAmountReqDispOut();
		// Null while subScene is Max, as on the first switch.
		MenuContentSubBase nowMenuSubBase = GetNowSubScene();
		
		if( nowMenuSubBase != null )
		{
			// 消去処理
			nowMenuSubBase.ReqDispOut();
			
			while(!nowMenuSubBase.IsDispOutEnd())
			{
				yield return 0;
			}
			// The sub screen's end routine runs only after it has fully slid out.
			yield return StartCoroutine(nowMenuSubBase.RunEnd() );
		}

		
		// タイトルアイコンアウト待ち
		var tween = TitleAmountGetTween();
		// Null when no title counter exists, and then nothing is awaited.
		if( tween != null )
		{
			while(!tween.IsDispOutEnd())
			{
				yield return 0;
			}
		}
		yield return 0;

		////////////////////////////
		/// 
		/// 次のシーンの初期化
		/// 
		////////////////////////////
		subScene = nextSubScene;
		// The next sub screen is activated before its RunInit, because coroutines started on an
		// inactive object do not run.
		RenewActive();
		
		// Max has no title counter type, so it skips the table lookup.
		if( SubScene.Max != subScene )
		{
			MenuTitleAmount.Type menuTitleAmountType = menuTitleAmountTypeData[(int)subScene];
			if( MenuTitleAmount.Type.Max != menuTitleAmountType )
			{
				TitleAmountChange(menuTitleAmountType);
				TitleAmountReqDispIn();
			}
		}
		
		MenuContentSubBase nextMenuSubBase = GetNowSubScene();
		if( nextMenuSubBase != null )
		{
			// RunInit runs on every entry into a sub screen, before it is asked to slide in.
			yield return StartCoroutine( nextMenuSubBase.RunInit() );

			nextMenuSubBase.ReqDispIn();
			while(!nextMenuSubBase.IsDispInEnd())
			{
				yield return 0;
			}
		}
		yield return 0;
		
		objectFade.SetActive(false);

		// Local コントロール入れる
		colliders = transform.GetComponentsInChildren<BoxCollider>();
		
		foreach (BoxCollider collider in colliders)
		{
			if(collider.gameObject.name.IndexOf("MaskColider") >= 0)
				continue;

			collider.enabled = true;
		}

		Debug.Log("QuestListAdditionalContent.RunChangeSubScene() E");
	}
	
	/// <summary>
	/// Maps the current sub scene to its screen; Max maps to null.
	/// </summary>
	private MenuContentSubBase GetNowSubScene()
	{
		MenuContentSubBase ret = null;
		// 現在のサブ画面により処理を分ける
		if( subScene == SubScene.List )
		{
			ret = subList;
		}
		return ret;
	}
	
	///////////////////////////////////////////
	// 受け取り確認ダイアログ
	///////////////////////////////////////////
	
	private IEnumerator ShowReceiveDialog() {
        Debug.LogError("ShowReceiveDialog is old Function");
		yield break;
	}
	
	////////////////////////////////
	// 以下、共通UI作成
	////////////////////////////////
	
	//-------------------//
	// メニュー背景作成  //
	//-------------------//
	internal void MenuBgCreate( )
	{
		// Destroys any existing background so repeated calls keep only one.
		if( menuBg != null )
		{
			MenuUtility.Destroy(menuBg.gameObject);
		}
		
		menuBg = MenuBg.Create(gameObject);
	}
	
	//-------------------//
	// タイトル右上     //
	//-------------------//
	private void TitleAmountCreate()
	{
		// Created once; Init and a refresh still run on every call.
		if (titleAmount == null)
		{
			titleAmount = MenuTitleAmount.Create( setUpRoot );
		}

		titleAmount.Init(gameObject, atlas);

		TitleAmountRenew( );
	}
	
	//-------------------------//
	// タイトル右上タイプ切替  //
	//-------------------------//
	internal void TitleAmountChange( MenuTitleAmount.Type type )
	{
		if( titleAmount != null ) 
		{
			titleAmount.Change( type );
		}
	}
	
	//-----------------------//
	// タイトル右上再取得    //
	//-----------------------//
	internal void TitleAmountRenew( )
	{
		if( titleAmount != null ) 
		{
			titleAmount.Renew();
		}
	}
	
	//-------------------------//
	//タイトル右上リクエスト  //
	//-------------------------//
	internal void TitleAmountReqDispIn( )
	{
		TitleAmountReqDisp(true);
	}
	
	internal void TitleAmountReqDispOut( )
	{
		TitleAmountReqDisp(false);
	}
	
	internal void TitleAmountReqDisp( bool blIn )
	{
		if( titleAmount != null ) 
		{
			titleAmount.ReqDisp(blIn);
		}
	}
	
	internal MenuTween TitleAmountGetTween()
	{
		MenuTween ret = null;
		if( titleAmount != null ) 
		{
			ret = titleAmount.Tween;
		}
		return ret;
	}
	
	//---------------------------//
	//ADOV PlayTween終了CallBack //
	//---------------------------//
	// CallBackメソッドはpublic
	public void OnStartFadeOutEnd() {
		isStartFadeOut = true;
	}
	
	// CallBackメソッドはpublic
	public void  OnStartFadeInEnd() {
		isStartFadeIn = true;
	}
	
	/////////////////////////////////////////////////
	// GameObjectイベント
	/////////////////////////////////////////////////
	internal IEnumerator OnClickReturnButton()
	{
		// Switching to Max hides and ends the sub list without showing another screen, and only
		// then is Run released.
		yield return StartCoroutine(RunChangeSubScene(SubScene.Max));

		// 画面遷移終了
		isEnd = true;
	}
	
	//-------------------------//
	//ダイアログ Buttonイベント//
	//-------------------------//
	internal void OnClickDialogButton() {
        Debug.LogError("OnClickDialogButton is old Function");
	}
}
