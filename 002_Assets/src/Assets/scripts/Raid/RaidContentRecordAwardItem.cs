/*
 * Shows one raid reward row: Init looks up the item, sets up the base record with touch disabled,
 * prints the count and picks a base sprite by rarity. OnClickButtonDetail is a coroutine that
 * opens an award detail dialog for the stored item id over the current RaidContent and destroys it
 * once it has slid out.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
internal sealed class RaidContentRecordAwardItem : MenuRecordItemBase
{
	[SerializeField]
	private UILabel labelItemNum;

	/// <summary>
	/// Kept after Init so OnClickButtonDetail can pass item_id to the detail dialog.
	/// </summary>
	internal RaidAwardData data;

	internal void Init(RaidAwardData data)
	{
		this.data = data;
		ItemData itemData = Database<ItemDatabase, ItemData>.Get(this.data.item_id);
		Init(itemData, base.gameObject);
		SetTouch(false);
		int num = this.data.cnt;
		labelItemNum.text = MenuUtility.GetText("C_MENU_RAID_AWORD_GET_NUM", num);
		// A rarity not listed below leaves this empty sprite name.
		string a_spriteName = string.Empty;
		RarityCategory rarityCategory = MenuUtility.GetRarityCategory(itemData);
		if (rarityCategory == global::RarityCategory.Common)
		{
			a_spriteName = "AwardBaseItemCommon";
		}
		else if (rarityCategory == global::RarityCategory.Uncommon)
		{
			a_spriteName = "AwardBaseItemUnCommon";
		}
		else if (rarityCategory == global::RarityCategory.Rare)
		{
			a_spriteName = "AwardBaseItemRare";
		}
		else if (rarityCategory == global::RarityCategory.SuperRare)
		{
			a_spriteName = "AwardBaseItemSRare";
		}
		else if (rarityCategory == global::RarityCategory.SuperSuperRare)
		{
			a_spriteName = "AwardBaseItemSSRare";
		}
		MenuUtility.ChangeSpriteTexture(spriteBase, a_spriteName);
	}

	internal IEnumerator OnClickButtonDetail()
	{
		_Log.W("RaidContentRecordAwardItem.OnClickButtonDetail() S");
		RaidContent raidContent = MenuUtility.GetNowMenuContent() as RaidContent;
		// Outside a RaidContent the coroutine ends without changing control or creating a dialog.
		if (raidContent == null)
		{
			yield break;
		}
		raidContent.SetControl(false);
		MenuDialogAwardDetail dialog = MenuDialogAwardDetail.Create(((Component)raidContent.panelRoot).gameObject);
		yield return 0;
		dialog.Init(data.item_id);
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd())
		{
			yield return 0;
		}
		// This coroutine makes no slide-out request; it waits for one made while control is back
		// on.
		raidContent.SetControl(true);
		while (!dialog.IsDispOutEnd())
		{
			yield return 0;
		}
		raidContent.RetControl();
		MenuUtility.Destroy(((Component)dialog).gameObject);
		raidContent.RetControl();
		_Log.W("RaidContentRecordAwardItem.OnClickButtonDetail() E");
	}
}
