/*
 * Shows a download progress dialog: an explanation naming the download, a percentage label, a bar
 * whose width follows the percentage, and an optional cancel button. Init fills these and resets
 * progress to zero. SetProgress updates the bar and label, and OnClickCancel forwards to the
 * callback passed to Init. Show and hide requests go straight to MenuTween along with their delay.
 */
using UnityEngine;
using System;

[System.Serializable]
internal sealed class MenuDialogProgress : MonoBehaviour, IMenuDisp
{
	[SerializeField]
	private MenuTween			tween;					// ダイアログ画像

	[SerializeField]
	private UILabel				labelExplain;			// 説明
	
	[SerializeField]
	private UILabel				labelPercent;			// 進行度
	
	[SerializeField]
	private UISprite			spriteProgressBar;		// プログレスバー

	[SerializeField]
	private int					maxWidthProgressBar	= 500;//プログレスバーの最大ドット数？

	[SerializeField]
	private GameObject			cancelButton;			// キャンセルボタン

	private Action				onCancelCallback = null; 	// キャンセルコールバック

	internal void Init( string downloadName , bool enableCancelButton, Action cancelCallback )
	{
		Dbg.Log( "MenuDialogProgress.Init() S" );

		onCancelCallback = cancelCallback;
		this.gameObject.SetActive( true );
		this.cancelButton.SetActive( enableCancelButton );
		this.labelExplain.text = MenuUtility.GetText( "C_PROGRESSDIALOG_DOWNLOADING", downloadName );

		SetProgress( 0.0f );

		Dbg.Log( "MenuDialogProgress.Init() E" );
	}

	/// 更新
	void Update()
	{
		if( !this.tween.gameObject.activeSelf ) {
			return;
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
	
	/// <summary>
	/// Takes a percentage on a 0–100 scale, not a fraction. With the default width of 500, an input
	/// of 37.5 gives (int)187.5 = 187 pixels and the label text "37.5".
	/// </summary>
	internal void SetProgress( float percent )
	{
		this.spriteProgressBar.width	= (int)( this.maxWidthProgressBar * percent / 100 );					// プログレスバーの表示
		this.labelPercent.text			= MenuUtility.GetText( "C_PROGRESSDIALOG_PROGRESS_PERCENT" , percent.ToString("0.0") );	// 進行度のパーセント表示
	}


	internal void OnClickCancel()
	{
		// Cancel does nothing when Init was given a null callback.
		if (this.onCancelCallback != null) {
			this.onCancelCallback();
		}
	}

} 
