/*
 * A team (unit) row in a ranking list, showing the unit label, points and rank. The background
 * depends on whether the rank is in the top three and, below that, whether the row is the player's
 * own.
 */
using System;
using UnityEngine;

[System.Serializable]
internal sealed class SpecTeamRankingList : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// 他スクリプトではエディター上アタッチ設定しています
	//--------------------------------------------------------------------------

	[SerializeField]
	private MenuNumberSprite		numRank = null;
	[SerializeField]
	private UILabel					labelName = null;
	[SerializeField]
	private MenuNumberSprite		numClassPoint = null;
	[SerializeField]
	private UISprite				spriteRank = null;
	[SerializeField]
	private UISprite				spriteBg = null;

	/// <summary>
	/// Index 0 to 2 are for ranks 1 to 3, index 3 is for other teams and index 4 is for the
	/// player's own team.
	/// </summary>
	private static readonly string[] bgImage = {
		"uiPanelBase1",
		"uiPanelBase2",
		"uiPanelBase3",
		"uiPanelBase4",
		"RankingPanelRed"
	};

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



	public void setParam( int unitNum, int point, int ranking, bool isSelf)
	{

		// The unit number fills the placeholder of the unit label text.
		labelName.text = MenuUtility.GetText("C_MENU_SPECRANKING_UNIT", new object[] { unitNum });
		numClassPoint.Value = point;
		numRank.Value = ranking;

		// Ranks 1 to 3 use the matching background, index ranking - 1, and hide the rank number.
		if( ranking < 4 )
		{
			spriteBg.spriteName = bgImage[ranking-1];
			spriteRank.gameObject.SetActive(false);
			numRank.gameObject.SetActive(false);
		}
		else
		{
			if (isSelf)
			{
				spriteBg.spriteName = bgImage[4];
			}
			else
			{
				spriteBg.spriteName = bgImage[3];
			}
			// Same placement as the player list: ranking 125 with a DigitIntervalW of 20 gives
			// 20*2/2 + 30 = 50 to the right of the number.
			spriteRank.transform.localPosition = numRank.transform.localPosition + new Vector3(numRank.DigitIntervalW * (int)Mathf.Log10(ranking) / 2 + 30 , 0, 0);
		}

	}
}
