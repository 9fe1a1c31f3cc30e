/*
 * Wraps a level-reset result panel as home additional content. Create loads the prefab
 * asynchronously and hands the new instance to a callback. Start builds a hidden LvResetResult
 * under panelRoot, and StartMenu fills it and shows it. The panel's close button removes this
 * content and lets StartMenu finish. The coroutines poll isStart and isEnd each frame to hand
 * control to each other.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentLvResetResult : HomeAdditionalContentResultBase
{
	internal bool isStart { get; private set; }
	internal bool isEnd { get; private set; }

	private LvResetResult lvResetResult;

	[SerializeField]
	internal UIPanel panelRoot;

	[SerializeField]
	internal LvResetResult lvResetResultPrefab;

	internal static IEnumerator Create(MonoBehaviour parent, Action<HomeAdditionalContentLvResetResult> onComplete)
	{
		string fileName = "Menu/AdditionalContent/HomeAdditionalContent/" + typeof(HomeAdditionalContentLvResetResult).Name;
		{
			string editorPath = fileName;
			string packPath = System.IO.Path.GetDirectoryName(editorPath);
			string assetName = System.IO.Path.GetFileName(fileName);
			packPath = packPath + "/" + assetName;
			Debug.Log("**[S]editorPath=" + editorPath);
			Debug.Log("**[S]packPath=" + packPath);
			Debug.Log("**[S]fileName=" + assetName);
			// The prefab path is split into directory and file name and joined again with '/'
			// before loading, and the three forms are only logged. The loaded instance is parented
			// under parent's GameObject, and when the asset is missing only an error is logged.
			yield return parent.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentLvResetResult>(
				packPath,
				(asset) =>
				{
					if(asset)
					{
						onComplete(Utility.Instantiate<HomeAdditionalContentLvResetResult>(
							parent.gameObject,
							asset.gameObject
						));
					}
					else
					{
						Debug.LogError("HomeAdditionalContentLvResetResultLogo#LoadAsset 指定ファイルが見つかりません。path=" + fileName + " type=" + typeof(HomeAdditionalContentLvResetResult).Name);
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
		LocalVisible = false;
		this.lvResetResult = Utility.Instantiate<LvResetResult>(
			this.panelRoot.gameObject,
			this.lvResetResultPrefab.gameObject
		);
		this.lvResetResult.gameObject.SetActive(false);
		this.lvResetResult.closeButtonCallBack += callBackCloseButton;
		isStart = true;
	}

	/// <summary>
	/// Plays the panel's own closing coroutine and then destroys it. Start must have created
	/// lvResetResult first, and End can only run once because the field is nulled afterwards.
	/// </summary>
	internal IEnumerator End()
	{
		yield return StartCoroutine(this.lvResetResult.RunEnd());
		MenuUtility.Destroy(this.lvResetResult.gameObject);
		this.lvResetResult = null;
	}
	
	internal override IEnumerator StartMenu()
	{
		while(!isStart) { yield return null; }
		LocalVisible = true;

		// The award list is read from GameManager when the menu starts rather than in Start, and
		// it is assigned before RunInit runs.
		this.lvResetResult.itemList = GameManager.LastReceiveLvResetAwardItemList;
		
		yield return StartCoroutine(this.lvResetResult.RunInit(this));
		this.lvResetResult.gameObject.SetActive(true);
		this.lvResetResult.ReqDisp(true);
		
		while(!isEnd) { yield return null; }
	}
	
	private void callBackCloseButton()
	{
		ContentManager.RemoveContent(this.gameObject);
		isEnd = true;
	}
}
