/*
 * Provides a plain menu content with only a background and a title bar. OnInitialize builds both;
 * Open runs the base open, reports completion, waits one frame and then activates panelRoot;
 * ReqClose runs the base close before reporting it finished.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

internal sealed class MenuMiscContent : MenuContentBase
{
	[SerializeField]
	ItemIconSetter	itenIcon    = null;

	internal RecordList recordList;

	// ========================================================================
	// 初期化・解放.
	void Awake()
	{
		// 起動時に１回だけ実行する処理.

		// コンテンツ内全てのパネルを非表示.
		this.gameObject.SetActive( false );
	}
	public override void OnInitialize( System.Object delivery )
	{
		_Log.W( "ReceiptBoxConten.OnInitialize() S" );
		base.OnInitialize( delivery );

		MenuBgCreate();
		TitleAmountCreate();

		_Log.W( "MenuMiscContent.OnInitialize() E" );
	}

	public override void OnFinalize()
	{
		_Log.W( "MenuMiscContent.OnFinalize() S" );
		base.OnFinalize();
		_Log.W( "MenuMiscContent.OnFinalize() E" );
	}

	public override IEnumerator Open( ContentCompletedCallback onCompleted )
	{
		_Log.W( "MenuMiscContent.Open() S" );
		yield return StartCoroutine( base.Open() );
		ContentManager.CallCompleted( onCompleted );

		// One frame passes after completion is reported and before panelRoot is made visible.
		yield return 0;

		// コンテンツ内の最上位にあるパネルを表示.
		this.panelRoot.gameObject.SetActive( true );

		_Log.W( "MenuMiscContent.Open() E" );
	}

	public override IEnumerator ReqClose( ContentFinishedCallback onFinished )
	{
		_Log.W( "MenuMiscContent.ReqClose() S" );

		// The finished callback is called only after the base close has run to its end.
		yield return StartCoroutine( base.ReqClose() );

		ContentManager.CallFinished( onFinished );

		_Log.W( "MenuMiscContent.ReqClose() E" );
	}
	// ------------------------------------------------------------------------.

	// ========================================================================
	// プライベート関数.
	IEnumerator OnMenuFilterSortBundleSellClickSell()
	{
		yield break;
	}

	// ------------------------------------------------------------------------.
}
