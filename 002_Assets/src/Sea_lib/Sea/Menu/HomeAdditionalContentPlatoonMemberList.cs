/*
 * Shows the platoon member list as home content. Create builds it synchronously from its prefab.
 * Start creates the list under panelRoot and runs its RunInit, so isStart turns true only after
 * the list is initialised. StartMenu shows it and waits for the close button, which removes this
 * content and sets isEnd, and End closes and destroys the list.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentPlatoonMemberList : HomeAdditionalContentResultBase
{
	internal bool isStart { get; private set; }
	internal bool isEnd { get; private set; }
	
	private PlatoonMemberList platoonMemberList;
	
	[SerializeField]
	internal UIPanel panelRoot;
	
	internal static HomeAdditionalContentPlatoonMemberList Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<HomeAdditionalContentPlatoonMemberList>(parent, "Menu/AdditionalContent/HomeAdditionalContent/" + typeof(HomeAdditionalContentPlatoonMemberList).Name);
	}
	
	public override bool LowerControl { get { return false; } }
	
	protected override IEnumerator Start()
	{
		yield return base.Start();
		LocalVisible = false;
		
		platoonMemberList = PlatoonMemberList.Create(this.panelRoot.gameObject);
		yield return StartCoroutine(this.platoonMemberList.RunInit());
		this.platoonMemberList.gameObject.SetActive(false);
		this.platoonMemberList.closeButtonCallBack += callBackCloseButton;
		
		isStart = true;
	}
	
	internal IEnumerator End()
	{
		yield return StartCoroutine(this.platoonMemberList.RunEnd());
		MenuUtility.Destroy(this.platoonMemberList.gameObject);
		this.platoonMemberList = null;
	}
	
	/// <summary>
	/// No data is loaded here because the list was prepared in Start.
	/// </summary>
	internal override IEnumerator StartMenu()
	{
		while(!isStart) { yield return null; }
		LocalVisible = true;
		
		this.platoonMemberList.gameObject.SetActive(true);
		this.platoonMemberList.ReqDisp(true);
		
		while(!isEnd) { yield return null; }
	}
	
	private void callBackCloseButton()
	{
		ContentManager.RemoveContent(this.gameObject);
		isEnd = true;
	}
}
