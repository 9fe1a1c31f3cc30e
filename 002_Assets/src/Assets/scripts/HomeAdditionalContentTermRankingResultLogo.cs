/*
 * Loads a prefab carrying this component from an external resource pack and passes an instantiated
 * copy to the caller, or null when the asset is missing. The Start coroutine first runs the base
 * start, then hides the content, creates an inactive TermRankingResultLogo under panelRoot and
 * attaches the close handler before setting isStart. StartMenu waits for isStart, makes everything
 * visible and asks the logo to display, with no init coroutine, then yields every frame until a
 * close removes the content from ContentManager and sets isEnd. No End method exists here, so the
 * logo is never explicitly destroyed by this class.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentTermRankingResultLogo : HomeAdditionalContentResultBase {
	private TermRankingResultLogo rankingResult = null;

	[SerializeField]
	internal UIPanel panelRoot;
	[SerializeField]
	private TermRankingResultLogo rankingResultPrefab;

	internal bool isStart { get; private set; }
	internal bool isEnd { get; private set; }

	internal static IEnumerator Create( MonoBehaviour coroutineRoot, Action<HomeAdditionalContentTermRankingResultLogo> onComplete ) {
		string editorPath = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContentTermRankingResultLogo";

		// プレハブパスの作成
		string packPath = Path.GetDirectoryName( editorPath );
		string fileName = Path.GetFileName( editorPath );
		// Rebuilds the prefab path from its directory and file name joined by '/'.
		packPath += "/" + fileName;

		Debug.Log( "**[S]editorPath=" + editorPath );
		Debug.Log( "**[S]packPath=" + packPath );
		Debug.Log( "**[S]fileName=" + fileName );

		// プレハブからアセットのロード
		yield return coroutineRoot.StartCoroutine( ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentTermRankingResultLogo>( packPath, _asset => {
			if( _asset == null ) {
				Debug.LogError( "HomeAdditionalContentTermRankingResultLogo#LoadAsset " + "指定ファイルが見つかりません。path=" + editorPath + " type=" + typeof( HomeAdditionalContentTermRankingResultLogo ) );
				onComplete( null );
				return;
			}
			onComplete( Utility.Instantiate<HomeAdditionalContentTermRankingResultLogo>( null, _asset.gameObject ) );
		}, false, true ) );
	}

	public override bool LowerControl { get { return false; } }
	// Use this for initialization
	protected override IEnumerator Start() {
		yield return base.Start();
		LocalVisible = false;
		rankingResult = Utility.Instantiate<TermRankingResultLogo>( panelRoot.gameObject, rankingResultPrefab.gameObject );
		rankingResult.gameObject.SetActive( false );
		rankingResult.closeButtonCallBack += callBackCloseButton;
		isStart = true;
	}

	/// <summary>
	/// The wait loops poll once per frame; the second keeps callers suspended until the close
	/// button is pressed.
	/// </summary>
	internal override IEnumerator StartMenu() {
		while( !isStart ) yield return null;
		LocalVisible = true;
		rankingResult.gameObject.SetActive( true );
		rankingResult.ReqDisp( true );
		while( !isEnd ) yield return null;
	}

	private void callBackCloseButton() {
		ContentManager.RemoveContent( this.gameObject );
		isEnd = true;
	}
}
