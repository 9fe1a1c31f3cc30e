/*
 * Dialog that shows the current episode's chapter. Create loads the prefab in a coroutine run on
 * coroutineRoot, instantiates it and hands the instance to onComplete. Setup fills the name label,
 * and OnStartShow plays the in-tween and keeps LocalControl off until OnMenuTweenEndIn sets
 * isDispInMenu. A click plays the out-tween and removes control again, and OnMenuTweenEndOut then
 * passes on to CommonButtonClick.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// エピソードオープンのダイアログ
/// </summary>
internal sealed class EpisodeOpenDialog : Dialog {
	internal static readonly string PREFAB_PATH = "Menu/Common/EpisodeOpenDialog/EpisodeOpenDialog";

	[SerializeField]
	private UILabel labelEpisodeName;

	[SerializeField]
	private MenuTween menuTween;

	private bool isDispInMenu = false;
	private bool isDispOutMenu = false;

	internal static IEnumerator Create ( MonoBehaviour coroutineRoot, Action<EpisodeOpenDialog> onComplete ) {
		string editorPath = PREFAB_PATH;																		//	0:読み込みパスを指定
		// Rebuilds the load path from its directory and file name, joined with '/'.
		string packPath = System.IO.Path.GetDirectoryName(editorPath);											//	1:Resources以下のファイルパスまでにする
		string fileName = System.IO.Path.GetFileName(editorPath);												//	2:ファイル名は独自の取得
		packPath += "/" + fileName;																				//	3:ファイル名を結合
		Debug.LogError("**[S]editorPath=" + editorPath);														//	4:※ログで確認する
		Debug.LogError("**[S]packPath=" + packPath);															//	5:※ログで確認する
		Debug.LogError("**[S]fileName=" + fileName);															//	6:※ログで確認する
		yield return coroutineRoot.StartCoroutine ( ExternalResourceManager.FunctionalLoadForComponent<EpisodeOpenDialog> ( packPath, (_asset)=>{

			if ( _asset == null ) {
				Debug.LogError ( "QuestAlertDialog#LoadAsset 指定ファイルが見つかりません。path=" + PREFAB_PATH + " type=" + "EpisodeOpenDialog" );
			}
			onComplete.Invoke ( Utility.Instantiate<EpisodeOpenDialog> ( null, _asset.gameObject ) ); 

		}, false, true ) );
	}

	internal void Setup () {
		gameObject.SetActive ( true );
		string episode_name = "debug test";
		EpisodeData episodeData = Database<EpisodeDatabase, EpisodeData> .Get(GameManager.UserData.ReferenceValue.episode_id);
		if(episodeData != null && episodeData.chapterData != null){
			// Puts the chapter name and title on two lines; "debug test" stays if the episode or
			// its chapter data is missing.
			episode_name = episodeData.chapterData.chapter_name + '\n' + episodeData.chapterData.chapter_title_name;
		}
		labelEpisodeName.text = episode_name;
	}

	protected override void OnStartShow () {
		gameObject.SetActive ( true );
		menuTween.ReqDispIn();
		LocalControl = false;
		StartCoroutine ( LockButtonDispIn() );
	}

	IEnumerator LockButtonDispIn () {
		// Polls once per frame until the in-tween end callback sets the flag.
		while ( isDispInMenu == false ) { 
			yield return null;
		}	
		LocalControl = true;
	}

	private void OnButtonClick () {
		menuTween.ReqDispOut();
		// Turns control off as the out-tween starts, matching its state during the in-tween.
		LocalControl = false;
	}

	internal void OnMenuTweenEndIn()
	{
		isDispInMenu = true;
	}

	internal void OnMenuTweenEndOut()
	{
		isDispOutMenu = true;
		CommonButtonClick ( null );
	}
}
