/*
 * Sets up an award category header row by picking a title sprite from the RaidAwardCategory and
 * showing an optional time-limit text.
 */
using System;
using UnityEngine;

[Serializable]
internal sealed class RaidContentRecordAwardCategory : MenuRecordBase
{
	[SerializeField]
	internal UISprite spriteTitle;

	[SerializeField]
	internal UILabel labelTimeLimit;

	internal void Init(RaidAwardCategory category)
	{
		Init(category, null);
	}

	internal void Init(RaidAwardCategory category, string text)
	{
		// Any category other than Finisher and Early1 to Early3 keeps this generic sprite.
		string a_spriteName = "AwardTitleRaid";
		if (category == RaidAwardCategory.Finisher)
		{
			a_spriteName = "AwardTitleRaidFinisher";
		}
		else if (category == RaidAwardCategory.Early1)
		{
			a_spriteName = "AwardTitleRaidEarly1";
		}
		else if (category == RaidAwardCategory.Early2)
		{
			a_spriteName = "AwardTitleRaidEarly2";
		}
		else if (category == RaidAwardCategory.Early3)
		{
			a_spriteName = "AwardTitleRaidEarly3";
		}
		MenuUtility.ChangeSpriteTexture(spriteTitle, a_spriteName);
		// A null text, which the one-argument Init always passes, clears the label instead of
		// leaving an earlier text.
		if (text == null)
		{
			text = string.Empty;
		}
		labelTimeLimit.text = text;
	}
}
