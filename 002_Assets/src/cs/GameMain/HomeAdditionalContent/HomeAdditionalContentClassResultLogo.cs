/*
 * Shows a ClassResultLogo popup as an additional home content. Create loads the prefab through
 * ExternalResourceManager, yields until done and passes onComplete an instance or null. Start
 * creates a hidden popup under panelRoot, hooks its close callback and sets isStart. StartMenu
 * waits for isStart, shows the popup and waits until the close callback removes this content and
 * sets isEnd. Unlike the class result content, it passes no item list and has no End step.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// ホーム追加コンテンツ クラス評価ロゴ(クラス 評価A 等テキスト).
/// </summary>
[System.Serializable]
sealed class HomeAdditionalContentClassResultLogo : HomeAdditionalContentResultBase
{
	internal bool isStart
	{
		get;
		private set;
	}

	internal bool isEnd
	{
		get;
		private set;
	}

	[SerializeField]
	internal UIPanel panelRoot = null;
	
	/// <summary>
	/// クラスリザルト本体
	/// </summary>
	[SerializeField]
	internal ClassResultLogo classResultLogoPrefab = null;
	private ClassResultLogo classAward = null;



	//***************************************
	// 外部からダウンロードDLアセットバンドル時.
	//***************************************
	internal static IEnumerator Create( MonoBehaviour parent, Action<HomeAdditionalContentClassResultLogo> onComplete )
	{
		string path = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContentClassResultLogo";

		string editorPath = path;
		string packPath = System.IO.Path.GetDirectoryName( editorPath );
		string fileName = System.IO.Path.GetFileName( path );
		packPath += "/" + fileName;

		Debug.Log ("**[S]editorPath=" + editorPath);
		Debug.Log ("**[S]packPath=" + packPath);
		Debug.Log ("**[S]fileName=" + fileName);

		// Yields until the load coroutine finishes.
		yield return parent.StartCoroutine(
			ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentClassResultLogo>(
				packPath,
				delegate(HomeAdditionalContentClassResultLogo _asset) {
				if( _asset == null ) {
					Debug.LogError( "HomeAdditionalContentClassResultLogo#LoadAsset 指定ファイルが見つかりません。path=" + path + " type=HomeAdditionalContentClassResultLogo" );
					onComplete( null );
					return;
				}
				onComplete( Utility.Instantiate<HomeAdditionalContentClassResultLogo>( parent.gameObject, _asset.gameObject ) );
				},
				false, true
			)
		);
	}



	/// <summary>
	/// メニューの操作制御をするかを操作する
	/// </summary>
	public override bool LowerControl
	{
		// Returns false here, where HomeAdditionalContent returns true.
		get { return false; }
	}


	protected override IEnumerator Start()
	{
		yield return base.Start();

		// Kept hidden until StartMenu.
		LocalVisible = false;
		
		//-アイテム獲得表示初期化
		classAward = Utility.Instantiate<ClassResultLogo>( panelRoot.gameObject, classResultLogoPrefab.gameObject );
		classAward.gameObject.SetActive( false );
		// Closing the popup calls callBackCloseButton, which ends StartMenu's wait.
		classAward.closeButtonCallBack += callBackCloseButton;
		
		isStart = true;
	}

	internal override IEnumerator StartMenu()
	{
		while( isStart == false ) { yield return null; }
		
		LocalVisible = true;

		classAward.gameObject.SetActive( true );
		
		classAward.ReqDisp( true );
		
		// Returns only after the close button has been handled.
		while( isEnd == false )
		{
			yield return null;
		}
	}
	
	private void callBackCloseButton()
	{
		// The content is removed before isEnd lets StartMenu return.
		ContentManager.RemoveContent( base.gameObject );
		isEnd = true;
	}
}
