/*
 * Shows the awards held in itemList on two pages, the class-point awards first and then the level
 * awards, and closes on a third step. RunInit builds the record list and fills the first page.
 * ReqDisp(true) then runs ChangeScene(0) to tween the title and window in. Each OnEventNextScene
 * call moves sceneIndex forward by one. The level page waits on isTweenEnd, which OnTweenEnd sets,
 * both before and after it swaps the rows. parent.LocalControl is cleared at the start of every
 * scene change.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
class LvResetResult : MonoBehaviour, IMenuDisp
{
	internal delegate void CloseButtonCallBack();
	/// <summary>
	/// Raised by OnClosed, which OnTweenEnd calls once the ResultOut tween ends; nothing is called
	/// when there are no subscribers.
	/// </summary>
	internal event CloseButtonCallBack closeButtonCallBack;

	[SerializeField]
	private LvResetResultRecordItem lvResetResultRecordItemPrefab;

	[SerializeField]
	MenuTween titleTween = null;
	[SerializeField]
	MenuTween windowTween = null;
	[SerializeField]
	GameObject recordListParent = null;
	[SerializeField]
	UISprite OldClass;
	[SerializeField]
	UISprite spriteTitle;
	[SerializeField]
	UILabel labelName;
	[SerializeField]
	UILabel labelParam;
	[SerializeField]
	UIAtlas atlas = null;

	internal ReceiveLvResetAwardData itemList = null;
	int sceneIndex;
	/// <summary>
	/// Pages in display order. Num is the count and is the bound OnEventNextScene checks, so
	/// ResultOut is the last scene that can be reached.
	/// </summary>
	private enum SceneIndex
	{
		CpResult = 0,
		LvResult = 1,
		ResultOut = 2,
		Num = 3,
	}


	RecordList recordList;
	AdditionalContentAdapter parent;
	/// <summary>
	/// Set by OnTweenEnd and polled by ChangeScene. It is reset to false just before each tween
	/// request, so an earlier completion cannot end the next wait.
	/// </summary>
	bool isTweenEnd;

	/// <summary>
	/// Must run before ReqDisp or OnEventNextScene, because both use the recordList and parent set
	/// here. The tweens start hidden so that ChangeScene(0) can reveal them.
	/// </summary>
	internal IEnumerator RunInit(AdditionalContentAdapter parent)
	{
		Debug.Log("ClassAward.RunInit() S");

		this.parent = parent;
		gameObject.SetActive(true);

		// 獲得したアイテムリスト
		this.recordList = RecordList.Create(this.recordListParent.gameObject);
		this.titleTween.gameObject.SetActive(false);
		this.windowTween.gameObject.SetActive(false);
		this.recordList.InitInside(
			this.gameObject,
			atlas,
			20,
			new Rect(0, 277, GlobalDefinition.MenuLayoutBaseWidth, 90), new Rect(0, 317, 11, 90),
			10
		);
		this.recordList.SetStringRecordNone(MenuUtility.GetText("C_MENU_HOME_LV_RESET_RESULT_NO_RECORD"));
		this.recordList.gameObject.SetActive(true);
		this.ResetRecord((int)SceneIndex.CpResult);

		yield return 0;

		labelName.text = GameManager.UserData.ReferenceValue.char_name;
		Debug.Log("ClassAward.RunInit() E");
	}
	internal IEnumerator RunEnd()
	{
		yield break;
	}
	class ItemData
	{
		internal int param;
		internal string name;
		internal int num;
		internal ItemCategory category;
		internal EquippableItemCategory equipCategory;
	}
	/// <summary>
	/// Builds the rows for one page from the CP lists or the level lists and appends them to
	/// recordList without clearing it, so the caller removes old rows first. paramList is read at
	/// the same index as deliveryItemList and must be at least as long. When itemList is null, no
	/// rows are added.
	/// </summary>
	private void ResetRecord(int scene)
	{
		List<ItemData> newList = new List<ItemData>();
		if (itemList != null)
		{
			MenuUtility.ChangeSpriteTexture(OldClass, "Class" + ((int)itemList.class_id));

			List<DeliveryItemData> deliveryItemList = null;
			List<int> paramList = null;
			if (scene == (int)SceneIndex.CpResult)
			{
				deliveryItemList = itemList.cp_reset_awards;
				paramList = itemList.cp_reset_cps;

				labelParam.text = MenuUtility.GetText("C_MENU_HOME_LV_RESET_RESULT_LAST_CP", itemList.class_point);
			}
			else
			{
				deliveryItemList = itemList.lv_reset_awards;
				paramList = itemList.lv_reset_levels;
				labelParam.text = MenuUtility.GetText("C_MENU_HOME_LV_RESET_RESULT_LAST_LV", itemList.level);
			}

			if (deliveryItemList != null && deliveryItemList.Count > 0)
			{
				for (int i = 0; i < deliveryItemList.Count; ++i)
				{
					ItemData data = new ItemData();

					// 基本アイテム情報
					DeliveryItemData baseItemData = deliveryItemList[i];
					data.param = paramList[i];
					data.category = baseItemData.category_id;
					// The count comes from the owned data by default, and a system item's amount
					// overrides it. equipCategory stays Weapon unless an equippable item supplies
					// its own category.
					data.num = baseItemData.ownedCommonData.Count;
					data.equipCategory = EquippableItemCategory.Weapon;

					// 補足アイテム情報
					if (baseItemData.user_system_item != null)
					{
						data.num = (int)baseItemData.user_system_item.amount;
					}
					else if (baseItemData.user_equippable_item != null)
					{
						data.equipCategory = baseItemData.user_equippable_item.itemData.equippableItemData.category_id;
					}
					// アイテム名取得
					data.name = baseItemData.ownedCommonData.ItemData.name;

					// 連続追加しやすい時は末尾に数量増やすだけ
					bool append = false;
					// Example: two Potion awards at param 10 with num 1 and 2 become one Potion
					// row with num 3. The same item at a different param stays a separate row.
					foreach (ItemData checkData in newList)
					{
						// パラメータとアイテム名（アイテム名だけとかじゃまずいからな）が同じならば直前の追加データに入れてしまう
						if (checkData.name == data.name && checkData.param == data.param)
						{
							checkData.num += data.num;
							append = true;
							break;
						}
					}
					if (!append)
					{
						newList.Add(data);
					}
				}
			}
		}

		// デバッグ専用の表示値
		if (GlobalDefinition.isDebug && newList.Count == 0 && itemList == null)
		{
			if (scene == (int)SceneIndex.CpResult)
				this.labelParam.text = MenuUtility.GetText("C_MENU_HOME_LV_RESET_RESULT_LAST_CP", 12345678);
			else
				this.labelParam.text = MenuUtility.GetText("C_MENU_HOME_LV_RESET_RESULT_LAST_LV", 23);
		}
		// リストに詰めていく
		for (int i = 0; i < newList.Count; ++i)
		{
			LvResetResultRecordItem item = Utility.Instantiate<LvResetResultRecordItem>(gameObject, lvResetResultRecordItemPrefab.gameObject);
			// レイヤ更新
			Utility.SetLayerRecursively(item.gameObject, gameObject.layer);
			item.gameObject.SetActive(true);
			item.Init(
				(scene == (int)SceneIndex.CpResult),
				newList[i].param,
				newList[i].name,
				newList[i].num,
				newList[i].category,
				newList[i].equipCategory,
				null,
				0// 一応深度値
			);
			// リストへ
			recordList.AddRecord(item);
		}

		// スクロールバーの端に引っかかって、余白が気になるかもしれないので
		// スクロール位置を微調整しておく
		this.recordList.ReqScroll(20, 0);
	}

	/**
	 * コールバック
	 */
	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0);
	}
	/// <summary>
	/// Only a display-in request acts, and it restarts the sequence at the CP page. A display-out
	/// request leaves the screen unchanged.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("ClassAward.ReqDisp() S in:" + blIn);
		if (blIn)
		{
			StartCoroutine(ChangeScene(0));
		}
		Debug.Log("ClassAward.ReqDisp() E");
	}
	public void ReqDispIn()
	{
		ReqDisp(true);
	}
	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}
	public void ReqDispOut()
	{
		ReqDisp(false);
	}
	public void ReqDispOut(float addDelay)
	{
		ReqDisp(false, addDelay);
	}
	public bool IsDispInEnd()
	{
		return false;
	}
	public bool IsDispOutEnd()
	{
		return false;
	}

	IEnumerator ChangeScene(int index)
	{
		parent.LocalControl = false;
		sceneIndex = index;
		if (sceneIndex == (int)SceneIndex.CpResult)
		{
			this.recordList.ReqDisp(true);
			this.titleTween.gameObject.SetActive(true);
			this.windowTween.gameObject.SetActive(true);
			this.titleTween.ReqDispIn();
			this.windowTween.ReqDispIn();
		}
		else if (sceneIndex == (int)SceneIndex.LvResult)
		{
			// The title sprite and the rows are swapped only after the out tween reports its end
			// through OnTweenEnd.
			this.isTweenEnd = false;
			this.titleTween.ReqDispOut();
			this.windowTween.ReqDispOut();
			while (!isTweenEnd)
			{
				yield return null;
			}

			this.spriteTitle.spriteName = "TitleFirstTermLvResult";
			this.spriteTitle.MakePixelPerfect();

			recordList.RemoveRecordAll();
			this.ResetRecord((int)SceneIndex.LvResult);

			this.isTweenEnd = false;
			this.titleTween.ReqDispIn();
			this.windowTween.ReqDispIn();
			while (!isTweenEnd)
			{
				yield return null;
			}
			// OnTweenEnd does not unlock input during the level page, so control returns here only
			// after the in tween, not after the out tween.
			parent.LocalControl = true;
		}
		else
		{
			this.titleTween.ReqDispOut();
			this.windowTween.ReqDispOut();
		}

	}

	public void OnEventNextScene()
	{
		Debug.Log("ClassAward.OnEventNextScene() S");
		// From ResultOut (2) the next index would be 3, which equals Num, so further calls do
		// nothing.
		if ((sceneIndex + 1) < (int)SceneIndex.Num)
		{
			StartCoroutine(ChangeScene(sceneIndex + 1));
		}
		Debug.Log("ClassAward.OnEventNextScene() E");
	}

	/// <summary>
	/// In ResultOut, the end of the out tween closes the screen through OnClosed.
	/// </summary>
	public void OnTweenEnd()
	{
		if (this.sceneIndex != (int)SceneIndex.LvResult)
			parent.LocalControl = true;
		if (this.sceneIndex == (int)SceneIndex.ResultOut)
			this.OnClosed();
		isTweenEnd = true;
	}
	public void OnClosed()
	{
		if (this.closeButtonCallBack != null)
			this.closeButtonCallBack.Invoke();
	}
}
