/*
 * One row of the raid result list, set up either as an award-name header through Init(string) or
 * as an item row through Init(DataBasis, int, string). Each overload hides the labels the other
 * one uses, and clicks are forwarded by SendMessage to the inherited clickEventTarget.
 */
using System;
using UnityEngine;

[Serializable]
sealed class RaidResultRecordItem : MenuRecordItemBase
{
	internal static readonly string PREFAB_NAME = "Menu/Common/RaidResult/RaidResultRecordItem";

	internal static RaidResultRecordItem Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<RaidResultRecordItem>(parent, PREFAB_NAME);
	}


	[SerializeField] private UILabel labelNum;
	[SerializeField] private UILabel labelRewardName;

	//初期化
	internal void Init(DataBasis itemData, int itemNum, string name)
	{
		Debug.Log("LoginBonusRecordItem.Init() S:");

		// The base class receives the item and the current clickEventTarget.
		base.Init(itemData, clickEventTarget);

		labelName.text = name;

		labelRewardName.gameObject.SetActive(false);

		// The count label shows only above one: 3 is formatted through C_MENU_COMMON_MULTIPLY_NUM,
		// while 1 hides it.
		if(itemNum > 1)
		{
			RenewItemNum(itemNum);
		}
		else
		{
			labelNum.gameObject.SetActive(false);
		}
		
		Debug.Log("LoginBonusRecordItem.Init() E");
	}

	internal void Init(string awardName)
	{
		Debug.Log("LoginBonusRecordItem.Init() S:");
		
		// Header row: the icon, item name and count are hidden, so only the award name shows.
		itemIcon.gameObject.SetActive(false);

		labelRewardName.text = awardName;

		labelName.gameObject.SetActive(false);
		labelNum.gameObject.SetActive(false);

		Debug.Log("LoginBonusRecordItem.Init() E");
	}

	//アイテム数更新
	internal override void RenewItemNum(int itemNum)
	{
		labelNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM",itemNum);
	}

	internal void OnClick()
	{
		if(clickEventTarget != null)
		{
			clickEventTarget.SendMessage("OnClickLoginBonusRecordItem", this);
		}
	}
}
