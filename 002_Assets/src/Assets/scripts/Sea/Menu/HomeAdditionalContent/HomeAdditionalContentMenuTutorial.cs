/*
 * Shows a tutorial window through a MenuTween. StartMenu waits for Start, tweens the window in
 * with input blocked, and allows input until OnClickOk. It then blocks input again and tweens out.
 * The tween-end callbacks and the OK handler only set flags that StartMenu polls each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
sealed class HomeAdditionalContentMenuTutorial : AdditionalContentAdapterForNGUI
{
	[SerializeField]
	private MenuTween MenuTween;
	
	private bool isStart;
	private bool isEnd;
	private bool isDispIn;
	private bool isDispOut;
	
	internal static HomeAdditionalContentMenuTutorial Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<HomeAdditionalContentMenuTutorial>(parent, "Menu/AdditionalContent/HomeAdditionalContent/" + typeof(HomeAdditionalContentMenuTutorial).Name);
	}

	public override bool LowerControl { get { return false; } }
	
	protected override IEnumerator Start()
	{
		yield return base.Start();
		isStart = true;
	}
	
	internal IEnumerator StartMenu()
	{
		// The flags are only ever set to true, so this sequence runs one pass, and a second call
		// would not wait at any step.
		LocalVisible = false;
		while(!isStart) { yield return null; }
		
		this.MenuTween.ReqDispIn();
		LocalVisible = true;
		LocalControl = false;
		
		while(!isDispIn) { yield return null; }
		
		LocalControl = true;
		
		while(!isEnd) { yield return null; }
		
		LocalControl = false;
		this.MenuTween.ReqDispOut();
		
		while(!isDispOut) { yield return null; }
	}
	
	private void OnClickOk()
	{
		isEnd = true;
	}
	
	public void OnMenuTweenEndIn()
	{
		isDispIn = true;
	}

	public void OnMenuTweenEndOut()
	{
		isDispOut = true;
	}
}
