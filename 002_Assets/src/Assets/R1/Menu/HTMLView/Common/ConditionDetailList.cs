/*
 * Fills a ranking detail window for one class with fixed description texts, potion and phoenix
 * counts, and either the achieved text or the point value. The background switches to the red
 * window when achieved.
 */
using UnityEngine;
using System;

[Serializable]
internal sealed class ConditionDetailList : MonoBehaviour
{
	[SerializeField] UILabel labelCondition;
	[SerializeField] UILabel labelInfo;
	[SerializeField] UILabel labelDetailCond;
	[SerializeField] UILabel labelPotion;
	[SerializeField] UILabel labelPhoenix;
	[SerializeField] UILabel labelRemune;
	[SerializeField] UILabel labelNote;
	[SerializeField] UILabel labelAchive;
	[SerializeField] UILabel labelDetailPoint;
	[SerializeField] UISprite spriteClassName;
	[SerializeField] UISprite spriteBg;

	/// <summary>
	/// setParam uses index 0 when not achieved and index 1 when achieved.
	/// </summary>
	private static readonly string[] bgImage = new string[] {
		 "uiDetailWindow",
		 "uiDetailWindowRed",
	};

	public void Start()
	{
	}

	public void OnSelect(bool selected)
	{
	}

	public void setParam( int classNum, int point, int potion, int phoenix, bool achiev)
	{
		//数値
		labelCondition.text = MenuUtility.GetText("C_MENU_RANKING_COND", classNum);
		labelInfo.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_INFO", 1, 500);
		labelDetailCond.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_COND");
		labelPotion.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_POTION", potion);
		labelPhoenix.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_PHOENIX", phoenix);
		labelRemune.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_REMUNE");
		labelNote.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_NOTE");

		// When achieved, labelAchive carries the achieved text and labelDetailPoint is not
		// written.
		if(achiev)
		{
			labelAchive.text = MenuUtility.GetText("C_MENU_RANKING_ACHIVE");
		}
		else
		{
			labelAchive.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_POINT");
			labelDetailPoint.text = "" + point;
		}

		spriteClassName.spriteName = "Class" + classNum;
		spriteBg.spriteName = bgImage[achiev?1:0];
	}

}
