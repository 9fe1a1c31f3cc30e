/*
 * Loads a prefab carrying this component from an external resource pack, instantiates it and
 * passes the copy to the caller. Once Unity's Start coroutine has run, it spawns a hidden
 * RaidResultLogo under panelRoot and hooks its close button. StartMenu waits for that setup, shows
 * the content, runs the logo's init coroutine and displays it, then waits until the close callback
 * removes the content from ContentManager and sets isEnd. End runs the logo's end coroutine and
 * destroys it, so it needs Start to have finished first.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentRaidResultLogo : HomeAdditionalContentResultBase {
	private RaidResultLogo raidResult = null;

	[SerializeField]
	internal UIPanel panelRoot;
	[SerializeField]
	private RaidResultLogo raidResultPrefab;

	internal bool isStart { get; private set; }
	internal bool isEnd { get; private set; }

	internal static IEnumerator Create( MonoBehaviour coroutineRoot, Action<HomeAdditionalContentRaidResultLogo> onComplete ) {
		string editorPath = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContentRaidResultLogo";

		// プレハブパスの作成
		string packPath = Path.GetDirectoryName( editorPath );
		string fileName = Path.GetFileName( editorPath );
		// Joins the directory and file name back together with '/', so packPath names the same
		// prefab as editorPath.
		packPath += "/" + fileName;

		Debug.Log( "**[S]editorPath=" + editorPath );
		Debug.Log( "**[S]packPath=" + packPath );
		Debug.Log( "**[S]fileName=" + fileName );

		// プレハブからアセットのロード
		yield return coroutineRoot.StartCoroutine( ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentRaidResultLogo>( packPath, _asset => {
			// A missing asset is reported through onComplete(null), so callers must handle a null
			// result.
			if( _asset == null ) {
				Debug.LogError( "HomeAdditionalContentRaidResultLogo#LoadAsset " + "指定ファイルが見つかりません。path=" + editorPath + " type=" + typeof( HomeAdditionalContentRaidResultLogo ) );
				onComplete( null );
				return;
			}
			onComplete( Utility.Instantiate<HomeAdditionalContentRaidResultLogo>( null, _asset.gameObject ) );
		}, false, true ) );
	}

	public override bool LowerControl { get { return false; } }
	// Use this for initialization
	protected override IEnumerator Start() {
		yield return base.Start();
		// Stays hidden until StartMenu makes it visible.
		LocalVisible = false;
		raidResult = Utility.Instantiate<RaidResultLogo>( panelRoot.gameObject, raidResultPrefab.gameObject );
		raidResult.gameObject.SetActive( false );
		raidResult.closeButtonCallBack += callBackCloseButton;
		isStart = true;
	}

	internal IEnumerator End() {
		yield return StartCoroutine( raidResult.RunEnd() );
		MenuUtility.Destroy( raidResult.gameObject );
		raidResult = null;
	}

	/// <summary>
	/// Returns only after the close button has been pressed, so a caller yielding on it waits for
	/// the whole display.
	/// </summary>
	internal override IEnumerator StartMenu() {
		while( !isStart ) yield return null;
		LocalVisible = true;
		yield return StartCoroutine( raidResult.RunInit() );
		raidResult.gameObject.SetActive( true );
		raidResult.ReqDisp( true );
		while( !isEnd ) yield return null;
	}

	private void callBackCloseButton() {
		ContentManager.RemoveContent( this.gameObject );
		isEnd = true;
	}
}
