/*
 * Shows one reward item row with its icon, name, count and rarity background. A tap opens an award
 * detail dialog for that item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
sealed class RankingRewardList2 : MonoBehaviour
{	[SerializeField]
	private UILabel labelName;
	
	[SerializeField]
	private UILabel labelNum;
	
	[SerializeField]
	private ItemIconSetter itemIcon;
	
	[SerializeField]
	private UISprite spriteBg;

	private ItemData itemData;

	public void setParam(ItemData itemData, int num, RarityCategory rarity)
	{
		this.itemData = itemData;
		itemIcon.ReqSet( itemData );
		labelName.text = itemData.name;
		// Single-digit counts get an extra space.
		if(10>num)
		{
			labelNum.text = "×  "+num;
		}
		else
		{
			labelNum.text = "×"+ num;
		}
		switch(rarity){
		case RarityCategory.Common:		spriteBg.spriteName = "RankingItemBaseCommon";	break;
		case RarityCategory.Uncommon:	spriteBg.spriteName = "RankingItemBaseUnCommon";	break;
		case RarityCategory.Rare:		spriteBg.spriteName = "RankingItemBaseRare";	break;
		case RarityCategory.SuperRare:	spriteBg.spriteName = "RankingItemBaseSRare";	break;
		// Uses the same background as SuperRare.
		case RarityCategory.SuperSuperRare:
			spriteBg.spriteName = "RankingItemBaseSRare";	break;
		}
	}

	/// <summary>
	/// Returns at once unless the current menu is a RankingContent. Otherwise it turns off menu
	/// control, creates the dialog, and waits a frame before Init. Control comes back once fade-in
	/// ends; after fade-out it calls RetControl and destroys the dialog.
	/// </summary>
	public IEnumerator OnClickPanel()
	{
_Log.W("RankingRewardList2.OnClickPanel() S");
		var rankingContent = MenuUtility.GetNowMenuContent() as RankingContent;

		if (rankingContent == null)
			yield break;

		rankingContent.SetControl(false);
		var dialog = MenuDialogAwardDetail.Create(rankingContent.panelRoot.gameObject);

		yield return 0;
	
		dialog.Init(itemData.id);
		dialog.ReqDispIn();
		
		while (!dialog.IsDispInEnd())
			yield return 0;

		rankingContent.SetControl(true);

		while (!dialog.IsDispOutEnd())
			yield return 0;

		rankingContent.RetControl();

		MenuUtility.Destroy(dialog.gameObject);

		rankingContent.RetControl();
_Log.W("RankingRewardList2.OnClickPanel() E");
	}

}
