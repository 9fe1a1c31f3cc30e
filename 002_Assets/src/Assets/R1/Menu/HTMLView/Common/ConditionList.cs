/*
 * Fills one row of the ranking conditions list for a class. It looks up that class's required rank
 * and class points for the current game phase, then marks each requirement met or not against the
 * player's ranking and points. The achieved stamp and light background appear only when both are
 * met. A click on the row passes the class number to the given RankingContentSubCondition.
 */
using UnityEngine;
using System;

[Serializable]
internal sealed class ConditionList : MonoBehaviour
{
	[SerializeField] UILabel labelCondition;
	[SerializeField] UILabel labelClassPoint;
	[SerializeField] UILabel labelClassPointNum;
	[SerializeField] UILabel labelResult;
	[SerializeField] UILabel labelResultNum;
	[SerializeField] UISprite spriteClassName;
	[SerializeField] UISprite spriteAchive;
	[SerializeField] UISprite spritePointAchive;
	[SerializeField] UISprite spriteRankAchive;
	[SerializeField] UISprite spriteRankAchiveBg;
	[SerializeField] UISprite spriteBg;
	private RankingContentSubCondition clickEventTarget = null;
	private int classNum = 0;

	private static readonly string[] bgImage = new string[] {
		 "uiRankConditionBaseBlue",
		 "uiRankConditionBaseBlueLight",
	};
	/// <summary>
	/// Each image pair is indexed by a 0 or 1 flag computed in setParam, where 1 means achieved.
	/// </summary>
	private static readonly string[] achiveImage = new string[] {
		 "uiRankConditionAchievedNon",
		 "uiRankConditionAchieved",
	};
	private static readonly string[] achiveIconImage = new string[] {
		 "uiRankConditionAchievedNonMark",
		 "uiRankConditionAchievedMark",
	};

	public void Start()
	{
	}

	public void OnSelect(bool selected)
	{
	}

	internal void OnClickPanel()
	{
		if(clickEventTarget != null)
		{
			clickEventTarget.OnClickPanel(classNum);
		}
	}

	public void setParam( RankingContentSubCondition clickEventTarget, int classNum, int classNow, int point, int ranking )
	{
		this.clickEventTarget = clickEventTarget;
		this.classNum = classNum;

		spriteClassName.spriteName = "Class" + classNum;
		// The width is read after the sprite name is set, so it matches the new class sprite.
		spriteClassName.width = spriteClassName.GetAtlasSprite().width;
		//数値
		labelCondition.text = MenuUtility.GetText("C_MENU_RANKING_COND", classNum);
		var pcClassData = PcClassDatabase.GetData(GameManager.GamePhase, (SchoolClass)classNum);
		int classRank = pcClassData.rank_value;
		int rankAchived = 0;
		int pointAchived = 0;
		int classPoint = pcClassData.class_point_value;

		// A positive rank_value is met when ranking is no greater: rank_value 100 with ranking 37
		// is met, and with ranking 150 it is not.
		if(0 < classRank)
		{
			//順位あり
			labelResult.text = MenuUtility.GetText("C_MENU_RANKING_RESULTS");
			labelResultNum.text = MenuUtility.GetText("C_MENU_RANKING_RESULTSNUM", classRank);
			labelResult.gameObject.SetActive(true);
			labelResultNum.gameObject.SetActive(true);

			if(classRank >= ranking)
			{
				rankAchived = 1;
			}

			spriteRankAchive.spriteName = achiveIconImage[rankAchived];
			spriteRankAchive.gameObject.SetActive(true);
			spriteRankAchiveBg.gameObject.SetActive(true);
		}
		else
		{
			//順位なし
			labelResult.gameObject.SetActive(false);
			labelResultNum.gameObject.SetActive(false);
			spriteRankAchive.gameObject.SetActive(false);
			spriteRankAchiveBg.gameObject.SetActive(false);
			// With no rank requirement, the rank condition counts as met, so the stamp then
			// depends on points alone.
			rankAchived = 1;
		}

		labelClassPoint.text = MenuUtility.GetText("C_MENU_RANKING_CLASSPOINT");
		labelClassPointNum.text = MenuUtility.GetText("C_MENU_RANKING_CLASSPOINTNUM", classPoint);

		// Points are met when the player holds at least the required value, for example 300 held
		// against 300 required.
		if(classPoint <= point)
		{
			pointAchived = 1;
		}
		spritePointAchive.spriteName = achiveIconImage[pointAchived];
		int stampNum = 0;

		if(rankAchived != 0 && pointAchived != 0)
		{
			stampNum = 1;
		}
		spriteAchive.spriteName = achiveImage[stampNum];
		spriteBg.spriteName = bgImage[stampNum];

	}

}
