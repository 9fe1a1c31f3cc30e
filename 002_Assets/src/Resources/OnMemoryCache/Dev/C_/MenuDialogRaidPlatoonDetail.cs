/*
 * Shows a modal raid platoon detail dialog with the team rank and class points, the members who
 * have battled, the resulting attack bonus, per-job ability counts and the player's own job
 * ability. RunInit fills the labels from the raid content's received status, and RunDisp later
 * passes that status to the member list. RunDisp runs the dialog as a coroutine: it takes input
 * from the current menu, tweens the dialog and the list in, hands control back and waits until
 * OnClickButtonBack sets isPushedBackButton, then tweens the dialog out. All show and hide
 * requests go through menuTween.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
internal sealed class MenuDialogRaidPlatoonDetail : MenuContentSubBase
{
	[SerializeField]
	internal MenuTween menuTween;

	[SerializeField]
	private GameObject groupButtonBack;

	[SerializeField]
	internal UISprite spriteButtonBack;

	[SerializeField]
	internal GroupRaidPlatoonMemberList groupMemberList;

	[SerializeField]
	private UISprite spriteMask;

	[SerializeField]
	internal GameObject groupJobAbilityList;

	[SerializeField]
	private MenuNumberSprite numberWhiteMageAbilityCount;

	[SerializeField]
	private UISprite spriteWhiteMageAbilityMask;

	[SerializeField]
	private GameObject groupWhiteMageJobcount;

	[SerializeField]
	private MenuNumberSprite numberPaladinAbilityCount;

	[SerializeField]
	private UISprite spritePaladinAbilityMask;

	[SerializeField]
	private GameObject groupPaladinJobcount;

	[SerializeField]
	private MenuNumberSprite numberBlackMageAbilityCount;

	[SerializeField]
	private UISprite spriteBlackMageAbilityMask;

	[SerializeField]
	private GameObject groupBlackMageJobcount;

	[SerializeField]
	private MenuNumberSprite numberMisticKnightAbilityCount;

	[SerializeField]
	private UISprite spriteMysticKnightAbilityMask;

	[SerializeField]
	private GameObject groupMysticKnightJobcount;

	[SerializeField]
	private MenuNumberSprite numberBerserkerAbilityCount;

	[SerializeField]
	private UISprite spriteBerserkerAbilityMask;

	[SerializeField]
	private GameObject groupBerserkerJobcount;

	[SerializeField]
	internal UILabel labelJoinMember;

	[SerializeField]
	private UILabel labelAttackBonus;

	[SerializeField]
	internal UISprite spriteRank;

	[SerializeField]
	private UILabel labelRank;

	[SerializeField]
	private UILabel labelClassPoint;

	[SerializeField]
	private UILabel labelNextRank;

	[SerializeField]
	internal UISprite spriteBaseHaveJobIcon;

	[SerializeField]
	private UISprite spriteHaveJobIcon;

	[SerializeField]
	private UILabel labelHaveJobIcon;

	/// <summary>
	/// Set by OnClickButtonBack; RunDisp clears it at start and checks it once per frame.
	/// </summary>
	private bool isPushedBackButton;

	private GameObject eventTarget;

	/// <summary>
	/// Copied from the raid content in RunInit; if RunInit has not run, RunDisp passes null to the
	/// member list, which then adds no records.
	/// </summary>
	private RaidContent.RaidRecieveStatus recieveStatus;

	internal IEnumerator RunDisp()
	{
		return RunDisp(null);
	}

	internal IEnumerator RunDisp(Action action)
	{
		if (spriteMask != null)
		{
		}
		if (eventTarget != null)
		{
		}
		Debug.W("MenuSimpleDialog.RunDisp() S");
		// When a current menu content exists, its control calls are used; otherwise the adapter's
		// LocalControl flag is toggled instead, and this choice repeats at every control step
		// below.
		MenuContentBase menuContent = MenuUtility.GetNowMenuContent();
		StandardContentAdapter sca = ContentManager.NowContent as StandardContentAdapter;
		content = sca as MenuContentBase;
		if (menuContent != null)
		{
			menuContent.SetControl(false);
		}
		else
		{
			sca.LocalControl = false;
		}
		isPushedBackButton = false;
		// One frame passes with input blocked before the tween-in is requested.
		yield return 0;
		ReqDispIn();
		if (action != null)
		{
			action();
		}
		if (groupMemberList != null)
		{
			// The member list is built and fully tweened in before the dialog waits on its own
			// tween-in.
			yield return StartCoroutine(groupMemberList.RunInit(recieveStatus));
			groupMemberList.ReqDispIn();
			while (!groupMemberList.IsDispInEnd())
			{
				yield return 0;
			}
		}
		while (!IsDispInEnd())
		{
			yield return 0;
		}
		// The back button collider stays disabled while control is restored and is enabled only
		// afterwards.
		groupButtonBack.GetComponent<Collider>().enabled = false;
		if (menuContent != null)
		{
			menuContent.SetControl(true);
		}
		else
		{
			sca.LocalControl = true;
		}
		groupButtonBack.GetComponent<Collider>().enabled = true;
		while (!isPushedBackButton)
		{
			yield return 0;
		}
		// After the back press, input is taken away again and the collider is disabled, so the
		// button cannot be clicked again during the tween-out.
		if (menuContent != null)
		{
			menuContent.RetControl();
		}
		else
		{
			sca.LocalControl = false;
		}
		groupButtonBack.GetComponent<Collider>().enabled = false;
		ReqDispOut();
		while (!IsDispOutEnd())
		{
			yield return 0;
		}
		yield return 0;
		// After the tween-out and one more frame, control goes back to the menu, or LocalControl
		// is set to true.
		if (menuContent != null)
		{
			menuContent.RetControl();
		}
		else
		{
			sca.LocalControl = true;
		}
		Debug.W("MenuSimpleDialog.RunDisp() E");
	}

	internal override IEnumerator RunInit()
	{
		_Log.W("MenuDialogRaidPlatoonDetail.RunInit() S");
		yield return base.StartCoroutine(base.RunInit());
		// base.content is cast to RaidContent; with a null status, rank and points show 0 and the
		// job falls back to Knight.
		RaidContent.RaidRecieveStatus input_recieveStatus = (base.content as RaidContent).receiveStatus;
		recieveStatus = input_recieveStatus;
		int nowTeamClassPoint = 0;
		if (recieveStatus != null)
		{
			nowTeamClassPoint = recieveStatus.team_class_point;
		}
		int teamLevel = 0;
		if (recieveStatus != null)
		{
			teamLevel = recieveStatus.team_level;
		}
		labelRank.text = teamLevel.ToString();
		labelClassPoint.text = nowTeamClassPoint.ToString();
		// Shows the points still needed for level teamLevel + 1. At level 3 with 420 points and
		// level-4 data needing 500, it shows 80. A negative gap shows 0, and a missing next level
		// shows dashes.
		TeamLevelData teamLvData = TeamLevelDatabase.GetFromLv(teamLevel + 1);
		if (teamLvData != null)
		{
			int needClassPoint = teamLvData.class_point;
			int nextTeamClassPoint = needClassPoint - nowTeamClassPoint;
			if (nextTeamClassPoint < 0)
			{
				nextTeamClassPoint = 0;
			}
			labelNextRank.text = nextTeamClassPoint.ToString();
		}
		else
		{
			labelNextRank.text = "----";
		}
		int now = 0;
		int max = 0;
		if (recieveStatus != null)
		{
			// max counts every team member and now counts only those with a battled_at value, for
			// example 3 of 5.
			max = recieveStatus.team_members.Count;
			foreach (RaidTeamMemberData data in recieveStatus.team_members)
			{
				if (data.battled_at != null)
				{
					now++;
				}
			}
		}
		labelJoinMember.text = MenuUtility.GetText("C_MENU_RAID_IN_MEMBER_NUM", now, max);
		float rate = 0f;
		// Buff data is looked up by the number of members who battled, so a damage_factor of 0.15
		// becomes a rate of 15 and is shown as "15.0". With nobody battled, the rate stays 0.
		if (now > 0)
		{
			RaidBuffData buffData = RaidBuffDatabase.GetFromNum(now);
			rate = buffData.damage_factor * 100f;
		}
		string tempStr = MenuUtility.GetText("C_MENU_RAID_IN_ATTACK_UP_RATE", rate.ToString("F1"));
		// Keeps only the text between the first ']' and the next one, so the localized string has
		// to contain a ']'.
		labelAttackBonus.text = tempStr.Split(']')[1];
		if (recieveStatus != null)
		{
			CountJobAbilities(recieveStatus.job_abilities);
		}
		// The icon and ability name come from the player's own job, with Knight used when no
		// status exists.
		Job jobId = Job.Knight;
		if (recieveStatus != null)
		{
			jobId = recieveStatus.user_raid.job_id;
		}
		RaidJobData jobData = Database<RaidJobDatabase, RaidJobData>.Get((int)jobId);
		AbilityData abilityData = Database<AbilityDatabase, AbilityData>.Get(jobData.ability_id_1);
		string tmpStr = MenuUtility.GetJobIconName(jobId);
		MenuUtility.ChangeSpriteTexture(spriteHaveJobIcon, tmpStr);
		int ownNum = 0;
		if (recieveStatus != null)
		{
			ownNum = recieveStatus.user_raid.job_ability_count;
		}
		// Joins the name of the job's first ability with the owned count text.
		labelHaveJobIcon.text = abilityData.name + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", ownNum);
		Renew();
		_Log.W("MenuDialogRaidPlatoonDetail.RunInit() E");
	}

	/// <summary>
	/// Returns the first member with this user id, or null.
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
	/// Unlike the member list's version, this breaks on the first ability entry that matches; it
	/// returns null when nothing matches or no status is stored.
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
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Display requests and completion checks all delegate to menuTween, and the overloads without
	/// a delay pass 0.
	/// </summary>
	public override void ReqDispIn()
	{
		ReqDisp(blIn: true);
	}

	public override void ReqDispIn(float addDelay)
	{
		ReqDisp(blIn: true, addDelay);
	}

	public override void ReqDispOut()
	{
		ReqDisp(blIn: false);
	}

	public override void ReqDispOut(float addDelay)
	{
		ReqDisp(blIn: false, addDelay);
	}

	public override void ReqDisp(bool blIn)
	{
		ReqDisp(blIn, 0f);
	}

	public override void ReqDisp(bool blIn, float addDelay)
	{
		menuTween.ReqDisp(blIn, addDelay);
	}

	public override bool IsDispInEnd()
	{
		bool result = menuTween.IsDispInEnd();
		return result;
	}

	public override bool IsDispOutEnd()
	{
		bool result = menuTween.IsDispOutEnd();
		return result;
	}

	internal void Renew()
	{
	}

	/// <summary>
	/// Tallies the stored status's job ability entries by ability_id. Each job has two ids, so
	/// 60001 and 61001 both count as paladin, and other ids are ignored.
	/// </summary>
	public void CountJobAbilities(List<RaidJobAbilityStatusData> abilityData)
	{
		int whiteCnt = 0;
		int blackCnt = 0;
		int paladinCnt = 0;
		int berserkerCnt = 0;
		int mysticCnt = 0;
		foreach (RaidJobAbilityStatusData data in recieveStatus.job_abilities)
		{
			switch (data.ability_id)
			{
			case 60001:
			case 61001:
				paladinCnt++;
				break;
			case 60002:
			case 61002:
				blackCnt++;
				break;
			case 60003:
			case 61003:
				whiteCnt++;
				break;
			case 60004:
			case 61004:
				berserkerCnt++;
				break;
			case 60005:
			case 61005:
				mysticCnt++;
				break;
			}
		}
		// For each job, a nonzero count shows its count group, hides its mask and caps the shown
		// number at 9, so 12 entries show 9. A zero count hides the group and shows the mask
		// instead.
		if (whiteCnt > 0)
		{
			groupWhiteMageJobcount.gameObject.SetActive(true);
			spriteWhiteMageAbilityMask.gameObject.SetActive(false);
			if (whiteCnt > 9)
			{
				whiteCnt = 9;
			}
			numberWhiteMageAbilityCount.Value = whiteCnt;
		}
		else
		{
			groupWhiteMageJobcount.gameObject.SetActive(false);
			spriteWhiteMageAbilityMask.gameObject.SetActive(true);
		}
		if (blackCnt > 0)
		{
			groupBlackMageJobcount.gameObject.SetActive(true);
			spriteBlackMageAbilityMask.gameObject.SetActive(false);
			if (blackCnt > 9)
			{
				blackCnt = 9;
			}
			numberBlackMageAbilityCount.Value = blackCnt;
		}
		else
		{
			groupBlackMageJobcount.gameObject.SetActive(false);
			spriteBlackMageAbilityMask.gameObject.SetActive(true);
		}
		if (mysticCnt > 0)
		{
			groupMysticKnightJobcount.gameObject.SetActive(true);
			spriteMysticKnightAbilityMask.gameObject.SetActive(false);
			if (mysticCnt > 9)
			{
				mysticCnt = 9;
			}
			numberMisticKnightAbilityCount.Value = mysticCnt;
		}
		else
		{
			groupMysticKnightJobcount.gameObject.SetActive(false);
			spriteMysticKnightAbilityMask.gameObject.SetActive(true);
		}
		if (paladinCnt > 0)
		{
			groupPaladinJobcount.gameObject.SetActive(true);
			spritePaladinAbilityMask.gameObject.SetActive(false);
			if (paladinCnt > 9)
			{
				paladinCnt = 9;
			}
			numberPaladinAbilityCount.Value = paladinCnt;
		}
		else
		{
			groupPaladinJobcount.gameObject.SetActive(false);
			spritePaladinAbilityMask.gameObject.SetActive(true);
		}
		if (berserkerCnt > 0)
		{
			groupBerserkerJobcount.gameObject.SetActive(true);
			spriteBerserkerAbilityMask.gameObject.SetActive(false);
			if (berserkerCnt > 9)
			{
				berserkerCnt = 9;
			}
			numberBerserkerAbilityCount.Value = berserkerCnt;
		}
		else
		{
			groupBerserkerJobcount.gameObject.SetActive(false);
			spriteBerserkerAbilityMask.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Handler for the back button; it only sets the flag RunDisp is waiting on, so the dialog
	/// closes when RunDisp next checks the flag on a later frame.
	/// </summary>
	private IEnumerator OnClickButtonBack()
	{
		_Log.W("MenuDialogRaidPlatoonDetail.OnClickButtonBack() S");
		isPushedBackButton = true;
		_Log.W("MenuDialogItemSubConfirmBuySellS.OnClickButtonBuySell() E");
		yield break;
	}
}
