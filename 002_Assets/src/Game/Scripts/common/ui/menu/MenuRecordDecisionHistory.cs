/*
 * Builds one history row for a chapter with two options. Chapters below 7 pick Left or Right at
 * random as the shown outcome, and chapter 7 and above show an open decision. Init then picks the
 * base, chapter and option textures, greys and disables the losing side, shows only the winner's
 * vote count and places the branch line under the winner. The option buttons record which vote
 * count was clicked and send the row to the click target.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class MenuRecordDecisionHistory : MenuRecordBase
{
	internal enum Type
	{
		Decisioning,
		DecisionLeft,
		DecisionRight,
		Max
	}

	[SerializeField] private UISprite spriteBase;
	[SerializeField] private UISprite spriteChapter;
	[SerializeField] private UISprite spriteChoiceLeftBase;
	[SerializeField] private UILabel labelChoiceLeftTitle;
	[SerializeField] private UILabel labelChoiceLeftNum;
	[SerializeField] private UISprite spriteChoiceRightBase;
	[SerializeField] private UILabel labelChoiceRightTitle;
	[SerializeField] private UILabel labelChoiceRightNum;
	[SerializeField] private UISprite spriteBranchLine;

	internal static readonly string PREFAB_NAME = "Menu/Common/MenuRecordDecisionHistory/MenuRecordDecisionHistory";
	private MenuRecordDecisionHistory.Type type;
	/// <summary>
	/// The left option is decisionVoteCount1 and the right is decisionVoteCount2; both must be
	/// non-null, since Init reads their option names and votes.
	/// </summary>
	private DecisionVoteCountData decisionVoteCount1;
	private DecisionVoteCountData decisionVoteCount2;
	internal DecisionVoteCountData clickDecisionVoteCount;

	internal static MenuRecordDecisionHistory Create(GameObject parent)
	{
		return MenuUtility.CreateFromPrefab<MenuRecordDecisionHistory>(parent, MenuRecordDecisionHistory.PREFAB_NAME);
	}

	internal void Init(int chapter, DecisionVoteCountData decisionVoteCount1, DecisionVoteCountData decisionVoteCount2, GameObject clickEventTarget)
	{
		base.Init(clickEventTarget);
		this.decisionVoteCount1 = decisionVoteCount1;
		this.decisionVoteCount2 = decisionVoteCount2;
		MenuRecordDecisionHistory.Type type = MenuRecordDecisionHistory.Type.Decisioning;
		if (chapter < 7) {
			// Random.Range with ints excludes the upper bound, so only 1 (DecisionLeft) or 2
			// (DecisionRight) is drawn, never Decisioning.
			type = (MenuRecordDecisionHistory.Type)UnityEngine.Random.Range(1, 3);
		}
		this.type = type;
		string texName = "uiHistoryChapterBase";
		if (type == MenuRecordDecisionHistory.Type.Decisioning) {
			texName = "uiHistoryDesitionBase";
		}
		MenuUtility.ChangeSpriteTexture(this.spriteBase, texName);

		texName = "uiHistoryDecision";
		if (type != MenuRecordDecisionHistory.Type.Decisioning) {
			// Chapter 3 with a decided result uses "uiHistoryChapter3".
			texName = "uiHistoryChapter" + chapter;
		}
		MenuUtility.ChangeSpriteTexture(this.spriteChapter, texName);

		texName = "uiHistoryDisitionBase";
		if (type == MenuRecordDecisionHistory.Type.DecisionRight)
		{
			texName = "uiHistoryDisitionBaseNon";
		}
		MenuUtility.ChangeSpriteTexture(this.spriteChoiceLeftBase, texName);

		texName = "uiHistoryDisitionBase";
		if (type == MenuRecordDecisionHistory.Type.DecisionLeft)
		{
			texName = "uiHistoryDisitionBaseNon";
		}
		MenuUtility.ChangeSpriteTexture(this.spriteChoiceRightBase, texName);
		// The losing side's button sprite is disabled so only the chosen side stays active; an
		// open decision keeps both.
		if (type == MenuRecordDecisionHistory.Type.DecisionRight) {
			MenuUtility.ButtonSpriteEnable(this.spriteChoiceLeftBase, false, false);
		}
		if (type == MenuRecordDecisionHistory.Type.DecisionLeft) {
			MenuUtility.ButtonSpriteEnable(this.spriteChoiceRightBase, false, false);
		}
		// Fixed color tag for the active side; the losing side's title and count get the grey
		// color instead.
		string textColor = "[323232]";
		string textColorRelease = textColor;
		if (type == MenuRecordDecisionHistory.Type.DecisionRight)
		{
			textColorRelease = MenuUtility.TextColorGray;
		}
		this.labelChoiceLeftTitle.text = textColorRelease + this.decisionVoteCount1.optionData.name;
		this.labelChoiceLeftNum.text = textColorRelease + this.decisionVoteCount1.vote;
		this.labelChoiceLeftNum.gameObject.SetActive(type == MenuRecordDecisionHistory.Type.DecisionLeft);

		textColorRelease = textColor;
		if (type == MenuRecordDecisionHistory.Type.DecisionLeft)
		{
			textColorRelease = MenuUtility.TextColorGray;
		}
		this.labelChoiceRightTitle.text = textColorRelease + this.decisionVoteCount2.optionData.name;
		this.labelChoiceRightNum.text = textColorRelease + this.decisionVoteCount2.vote;
		this.labelChoiceRightNum.gameObject.SetActive(type == MenuRecordDecisionHistory.Type.DecisionRight);


		// The branch line sits 40 units left under the left choice and 40 right under the right
		// choice, and it is hidden while the decision is open.
		float addPos = -40f;
		if (type == MenuRecordDecisionHistory.Type.DecisionRight) {
			addPos = -addPos;
		}
		MenuUtility.SetLocalPositionX(this.spriteBranchLine.gameObject, addPos);
		this.spriteBranchLine.gameObject.SetActive(type != MenuRecordDecisionHistory.Type.Decisioning);
	}

	internal void OnClickButtonDecisionLeft()
	{
		// Saves which option was clicked, so the receiver can read clickDecisionVoteCount from the
		// row that is sent.
		this.clickDecisionVoteCount = this.decisionVoteCount1;
		if (this.clickEventTarget != null) {
			this.clickEventTarget.SendMessage("OnClickMenuRecordDecision", this);
		}
	}

	internal void OnClickButtonDecisionRight()
	{
		this.clickDecisionVoteCount = this.decisionVoteCount2;
		if (this.clickEventTarget != null) {
			this.clickEventTarget.SendMessage("OnClickMenuRecordDecision", this);
		}
	}
}
