/*
 * Opens the terrace content normally unless GameManager.CheckFinisTerraceBlockade returns true. In
 * that case it reports completion early, waits for the earlier content and any quest or adventure
 * to finish, and shows a back-only dialog with text from MenuUtility. It then requests a change to
 * OpenSpaceContent instead of finishing the normal open.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary> テラス </summary>
sealed class TerraceContent : EvlatroContent
{
	//===============================
	// 内部定数/内部変数
	//===============================
	[Obfuscation(Exclude = true)]
	internal static readonly bool INTERNAL_RESOURCE;

	[Obfuscation(Exclude = true)]
	internal static readonly string PREFAB_NAME = "Event/Content/TerraceContent/TerraceContent";

	[SerializeField]
	internal UIPanel mPanelRoot = null;


	//===============================
	// パブリック関数
	//===============================
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		// mainEvent is raised to 1 while the blocked path waits and is reset to 0 before the
		// dialog appears.
		if( GameManager.CheckFinisTerraceBlockade() )
		{
			// イベント始動
			AdventureManager.instance.mainEvent = 1;

			yield return null;
			ContentManager.CallCompleted( onCompleted );

			//ロードが終わったら前のコンテンツ(コンロ)のロードが終わったか待つ
			yield return new WaitForSeconds(0.1f);
			if( onCompleted != null )
			{
				// Hides this content again every frame until ManagementControl turns true; this
				// wait is skipped when no callback was passed.
				while( !ManagementControl )
				{
					LocalVisible = false;
					yield return null;
				}
			}

			// 冒険活動が終るまで待機
			while( QuestManager.IsInProgress || AdventureManager.IsPlaying )
			{
				yield return null;
			}

			// メニューを出す
			yield return null;

			// menuContent may be null here, so it is hidden only when present.
			if( menuContent != null )
			{
				menuContent.LocalVisible = false;
			}
			AdventureManager.instance.mainEvent = 0;

			yield return null;

			LocalVisible = true;

			MenuSimpleDialog simpleDialog = MenuSimpleDialog.Create( mPanelRoot.gameObject );
			simpleDialog.Init( MenuSimpleDialog.Type.Back, string.Empty, this.gameObject );
			simpleDialog.SetLabelMessage( MenuUtility.GetText( "C_MENU_QUESTJOURNAL_DIALOG_TERRACE_UNMOVABLE" ) );
			// Waits until the dialog finishes, then destroys its object before the content change
			// is requested.
			yield return StartCoroutine( MenuSimpleDialog.RunDisp( simpleDialog ) );
			GameObject.Destroy( simpleDialog.gameObject );
			simpleDialog = null;

			//遷移をキャンセル
			ContentManager.ReqChangeContentFromClass(typeof(OpenSpaceContent), null);

			//おしまい
			yield break;
		}

		yield return StartCoroutine( OpenFullInit( onCompleted ) );
	}

}
