/*
 * A detail popup for one ranking reward. init fills the condition text, item name, icon and, for
 * abilities, the level line, then activates the object and starts RunInit. ReqDisp tweens the
 * window in or out and switches the input mask with it, and the close button hides the popup
 * through ReqDisp(false).
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
internal class SpecRankingContentSubDetails : MenuContentSubBase
{
	//--------------------------------------------------------------------------
	// 他スクリプトではエディター上アタッチ設定しています
	//--------------------------------------------------------------------------
	[SerializeField]
	private MenuTween			tweenShareWindow		= null;

	[SerializeField]
	private UILabel				labelTitle				= null;

	[SerializeField]
	private UILabel				labelConditions			= null;			//「ランキング結果に応じて配布されます」＋期間
	[SerializeField]
	private UILabel				labelConditionsStr		= null;			//「〇〇位以内」or「1回戦クリア」


	[SerializeField]
	private UILabel				labelLv				= null;

	[SerializeField]
	private UILabel				labelItemName1			 = null;
	[SerializeField]
	private UILabel				labelItemName2			 = null;

	[SerializeField]
	private ItemIconSetter		itemIcon				 = null;

	[SerializeField]
	private UISprite			spriteMask = null; //backでのボタン操作禁止用 マスク

	//--------------------------------------------------------------------------
	// 初期化処理
	//--------------------------------------------------------------------------
	internal void init(
				ItemData itemData,
				RaidRankingAwardCategory category,
				TermRankingAwardData rankingAwardDB
			)
	{
		// Every category branch picks the same text key; only the format arguments vary with the
		// award data.
		string	ありがとクエストLabelConditionsStr = string.Empty;
		if		( category == RaidRankingAwardCategory.PersonAll		){ ありがとクエストLabelConditionsStr = "C_MENU_SPECRANKING_DISCRIPTION_MYSELF"; }
		else if	( category == RaidRankingAwardCategory.PersonPlatoon	){ ありがとクエストLabelConditionsStr = "C_MENU_SPECRANKING_DISCRIPTION_MYSELF"; }
		else										{ ありがとクエストLabelConditionsStr = "C_MENU_SPECRANKING_DISCRIPTION_MYSELF"; }
		// rank_from and rank_to fill the placeholders of the chosen text.
		labelConditionsStr.text = MenuUtility.GetText(ありがとクエストLabelConditionsStr, new object[] { rankingAwardDB.rank_from, rankingAwardDB.rank_to });


		itemIcon.ReqSet(itemData);
		labelItemName1.text = itemData.name;
		// Both name labels get the same item name.
		labelItemName2.text = itemData.name;
		// Only ability items show the level line, built from the player's level and the ability's
		// max level.
		if( itemData.category_id == ItemCategory.Ability )
		{
			int max_level = itemData.abilityData.max_level;
			int player_level = GameManager.UserData.Value.level;

			// A trailing space is added after the formatted level text.
			labelLv.text = MenuUtility.GetText("C_MENU_RECORD_ITEM_LV_AND_MAXLV", new object[] { player_level, max_level }) + " ";
			labelLv.gameObject.SetActive(true);
		}
		else
		{
			labelLv.gameObject.SetActive(false);
		}		

		this.gameObject.SetActive(true);
		// Started by name, so this runs the RunInit override and can be stopped with
		// StopCoroutine("RunInit").
		StartCoroutine("RunInit");
	}

	//--------------------------------------------------------------------------
	// 初期化処理
	//--------------------------------------------------------------------------
	internal override IEnumerator RunInit()
	{
		yield return StartCoroutine(base.RunInit());


	}

	//--------------------------------------------------------------------------
	// 終了処理
	//--------------------------------------------------------------------------
	internal override IEnumerator RunEnd()
	{
		yield return StartCoroutine(base.RunEnd());

	}

	/// <summary>
	/// The mask is active only while the window is shown, blocking buttons behind it.
	/// </summary>
	public override void ReqDisp(bool blIn)
	{
		if (blIn)
		{
			tweenShareWindow.ReqDispIn();
			spriteMask.gameObject.SetActive(true);
		}
		else
		{
			tweenShareWindow.ReqDispOut();
			spriteMask.gameObject.SetActive(false);
		}
	}


	//--------------------------------------------------------------------------
	// ボタン
	//--------------------------------------------------------------------------
	private void OnClickShareCloseButton()
	{
Debug.Log("OnClickShareCloseButton");
		// Closing goes through ReqDisp, so the mask is turned off together with the window tween.
		ReqDisp(false);
	}
}
