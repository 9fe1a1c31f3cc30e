/*
 * Shows a web page over the adventure panel. open resolves a picture key to a URL, and openUrl
 * disables the panel's message and character colliders. A coroutine then opens a WebView, waits
 * for it to close, restores input and sends OnCompleteMessage.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 剪定イベント用の内容を表示するスクリプト
/// </summary>
internal class AdventurePanelWebView : MonoBehaviour 
{
	[SerializeField]	private string				path;		// 対象画像パス
	[SerializeField]	private AdventurePanel		advPanel;	// 親オブジェクト
	
	internal void open( string key, float fadeTime )
	{
		string fileName = Database<AdventurePictureDatabase, AdventurePictureData>.Get(key).url;
		openUrl( fileName, fadeTime );
	}
	
	internal void openUrl( string url, float fadeTime )
	{
		// Input stays off for as long as the page is open; the character collider may be absent.
		advPanel.MessageCollider.enabled	= false;
		
		if( advPanel.characterSprite.charCollider != null )
		{
			advPanel.characterSprite.charCollider.enabled	= false;
		}
		
		StartCoroutine( OpenWebView( url ) );
	}

	private IEnumerator OpenWebView( string url )
	{
		Debug.Log( "call OpenWebView" );
		WebView webView			= WebView.Create( WebViewType.Adventure );
		webView.Url				= NetworkDefinition.EmergencyScheduleUrl( url );
		ContentManager.AddContent( webView.gameObject );
		
		yield return StartCoroutine( webView.WaitClose() );
		
		// 少し待ってから操作を戻す
		yield return new WaitForSeconds( 0.4f  );
		
		// The colliders are re-enabled 0.4 seconds after the view closes and before
		// OnCompleteMessage is sent. The view is removed from ContentManager and destroyed last.
		advPanel.MessageCollider.enabled	= true;
		
		if( advPanel.characterSprite.charCollider != null )
		{
			advPanel.characterSprite.charCollider.enabled	= true;
		}
		
		AdventureManager.instance.gameObject.SendMessage( "OnCompleteMessage" );
		
		ContentManager.RemoveContent( webView.gameObject );
		Destroy( webView.gameObject );
	}

	private void Start () 
	{
		return ;
	}
	private void Update () 
	{
		return ;
	}
}
