/*
 * Shows the outcome of a class change. RunInit merges the delivered award items into a list of
 * rows, waits for the class history request, and loads sprites for the previous and current class.
 * ReqDisp then plays the Result scene. ChangeScene shows one group of up, hold or down objects by
 * comparing the two classes, and disables the window buttons until OnTweenEnd re-enables them.
 * OnEventNextScene steps from Result to ResultOut, and OnClosed passes the close on to any
 * subscriber. RunInit must finish before ReqDisp, because ChangeScene uses the record list that
 * RunInit creates.
 */
using static Dialog;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Message;

[System.Serializable]
class ClassResult : MonoBehaviour, IMenuDisp
{
	[SerializeField] ClassResultRecordItem classResultRecordItemPrefab;
	[SerializeField] MenuTween titleTween;
	[SerializeField] MenuTween windowTween;
	/// <summary>
	/// These three groups are shown in the Result scene, and the class comparison picks which one.
	/// All three are hidden in ResultOut.
	/// </summary>
	[SerializeField] GameObject[] classUpList;
	[SerializeField] GameObject[] classHoldList;
	[SerializeField] GameObject[] classDownList;
	[SerializeField] GameObject recordListParent;
	[SerializeField] UISprite OldClass;
	[SerializeField] UISprite NewClass;
	[SerializeField] UIAtlas atlas;
    [SerializeField] ParticleSystem particleArrow = null;
    [SerializeField] ParticleSystem particleFlash = null;

    /// <summary>
    /// OnEventNextScene steps through these scenes in order; Num is only a count, not a scene.
    /// </summary>
    enum SceneIndex
    {
        Result = 0,
        ResultOut,
        Num
    };

    /// <summary>
    /// The caller sets these award entries before RunInit; null is treated as having no items.
    /// </summary>
    internal List<ReceiveClassAwardData> itemList;

	internal delegate void CloseButtonCallBack();

    internal event CloseButtonCallBack closeButtonCallBack;

	[System.Serializable]
	internal sealed class SceneExternData
	{
		[SerializeField] internal int sceneIndex;
		[SerializeField] internal GameObject before;
		[SerializeField] internal GameObject after;
	}

	/// <summary>
	/// One displayed row: entries that share a name are merged into one ItemData, and their counts
	/// are added together.
	/// </summary>
	internal sealed class ItemData
	{
		internal string name;
		internal int num;
		internal ItemCategory category;
		internal EquippableItemCategory equipCategory;
	}

	internal static readonly string PREFAB_NAME = "Menu/Common/ClassResult/ClassResult";

	int sceneIndex;
	RecordList recordList;

	SchoolClass oldClass;
	SchoolClass nextClass;

	internal static ClassResult Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<ClassResult>(parent, PREFAB_NAME);
	}

	internal IEnumerator RunInit()
	{
		Debug.Log("ClassAward.RunInit() S");
		gameObject.SetActive(true);
		recordList = RecordList.Create(recordListParent.gameObject);

		titleTween.gameObject.SetActive(false);
		windowTween.gameObject.SetActive(false);

        NewClass.alpha = 0;

		// Rows are keyed by name, so two deliveries with the same name and counts 1 and 3 become
		// one row with count 4. The first entry's category and equip category are the ones kept.
		List<ItemData> itemDataList = new List<ItemData>();

		if (itemList != null)
		{
			for (int i = 0; i < itemList.Count; i++)
			{
				for (int j = 0; j < itemList[i].user_delivery_items.Count; j++)
				{
					ItemData itemData = new ItemData();
					DeliveryItemData deliveryItemData = itemList[i].user_delivery_items[j];
					itemData.category = deliveryItemData.category_id;

					// The count starts as the owned data count and is replaced by the system item
					// amount when there is one. The equip category stays Weapon unless an
					// equippable item supplies its own.
					itemData.num = deliveryItemData.ownedCommonData.Count;
					itemData.equipCategory = EquippableItemCategory.Weapon;
					
					if (deliveryItemData.user_system_item != null) {
						itemData.num = (int)deliveryItemData.user_system_item.amount;
					}
					else if (deliveryItemData.user_equippable_item != null) {
						itemData.equipCategory = deliveryItemData.user_equippable_item.itemData.equippableItemData.category_id;
					}

					itemData.name = deliveryItemData.ownedCommonData.ItemData.name;
					bool itemDataPlusFlag = false;
					foreach (ItemData data in itemDataList)
					{
						if (data.name == itemData.name)
						{
							data.num += itemData.num;
							itemDataPlusFlag = true;
							break;
						}
					}
					if (itemDataPlusFlag == false)
					{
						itemDataList.Add(itemData);
					}
				}
			}
		}

		// When no items were merged, two passes add three placeholder rows each, six in all, so
		// the list is never empty.
		if (itemDataList.Count == 0)
		{
			//デバッグ表示。本来なら来ない。
			for (int i = 0; i < 2; i++)
			{
				ItemData itemData = new ItemData();
				itemData.category = ItemCategory.Ability;
				itemData.name = "このメッセージがでたらバグだから";
				itemDataList.Add(itemData);

				itemData = new ItemData();
				itemData.category = ItemCategory.Equippable;
				itemData.equipCategory = EquippableItemCategory.Weapon;
				itemData.name = "エクスカリパー";
				itemDataList.Add(itemData);

				itemData = new ItemData();
				itemData.category = ItemCategory.Consumable;
				itemData.name = "ポショーン";
				itemData.num = 4;
				itemDataList.Add(itemData);
			}
		}

		recordList.InitInside(
				this.gameObject,
				this.atlas,
				20.0f,
				new Rect(-70.0f, 277.0f, 722.0f, 90.0f),
				new Rect(144.0f, 317.0f, 31.0f, 90.0f),
				0);
		recordList.gameObject.SetActive(true);


		// Each row is a new copy of the record prefab on this object's layer. It gets a null click
		// target, so its OnClick does nothing.
		for (int i = 0; i < itemDataList.Count; i++)
		{
			ClassResultRecordItem item = Utility.Instantiate<ClassResultRecordItem>(this.gameObject, this.classResultRecordItemPrefab.gameObject);
			Utility.SetLayerRecursively(item.gameObject, this.gameObject.layer);
			item.gameObject.SetActive(true);
			item.Init(itemDataList[i].name, itemDataList[i].num, itemDataList[i].category, itemDataList[i].equipCategory, null, 0);
			recordList.AddRecord(item);
		}
		recordList.ReqScroll(20.0f,0.0f);

		// After building the list it waits one frame and then requests class history. The old
		// class is read from GameManager only once that request has finished.
		yield return null;

		MessageUserGetUserClassHistory msg = new MessageUserGetUserClassHistory(null);
		this.gameObject.SetActive(true);
		yield return StartCoroutine(MenuMessage.Run(msg, MenuMessage.ErrorAction.Exit));

		oldClass = GameManager.LastReceiveClassId;
		// Both sprite names are "Class" followed by the numeric class value; for example, value 3
		// gives "Class3".
		MenuUtility.ChangeSpriteTexture(this.OldClass, "Class" + (int)oldClass);

		nextClass = GameManager.UserData.Value.class_id;
		MenuUtility.ChangeSpriteTexture(this.NewClass, "Class" + (int)nextClass);

		Debug.Log("ClassAward.RunInit() E");
	}

	internal IEnumerator RunEnd()
	{
		yield break;
	}

	public void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0.0f);
	}

	/// <summary>
	/// Only an in request does anything here, and it starts the Result scene. An out request and
	/// the delay change nothing.
	/// </summary>
	public void ReqDisp(bool blIn, float addDelay)
	{
		Debug.Log("ClassAward.ReqDisp() S in:" + blIn);
		if (blIn == true)
		{
			ChangeScene((int)SceneIndex.Result);
		}
		Debug.Log("ClassAward.ReqDisp() E");
	}

	public void ReqDispIn()
	{
		ReqDisp(true, 0.0f);
	}

	public void ReqDispIn(float addDelay)
	{
		ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		ReqDisp(false, 0.0f);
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

	/// <summary>
	/// Stores the scene and shows the record list. The title and window tweens play in for Result
	/// and out for any other index.
	/// </summary>
	public void ChangeScene(int index)
	{
		sceneIndex = index;

        recordList.ReqDisp(true);

		if (sceneIndex == (int)SceneIndex.Result)
		{
            titleTween.gameObject.SetActive(true);
            windowTween.gameObject.SetActive(true);
			titleTween.ReqDispIn();
			windowTween.ReqDispIn();
		}
		else
		{
			titleTween.ReqDispOut();
			windowTween.ReqDispOut();
		}

        if (sceneIndex == (int)SceneIndex.Result)
        {
            // If the old class value is below the new one, the down group is shown; if it is
            // above, the up group; if equal, the hold group.
            if (oldClass < nextClass)
            {
                foreach (GameObject go in classDownList)
                {
                    go.SetActive(true);
                }
            }
            else if (oldClass > nextClass)
            {
                foreach (GameObject go in classUpList)
                {
                    go.SetActive(true);
                }
            }
            else
            {
                foreach (GameObject go in classHoldList)
                {
                    go.SetActive(true);
                }
            }
        }
        else
        {
            foreach (GameObject go in classDownList)
            {
                go.SetActive(false);
            }
            foreach (GameObject go in classUpList)
            {
                go.SetActive(false);
            }
            foreach (GameObject go in classHoldList)
            {
                go.SetActive(false);
            }
        }
        // ResultOut also hides both particle effects; Result leaves them as they are.
        if (sceneIndex == (int)SceneIndex.ResultOut)
        {
            particleFlash.gameObject.SetActive(false);
            particleArrow.gameObject.SetActive(false);
        }

		// Every collider under the window is disabled except those whose name contains "Mask".
		// Buttons stay inactive until OnTweenEnd turns them back on.
		BoxCollider[] buttons = this.windowTween.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons)
		{
			if (button.gameObject.name.IndexOf("Mask") >= 0)
			{
				continue;
			}
			button.enabled = false;
		}
	}

	public void OnEventNextScene()
	{
		Debug.Log("ClassAward.OnEventNextScene() S");
		// From Result (0) this moves to ResultOut (1). From ResultOut, 1 + 1 equals Num (2), so
		// the call does nothing.
		if (sceneIndex + 1 < (int)SceneIndex.Num)
		{
			ChangeScene(sceneIndex + 1);
		}
		Debug.Log("ClassAward.OnEventNextScene() E");
	}

	public void OnTweenEnd()
	{
		BoxCollider[] buttons = this.windowTween.gameObject.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider button in buttons)
		{
			if (button.gameObject.name.IndexOf("Mask") >= 0)
			{
				continue;
			}
			button.enabled = true;
		}
	}

    /// <summary>
    /// Raises the close event only when a handler is attached.
    /// </summary>
    public void OnClosed()
    {
        if (closeButtonCallBack !=null)
        {
            closeButtonCallBack();
        }
    }
}
