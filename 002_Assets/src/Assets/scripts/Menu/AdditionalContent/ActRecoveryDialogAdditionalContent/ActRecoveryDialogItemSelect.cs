/*
 * Runs the item picker inside the act-recovery dialog. Init builds a scrolling list with one mini
 * row per id in the content's actRecoveryItemIdArray and preselects the first row with stock. Row
 * clicks move the single selection and write the chosen item id back into content.useItemId, and
 * the button handlers store a Result and tween the panel out. Init must finish before ReqDisp is
 * called, because ReqDisp uses the RecordList that Init creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class ActRecoveryDialogItemSelect : MonoBehaviour, IMenuDisp
{
	[SerializeField]
	private ActRecoveryDialogAdditionalContent content;

	[SerializeField]
	private MenuTween menuTween;

	[SerializeField]
	private UISprite window;

	private RecordList recordList;

	private List<MenuRecordItemMini> recordItemMiniList = new List<MenuRecordItemMini>();

	/// <summary>
	/// Which button closed the panel; each Init resets it to None.
	/// </summary>
	internal ActRecoveryDialogItemSelect.Result result;

	internal IEnumerator Init()
	{
		// The list is created only on the first Init and reused by later calls.
		if (recordList == null)
		{
			recordList = RecordList.Create(base.gameObject);
			yield return 0;
		}
		result = ActRecoveryDialogItemSelect.Result.None;

		float windowSizeY = this.window.height;
		float rectSizeX = 880f;
		// With a clip height of H-350, the vertical offset H/2-(H-350)/2+20 always works out to
		// 195; e.g. H=700 gives a 350-high clip at y 195.
		float rectSizeY = windowSizeY - 350f;
		float rectPosX = 35f;
		float rectPosY = windowSizeY / 2f - rectSizeY / 2f + 20f;
		Rect rectClip = new Rect(rectPosX, rectPosY, rectSizeX, rectSizeY);
		Rect rectScrollBar = new Rect(rectPosX + 330f, -210f, 9f, rectSizeY - 32f);

		this.recordList.InitInside(base.gameObject, this.content.atlas, 96f, rectClip, rectScrollBar);

		yield return 0;

		// Cleared so this list holds only the rows made in this call.
		this.recordItemMiniList.Clear();

		for (int i = 0; i < this.content.actRecoveryItemIdArray.Length; i++)
		{
			MenuRecordItemMini record = MenuRecordItemMini.Create(null);
			Utility.SetLayerRecursively(record.gameObject, base.gameObject.layer);
			this.recordList.AddRecord(record);
			int itemId = this.content.actRecoveryItemIdArray[i];
			ItemData itemData = Database<ItemDatabase, ItemData>.Get(itemId);
			record.Init(itemData, base.gameObject);
			this.recordItemMiniList.Add(record);
		}

		yield return 0;

		// Defaults the used item to the first held id, which needs actRecoveryHaveItemIdList to be
		// non-empty.
		this.content.useItemId = this.content.actRecoveryHaveItemIdList[0];

		int i2;
		// If every row has zero stock, no row is selected.
		for (i2 = 0; i2 < this.recordItemMiniList.Count; i2++)
		{
			//初めて在庫が1以上ある項目を発見したらそれを使用する
			if (this.recordItemMiniList[i2].ItemNum > 0)
			{
				this.recordItemMiniList[i2].Select(true);
				break;
			}
		}
	}

	internal void End()
	{
		if (this.recordList != null)
		{
			this.recordList.End();
		}
	}

	public void ReqDispIn()
	{
		this.ReqDisp(true);
	}
	public void ReqDispIn(float addDelay)
	{
		this.ReqDisp(true, addDelay);
	}
	public void ReqDispOut()
	{
		this.ReqDisp(false);
	}
	public void ReqDispOut(float addDelay)
	{
		this.ReqDisp(false, addDelay);
	}

	public void ReqDisp(bool blIn)
	{
		this.ReqDisp(blIn, 0f);
	}
	public void ReqDisp(bool blIn, float addDelay)
	{
		this.menuTween.gameObject.SetActive(true);
		this.menuTween.ReqDisp(blIn);

		// The record list is asked to animate only on the way in; on the way out only the tween is
		// driven.
		this.recordList.gameObject.SetActive(true);

		if (blIn)
		{
			this.recordList.ReqDisp(blIn);
		}
	}
	public bool IsDispInEnd()
	{
		bool isDispInEnd = this.menuTween.IsDispInEnd();
		return isDispInEnd;
	}
	public bool IsDispOutEnd()
	{
		bool isDispOutEnd = this.menuTween.IsDispOutEnd();
		return isDispOutEnd;
	}

	/// <summary>
	/// Stores the choice before the out-tween so it can be read once IsDispOutEnd turns true.
	/// </summary>
	internal void OnClickButton1()
	{
		Debug.Log("MenuSimpleDialog.OnClickButton1() S");

		this.result = ActRecoveryDialogItemSelect.Result.Button1;

		this.menuTween.ReqDispOut();

		Debug.Log("MenuSimpleDialog.OnClickButton1() E");
	}

	internal void OnClickButton2()
	{
		Debug.Log("MenuSimpleDialog.OnClickButton2() S");

		this.result = ActRecoveryDialogItemSelect.Result.Button2;

		this.menuTween.ReqDispOut();

		Debug.Log("MenuSimpleDialog.OnClickButton2() E");
	}

	internal IEnumerator OnClickMenuRecordItemMini(MenuRecordItemMini record)
	{
		//一個でも所持しているアイテムが選択されていれば
		if (record.ItemNum > 0)
		{
			// Clears every row before selecting the clicked one, so exactly one row stays
			// selected.
			for (int i = 0; i < this.recordItemMiniList.Count; i++)
			{
				this.recordItemMiniList[i].Select(false);
			}
			record.Select(true);

			this.content.useItemId = record.itemData.id;
		}

		yield break;
	}
	/// <summary>
	/// Buying closes the panel with ButtonBuyItem and leaves useItemId unchanged.
	/// </summary>
	internal IEnumerator OnClickMenuRecordItemMiniButtonBuy(MenuRecordItemMini record)
	{
		this.result = Result.ButtonBuyItem;

		this.menuTween.ReqDispOut();

		yield break;
	}

	internal enum Result
	{
		None,
		Button1,
		Button2,
		ButtonBuyItem,

		Max
	}
}
