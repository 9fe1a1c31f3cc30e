/*
 * Left-side virtual pad with two states. At rest it sits at an inset corner position with an
 * enlarged hit area. When pressed it jumps to the touch point, and it snaps back on release. Awake
 * uses the parent UIAnchor side to compute the rest position, then stretches the BoxCollider
 * toward the far screen edges. OnPress moves the pad to the touch, restores the original collider
 * and locks the menu's JOY_STICK channel. A release, clearing isCtrl, or Update seeing no input
 * while the pad is out each return it to rest and unlock the channel. Alpha 0.5 means at rest and
 * alpha 1 means moved out, and Update relies on this.
 */
using UnityEngine;

public sealed class JoystickButtonLeft : JoystickButton
{
	// NGUIのAnchorを利用する方向
	private UIAnchor anchor;
	// 隅の位置
	private Vector3 defPadPos;
	// 隅のコライダーサイズ
	private Vector3 defPadColiderSize;
	// 指定した位置から端まで伸ばしたコライダーサイズ
	private Vector3 hitColiderSize;
	/// <summary>
	/// Assigned in Awake. Its size is hitColiderSize at rest and defPadColiderSize while the pad is
	/// held.
	/// </summary>
	internal BoxCollider boxCollider;
	
	// 掴んでるかどうかのプロパティ
	internal override bool isCtrl
	{
		get{
			return base.isCtrl;
		}
		
		set{
			// Only a change to false triggers the reset, so setting false again does not unlock
			// the menu a second time.
			bool isReset = (base.isCtrl != value);
			base.isCtrl = value;
			// ボタンを離したら位置を戻す
			if( isReset && !isCtrl ){
				defPos			 = defPadPos;
				transform.localPosition	 = defPos;
				baseSprite.transform.position = transform.position;
				boxCollider.size	 = hitColiderSize;
				// 色を薄くしとく
				uiImageButton.target.alpha = 0.5f;
				
				// ジョイパッドの座標が戻った時にメニューボタンロックは解除
				EvlatroContent content = ContentManager.NowContent as EvlatroContent;
				if ( content != null ) content.menuContent.menu.UnlockButton(EvlatroMenu.LockChannel.JOY_STICK);
			}
		}
	}
	
	protected override void Awake()
	{
		Debug.Log(EvlatroContent.DEBUG_LOG_HEADER + "JoyStickButtonLeft Awake");

		// uiImageButtonがnullでなかったら
		if ( uiImageButton != null ){
			// OnPress needs the anchor as well, so Awake must have run this branch before any
			// press arrives.
			anchor = NGUITools.FindInParents<UIAnchor>(gameObject);
			// ボタンサイズを画面のサイズに変換
			Vector3 buttonSize = new Vector3(uiImageButton.target.width, uiImageButton.target.height, 1.0f);
			// Half of the on-screen size: the widget size times this object's scale, times 0.5.
			buttonSize.x *= transform.localScale.x * 0.5f;
			buttonSize.y *= transform.localScale.y * 0.5f;
			
			// ボタンの座標を離す距離を計算
			float space = dragLengthMax + unfilledSpace;
			
			// ボタンの座標を離す距離を計算
			Vector3 setPos = Vector3.zero;
			// Offsets are in screen pixels from the anchor's reference point. Center measures from
			// the screen centre. Left and bottom offsets grow from 0, and right and top offsets
			// come back from Screen.width and Screen.height. Plain Left or Right leaves y at 0.
			// For example, BottomLeft with a half-size of 50 and a space of 120 gives (170, 170).
			switch( anchor.side ){
				case UIAnchor.Side.Center:
					setPos = new Vector3(-Screen.width * 0.5f + buttonSize.x + space, -Screen.height * 0.5f + buttonSize.y + space, transform.localPosition.z);
					break;
				case UIAnchor.Side.Left:
				case UIAnchor.Side.BottomLeft:
				case UIAnchor.Side.TopLeft:
					setPos.x = buttonSize.x + space;
					if( anchor.side == UIAnchor.Side.TopLeft || anchor.side == UIAnchor.Side.TopRight )
						setPos.y = Screen.height - (buttonSize.y + space);
					else if( anchor.side == UIAnchor.Side.BottomLeft || anchor.side == UIAnchor.Side.BottomRight )
						setPos.y = buttonSize.y + space;
					break;
				case UIAnchor.Side.Right:
				case UIAnchor.Side.BottomRight:
				case UIAnchor.Side.TopRight:
					setPos.x = Screen.width - (buttonSize.x + space);
					if( anchor.side == UIAnchor.Side.TopLeft || anchor.side == UIAnchor.Side.TopRight )
						setPos.y = Screen.height - (buttonSize.y + space);
					else if( anchor.side == UIAnchor.Side.BottomLeft || anchor.side == UIAnchor.Side.BottomRight )
						setPos.y = buttonSize.y + space;
					break;
				case UIAnchor.Side.Top:
					setPos.y = Screen.height - (buttonSize.y + space);
					break;
				case UIAnchor.Side.Bottom:
					setPos.y = buttonSize.y + space;
					break;
			}
			transform.localPosition = setPos;
			defPadPos = setPos;
			// アルファ値を下げといて、APでON状態にする
			uiImageButton.target.alpha = 0.5f;
			
			// コライダーサイズ取得
			boxCollider		= GetComponent<BoxCollider>();
			defPadColiderSize	= boxCollider.size;
			// The collider reaches half the distance to the right edge and 65% of the distance to
			// the top. For example, setPos (170, 170) on a 1280x720 screen gives (555, 357.5).
			hitColiderSize = new Vector3( (Screen.width  - setPos.x) * 0.5f,
							 (Screen.height - setPos.y) * 0.65f, defPadColiderSize.z );
			boxCollider.size = hitColiderSize;
			
			// 画像の座標設定
			if( baseSprite != null )
				baseSprite.transform.position		= transform.position;
		}
		
		base.Awake();
	}
	
	protected override void OnPress(bool isPress)
	{
		Debug.Log("<color=yellow> OnPress " + isPress + " </color> enable=" + enabled + ":isCtrl=" + isCtrl + ":" + UICamera.currentTouch);
		
		// In debug builds, the same press trace is also appended to the on-screen DebugScreen log
		// if one exists.
		if (GlobalDefinition.IsDebug) {
			GameObject debugButton = GameObject.Find("DebugScreen");
			if (debugButton != null && debugButton.GetComponent<EvlatroDebugScreen>() != null) {
				debugButton.GetComponent<EvlatroDebugScreen>().AddLog("OnPress " + isPress + " enable=" + enabled + ":isCtrl=" + isCtrl + ":" + UICamera.currentTouch + "\n");
			}
		}

		// 無効か、掴んだ瞬間じゃなかったら抜ける( ドラッグ中の場合は特に )
		if( !enabled || !isCtrl ) return;
		
		// The touch position is in pixels from the bottom-left corner. The switch below turns it
		// into the same anchor-relative frame that Awake used.
		if( isPress && UICamera.currentTouch != null ){
			// ドラッグ開始地点に移動
			float nowPosX = UICamera.currentTouch.pos.x;
			float nowPosY = UICamera.currentTouch.pos.y;
			Vector3 nowPos = transform.localPosition;
			Vector3 setPos = new Vector3(nowPosX, nowPosY, nowPos.z);
			
			// Subtracts the anchor's reference offset. For example, with Center on a 1280x720
			// screen, a touch at (200, 150) becomes (-440, -210).
			switch( anchor.side ){
				case UIAnchor.Side.Center:
					setPos.x -= Screen.width * 0.5f;
					setPos.y -= Screen.height * 0.5f;
					break;
				case UIAnchor.Side.Left:
				case UIAnchor.Side.BottomLeft:
				case UIAnchor.Side.TopLeft:
					if( anchor.side == UIAnchor.Side.TopLeft || anchor.side == UIAnchor.Side.TopRight )
						setPos.y -= Screen.height;
					break;
				case UIAnchor.Side.Right:
				case UIAnchor.Side.BottomRight:
				case UIAnchor.Side.TopRight:
					setPos.x -= Screen.width;
					if( anchor.side == UIAnchor.Side.TopLeft || anchor.side == UIAnchor.Side.TopRight )
						setPos.y -= Screen.height;
					break;
				case UIAnchor.Side.Top:
					setPos.y -= Screen.height;
					break;
			}
			
			defPos = setPos;
			
			transform.localPosition = setPos;
			// Full alpha marks the pad as moved out, which Update checks.
			uiImageButton.target.alpha = 1;
			
			// ジョイパッドの座標が動いたのでメニューボタンロック
			EvlatroContent content = ContentManager.NowContent as EvlatroContent;
			if ( content != null ) content.menuContent.menu.LockButton(EvlatroMenu.LockChannel.JOY_STICK);

			// 画像の位置調整
			if( baseSprite != null )
				baseSprite.transform.position		= transform.position;
			// While held, the pad goes back to its original small collider instead of the
			// stretched rest-state one.
			boxCollider.size	= defPadColiderSize;
		}
		
		// The base handling runs after the press setup and before the release reset below.
		base.OnPress(isPress);
		
		// ボタンを離したら位置を戻す
		if( !isPress ){
			defPos				= defPadPos;
			transform.localPosition		= defPos;
			baseSprite.transform.position	= transform.position;
			boxCollider.size		= hitColiderSize;
			uiImageButton.target.alpha	= 0.5f;

			// ジョイパッドの座標が戻った時にメニューボタンロックは解除
			EvlatroContent content = ContentManager.NowContent as EvlatroContent;
			if ( content != null ) content.menuContent.menu.UnlockButton(EvlatroMenu.LockChannel.JOY_STICK);
		}
	}
	
	/// <summary>
	/// Fallback release. It runs when the pad is controllable and still out (alpha 1) but there are
	/// no touches and none of mouse buttons 0–2 is down.
	/// </summary>
	private void Update() {
		bool isMouseDowned = false;
		for (int i = 0; i < 3; i++) {
			if (Input.GetMouseButton(i)) {
				isMouseDowned = true;
				break;
			}
		}
		// ドラッグ中だが位置が戻ったので終了処理を行う
		if( isCtrl && uiImageButton.target.alpha >= 1.0f && (Input.touchCount == 0 && !isMouseDowned) ){
			OnPress(false);
		}
	}
}
