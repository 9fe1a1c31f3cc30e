/*
 * Builds one profile comment record per MenuRecordProfileComment.Mode, skipping Thanks when rescue
 * is off and VisitGuildRoom when the guild menu constant is 0. RenewUserProfileData later pushes
 * the current user profile into every record.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
internal sealed class ProfileAdditionalContentSubComment : MenuContentSubBase
{
	[SerializeField]
	private ProfileAdditionalContent profileContent;

	[SerializeField]
	private MenuRecordProfileComment menuRecordProfileCommentPrefab;

	public ProfileAdditionalContentSubComment()
	{
	}

	internal override IEnumerator RunInit()
	{
		yield return base.StartCoroutine(base.RunInit());

		yield return base.StartCoroutine(base.RunRecordListInit(base.gameObject));

		MenuRecordProfileComment.Mode mode = MenuRecordProfileComment.Mode.MissionStart;
		// Walks every mode from MissionStart up to but not including Max.
		for (; mode < MenuRecordProfileComment.Mode.Max; mode++)
		{
			if (!GlobalDefinition.USE_RESCUE && mode == MenuRecordProfileComment.Mode.Thanks)
			{
				continue;
			}
			if (mode == MenuRecordProfileComment.Mode.VisitGuildRoom && Database<GameConstantDatabase, GameConstantData>.Get("GUILD_MENU_DISPLAY").IntValue == 0)
			{
				continue;
			}
			// The record is created with no parent; it is added to the list before Init receives
			// the profile and mode.
			MenuRecordProfileComment recordProfileComment = Utility.Instantiate<MenuRecordProfileComment>(null, this.menuRecordProfileCommentPrefab.gameObject);
			this.recordListOutside.AddRecord(recordProfileComment);
			recordProfileComment.Init(this.profileContent.userProfile, mode, this.profileContent.gameObject);
		}
		yield return 0;
	}

	internal override IEnumerator RunEnd()
	{
		yield return base.StartCoroutine(base.RunEnd());
		yield break;
	}

	/// <summary>
	/// Every entry in recordListOutside must carry a MenuRecordProfileComment component.
	/// </summary>
	internal void RenewUserProfileData()
	{
		foreach (GameObject obj in this.recordListOutside.GetList())
		{
			MenuRecordProfileComment comment = obj.GetComponent<MenuRecordProfileComment>();
			comment.RenewUserProfileData(this.profileContent.userProfile);
		}
	}
}
