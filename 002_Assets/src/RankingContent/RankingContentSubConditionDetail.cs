/*
 * Detail window for one class, filled by setParam, which RankingContent.OnClickConditionPanel
 * calls before switching to this screen. setParam writes the condition, info, item, reward and
 * note labels from text keys. It also sets the class sprite, and the achieved flag picks the
 * background and the achievement text. The return button goes back to the condition screen through
 * RankingContent.OnClickConditionDetailReturn. ReqDisp only fades the window tween.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class RankingContentSubConditionDetail : MenuContentSubBase
{
	/// <summary>
	/// Index 0 is used when the class is not achieved and 1 when it is.
	/// </summary>
	private static readonly string[] bgImage = new string[]{
		"uiDetailWindow",
		"uiDetailWindowRed",
	};	

	[SerializeField]
	private MenuTween tweenShareWindow;
	[SerializeField]
	private RankingContent rankingContent;
	[SerializeField]
	private UILabel labelCondition;
	[SerializeField]
	private UILabel labelInfo;
	[SerializeField]
	private UILabel labelDetailCond;
	[SerializeField]
	private UILabel labelPotion;
	[SerializeField]
	private UILabel labelPhoenix;
	[SerializeField]
	private UILabel labelRemune;
	[SerializeField]
	private UILabel labelNote;
	[SerializeField]
	private UILabel labelAchive;
	[SerializeField]
	private UILabel labelDetailPoint;
	[SerializeField]
	private UISprite spriteClassName;
	[SerializeField]
	private UISprite spriteBg;

	// シーン開始
    internal override IEnumerator RunInit()
    {
        // 親クラスの処理
        yield return StartCoroutine(base.RunInit());
    }
	
	// シーン終了
    internal override IEnumerator RunEnd()
    {
        // 親クラスの処理
        yield return StartCoroutine(base.RunEnd());
    }

    // 表示リクエスト
    public override void ReqDisp(bool blIn)
    {
        if (blIn)
        {
            tweenShareWindow.ReqDispIn();
        }
        else
        {
            tweenShareWindow.ReqDispOut();
        }
    }

	public void setParam(int classNum, int point, int potion, int phoenix, bool achiev)
	{
		labelCondition.text = MenuUtility.GetText("C_MENU_RANKING_COND", classNum);
		labelInfo.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_INFO", 1, 500);
		labelDetailCond.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_COND");
		labelPotion.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_POTION", potion);
		labelPhoenix.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_PHOENIX", phoenix);
		labelRemune.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_REMUNE");
		labelNote.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_NOTE");
		// When achieved, labelDetailPoint is not written and keeps whatever text it held before.
		if(achiev == true)
		{
			labelAchive.text = MenuUtility.GetText("C_MENU_RANKING_ACHIVE");
		}
		else
		{
			labelAchive.text = MenuUtility.GetText("C_MENU_RANKINGDETAILS_POINT");
			labelDetailPoint.text = ""+point;
		}
		// Sprite names follow the class number, e.g. classNum 5 gives "Class5".
		spriteClassName.spriteName = "Class" + classNum;
		spriteBg.spriteName = bgImage[achiev?1:0];
	}
	
	// 閉じる
	internal void OnClickReturnButtorn()
	{
		// Goes back to the condition list through the owning content's transition.
		rankingContent.OnClickConditionDetailReturn();
	}
}
