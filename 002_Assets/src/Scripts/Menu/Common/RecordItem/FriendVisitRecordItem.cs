/*
 * Fills a friend visit row from a profile. Sprite names are built from sex, job id and class
 * value; for example, class value 2 gives "ClassIcon2". The bond count is formatted through
 * localized text.
 */
using System;
using UnityEngine;

[System.Serializable]
sealed class FriendVisitRecordItem : MenuRecordBase
{
	[SerializeField]
	UISprite iconSex;
	[SerializeField]
	UISprite iconJob;
	[SerializeField]
	UISprite iconClass;
	[SerializeField]
	UILabel characterName;
	[SerializeField]
	UILabel friendBond;
	[SerializeField]
	MenuNumberSprite lv;
	[SerializeField]
	MenuNumberSprite jobLv;

	internal void Init(UserProfileData user,int bond)
	{
		this.iconSex.spriteName = (user.sex == Sex.Man) ? "IconBoy" : "IconGirl";
		this.iconJob.spriteName = "JobIcon" + user.job_id.ToString();
		this.iconClass.spriteName = "ClassIcon" + ((int)user.class_id).ToString();
		this.characterName.text = user.char_name;
		this.friendBond.text = MenuUtility.GetText("C_MENU_HOME_FRIEND_VISIT_BOND", bond);
		this.lv.Value = user.level;
		this.jobLv.Value = user.job_level;
	}
}
