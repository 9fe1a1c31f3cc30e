/*
 * Wraps a raid result menu as home additional content. Create loads the prefab asynchronously and
 * passes a parentless instance to onComplete. Start builds a hidden RaidResultMenu under
 * panelRoot. StartMenu initialises it with the last raid awards, shows it and waits until its
 * close button sets isEnd, and End tears the menu down afterwards.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentRaidResult : HomeAdditionalContentResultBase
{
	internal bool isStart { get; private set; }
	internal bool isEnd { get; private set; }
	
	private RaidResultMenu raidResult;
	
	[SerializeField]
	internal UIPanel panelRoot;
	
	[SerializeField]
	private RaidResultMenu raidResultPrefab;

	internal static IEnumerator Create(MonoBehaviour coroutineRoot, Action<HomeAdditionalContentRaidResult> onComplete)
	{
		string fileName = "Menu/AdditionalContent/HomeAdditionalContent/" + typeof(HomeAdditionalContentRaidResult).Name;
		{
			string editorPath = fileName;
			string packPath = System.IO.Path.GetDirectoryName(editorPath);
			string assetName = System.IO.Path.GetFileName(fileName);
			packPath = packPath + "/" + assetName;
			Debug.Log("**[S]editorPath=" + editorPath);
			Debug.Log("**[S]packPath=" + packPath);
			Debug.Log("**[S]fileName=" + assetName);
			// The path is split and rejoined with '/' before loading, and the three forms are only
			// logged. When the asset is missing, only an error is logged.
			yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentRaidResult>(
				packPath,
				(asset) =>
				{
					if(asset)
					{
						onComplete(Utility.Instantiate<HomeAdditionalContentRaidResult>(
							null,
							asset.gameObject
						));
					}
					else
					{
						Debug.LogError("HomeAdditionalContentRaidResult#LoadAsset 指定ファイルが見つかりません。path=" + fileName + " type=" + typeof(HomeAdditionalContentRaidResult).Name);
					}
				},
				false,
				true
			));
		}
	}

	public override bool LowerControl { get { return false; } }
	
	protected override IEnumerator Start()
	{
		yield return base.Start();
		// Stays invisible until StartMenu, which waits on isStart before showing it.
		LocalVisible = false;
		this.raidResult = Utility.Instantiate<RaidResultMenu>(
			this.panelRoot.gameObject,
			this.raidResultPrefab.gameObject
		);
		this.raidResult.gameObject.SetActive(false);
		this.raidResult.closeButtonCallBack += callBackCloseButton;
		isStart = true;
	}

	/// <summary>
	/// Plays the menu's closing coroutine and then destroys it. Start must have run first, and End
	/// runs only once because raidResult is nulled.
	/// </summary>
	internal IEnumerator End()
	{
		yield return StartCoroutine(this.raidResult.RunEnd());
		MenuUtility.Destroy(this.raidResult.gameObject);
		this.raidResult = null;
	}
	
	internal override IEnumerator StartMenu()
	{
		while(!isStart) { yield return null; }
		LocalVisible = true;
		
		// Awards come from GameManager.LastReceiveRaidAwardItemList at menu start, and the menu is
		// activated and shown only after RunInit finishes.
		yield return StartCoroutine(this.raidResult.RunInit(GameManager.LastReceiveRaidAwardItemList));
		this.raidResult.gameObject.SetActive(true);
		this.raidResult.ReqDisp(true);
		
		while(!isEnd) { yield return null; }
	}
	
	private void callBackCloseButton()
	{
		ContentManager.RemoveContent(this.gameObject);
		isEnd = true;
	}
}
