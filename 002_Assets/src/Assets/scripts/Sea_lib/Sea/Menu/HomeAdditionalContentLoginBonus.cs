/*
 * Hosts a login bonus roll book as home content. Create instantiates the prefab from Resources as
 * a child of parent. Start waits for the roll book's own start, hides it and hooks its close
 * button. StartMenu then shows it with the given bonus items, and closing removes this content and
 * sets isEnd for callers polling it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentLoginBonus : AdditionalContentAdapterForNGUI
{
	[Impl]
	[SerializeField]
	private HomeContentLoginBonusRollBook mRollBook;

	internal bool isStart { get; private set; }

	internal bool isEnd { get; private set; }

	internal bool isOverlay { get; set; }
	
	private List<GameObject> moveObjList;
	
	[SerializeField]
	internal UIPanel panelRoot;
	
	public bool returnFlag { get; private set; }
	
	public static HomeAdditionalContentLoginBonus Create(GameObject parent)
	{
		GameObject prefab = Resources.Load("Menu/AdditionalContent/HomeAdditionalContent/" + typeof(HomeAdditionalContentLoginBonus).Name) as GameObject;
		HomeAdditionalContentLoginBonus content = NGUITools.AddChild(parent, prefab).GetComponent<HomeAdditionalContentLoginBonus>();
		return content;
	}

	public override bool LowerControl { get { return false; } }
	
	protected override IEnumerator Start()
	{
		yield return base.Start();
		while(!this.mRollBook.isStart) { yield return null; }
		this.mRollBook.gameObject.SetActive(false);
		// Assignment replaces any close callback already set on the roll book.
		this.mRollBook.closeButtonCallBack = callBackCloseButton;

		isStart = true;
	}
	
	/// <summary>
	/// Call only after isStart is true, since Start deactivates the roll book after its wait.
	/// </summary>
	internal void StartMenu(List<ReceiveLoginBonusData> items)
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
