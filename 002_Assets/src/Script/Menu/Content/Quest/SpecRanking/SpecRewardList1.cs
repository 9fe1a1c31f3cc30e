/*
 * A reward-list row showing either a single rank or a rank range.
 */
using System;
using UnityEngine;

[System.Serializable]
internal sealed class SpecRewardList1 : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// 他スクリプトではエディター上アタッチ設定しています
	//--------------------------------------------------------------------------
	[SerializeField]
	private UILabel					labelRank = null;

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
	// 順位テキストのセット
	//--------------------------------------------------------------------------
	public void setParam( int ranking_h, int ranking_l )
	{
		// Equal bounds show one rank; otherwise a range, for example 4 and 10 fill both
		// placeholders of the range text.
		if( ranking_h == ranking_l )
		{
			labelRank.text = MenuUtility.GetText("C_MENU_SPECRANKING_RANK", new object[] { ranking_h });
		}
		else
		{
			labelRank.text = MenuUtility.GetText("C_MENU_SPECRANKING_RANK_RANGE", new object[] { ranking_h, ranking_l });
		}
	}

	public void OnClickPanel()
	{
	}
}
