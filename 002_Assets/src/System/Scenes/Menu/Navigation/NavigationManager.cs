using UnityEngine;
using System;
using System.Collections.Generic;

internal sealed class NavigationManager
{
	private static readonly NavigationManager instance_ = new NavigationManager();
	internal static NavigationManager instance
	{
		get { return instance_; }
	}

	/// <summary>
	/// プレハブのパス（NavigationID ごと）
	/// </summary>
	internal static readonly string PREFAB_PATH = "Menu/AdditionalContent/NavigationAdditionalContent/NavigationAdditionalContent_";

	/// <summary>
	/// 表示中のナビゲーション（無ければ null）
	/// </summary>
	internal NavigationAdditionalContentBase menuContent { get; private set; }

	/// <summary>
	/// 表示中、時間を止めるか
	/// </summary>
	internal bool isPauseTime { get; private set; }

	/// <summary>
	/// NavigationID のナビゲーションを作る（非表示のまま使い回すため）
	/// </summary>
	internal static NavigationAdditionalContentBase CreateNaviContent(NavigationID id)
	{
		return MenuUtility.CreateFromPrefab<NavigationMenuAdditionalContent>(null, PREFAB_PATH + id.ToString());
	}

	internal static void StartNavi(NavigationID id, Action onCompleted, Dictionary<string, object> option)
	{
		StartNavi(id, onCompleted, option, false);
	}

	internal static void StartNavi(NavigationID id, Action onCompleted, Dictionary<string, object> option, bool isPauseTime)
	{
		StartNavi(CreateNaviContent(id), onCompleted, option, isPauseTime);
	}

	/// <summary>
	/// ナビゲーションを表示する（表示中のものは閉じる）
	/// </summary>
	internal static void StartNavi(NavigationAdditionalContentBase content, Action onCompleted, Dictionary<string, object> option, bool isPauseTime)
	{
		instance.Clear();
		if (content == null)
		{
			if (onCompleted != null)
			{
				onCompleted();
			}
			return;
		}
		instance.menuContent = content;
		instance.isPauseTime = isPauseTime;
		content.gameObject.SetActive(true);
		content.StartEvent(onCompleted, option ?? new Dictionary<string, object>());
		object autoHide, hideTime;
		if (option != null && option.TryGetValue("autoHide", out autoHide) && Convert.ToInt32(autoHide) == 1 && option.TryGetValue("hideTime", out hideTime))
		{
			content.StartCoroutine(HideAfter(content, Convert.ToSingle(hideTime)));
		}
	}

	private static System.Collections.IEnumerator HideAfter(NavigationAdditionalContentBase content, float seconds)
	{
		yield return new WaitForSeconds(seconds);
		content.Hide();
	}

	/// <summary>
	/// 表示中のナビゲーションを閉じる（終了を通知する）
	/// </summary>
	internal void HideMenuCotent()
	{
		if (menuContent != null)
		{
			menuContent.Hide();
		}
	}

	/// <summary>
	/// 表示中のナビゲーションを通知なしで捨てる
	/// </summary>
	internal void Clear()
	{
		NavigationAdditionalContentBase content = menuContent;
		menuContent = null;
		isPauseTime = false;
		if (content != null)
		{
			UnityEngine.Object.Destroy(content.gameObject);
		}
	}

	/// <summary>
	/// ナビゲーション側から終了を受け取る
	/// </summary>
	internal void OnContentCompleted(NavigationAdditionalContentBase content)
	{
		if (menuContent == content)
		{
			menuContent = null;
			isPauseTime = false;
			if (content != null)
			{
				UnityEngine.Object.Destroy(content.gameObject);
			}
		}
	}
}
