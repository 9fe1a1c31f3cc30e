/*
 * Shows a detail dialog for the items of one gacha item set and pages through them with previous
 * and next buttons. Run counts the usable items, shows the paging buttons only for multi-item
 * sets, activates the object and starts ChangePage at index 0. ChangePage tweens out and destroys
 * the dialog for the current page, builds a fresh GachaMenuRecordItem for the chosen index, then
 * tweens in either a material detail dialog or an item dialog, the latter with the avatar for
 * equippable items. The isContinueDialog flag lets the tween-end handler tell a page turn apart
 * from closing the whole dialog.
 */
using UnityEngine;
using System.Collections;

class GachaItemDetailDialogController : MonoBehaviour
{
	[SerializeField]
	GachaContent gachaContent;
	[SerializeField]
	GameObject groupPrevButton;
	[SerializeField]
	GameObject groupNextButton;
	GachaItemSetData currentGachaItemSet;
	GachaMenuRecordItem currentRecordItem;
	MenuDialogItem dialogMenuDialogItem = null;
	MenuDialogMaterialDetail dialogMaterialDetail = null;
	int gachaItemSetNum = 1;
	GameObject eventTarget;

	bool isContinueDialog = false;
	int currentSetItemIndex = 0;

	internal IEnumerator Run(GachaItemSetData itemSetData, GameObject eventTargetObject)
	{
		currentGachaItemSet = itemSetData;
		eventTarget = eventTargetObject;
		currentSetItemIndex = 0;

		// Counts only the leading run of valid items and stops at the first null or invalid id, so
		// a set holding A, B, an empty slot and C pages through 2 items.
		gachaItemSetNum = 0;
		if (currentGachaItemSet.IsSingle())
		{
			gachaItemSetNum = 1;
		}
		else
		{
			foreach (ItemData item in currentGachaItemSet.itemData)
			{
				if (item != null && item.id != GlobalDefinition.INVALID_ID)
				{
					gachaItemSetNum++;
				}
				else
				{
					break;
				}
			}
		}
		bool isSingleItem = currentGachaItemSet.IsSingle();
		groupPrevButton.SetActive(!isSingleItem);
		groupNextButton.SetActive(!isSingleItem);
		gameObject.SetActive(true);
		// Started rather than yielded, so Run finishes at once while the first page animates in.
		StartCoroutine(ChangePage(currentSetItemIndex, MenuTween.Dir.Left, MenuTween.Dir.Right));

		yield break;
	}

	IEnumerator ChangePage(int nextIndex, MenuTween.Dir outDir, MenuTween.Dir inDir)
	{
		// Paired with RetControl at the end, this brackets the whole page transition.
		gachaContent.SetControl(false);

		// While true, OnMenuDialogItemTweenEndOutStartAll fired by the outgoing dialog keeps this
		// object active and does not notify eventTarget.
		isContinueDialog = true;
		// The avatar's out-direction is swapped only for this transition and restored below, so a
		// later close uses its usual direction.
		MenuTween.Dir avatarOutDirBackup = gachaContent.menuTweenAvatar.OutDir;
		gachaContent.menuTweenAvatar.OutDir = outDir;
		if (currentRecordItem != null)
		{
			if (currentRecordItem.IsMaterial)
			{
				if (dialogMaterialDetail != null)
				{
					dialogMaterialDetail.Tween.OutDir = outDir;
					dialogMaterialDetail.ReqDispOut();
					while (!dialogMaterialDetail.IsDispOutEnd())
					{
						yield return 0;
					}
					MenuUtility.Destroy(dialogMaterialDetail.gameObject);
					dialogMaterialDetail = null;
				}
			}
			else
			{
				if (dialogMenuDialogItem != null)
				{
					dialogMenuDialogItem.SetMenuTweenOutDir(outDir);
					gachaContent.menuTweenAvatar.ReqDispOut();
					gachaContent.groupMaskUnderAvatar.SetActive(false);

					dialogMenuDialogItem.ReqDispOut();
					while (!dialogMenuDialogItem.IsDispOutEnd())
					{
						yield return 0;
					}
					MenuUtility.Destroy(dialogMenuDialogItem.gameObject);
					dialogMenuDialogItem = null;
				}
			}
		}
		gachaContent.menuTweenAvatar.OutDir = avatarOutDirBackup;
		isContinueDialog = false;
		yield return null;

		// A new record item component is added for every page; the tween-end handler destroys the
		// previous one.
		currentRecordItem = gameObject.AddComponent<GachaMenuRecordItem>();
		currentRecordItem.gameObject.transform.parent = gameObject.transform;
		// A single-item set always shows element 0 with its initial and maximum level text and an
		// ability cost of 0. Multi-item sets use the base Init, which resets those level fields to
		// null and zero.
		if (currentGachaItemSet.IsSingle())
		{
			ItemData item = currentGachaItemSet.itemData[0];
			int levelNow = MenuUtility.GetItemInitLv(item);
			int levelMax = MenuUtility.GetItemMaxLv(item);
			string strLvPerMax = MenuUtility.GetLevelString(levelNow, levelMax, MenuUtility.GetItemMaxMaxLv(item));
			currentRecordItem.Init(item, null, false, strLvPerMax, levelNow, levelMax, 0);
		}
		else
		{
			ItemData item = currentGachaItemSet.itemData[nextIndex];
			currentRecordItem.Init(item, null, false);
		}
		currentRecordItem.RenewItemNum();

		// Material pages always get a newly created detail dialog, while the item dialog below is
		// created once and reused across pages.
		if (currentRecordItem.IsMaterial)
		{
			if (dialogMaterialDetail != null)
			{
				MenuUtility.Destroy(dialogMaterialDetail.gameObject);
				dialogMaterialDetail = null;
			}
			dialogMaterialDetail = MenuDialogMaterialDetail.Create(gachaContent.groupDialogParent);
			yield return StartCoroutine(dialogMaterialDetail.RunInit(currentRecordItem, gameObject));
			dialogMaterialDetail.Tween.InDir = inDir;
			dialogMaterialDetail.ReqDispIn();
			while (!dialogMaterialDetail.IsDispInEnd())
			{
				yield return 0;
			}
		}
		else
		{
			if (dialogMenuDialogItem == null)
			{
				dialogMenuDialogItem = MenuDialogItem.Create(gachaContent.groupDialogParent);
			}
			yield return StartCoroutine(dialogMenuDialogItem.RunInit(currentRecordItem, gachaContent, gameObject));
			//avatar 周りの処理
			if (currentRecordItem.IsEquippable)
			{
				// The equippable record is looked up by the item id so the avatar can be
				// positioned for that equipment before it tweens in.
				EquippableItemData equipData = Database<EquippableItemDatabase, EquippableItemData>.Get(currentRecordItem.itemData.id);
				gachaContent.AdjustAvatarPositionByEquip(equipData);
				gachaContent.groupMaskUnderAvatar.SetActive(true);
				gachaContent.menuTweenAvatar.ReqDispIn();
			}
			dialogMenuDialogItem.SetMenuTweenInDir(inDir);
			dialogMenuDialogItem.ReqDispIn();
			while (!dialogMenuDialogItem.IsDispInEnd())
			{
				yield return 0;
			}
		}

		gachaContent.RetControl();
	}

	/// <summary>
	/// Hides the paging buttons and destroys whichever dialogs still exist. Each reference is
	/// cleared so a later ChangePage does not tween out a destroyed dialog.
	/// </summary>
	void End()
	{
		groupPrevButton.SetActive(false);
		groupNextButton.SetActive(false);

		if (dialogMaterialDetail != null)
		{
			MenuUtility.Destroy(dialogMaterialDetail.gameObject);
			dialogMaterialDetail = null;
		}
		if (dialogMenuDialogItem != null)
		{
			MenuUtility.Destroy(dialogMenuDialogItem.gameObject);
			dialogMenuDialogItem = null;
		}
	}

	void OnMenuDialogItemEnd()
	{
		End();
	}
	void OnMenuDialogMaterialDetailEnd()
	{
		End();
	}
	/// <summary>
	/// Runs both for page turns and for real closes. It hides the avatar and drops the record item
	/// every time, and only on a close does it deactivate the controller and forward the message to
	/// eventTarget.
	/// </summary>
	void OnMenuDialogItemTweenEndOutStartAll()
	{
		gachaContent.menuTweenAvatar.ReqDispOut();
		gachaContent.groupMaskUnderAvatar.SetActive(false);

		Destroy(currentRecordItem);
		currentRecordItem = null;

		if (isContinueDialog == false)
		{
			gameObject.SetActive(false);
			if (eventTarget != null)
			{
				eventTarget.SendMessage("OnMenuDialogItemTweenEndOutStartAll", this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClickPrevButton()
	{
		// Adding the count before subtracting keeps the operand non-negative, because C# % keeps
		// the dividend's sign. With 3 items, index 0 wraps to (0 + 3 - 1) % 3 = 2.
		currentSetItemIndex = (currentSetItemIndex + gachaItemSetNum - 1) % gachaItemSetNum;
		StartCoroutine(ChangePage(currentSetItemIndex, MenuTween.Dir.Right, MenuTween.Dir.Left));
	}

	void OnClickNextButton()
	{
		// Wraps forward, so with 3 items index 2 becomes (2 + 1) % 3 = 0.
		currentSetItemIndex = (currentSetItemIndex + 1) % gachaItemSetNum;
		StartCoroutine(ChangePage(currentSetItemIndex, MenuTween.Dir.Left, MenuTween.Dir.Right));
	}
}
