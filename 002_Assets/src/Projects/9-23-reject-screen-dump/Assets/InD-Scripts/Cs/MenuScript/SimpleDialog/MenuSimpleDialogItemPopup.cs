/*
 * Fills one dialog item row with an icon, the item's name and an optional count suffix, then sets
 * its height; the int overload turns the count into text and hands off to the string overload.
 */
using UnityEngine;

/// <summary>
/// アイテムポップアップ
/// </summary>
[System.Serializable]
internal sealed class MenuSimpleDialogItemPopup : MenuRecordBase
{
#region Serialize

	// アイコン
	[SerializeField] private ItemIconSetter icon;

	/// <summary> ラベル名前 </summary>
	[SerializeField] private UILabel labelName;

#endregion // Serialize

#region Public Method

	/// <summary>
	/// セットアップ
	/// </summary>
	internal void Setup(ItemData itemData, int itemNum, float posY)
	{
		string strItemNum = null;

		// Zero or negative counts leave the text null, so no count suffix is shown.
		if (itemNum > 0)
		{
			strItemNum = "" + itemNum;
		}

		this.Setup(itemData, strItemNum, posY);
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	internal void Setup(ItemData itemData, string strItemNum, float posY)
	{
		this.icon.ReqSet(itemData);

		this.labelName.text = itemData.name;

		if (strItemNum != null && strItemNum != string.Empty)
		{
			// Appends to the name set above, so that assignment must come first.
			this.labelName.text += MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", strItemNum);
		}

		MenuUtility.SetLocalPositionY(this.gameObject, posY);
	}

#endregion // Public Method
}
