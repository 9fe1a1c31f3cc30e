using System;
using System.Collections;
using UnityEngine;

internal sealed class CommandScheduler
{
	Action mAction;

	internal void Set(Action action)
	{
		mAction = action;
	}

	internal void Call()
	{
		AdventureManager.instance.StartCoroutine(OnCall());
	}

	IEnumerator OnCall()
	{
		AdventureManager manager = AdventureManager.instance;
		while (manager.adventurePanel == null || !manager.adventurePanel.isStart)
		{
			yield return null;
		}
		Bind(manager.adventurePanel, manager.gameObject);
		if (mAction != null)
		{
			mAction();
		}
	}

	/// <summary>パネルの完了通知を AdventureManager へ送る.</summary>
	static void Bind(AdventurePanel panel, GameObject manager)
	{
		panel.onCompleteMessageDelegater = () => manager.SendMessage("OnCompleteMessage");
		panel.onCompleteFadeDelegater = () => manager.SendMessage("OnCompleteFade");
		panel.onCompleteWindowFadeDelegater = () => manager.SendMessage("OnCompleteWindowFade");
		panel.onCompleteColorFadeDelegater = () => manager.SendMessage("OnCompleteColorFade");
		panel.onCompleteCommandDelegater = () => manager.SendMessage("OnCompleteCommand");
		panel.onCompleteApi = () => manager.SendMessage("OnCompleteApi");
		panel.onClickSightDelegater = () => manager.SendMessage("OnClickSight");
		panel.onSelectDelegater = (int selectNo) => manager.SendMessage("OnSelect", selectNo);
		panel.onSkipDelegater = () => manager.SendMessage("OnSkip");
	}
}
