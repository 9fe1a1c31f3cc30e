/*
 * A reward row showing an item's icon, name, count and a rarity-coloured background. setParam
 * stores the owning content, category and award data so the detail button can pass them to
 * SpecRankingContent.OnClickDetail.
 */
using System;
using UnityEngine;

[System.Serializable]
internal sealed class SpecRewardList2 : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// 他スクリプトではエディター上アタッチ設定しています
	//--------------------------------------------------------------------------

	[SerializeField]
	private UILabel					labelName = null;
	[SerializeField]
	private UILabel					labelNum = null;
	[SerializeField]
	private ItemIconSetter			itemIcon = null;
	[SerializeField]
	private UISprite				spriteBg	= null;

	/// <summary>
	/// Null until setParam runs, so the detail button depends on setParam having been called first.
	/// </summary>
	private SpecRankingContent		 specRankingContent			= null;
	private ItemData				 itemData					= null;
	private TermRankingAwardData	 rankingAwardDB				= null;
	private RaidRankingAwardCategory category;


	public void Start(
		)
	{
	}

	//--------------------------------------------------------------------------
	// このオブジェクトの選択が変更された時
	//--------------------------------------------------------------------------
	public void OnSelect(
		bool				selected			// フォーカスを得た場合に true
		)
	{
	}


	//--------------------------------------------------------------------------
	// パラメーターセット
	//--------------------------------------------------------------------------
	public void setParam(SpecRankingContent specRankingContent, RaidRankingAwardCategory category,
												ItemData itemData, TermRankingAwardData rankingAwardDB, RarityCategory rarity)
	{

		this.specRankingContent = specRankingContent;
		this.category			= category;
		this.itemData			= itemData;
		this.rankingAwardDB		= rankingAwardDB;

		itemIcon.ReqSet(itemData);

		labelName.text = itemData.name;
		// The award count is turned into text by concatenating it to an empty string.
		labelNum.text = string.Empty + rankingAwardDB.cnt;

		// Rarity values other than these four leave the background sprite unchanged.
		switch (rarity)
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
		}
	}

	//--------------------------------------------------------------------------
	// ボタン
	//--------------------------------------------------------------------------
	public void OnClickDetailButtorn()
	{
Debug.Log("OnClickDetailButtorn");
		// Passes the values saved by setParam.
		specRankingContent.OnClickDetail(itemData, category, rankingAwardDB);
	}

	public void OnClickPanel()
	{
Debug.Log("OnClickPanel");

	}
}
