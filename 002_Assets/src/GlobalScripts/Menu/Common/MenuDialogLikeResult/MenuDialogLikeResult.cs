/*
 * Shows a two-sided result dialog that compares the player's like points with another user's:
 * class, friend and bond points with their bonuses, plus team, friend and level-up badge icons.
 * Create instantiates the prefab under a parent and fills it through Init. The RunDisp coroutine
 * then drives the dialog: it locks input, plays the show tween, gives control back, polls status
 * until OnClickButtonOk sets End, and plays the hide tween. The status field is the only link
 * between the button handler and the coroutine, and Init puts it back to Exec.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
internal sealed class MenuDialogLikeResult : MonoBehaviour, IMenuDisp
{
	/// <summary>
	/// Resource path that Create hands to MenuUtility.CreateFromPrefab.
	/// </summary>
	internal static readonly string PREFAB_NAME =  "Menu/Common/MenuDialogLikeResult/MenuDialogLikeResult" ;
	[SerializeField]
	private MenuTween		menuTween;				// キーデータ

	[SerializeField]
	private UILabel			labelTitle;				// 表題
	//	自分の結果
	[SerializeField]
	private UILabel			labelMyName;	 		// ユーザ名
	[SerializeField]
	private MenuNumberSprite numberMyCPointPoint;	// クラスの気持ち(ポイント)
	[SerializeField]
	private MenuNumberSprite numberMyCPointBonus;	// クラスの気持ち(ボーナス)
	[SerializeField]
	private MenuNumberSprite numberMyFPointPoint;	// フレンドの気持ち(ポイント)
	[SerializeField]
	private MenuNumberSprite numberMyFPointBonus;	// フレンドの気持ち(ボーナス)
	[SerializeField]
	private MenuNumberSprite numberMyBPointPoint;	// ボンドの気持ち　(ポイント)
	[SerializeField]
	private MenuNumberSprite numberMyBPointBonus;	// ボンドの気持ち　(ボーナス)

	[SerializeField]
	private UISprite		spriteMyIconTeam;		// チームアイコン
	[SerializeField]
	private UISprite		spriteMyIconFriend;		// フレンドアイコン
	[SerializeField]
	private UISprite		spriteMyIconLv;			// LVUPアイコン

	//	相手の結果
	[SerializeField]
	private UILabel			labelYouName;	 		// ユーザ名
	[SerializeField]
	private MenuNumberSprite numberYouCPointPoint;	// クラスの気持ち(ポイント)
	[SerializeField]
	private MenuNumberSprite numberYouCPointBonus;	// クラスの気持ち(ボーナス)
	[SerializeField]
	private MenuNumberSprite numberYouFPointPoint;	// フレンドの気持ち(ポイント)
	[SerializeField]
	private MenuNumberSprite numberYouFPointBonus;	// フレンドの気持ち(ボーナス)
	[SerializeField]
	private MenuNumberSprite numberYouBPointPoint;	// ボンドの気持ち　(ポイント)
	[SerializeField]
	private MenuNumberSprite numberYouBPointBonus;	// ボンドの気持ち　(ボーナス)

	[SerializeField]
	private UISprite		spriteYouIconTeam;		// チームアイコン
	[SerializeField]
	private UISprite		spriteYouIconFriend;	// フレンドアイコン
	[SerializeField]
	private UISprite		spriteYouIconLv;		// LVUPアイコン


	// 処理の状態　
	enum Status
	{
		Exec,
		End,
		Max
	};
	/// <summary>
	/// Exec while the dialog waits for the OK button; End is set by OnClickButtonOk and is what
	/// releases RunDisp's wait loop. Max is never assigned in this class.
	/// </summary>
	Status status	= Status.Exec;

	/// <summary>
	/// A null parent falls back to the current menu content's panelRoot; with no current content,
	/// null is still passed to CreateFromPrefab. Init runs only when an instance came back, so a
	/// null return means nothing was set up.
	/// </summary>
	internal static MenuDialogLikeResult Create( GameObject parent , FriendLikePointDetailData myLikePointDetail , string youName , FriendLikePointDetailData youLikePointDetail )
	{
		var instance	= (MenuDialogLikeResult)null;
		if( parent == null ) {
			// 親が指定されていなかったら、今表示しているコンテントを親にする
			MenuContentBase menuContent	= MenuUtility.GetNowMenuContent();
			if( menuContent != null ) {
				parent	= menuContent.panelRoot.gameObject;
			}
		}
		instance	= MenuUtility.CreateFromPrefab< MenuDialogLikeResult >( parent , PREFAB_NAME );
		if( instance != null){
			// 初期化
			instance.Init(
				myLikePointDetail,
				youName,
				youLikePointDetail
				);
		}
		return( instance );
	}

	/// <summary>
	/// The input lock is chosen once per call: the current MenuContentBase if there is one,
	/// otherwise the LocalControl flag of the StandardContentAdapter. Control is off during the
	/// show animation, on while waiting for OK, and off again around the hide animation. The
	/// coroutine ends only after the hide tween reports done.
	/// </summary>
	internal static IEnumerator RunDisp( MenuDialogLikeResult dialog )
	{
		_Log.W( "MenuDialogLikeResult.RunDisp() S" );

		MenuContentBase menuContent	= MenuUtility.GetNowMenuContent();
		StandardContentAdapter		content		= ContentManager.NowContent as StandardContentAdapter;
		if( menuContent != null ) {
			menuContent.SetControl( false );
		}	else {
			content.LocalControl	= false;
		}
		// Waits one frame after locking input before the show tween is requested.
		yield return( 0 );

		// 開く
		dialog.ReqDispIn();
		while( !dialog.IsDispInEnd() ) {
			yield return( 0 );
		}
		if( menuContent != null ) {
			menuContent.SetControl( true );
		}	else {
			content.LocalControl	= true;
		}

		// 終了を待つ
		while( dialog.status != Status.End ){
			yield return( 0 );
		}

		// 閉じる
		if( menuContent != null ) {
			menuContent.RetControl();
		}	else {
			content.LocalControl	= false;
		}
		dialog.ReqDispOut();
		while( !dialog.IsDispOutEnd() ) {
			yield return( 0 );
		}
		yield return( 0 );
		// After the hide tween has finished and one more frame has passed, control is handed back
		// through the same route chosen at the start.
		if( menuContent != null ) {
			menuContent.RetControl();
		}	else {
			content.LocalControl	= true;
		}

		_Log.W( "MenuDialogLikeResult.RunDisp() E" );
	}

	// 初期化
	internal void Init(FriendLikePointDetailData myLikePointDetail, string youName, FriendLikePointDetailData youLikePointDetail)
	{
		// Both sides are filled the same way. Values start at zero or false, are copied from the
		// detail record only when it is non-null, and are then always written to the widgets. A
		// null record therefore shows zeros with all three badges hidden.
		_Log.W("MenuDialogLikeResult.Init() S");
		
		// 処理の状態
		status	= Status.Exec;
		
		// 見出し
		labelTitle.text = MenuUtility.GetText("C_MENU_DIALOG_LIKE_RESULT_TITLE");
		

		//	自分の結果
		int myFPointPoint	= 0;
		int myFPointBonus	= 0;
		int myCPointPoint	= 0;
		int myCPointBonus	= 0;
		int myBPointPoint	= 0;
		int myBPointBonus	= 0;
		bool myTeamBonus	= false;
		bool myFriendBonus	= false;
		bool myLevelUp		= false;
		if( myLikePointDetail != null ) {
			// フレンドの気持ち
			myFPointPoint	= myLikePointDetail.friendPointTotal;
			myFPointBonus	= myLikePointDetail.friendPointBonus;
			// クラスの気持ち
			myCPointPoint	= myLikePointDetail.classPointTotal;
			myCPointBonus	= myLikePointDetail.classPointBonus;
			// ボンドの気持ち
			myBPointPoint	= myLikePointDetail.base_bond_point;
			myBPointBonus	= myLikePointDetail.bondPointBonus;

			// Each badge is on when either its friend or its class component is positive; for
			// example, team_friend_point 0 with team_class_point 5 still shows the team icon.
			myTeamBonus		= myLikePointDetail.team_friend_point > 0 || myLikePointDetail.team_class_point > 0 ;
			myFriendBonus	= myLikePointDetail.friend_friend_point > 0 || myLikePointDetail.friend_class_point > 0  ;
			myLevelUp		= myLikePointDetail.level_friend_point > 0 || myLikePointDetail.level_class_point > 0  ;
		}
		{
			labelMyName.text	= MenuUtility.GetText( "C_MENU_DIALOG_LIKE_RESULT_MY_TITLE" );	// 見出し(マイ)
			
			// クラスの気持ち
			numberMyCPointPoint.Value	= myCPointPoint;
			numberMyCPointBonus.Value	= myCPointBonus;
			
			// フレンドの気持ち
			numberMyFPointPoint.Value	= myFPointPoint;
			numberMyFPointBonus.Value	= myFPointBonus;

			// ボンドの気持ち
			numberMyBPointPoint.Value	= myBPointPoint;
			// Only the hide case is handled here; a positive value leaves the widget's active
			// state as it was. The bonus number is set either way.
			if (myBPointPoint <= 0)
				numberMyBPointPoint.gameObject.SetActive(false);
			numberMyBPointBonus.Value	= myBPointBonus;

			// 帯アイコンの設置
			spriteMyIconTeam.gameObject.SetActive( myTeamBonus );
			spriteMyIconFriend.gameObject.SetActive( myFriendBonus );
			spriteMyIconLv.gameObject.SetActive( myLevelUp );
		}

		//	相手の結果
		int youFPointPoint	= 0;
		int youFPointBonus	= 0;
		int youCPointPoint	= 0;
		int youCPointBonus	= 0;
		int youBPointPoint	= 0;
		int youBPointBonus	= 0;
		bool youTeamBonus	= false;
		bool youFriendBonus	= false;
		bool youLevelUp		= false;
		if( youLikePointDetail != null ) {
			// フレンドの気持ち
			youFPointPoint	= youLikePointDetail.friendPointTotal;
			youFPointBonus	= youLikePointDetail.friendPointBonus;
			// クラスの気持ち
			youCPointPoint	= youLikePointDetail.classPointTotal;
			youCPointBonus	= youLikePointDetail.classPointBonus;
			// ボンドの気持ち
			youBPointPoint	= youLikePointDetail.base_bond_point;
			youBPointBonus	= youLikePointDetail.bondPointBonus;

			youTeamBonus	= youLikePointDetail.team_friend_point > 0 || youLikePointDetail.team_class_point > 0;
			youFriendBonus	= youLikePointDetail.friend_friend_point > 0 || youLikePointDetail.friend_class_point > 0  ;
			youLevelUp		= youLikePointDetail.level_friend_point > 0 || youLikePointDetail.level_class_point > 0  ;
		}
		{
			// The opponent heading formats youName into the localized text, while the player's
			// heading takes no argument.
			labelYouName.text	= MenuUtility.GetText( "C_MENU_DIALOG_LIKE_RESULT_YOU_TITLE" , youName );	// 見出し(待ち受け側)
			
			// クラスの気持ち
			numberYouCPointPoint.Value	= youCPointPoint;
			numberYouCPointBonus.Value	= youCPointBonus;
			
			// フレンドの気持ち
			numberYouFPointPoint.Value	= youFPointPoint;
			numberYouFPointBonus.Value	= youFPointBonus;

			// ボンドの気持ち
			numberYouBPointPoint.Value	= youBPointPoint;
			// Same hide-only rule as the player's bond point.
			if (youBPointPoint <= 0)
				numberYouBPointPoint.gameObject.SetActive(false);
			numberYouBPointBonus.Value	= youBPointBonus;


			// 帯アイコンの設置
			spriteYouIconTeam.gameObject.SetActive( youTeamBonus );
			spriteYouIconFriend.gameObject.SetActive( youFriendBonus );
			spriteYouIconLv.gameObject.SetActive( youLevelUp );
		}

		
		// 開始時は、画面外に出す
		menuTween.gameObject.SetActive( false );

		_Log.W("MenuDialogLikeResult.Init() E");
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
	
	/// <summary>
	/// All overloads end here. It reactivates the tween object that Init switched off, then asks
	/// MenuTween to play in or out; the delay argument does not reach the tween request in this
	/// class.
	/// </summary>
	public void ReqDisp( bool blIn , float addDelay )
	{
		this.menuTween.gameObject.SetActive( true );
		
		this.menuTween.ReqDisp( blIn );
	}
	
	/// 出現開始？
	public bool IsDispInEnd()
	{
		return this.menuTween.IsDispInEnd();
	}
	
	/// 消滅完了？
	public bool IsDispOutEnd()
	{
		return this.menuTween.IsDispOutEnd();
	}

	/// <summary>
	/// Puts the tween root at its parent's origin.
	/// </summary>
	internal void SetPosCenter()
	{
		menuTween.transform.localPosition	= Vector3.zero;
	}

	//	********************************
	//	******         いべんと        ******
	//	********************************
	// OKボタンをおしたとき

	internal IEnumerator OnClickButtonOk()
	{
		// Setting End is all this handler does; RunDisp sees it on its next poll and runs the
		// close sequence.
		status	= Status.End;
		yield break;
	}
}
