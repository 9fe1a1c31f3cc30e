/*
 * Wraps a full-screen sprite and an alpha fade. Init sizes the sprite and makes it opaque. FadeIn
 * and FadeOut activate the object and start the fade, and completion clears isFade and runs
 * onComplete once.
 */
using UnityEngine;

/// <summary>
/// Evlatro menu fade screen.
/// </summary>
internal sealed class EvlatroMenuFadeScreen : MonoBehaviour 
{
	[SerializeField]	private UIRootEx		uiRoot;
	[SerializeField]	private UISprite		sprite;
	[SerializeField]	internal UIPanelAlphaFade	alphaFade;
	
	internal float 	alpha
	{
		get { return alphaFade.alpha; }
		set { alphaFade.alpha = value; }
	}
	internal System.Action	onComplete;
	internal bool	isStart		{ get; private set; }
	internal bool	isFade		{ get; private set; }

	// << パブリック関数 >>
	/// <summary>
	/// 初期化
	/// </summary>
	internal void Init() 
	{
		// The scale is the screen size times the root's rate; for example, 1280 by 720 with rate
		// 1.5 gives 1920 by 1080.
		this.sprite.transform.localScale	= new Vector3( Screen.width, Screen.height, 1.0f ) * uiRoot.ResolutionCorrespondenceRate;
		alphaFade.alpha	= 1.0f;
		this.isStart	= true;
		alphaFade.completeDelegate	= OnCompleteFade;
	}

	// フェードアウト
	internal void FadeOut() 
	{
		this.gameObject.SetActive( true );
		alphaFade.FadeOut();
		this.isFade	= true;
	}
	
	// フェードイン
	internal void FadeIn()
	{
		this.gameObject.SetActive( true );
		alphaFade.FadeIn();
		this.isFade	= true;
	}
	
	private void OnCompleteFade()
	{
		this.isFade	= false;
		if( onComplete != null )
		{
			onComplete();
			// Cleared after the call, so a callback fires for one fade only and must be set again
			// before the next.
			onComplete	= null;
		}
	}
}
