/*
 * Fills one row of the ranking reward conditions list from a class number, a point value and an
 * achieved flag. The row shows the class sprite, the two total-ranking values for that class,
 * either the achieved text or the point text, and a red background when achieved.
 */
using UnityEngine;
using System;

[Serializable]
internal sealed class ConditionRewardList : MonoBehaviour
{
	[SerializeField] UILabel labelCondition;
	[SerializeField] UILabel labelTotalRanking;
	[SerializeField] UILabel labelClassPoint;
	[SerializeField] UISprite spriteClassName;
	[SerializeField] UISprite spriteBg;

	/// <summary>
	/// Indexed by classNum in setParam, so classNum must be 0 to 12. Each row supplies the two
	/// values of the total-ranking text, and rows 0 and 1 are equal.
	/// </summary>
	private static readonly int[][] junidata = new int[][]{
		new int[] {1,3},
		new int[] {1,3},
		new int[] {4,10},
		new int[] {11,30},
		new int[] {31,40},
		new int[] {41,60},
		new int[] {61,80},
		new int[] {81,100},
		new int[] {101,500},
		new int[] {501,1000},
		new int[] {1001,2000},
		new int[] {2001,3000},
		new int[] {3001,4000},
	};

	private static readonly string[] bgImage = new string[] {
		 "uiRankConditionBaseBlue",
		 "uiRankConditionBaseRed",
	};

	public void Start()
	{
	}

	public void OnSelect(bool selected)
	{
	}

	internal void OnClickPanel()
	{
	}

	public void setParam( RankingContentSubConditionReward clickEventTarget, int classNum, int point, bool achiev )
	{
		//数値
		labelCondition.text = MenuUtility.GetText("C_MENU_RANKING_COND", classNum);
		labelTotalRanking.text = MenuUtility.GetText("C_MENU_RANKING_TOTALRANKING", junidata[classNum][0], junidata[classNum][1]);
		if(achiev)
		{
			labelClassPoint.text = MenuUtility.GetText("C_MENU_RANKING_ACHIVE");
		}
		else
		{
			labelClassPoint.text = MenuUtility.GetText("C_MENU_RANKING_CLASSPOINTD", point);
		}

		spriteClassName.spriteName = "Class" + classNum;
		spriteBg.spriteName = bgImage[achiev?1:0];

	}

}
