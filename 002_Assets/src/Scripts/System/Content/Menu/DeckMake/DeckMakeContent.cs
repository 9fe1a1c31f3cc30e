/*
 * Runs the deck making menu screen. Initialization builds the background and the title and count
 * display. Open waits for the base open, reports completion, requests the record item cache, then
 * runs the deck making flow. ReqClose destroys every record item cache before the base close and
 * reports the finish last.
 */
using System.Collections;

internal sealed class DeckMakeContent : MenuContentBase
{
	//=========================================================================.
	// public.
	//=========================================================================.
	
	#region Obfuscation除外.
	[System.Reflection.ObfuscationAttribute(Exclude=true)]
	internal static readonly string PREFAB_NAME = "Menu/Content/DeckMakeContent/DeckMakeContent";
	#endregion	// Obfuscation除外.
	
	//-----------------------------------------------------------------------.
	public override void OnInitialize(object delivery)
	{
		_Log.W("DeckMakeContent.OnInitialize() S");
		
		base.OnInitialize(delivery);
		
		// 背景生成.
		MenuBgCreate();
		// タイトル・所持数生成.
		TitleAmountCreate();
		
		_Log.W("DeckMakeContent.OnInitialize() E");
	}
	public override void OnFinalize()
	{
		_Log.W("DeckMakeContent.OnFinalize() S");
		
		base.OnFinalize();
		
		_Log.W("DeckMakeContent.OnFinalize() E");
	}
	//-----------------------------------------------------------------------.
	/// 開く処理.
	public override IEnumerator Open(ContentCompletedCallback onCompleted)
	{
		_Log.W("DeckMakeContent.Open() S");
		
		// SubScene処理待ち.
		yield return StartCoroutine(base.Open(null));
		
		// 開く処理が完了したことを通知.
		ContentManager.CallCompleted(onCompleted);
		
		// キャッシュ生成.
		MenuRecordItem.ReqCreateCache(this, 3);
		
		// Starts the flow in the Edit subscene, so Open only ends when that flow returns, even
		// though the caller was already notified.
		yield return StartCoroutine(RunDeckMakeContent(DeckMakeAdditionalContent.SubScene.Edit));
		
		_Log.W("DeckMakeContent.Open() E");
	}
	
	//-----------------------------------------------------------------------.
	/// 閉じる処理.
	public override IEnumerator ReqClose(ContentFinishedCallback onFinished)
	{
		// The cache is released before the base close, and onFinished is called with true only
		// after the base close completes.
		_Log.W("DeckMakeContent.ReqClose() S");
		
		// キャッシュ破棄.
		MenuRecordItem.DestroyCacheAll();
		
		// SubScene処理待ち.
		yield return StartCoroutine(base.ReqClose(null));
		
		// 閉じる処理（後処理）が完了したことを通知.
		ContentManager.CallFinished(onFinished, true);
		
		_Log.W("DeckMakeContent.ReqClose() E");
	}
}
