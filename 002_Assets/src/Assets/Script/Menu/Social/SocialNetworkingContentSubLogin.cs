/*
 * Drives the Twitter and Facebook login/logout buttons of a menu sub-screen. RunInit reads each
 * service's current session state into two cached flags and picks each button's sprite from them.
 * A click on a button starts either a login or a logout coroutine, chosen by that cached flag.
 * Each of the four coroutines wraps its work in content.SetControl(false) and
 * content.RetControl(), then re-reads the real session state and refreshes the sprite, so the flag
 * and the button image follow what the service wrapper reports rather than what was attempted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// [2013/08/13 Developer]	SocialNetworkingContentサブ：ログイン管理.
/// </summary>
[System.Serializable]
internal class SocialNetworkingContentSubLogin : MenuContentSubBase
{
	// ================================================================================================
	// 内部変数.
	// ================================================================================================
	
	/// <summary>
	/// ログイン状態(Twitter).
	/// </summary>
	private bool							stateLoginTwitter = false;
	
	/// <summary>
	/// ログイン状態(Facebook).
	/// </summary>
	private bool                            stateLoginFacebook = false;


	/// <summary>
	/// ログイン枠(メニュ／ログインボタン)
	/// </summary>
	[SerializeField]
	private MenuTween                       tweenLoginWindow = null;
	
	/// <summary>
	/// ログインボタンスプライト：ログインTwitter
	/// </summary>
	[SerializeField]
	private UISprite						spriteTwitterLoginButton = null;
	
	/// <summary>
	/// ログインボタンスプライト：ログインFacebook
	/// </summary>
	[SerializeField]
	private UISprite                        spriteFacebookLoginButton = null;
	
	/// <summary>
	/// ログインボタンスプライト：ログインTwitter
	/// </summary>
	private static readonly string			SPRITE_TWITTER_BUTTON_LOGIN = "ButtonLoginSettingTwitterLogin";
	
	/// <summary>
	/// ログインボタンスプライト：ログアウトTwitter
	/// </summary>
	private static readonly string			SPRITE_TWITTER_BUTTON_LOGOUT = "ButtonLoginSettingTwitterLogout";
	
	/// <summary>
	/// ログインボタンスプライト：ログインFacebook
	/// </summary>
	private static readonly string			SPRITE_FACEBOOK_BUTTON_LOGIN = "ButtonLoginSettingFacebookLogin";
	
	/// <summary>
	/// ログインボタンスプライト：ログアウトFacebook
	/// </summary>
	private static readonly string			SPRITE_FACEBOOK_BUTTON_LOGOUT = "ButtonLoginSettingFacebookLogout";
	
	/// <summary>
	/// [2013/08/08 Developer]	初期化関数.
	/// </summary>
	/// <returns>enumerator</returns>
	internal override IEnumerator RunInit()
	{
		Debug.Log ("SocialNetworkingContentSubLogin.RunInit() S");

		// ログイン状態取得.
		this.stateLoginTwitter = SnsTwitter.IsLoggedIn ();
		// Both flags must be read before the two sprite setters below, which branch on them: false
		// selects the login sprite, true the logout sprite.
		this.stateLoginFacebook = SnsFacebook.IsSessionValid ();
		
		// ボタンプレハブ(Sprite名)を切り替え.
		this.SetTwitterButtonImage ();
		this.SetFacebookButtonImage ();
		
		// The sprites are switched before the base initialisation coroutine runs, and this
		// coroutine finishes only once that base coroutine has finished.
		yield return StartCoroutine (base.RunInit ());

		Debug.Log ("SocialNetworkingContentSubLogin.RunInit() E");
	}
	
	/// <summary>
	/// [2013/08/08 Developer]	終了関数.
	/// </summary>
	/// <returns>enumerator</returns>
	internal override IEnumerator RunEnd()
	{		
		Debug.Log ("SocialNetworkingContentSubLogin.RunEnd() S");

		yield return StartCoroutine (base.RunEnd ());
		
		Debug.Log ("SocialNetworkingContentSubLogin.RunEnd() E");
	}
	
	/// <summary>
	/// [2013/08/08 Developer]	表示要求.
	/// </summary>
	/// <param name="blIn">true:表示、false:非表示.</param>
	public override void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("SocialNetworkingContentSubLogin.ReqDisp() S in:" + blIn);

		if (blIn == true) {
			// Only the login window tween is shown or hidden here; the button sprites are left as
			// they are.
			tweenLoginWindow.ReqDispIn ();
		} else {
			tweenLoginWindow.ReqDispOut ();
		}
		
		Debug.Log("SocialNetworkingContentSubLogin.ReqDisp() E");
	}
	
	/// <summary>
	/// [2013/08/13 Developer]	ボタン表示状態の切り替え(Twitter).
	/// </summary>
	private void SetTwitterButtonImage()
	{
		if (!stateLoginTwitter) {
			spriteTwitterLoginButton.spriteName = SPRITE_TWITTER_BUTTON_LOGIN;
		} else {
			spriteTwitterLoginButton.spriteName = SPRITE_TWITTER_BUTTON_LOGOUT;
		}
	}
	
	/// <summary>
	/// [2013/08/13 Developer]	ボタン表示状態の切り替え(Facebook).
	/// </summary>
	private void SetFacebookButtonImage()
	{
		if (!stateLoginFacebook) {
			spriteFacebookLoginButton.spriteName = SPRITE_FACEBOOK_BUTTON_LOGIN;
		} else {
			spriteFacebookLoginButton.spriteName = SPRITE_FACEBOOK_BUTTON_LOGOUT;
		}
	}
	
	/// <summary>
	/// [2013/08/08 Developer]	OnClickコールバック：ログインボタン(Twitter).
	/// </summary>
	internal void OnClickTwitterLoginButton()
	{
		// A click is routed by the cached flag, not by a fresh query: false starts TwitterLogin,
		// true starts TwitterLogout. The coroutine is started but not awaited, so the log line
		// below can run before a login has finished.
		if (!stateLoginTwitter) {
			StartCoroutine (this.TwitterLogin ());
		} else {
			StartCoroutine (this.TwitterLogout ());
		}

		Debug.Log ("OnClickTwitterLoginButton");
	}
	
	/// <summary>
	/// [2013/08/08 Developer]	OnClickコールバック：ログインボタン(Facebook).
	/// </summary>
	internal void OnClickFacebookLoginButton()
	{
		// Same routing as the Twitter button, using the cached Facebook session flag.
		if (!stateLoginFacebook) {
			StartCoroutine (this.FacebookLogin ());
		} else {
			StartCoroutine (this.FacebookLogout ());
		}

		Debug.Log ("OnClickFacebookLoginButton");
	}

	/// <summary>
	/// [2013/08/08 Developer]	ログイン実行(Twitter).
	/// </summary>
	private IEnumerator TwitterLogin()
	{
		content.SetControl (false);

		SnsTwitter.ShowLoginDialog ();
		// Polls once per frame while the login dialog reports Doing; any other state, success or
		// Failed, ends the wait.
		while (SnsTwitter.loginState == SnsTwitter.State.Doing) {
			yield return null;
		}
		// A failure is only logged. The flag is still re-read from IsLoggedIn below, so the button
		// shows whatever session actually exists.
		if (SnsTwitter.loginState == SnsTwitter.State.Failed) {
			Debug.Log("## TwitterLogin : ERROR !!");
		}
		this.stateLoginTwitter = SnsTwitter.IsLoggedIn ();
		this.SetTwitterButtonImage ();
		
		content.RetControl ();
	}
	
		/// <summary>
		/// [2013/08/08 Developer]	ログアウト実行(Twitter).
		/// </summary>
		private IEnumerator TwitterLogout()
		{
			content.SetControl (false);
			
			// Nothing in this coroutine waits, so all of it, RetControl included, completes inside
			// the StartCoroutine call that starts it.
			SnsTwitter.Logout ();
			this.stateLoginTwitter = SnsTwitter.IsLoggedIn ();
			this.SetTwitterButtonImage ();
			
			content.RetControl ();
			yield break;
		}
		
		/// <summary>
		/// [2013/08/08 Developer]	ログイン実行(Facebook).
		/// </summary>
		private IEnumerator FacebookLogin()
		{
			content.SetControl (false);

			// When the Facebook app is not available, no login is attempted and the flag and
			// sprite keep their old values. An OK dialog with a localized error text is shown
			// instead.
			if (SnsFacebook.IsAvailable ())
			{
				SnsFacebook.Login ();
				// Waits frame by frame until the wrapper stops reporting a login in progress, then
				// takes session validity as the new state.
				while (SnsFacebook.IsLoggingIn) {
					yield return null;
				}
				this.stateLoginFacebook = SnsFacebook.IsSessionValid ();
				this.SetFacebookButtonImage ();
			}
			else
			{
				// Facebookアプリが見当たりません.
				string errorMessage = MenuUtility.GetText("C_MENU_SOCIAL_DIFFUSION_ERROR_NOTFOUND_FACEBOOK_APP");
				MenuSimpleDialog dialog = MenuSimpleDialog.Create(MenuSimpleDialog.Type.Ok, errorMessage);
				// The dialog's display coroutine is awaited in full, and only then is the dialog
				// destroyed, before control is returned.
				yield return StartCoroutine(MenuSimpleDialog.RunDisp(dialog));
				MenuUtility.Destroy(dialog.gameObject);
			}

			content.RetControl ();
		}

		/// <summary>
		/// [2013/08/08 Developer]	ログアウト実行(Facebook).
		/// </summary>
		private IEnumerator FacebookLogout()
		{
			content.SetControl (false);
			
			SnsFacebook.Logout ();
			// The flag is re-read rather than set to false, so it follows the session as the
			// wrapper reports it after Logout.
			this.stateLoginFacebook = SnsFacebook.IsSessionValid ();
			this.SetFacebookButtonImage ();
			
			content.RetControl ();
			yield break;
		}
}
