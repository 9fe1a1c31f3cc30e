/*
 * A single player row in a ranking list. setParam fills name, points, rank, class and level, then
 * picks the background and name-base sprites from three cases: no points, top three, or any other
 * rank. The local user's row gets a separate background.
 */
using System;
using UnityEngine;

[System.Serializable]
internal sealed class SpecRankingList : MonoBehaviour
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
	private MenuNumberSprite		numLevel = null;
	[SerializeField]
	private UISprite				spriteRank = null;
	[SerializeField]
	private UISprite				spriteClass = null;
	[SerializeField]
	private UISprite				spriteBg = null;
	[SerializeField]
	private UISprite				spriteNameBase = null;
	[SerializeField]
	private UISprite				spriteSex = null;
	[SerializeField]
	private UILabel					labelNoPoint = null;

	/// <summary>
	/// Index 0 to 2 are for ranks 1 to 3, index 3 is for any other player and index 4 is for the
	/// local user.
	/// </summary>
	private static readonly string[] bgImage = {
		"uiPanelBase1",
		"uiPanelBase2",
		"uiPanelBase3",
		"uiPanelBase4",
		"RankingPanelRed"
	};

	/// <summary>
	/// Kept parallel to bgImage; indices 1 and 2 share one image, as do 3 and 4.
	/// </summary>
	private static readonly string[] nameBaseImage = {
		"uiPanelBaseName1",
		"uiPanelBaseName2",
		"uiPanelBaseName2",
		"uiPanelBaseName4",
		"uiPanelBaseName4"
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



	public void setParam(UserListData user, int point, int ranking)
	{
		labelName.text = user.char_name;
		numClassPoint.Value = point;
		numRank.Value = ranking;
		// The class sprite name is the prefix plus the numeric class id, so class 2 gives
		// "uiClass2".
		spriteClass.spriteName = "uiClass" + (int)user.class_id;
		numLevel.Value = user.level;

		// Checked before the top-three case, so a row with no points never gets the rank 1 to 3
		// backgrounds.
		if( point <= 0 )		//ポイントが０の場合
		{
			if(user.id == GameManager.UserId)
			{
				spriteBg.spriteName = bgImage[4];
				spriteNameBase.spriteName = nameBaseImage[4];
			}
			else
			{
				spriteBg.spriteName = bgImage[3];
				spriteNameBase.spriteName = nameBaseImage[3];
			}
			// The offset grows with the digit count. Ranking 125 gives floor(log10 125) = 2, so
			// with a DigitIntervalW of 20 it is 20*2/2 + 30 = 50.
			spriteRank.transform.localPosition = numRank.transform.localPosition + new Vector3(numRank.DigitIntervalW * (int)Mathf.Log10(ranking) / 2 + 30, 0, 0);
			// With no points, "--" replaces the rank number, which is hidden.
			labelNoPoint.text = "--";
			numRank.gameObject.SetActive(false);
		}
		else if(ranking < 4)
		{
			// Ranking 1 maps to index 0; the number and rank sprites are hidden because the
			// background itself marks the place.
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
			spriteRank.transform.localPosition = numRank.transform.localPosition + new Vector3(numRank.DigitIntervalW * (int)Mathf.Log10(ranking) / 2 + 30, 0, 0);
			// Ranks of 4 and up keep the number visible and hide the "--" label.
			labelNoPoint.gameObject.SetActive(false);
		}

		// Woman gets the female icon; every other value gets the male one.
		spriteSex.spriteName = user.sex == Sex.Woman ? "uiFemale" : "uiMale";
	}
}
