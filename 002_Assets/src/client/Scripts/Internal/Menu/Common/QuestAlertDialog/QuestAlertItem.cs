/*
 * Shows one granted item in the quest alert list: base record setup from the item data, plus a
 * localized quantity label.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class QuestAlertItem : MenuRecordItemBase
{
  [SerializeField]
  private UILabel labelNum;

  internal void Init(ItemData itemData, int itemNum)
  {
    this.Init((DataBasis) itemData, (GameObject) null);
    this.labelNum.text = MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", (object) itemNum);
  }

  internal void OnClick()
  {
  }
}
