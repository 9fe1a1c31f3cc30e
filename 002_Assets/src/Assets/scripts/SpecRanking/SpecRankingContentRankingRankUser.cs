/*
 * Fills one row of a ranking list from a user record, a point total and a rank. Init sets the
 * name, points, rank, level, class icon and sex icon, then picks one of three layouts: no points,
 * a top-three rank, or any lower rank. Only the no-point and lower-rank layouts move the rank
 * sprite past the number and mark the viewing user's own row.
 */
using UnityEngine;

[System.Serializable]
internal sealed class SpecRankingContentRecordRankingRankUser : MonoBehaviour
{
	[SerializeField]
	private MenuNumberSprite numRank;

	[SerializeField]
	private UILabel labelName;

	[SerializeField]
	private MenuNumberSprite numClassPoint;

	[SerializeField]
	private MenuNumberSprite numLevel;

	[SerializeField]
	private UISprite spriteRank;

	[SerializeField]
	private UISprite spriteClass;

	[SerializeField]
	private UISprite spriteBg;

	[SerializeField]
	private UISprite spriteNameBase;

	[SerializeField]
	private UISprite spriteSex;

	[SerializeField]
	private UILabel labelNoPoint;

	/// <summary>
	/// Indices 0 to 2 hold the backgrounds for ranks 1 to 3, index 3 is for other players' rows and
	/// index 4 is for the viewing user's row.
	/// </summary>
	private readonly string[] bgImage = new string[5] { "uiPanelBase1", "uiPanelBase2", "uiPanelBase3", "uiPanelBase4", "RankingPanelRed" };

	private readonly string[] nameBaseImage = new string[5] { "uiPanelBaseName1", "uiPanelBaseName2", "uiPanelBaseName2", "uiPanelBaseName4", "uiPanelBaseName4" };

	internal void Init(UserListData user, int point, int ranking)
	{
		labelName.text = user.char_name;
		numClassPoint.Value = point;
		numRank.Value = ranking;
		spriteClass.spriteName = "uiClass" + (int)user.class_id;
		numLevel.Value = user.level;
		if (point <= 0)
		{
			if (user.id == GameManager.UserId)
			{
				spriteBg.spriteName = bgImage[4];
				spriteNameBase.spriteName = nameBaseImage[4];
			}
			else
			{
				spriteBg.spriteName = bgImage[3];
				spriteNameBase.spriteName = nameBaseImage[3];
			}
			// Shifts the rank sprite right by half a digit width per extra digit, plus 30; for
			// rank 123, (int)Log10 gives 2, so the offset is DigitIntervalW plus 30.
			spriteRank.transform.localPosition = numRank.transform.localPosition + new Vector3(numRank.DigitIntervalW * (int)Mathf.Log10(ranking) / 2f + 30f, 0f, 0f);
			labelNoPoint.text = "--";
			numRank.gameObject.SetActive(false);
		}
		else if (ranking < 4)
		{
			// Ranks 1 to 3 map to indices 0 to 2 and show only their own background, so the
			// number, rank sprite and no-point label are hidden.
			spriteBg.spriteName = bgImage[ranking - 1];
			spriteNameBase.spriteName = nameBaseImage[ranking - 1];
			spriteRank.gameObject.SetActive(false);
			numRank.gameObject.SetActive(false);
			labelNoPoint.gameObject.SetActive(false);
		}
		else
		{
			if (user.id == GameManager.UserId)
			{
				spriteBg.spriteName = bgImage[4];
				spriteNameBase.spriteName = nameBaseImage[4];
			}
			else
			{
				spriteBg.spriteName = bgImage[3];
				spriteNameBase.spriteName = nameBaseImage[3];
			}
			spriteRank.transform.localPosition = numRank.transform.localPosition + new Vector3(numRank.DigitIntervalW * (int)Mathf.Log10(ranking) / 2f + 30f, 0f, 0f);
			labelNoPoint.gameObject.SetActive(false);
		}
		spriteSex.spriteName = ((user.sex == Sex.Woman) ? "uiFemale" : "uiMale");
	}
}
