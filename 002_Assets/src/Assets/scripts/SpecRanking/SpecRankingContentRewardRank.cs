/*
 * Shows a reward tier's rank label: a single rank when both bounds match, otherwise the
 * high-to-low range text.
 */
using UnityEngine;

[System.Serializable]
internal sealed class SpecRankingContentRecordRewardRank : MonoBehaviour
{
	[SerializeField]
	private UILabel labelRank;

	internal void Init(int ranking_h, int ranking_l)
	{
		if (ranking_h == ranking_l)
		{
			labelRank.text = MenuUtility.GetText("C_MENU_SPECRANKING_RANK", ranking_h);
		}
		else
		{
			labelRank.text = MenuUtility.GetText("C_MENU_SPECRANKING_RANK_RANGE", ranking_h, ranking_l);
		}
	}
}
