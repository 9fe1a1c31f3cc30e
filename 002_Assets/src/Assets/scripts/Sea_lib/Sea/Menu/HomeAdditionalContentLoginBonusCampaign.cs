/*
 * Hosts the campaign login bonus roll book as home content. Create adds the Resources prefab as a
 * child of parent. Start waits until the campaign roll book reports isStart, hides it and sets its
 * close callback. StartMenu activates it, hands it the items and calls OnMove(true). The close
 * button removes this content and sets isEnd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentLoginBonusCampaign : AdditionalContentAdapterForNGUI
{
	[Impl]
	[SerializeField]
	private HomeContentLoginBonusCampaignRollBook mRollBook;

	internal bool isStart { get; private set; }

	internal bool isEnd { get; private set; }

	internal bool isOverlay { get; set; }
	
	private List<GameObject> moveObjList;
	
	[SerializeField]
	internal UIPanel panelRoot;
	
	public bool returnFlag { get; private set; }
	
	public static HomeAdditionalContentLoginBonusCampaign Create(GameObject parent)
	{
		GameObject prefab = Resources.Load("Menu/AdditionalContent/HomeAdditionalContent/" + typeof(HomeAdditionalContentLoginBonusCampaign).Name) as GameObject;
		HomeAdditionalContentLoginBonusCampaign content = NGUITools.AddChild(parent, prefab).GetComponent<HomeAdditionalContentLoginBonusCampaign>();
		return content;
	}
	
	public override bool LowerControl { get { return false; } }
	
	protected override IEnumerator Start()
	{
		yield return base.Start();
		while(!this.mRollBook.isStart) { yield return null; }
		this.mRollBook.gameObject.SetActive(false);
		this.mRollBook.closeButtonCallBack = callBackCloseButton;
		
		isStart = true;
	}
	
	/// <summary>
	/// Expects Start to have finished, with isStart true; otherwise Start would deactivate the roll
	/// book after this shows it.
	/// </summary>
	internal void StartMenu(List<ReceiveLoginBonusCampaignData> items)
	{
		this.mRollBook.gameObject.SetActive(true);
		this.mRollBook.detailItemList = items;
		this.mRollBook.OnMove(true);
		this.isOverlay = false;
	}
	
	public void ChangeMenu()
	{
	}
	
	private void OnReturn()
	{
	}
	
	private void callBackCloseButton()
	{
		ContentManager.RemoveContent(this.gameObject);
		isEnd = true;
	}
}
