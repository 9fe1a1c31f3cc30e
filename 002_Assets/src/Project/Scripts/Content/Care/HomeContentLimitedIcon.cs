/*
 * Loads and places a small badge prefab (limited, new, count or quest) under a menu button. Create
 * chooses the prefab path from a mode string, loads it through ExternalResourceManager and
 * instantiates it under the parent. CheckQuestAndCreate first reads the quest lists to decide
 * whether any badge is needed, then calls Create and repositions the result. When the instance
 * starts, it orders the depths of its two sprites.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;

[Serializable]
sealed class HomeContentLimitedIcon : MonoBehaviour
{
	[SerializeField] internal UISprite spriteLimitedIcon;
	[SerializeField] internal UISprite spriteLimitedIconBase;

	/// <summary>
	/// The mode string selects the prefab. "New", "Count" and "Quest" have their own paths, and any
	/// other value, including "Limited", falls back to the limited icon. The onComplete callback
	/// receives null when the asset cannot be loaded, so callers waiting on it are still released.
	/// </summary>
	internal static IEnumerator Create(MonoBehaviour task, GameObject parent, Action<HomeContentLimitedIcon> onComplete, String mode) {
		String PREFAB_NAME = "Menu/Common/HomeMenuNewIcon/MenuLimitedIcon";
		if (mode == "New") {
			PREFAB_NAME = "Menu/Common/HomeMenuNewIcon/MenuNewIcon";
		}
		else if (mode == "Count") {
			PREFAB_NAME = "Menu/Common/HomeMenuNewIcon/MenuCountIcon";
		}
		else if (mode == "Quest") {
			PREFAB_NAME = "Menu/Common/HomeMenuNewIcon/MenuQuestNewReport";
		}
		yield return task.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeContentLimitedIcon>(PREFAB_NAME, (_asset) => {
			if (_asset == null) {
				Debug.LogError("#LoadAsset 指定ファイルが見つかりません。path=" + PREFAB_NAME);
				if (onComplete != null) {
					onComplete(null);
				}
				return;
			}
			// The new instance is created as a child of the parent's GameObject, and that
			// instance, not the loaded asset, is what gets passed on.
			HomeContentLimitedIcon obj = Utility.Instantiate<HomeContentLimitedIcon>(parent.gameObject, _asset.gameObject);
			if (onComplete != null) {
				onComplete(obj);
			}
		}, false, true));
	}
	/// <summary>
	/// Returns in tutorial without calling onComplete, so a caller must not wait on the callback in
	/// that case. Otherwise onComplete gets null when there is nothing to show.
	/// </summary>
	internal static IEnumerator CheckQuestAndCreate(MonoBehaviour task, GameObject parent, Action<HomeContentLimitedIcon> onComplete) {
	
		if (GameManager.InTutorial) {
			yield break;
		}

		bool isAccept = false;
		bool isClear = false;

		QuestData[] issueAcceptedData = QuestManager.MakeIssueList(QuestJournalContentSubList.LIST_QUEST_GROUP_ID);
		// Stops at the first issued quest whose status can be accepted. One such quest is enough
		// to choose the "New" badge.
		for (int i = 0; i < issueAcceptedData.Length; i++) {
			var status = GameManager.QuestStatuses.GetListItemAtType(issueAcceptedData[i].id);
			if (!status.CanAccept) {
				continue;
			}
			isAccept = true;
			break;
		}

		QuestStatusData[] issueClearedData = QuestManager.MakeCompletedList(QuestJournalContentSubList.CLEAR_LIST_QUEST_NPC_ID, QuestJournalContentSubList.CLEAR_LIST_QUEST_GROUP_ID);
		isClear = issueClearedData.Length > 0;

		String mode = string.Empty;
		// An acceptable quest wins over a cleared one. For example, if one quest is acceptable and
		// two are cleared, the mode is "New".
		if (isAccept) {
			mode = "New";
		}
		else if (isClear) {
			mode = "Quest";
		}
		else {
			if (onComplete != null) {
				onComplete(null);
			}
			yield break;
		}

		yield return task.StartCoroutine(HomeContentLimitedIcon.Create(task, parent, (HomeContentLimitedIcon obj) => {
						// The icon is first moved under the button's parent so that the offset
						// (26, 38) is applied in the button's own local space. Reparenting it back
						// under the button keeps that world position, which leaves the badge at
						// the button's upper right.
						obj.transform.parent = parent.transform.parent;
						obj.transform.localPosition = parent.transform.localPosition + new Vector3(26f, 38f);
						obj.transform.rotation = Quaternion.identity;
						obj.transform.parent = parent.transform;
						if (onComplete != null) {
							onComplete(obj);
						}
					}, mode));
	}
	private bool blStart = false;
	int initDepth = 10;
	/// <summary>
	/// Gives the base sprite depth 10 and the icon depth 11, so the icon always draws above its
	/// base.
	/// </summary>
	void Start() {
		if (blStart)
		{
			return;
		}

		if (spriteLimitedIcon != null)
		{
			spriteLimitedIcon.depth = initDepth + 1;
		}

		if (spriteLimitedIconBase != null)
		{
			spriteLimitedIconBase.depth = initDepth;
		}
	}
	internal void Enable() {
		if (spriteLimitedIcon != null) {
			MenuUtility.SetColorRGB(spriteLimitedIcon, 1f, 1f, 1f);
		}
		if (spriteLimitedIconBase != null) {
			MenuUtility.SetColorRGB(spriteLimitedIconBase, 1f, 1f, 1f);
		}
	}
	internal void Disable() {
		if (spriteLimitedIcon != null) {
			MenuUtility.SetColorRGB(spriteLimitedIcon, 1f, 1f, 1f);
		}
		if (spriteLimitedIconBase != null) {
			MenuUtility.SetColorRGB(spriteLimitedIconBase, 1f, 1f, 1f);
		}
	}
}
