/*
 * Shows one reward item in a ranking reward list and opens a detail dialog for it. Init stores the
 * award, looks the item up by id, and sets its icon, name, count and rarity background.
 * OnClickDetailButton later passes the stored award's item id to the dialog.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal sealed class SpecRankingContentRecordRewardItem : MonoBehaviour
{
	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private UILabel labelNum;

	[SerializeField]
	private ItemIconSetter itemIcon;

	[SerializeField]
	private UISprite spriteBg;

	private TermRankingAwardData rankingAwardData;

	internal void Init(TermRankingAwardData rankingAwardData)
	{
		this.rankingAwardData = rankingAwardData;
		ItemData item_data = Database<ItemDatabase, ItemData>.Get(rankingAwardData.item_id);
		itemIcon.ReqSet(item_data);
		labelName.text = item_data.name;
		labelNum.text = string.Empty + rankingAwardData.cnt;
		// A rarity not listed here leaves the background sprite as it was.
		switch (item_data.commonItemData.rarityCategory)
		{
		case RarityCategory.Common:
			spriteBg.spriteName = "RankingItemBaseCommon";
			break;
		case RarityCategory.Uncommon:
			spriteBg.spriteName = "RankingItemBaseUnCommon";
			break;
		case RarityCategory.Rare:
			spriteBg.spriteName = "RankingItemBaseRare";
			break;
		case RarityCategory.SuperRare:
			spriteBg.spriteName = "RankingItemBaseSRare";
			break;
		case RarityCategory.SuperSuperRare:
			spriteBg.spriteName = "RankingItemBaseSSRare";
			break;
		}
	}

	internal IEnumerator OnClickDetailButton()
	{
		_Log.W("SpecRankingContentRecordRewardItem.OnClickDetailButton() S");
		MenuContentBase nowMenuContent = MenuUtility.GetNowMenuContent();
		// Menu input stays off while the dialog slides in, then comes back while the coroutine
		// waits for the dialog to finish sliding out.
		nowMenuContent.SetControl(false);
		MenuDialogAwardDetail dialog = MenuDialogAwardDetail.Create(nowMenuContent.panelRoot.gameObject);
		// One frame passes between creating the dialog and calling Init on it.
		yield return 0;
		dialog.Init(rankingAwardData.item_id);
		dialog.ReqDispIn();
		while (!dialog.IsDispInEnd())
		{
			yield return 0;
		}
		nowMenuContent.SetControl(true);
		while (!dialog.IsDispOutEnd())
		{
			yield return 0;
		}
		nowMenuContent.RetControl();
		MenuUtility.Destroy(dialog.gameObject);
		nowMenuContent.RetControl();
		_Log.W("SpecRankingContentRecordRewardItem.OnClickDetailButton() E");
	}
}
