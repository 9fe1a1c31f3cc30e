/*
 * Fills a friend bonus row. The base item row is set up only when item data is given. A positive
 * class point or experience amount then replaces the label and count, with class points winning
 * when both are positive. The matching icons and the frame are shown to fit.
 */
using System;
using UnityEngine;

[System.Serializable]
sealed class FriendBonusRecordItem : LoginBonusRecordItem
{
	[SerializeField]	UISprite		cpIcon;
	[SerializeField]	UISprite		expIcon;
	[SerializeField]	UISprite		iconFrame;

	internal void Init(int cp, int exp, DataBasis itemData, int itemNum, int itemAmount, GameObject clickEventTarget, string exDescription, int depth)
	{
		if (itemData != null)
		{
			base.Init(itemData, itemNum, itemAmount, clickEventTarget, exDescription, depth);
		}
		if (cp > 0)
		{
			this.labelName.text = "クラスポイント";
			this.RenewItemNum(1, cp);
		}
		else if (exp > 0)
		{
			this.labelName.text = "経験値";
			this.RenewItemNum(1, exp);
		}
		this.cpIcon.gameObject.SetActive(cp > 0);
		this.expIcon.gameObject.SetActive(exp > 0);
		this.iconFrame.gameObject.SetActive(cp > 0 ||  exp > 0);
	}
}
