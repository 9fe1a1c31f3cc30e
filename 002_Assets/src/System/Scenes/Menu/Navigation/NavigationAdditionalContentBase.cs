using UnityEngine;
using System;
using System.Collections.Generic;

internal abstract class NavigationAdditionalContentBase : AdditionalContentAdapterForNGUI
{
	/// <summary>
	/// 終了時に呼ぶ
	/// </summary>
	protected Action onComplete;

	/// <summary>
	/// 終了したか
	/// </summary>
	protected bool isCompleted = true;
	internal bool IsCompleted
	{
		get { return isCompleted; }
	}

	/// <summary>
	/// ナビゲーション開始
	/// </summary>
	internal abstract void StartEvent(Action onComplete, Dictionary<string, object> option);

	/// <summary>
	/// ナビゲーション終了
	/// </summary>
	protected void OnComplete()
	{
		if (isCompleted)
		{
			return;
		}
		isCompleted = true;
		Action callback = onComplete;
		onComplete = null;
		NavigationManager.instance.OnContentCompleted(this);
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// 途中で閉じる
	/// </summary>
	internal void Hide()
	{
		OnComplete();
	}
}
