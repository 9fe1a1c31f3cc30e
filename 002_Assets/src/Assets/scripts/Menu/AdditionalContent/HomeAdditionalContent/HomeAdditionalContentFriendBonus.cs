/*
 * Shows a friend-bonus window listing reward rows, each built from an ItemData entry. Create loads
 * and clones the prefab, and init stores the rows, the friend name and the friend count. RunInit
 * lays out the window, fills a RecordList with FriendBonusRecordItem rows, sizes a mask over the
 * first rows and tweens the window in. It then keeps waiting until the close button runs RunEnd
 * and the window has tweened out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
internal sealed class HomeAdditionalContentFriendBonus : AdditionalContentAdapterForNGUI
{
	/// <summary>
	/// One reward row holds cp, exp, an item id with quantity and amount, and a time string; an
	/// item_id of 0 means no item is looked up for the row.
	/// </summary>
	internal sealed class ItemData
	{
		internal int cp;

		internal int exp;

		internal int item_id;

		internal int quantity;

		internal int amount;

		internal string time;
	}

	internal static readonly string PREFAB_NAME = "Menu/AdditionalContent/HomeAdditionalContent/HomeAdditionalContentFriendBonus";

	[SerializeField]
	private MenuTween tweenShareWindow;

	[SerializeField]
	private UILabel labelPanelTitle;

	[SerializeField]
	private UISprite spriteBgBlue;

	[SerializeField]
	private UISprite spriteMask;

	[SerializeField]
	private UISprite spriteListMask;

	[SerializeField]
	private GameObject buttonClose;

	[SerializeField]
	private UIAtlas atlas;

	[SerializeField]
	private FriendBonusRecordItem bonusRecordItemPrefab;

	private RecordList recordDetailList;

	private List<HomeAdditionalContentFriendBonus.ItemData> loginBonusItemDatas;

	private string friendName;

	private int friendCount;

    internal static IEnumerator Create(MonoBehaviour coroutineRoot, System.Action<HomeAdditionalContentFriendBonus> onComplete)
    {
        string _editorPath = PREFAB_NAME;
        string _packPath = System.IO.Path.GetDirectoryName(_editorPath);
        string _fileName = System.IO.Path.GetFileName(PREFAB_NAME);
        // Uses the same load pattern as the other home contents: directory plus "/" plus file
        // name, null reported on a missing asset, and a clone created with no parent.
        _packPath = _packPath + "/" + _fileName;

        Debug.Log("**[S]editorPath=" + _editorPath);
        Debug.Log("**[S]packPath=" + _packPath);
        Debug.Log("**[S]fileName=" + _fileName);

        yield return coroutineRoot.StartCoroutine(ExternalResourceManager.FunctionalLoadForComponent<HomeAdditionalContentFriendBonus>(_packPath, (_asset) =>
        {
            if (_asset == null)
            {
                Debug.LogError("HomeAdditionalContentFriendBonus#LoadAsset 指定ファイルが見つかりません。" + "path=" + PREFAB_NAME + " type=HomeAdditionalContentFriendBonus");
                onComplete(null);
                return;
            }
            onComplete(Utility.Instantiate<HomeAdditionalContentFriendBonus>(null, _asset.gameObject));
        }, false, true));
    }

	internal void init(List<HomeAdditionalContentFriendBonus.ItemData> loginBonusItemDatas, string friendName, int friendCount)
	{
		// A null list becomes empty, so RunInit can read Count without a null check.
		if (loginBonusItemDatas == null)
		{
			loginBonusItemDatas = new List<HomeAdditionalContentFriendBonus.ItemData>();
		}
		// With the debug flag set and no rows given, eight sample rows are added so the list has
		// content to lay out.
		if (GlobalDefinition.DEBUG_MY_FRIEND_BONUS && loginBonusItemDatas.Count <= 0)
		{
			HomeAdditionalContentFriendBonus.ItemData item = new HomeAdditionalContentFriendBonus.ItemData();
			item.cp = 123;
			item.exp = 0;
			item.quantity = 1;
			loginBonusItemDatas.Add(item);
			item = new HomeAdditionalContentFriendBonus.ItemData();
			item.cp = 0;
			item.exp = 1234;
			item.quantity = 1;
			loginBonusItemDatas.Add(item);
			item = new HomeAdditionalContentFriendBonus.ItemData();
			item.item_id = 1;
			item.amount = 100;
			item.quantity = 10;
			loginBonusItemDatas.Add(item);
			item = new HomeAdditionalContentFriendBonus.ItemData();
			item.item_id = 2;
			item.amount = 100;
			item.quantity = 10;
			loginBonusItemDatas.Add(item);
			item = new HomeAdditionalContentFriendBonus.ItemData();
			item.item_id = 3;
			item.amount = 100;
			item.quantity = 10;
			loginBonusItemDatas.Add(item);
			item = new HomeAdditionalContentFriendBonus.ItemData();
			item.cp = 0;
			item.exp = 0;
			item.item_id = 51101;
			item.quantity = 1;
			loginBonusItemDatas.Add(item);
			item = new HomeAdditionalContentFriendBonus.ItemData();
			item.cp = 0;
			item.exp = 0;
			item.item_id = 1010;
			item.quantity = 2;
			loginBonusItemDatas.Add(item);
			item = new HomeAdditionalContentFriendBonus.ItemData();
			item.item_id = 51301;
			item.quantity = 3;
			loginBonusItemDatas.Add(item);
		}
		_Log.R("RollBookDetail.init S:day");
		this.loginBonusItemDatas = loginBonusItemDatas;
		this.friendName = friendName;
		this.friendCount = friendCount;
		base.gameObject.SetActive(true);
		this.tweenShareWindow.gameObject.SetActive(true);
		_Log.W("RollBookDetail.init E:day");
	}

	internal IEnumerator RunInit()
	{
		_Log.R("RollBookDetail.RunInit() S");
		// A friendCount of 0 or 1 picks the single-friend title; 2 or more picks the variant key.
		// Both are formatted with friendName.
		if (this.friendCount <= 1)
		{
			this.labelPanelTitle.text = MenuUtility.GetText("C_MENU_HOME_FRIEND_BONUS_TITLE", new object[]
			{
				this.friendName
			});
		}
		else
		{
			this.labelPanelTitle.text = MenuUtility.GetText("C_MENU_HOME_FRIEND_BONUS_TITLE_ANY", new object[]
			{
				this.friendName
			});
		}
		// Destroys any list left from an earlier RunInit, so rows are not stacked when the window
		// is shown again.
		if (this.recordDetailList != null)
		{
			GameObject.Destroy(this.recordDetailList.gameObject);
		}
		this.recordDetailList = RecordList.Create(this.tweenShareWindow.gameObject);
		MenuUtility.SetLocalPositionXY(this.recordDetailList.gameObject, 115f, 0f);
		yield return 0;
		this.labelPanelTitle.transform.localPosition = new Vector3(this.labelPanelTitle.transform.localPosition.x, 244f, this.labelPanelTitle.transform.localPosition.z);
		this.spriteBgBlue.height = 581;
		this.spriteBgBlue.transform.localPosition = new Vector3(0f, -14f, 0f);
		this.buttonClose.transform.localPosition = new Vector3(0f, -240f, 0f);
		base.transform.localPosition = new Vector3(0f, 0f, 0f);
		UIAtlas scrollAtlas = this.atlas;
		// Three or fewer rows pass a null atlas to InitInside; four or more pass the serialized
		// atlas.
		if (this.loginBonusItemDatas.Count <= 3)
		{
			scrollAtlas = null;
		}
		this.recordDetailList.InitInside(base.gameObject, scrollAtlas, 101f, new Rect(10f, -210f, 702f, 310f), new Rect(224f, 210f, 11f, 310f), 5);
		yield return 0;
		int i = 0;
		while (i < this.loginBonusItemDatas.Count)
		{
			FriendBonusRecordItem record = Utility.Instantiate<FriendBonusRecordItem>(base.gameObject, this.bonusRecordItemPrefab.gameObject);
			DataBasis itemData = null;
			// Rows with item_id 0 pass null item data, so the record is initialised without a
			// database item.
			if (this.loginBonusItemDatas[i].item_id != 0)
			{
				itemData = Database<ItemDatabase, global::ItemData>.Get(this.loginBonusItemDatas[i].item_id);
			}
			record.gameObject.SetActive(true);
			record.Init(this.loginBonusItemDatas[i].cp, this.loginBonusItemDatas[i].exp, itemData, this.loginBonusItemDatas[i].quantity, this.loginBonusItemDatas[i].amount, null, this.loginBonusItemDatas[i].time, 2);
			this.recordDetailList.AddRecord(record);
			i++;
		}
		yield return 0;
		// The mask covers at most three rows. Its height is 101 per row minus 5 plus 20, so 1 row
		// gives 116, 2 rows give 217 and 3 rows give 318.
		int cnt = ((this.loginBonusItemDatas.Count < 3) ? this.loginBonusItemDatas.Count : 3);
		this.spriteListMask.enabled = true;
		this.spriteListMask.height = 101 * cnt - 5 + 20;
		// The mask is aligned on row 0 when there is one row and on row 1 otherwise. For two rows
		// its y is raised by 50.5, half the 101 row spacing passed to InitInside, while three rows
		// align on row 1 with no offset. With no rows, its position is left unchanged.
		int index = ((cnt != 1) ? 1 : 0);
		if (cnt > 0)
		{
			this.spriteListMask.transform.localPosition = new Vector3(this.spriteListMask.transform.localPosition.x, this.recordDetailList.GetList()[index].transform.localPosition.y + ((cnt % 2 != 0) ? 0f : 50.5f), this.spriteListMask.transform.localPosition.z);
		}
		this.ReqDispIn();
		// While the window tweens in, the scroll bar is reset to 0 every frame and once more
		// afterwards, so the list is at its start when the tween finishes.
		while (!this.IsDispInEnd())
		{
			this.recordDetailList.ScrollBar.value = 0f;
			yield return null;
		}
		this.recordDetailList.ScrollBar.value = 0f;
		// RunInit returns only after the window has tweened out, which happens once
		// OnClickShareCloseButton runs RunEnd.
		while (!this.IsDispOutEnd())
		{
			yield return null;
		}
		_Log.W("RollBookDetail.RunInit() E");
		yield break;
	}

	internal IEnumerator RunEnd()
	{
		_Log.W("RollBookDetail.RunEnd() S");
		this.ReqDisp(false);
		while (!this.IsDispOutEnd())
		{
			yield return null;
		}
		_Log.W("RollBookDetail.RunEnd() E");
		yield break;
	}

	/// <summary>
	/// Unlike the other overloads, this one also forwards the request to the record list. ReqDispIn
	/// and ReqDispOut call the two-argument form and leave the list untouched.
	/// </summary>
	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
		if (this.recordDetailList != null)
		{
			this.recordDetailList.ReqDisp(blIn);
		}
	}

	public void ReqDisp(bool blIn, float addDelay)
	{
		_Log.W("RollBookDetail.ReqDisp() S in:" + blIn);
		// Showing also activates the window and the background mask; hiding only requests the
		// out-tween and hides the mask, leaving the window active.
		if (blIn)
		{
			this.tweenShareWindow.ReqDispIn();
			this.tweenShareWindow.gameObject.SetActive(true);
			this.spriteMask.gameObject.SetActive(true);
		}
		else
		{
			this.tweenShareWindow.ReqDispOut();
			this.spriteMask.gameObject.SetActive(false);
		}
		_Log.W("RollBookDetail.ReqDisp() E");
	}

	public void ReqDispIn()
	{
		this.ReqDisp(true, 0f);
	}

	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}

	public void ReqDispOut()
	{
		this.ReqDisp(false, 0f);
	}

	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public bool IsDispInEnd()
	{
		return this.tweenShareWindow.IsDispInEnd();
	}

	public bool IsDispOutEnd()
	{
		return this.tweenShareWindow.IsDispOutEnd();
	}

	private void OnDestroy()
	{
		this.buttonClose = null;
	}

	private void OnClickShareCloseButton()
	{
		_Log.W("OnClickShareCloseButton");
		base.StartCoroutine(this.RunEnd());
	}
}
