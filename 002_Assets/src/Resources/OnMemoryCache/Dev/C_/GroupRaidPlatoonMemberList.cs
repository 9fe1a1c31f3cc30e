/*
 * Builds a scrolling list of raid team members from a received raid status. RunInit stores the
 * status, prepares the inner record list and then clones one record for each member who has
 * battled. Each record is paired with that member's job ability entry, found through
 * GetJobAbilityData. GetMemberData looks members up by user id in the same stored status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class GroupRaidPlatoonMemberList : MenuContentSubBase
{
	[SerializeField]
	internal RecordList recordListInside;

	[SerializeField]
	private MenuRecordRaidPlatoonMember platoonMemberRecordCloneSource;

	private GameObject eventTarget;

	private RaidContent.RaidRecieveStatus recieveStatus;

	internal IEnumerator RunInit(RaidContent.RaidRecieveStatus input_recieveStatus)
	{
		_Log.W("GroupRaidPlatoonMemberList.RunInit() S");
		yield return base.StartCoroutine(base.RunInit());
		if (eventTarget != null)
		{
		}
		recieveStatus = input_recieveStatus;
		Renew();
		// Layout for the inner list: rows 80 units high, a 750x250 clip area and a scroll bar of
		// the same height, drawn at depth 18.
		float cellH = 80f;
		Rect rectClip = new Rect(-140f, 336f, 750f, 250f);
		Rect rectScrollBar = new Rect(60f, -340f, 11f, 250f);
		int depth = 18;
		yield return base.StartCoroutine(RunInsideRecordListInit(base.gameObject, content.atlas, cellH, rectClip, rectScrollBar, depth));
		if (recieveStatus != null && recieveStatus.team_members != null)
		{
			foreach (RaidTeamMemberData member in recieveStatus.team_members)
			{
				RaidJobAbilityStatusData jobAbility = GetJobAbilityData(member.user_id);
				// Members whose battled_at is null are skipped, so only members who have fought
				// get a record.
				if (!(member.battled_at != null))
				{
					_Log.W("not battled member.");
					continue;
				}
				MenuRecordRaidPlatoonMember menuRecordRaidPlatoonMember = MenuRecordRaidPlatoonMember.Create(base.gameObject, platoonMemberRecordCloneSource);
				if (menuRecordRaidPlatoonMember != null)
				{
					menuRecordRaidPlatoonMember.Init(member, jobAbility, content.gameObject);
					menuRecordRaidPlatoonMember.RenewDisp();
					recordListInside.AddRecord(menuRecordRaidPlatoonMember, false);
				}
				else
				{
					_Log.W("-----record not find -------");
				}
			}
		}
		// Sets the text used when the list is empty, for example when the status is null or nobody
		// has battled.
		recordListInside.SetStringRecordNone(MenuUtility.GetText("C_MENU_RAID_PLATOON_MEMBER_LIST_NO_USER"));
		recordListInside.ReAlignment();
		_Log.W("GroupRaidPlatoonMemberList.RunInit() E");
	}

	/// <summary>
	/// Returns the first member with the given user id, or null when none matches or no status is
	/// stored.
	/// </summary>
	internal RaidTeamMemberData GetMemberData(int userId)
	{
		RaidTeamMemberData result = null;
		if (recieveStatus != null && recieveStatus.team_members != null)
		{
			foreach (RaidTeamMemberData team_member in recieveStatus.team_members)
			{
				if (team_member.user_id == userId)
				{
					result = team_member;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// The loop has no break, so the last matching job ability entry is returned; null when nothing
	/// matches or no status is stored.
	/// </summary>
	internal RaidJobAbilityStatusData GetJobAbilityData(int userId)
	{
		RaidJobAbilityStatusData result = null;
		if (recieveStatus != null && recieveStatus.team_members != null)
		{
			foreach (RaidJobAbilityStatusData job_ability in recieveStatus.job_abilities)
			{
				if (job_ability.user_id == userId)
				{
					result = job_ability;
				}
			}
		}
		return result;
	}

	internal void Renew()
	{
	}

	/// <summary>
	/// Creates the RecordList on target only when none is assigned, waits one frame after creating
	/// it, then initializes it with the given layout.
	/// </summary>
	internal IEnumerator RunInsideRecordListInit(GameObject target, UIAtlas atlas, float cellH, Rect rectClip, Rect rectScrollBar, int depth)
	{
		Debug.W("MenuContentSubBase.RunInsideRecordListInit() S");
		if (recordListInside == null)
		{
			recordListInside = RecordList.Create(target);
			yield return 0;
		}
		recordListInside.InitInside(target, atlas, cellH, rectClip, rectScrollBar, depth);
		Debug.W("MenuContentSubBase.RunInsideRecordListInit() E");
	}
}
