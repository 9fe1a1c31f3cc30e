/*
 * Fills a raid operations-room panel shown outside a raid. It picks one of two layouts: a "before"
 * layout with the operation name and a countdown to its start, or an "after" layout with the
 * enemy, an ended label and a stamp. It then shows team rank progress and the player's job
 * ability. ReqDisp and the IsDisp checks drive the base display and four tweens together. The
 * polling callbacks refresh status and merge chat messages into subChat, blocking input only while
 * newer messages animate in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;

[Serializable]
class RaidContentSubOperationsRoomOut : RaidContentSubOperationsRoomBase
{
	/// <summary>
	/// ReqDisp, IsDispInEnd and IsDispOutEnd each handle these four tweens as a set, so a new tween
	/// has to be added to all three.
	/// </summary>
	[SerializeField] internal MenuTween menuTweenInfo;
	[SerializeField] MenuTween menuTweenAfterOrBefore;
	[SerializeField] internal MenuTween menuTweenChat;
	[SerializeField] MenuTween menuTweenStatus;

	[SerializeField] GameObject groupBefore;
	[SerializeField] UILabel labelOperationName;
	[SerializeField] UISprite spriteOperationNameBase;
	[SerializeField] UILabel labelNextTime;
	[SerializeField] UILabel labelNextTimeValue;
	[SerializeField] UILabel labelNextTimeNone;

	[SerializeField] GameObject groupAfter;
	[SerializeField] UILabel labelEnemyName;
	[SerializeField] UILabel labelEnemyLv;
	[SerializeField] UILabel labelEnded;
	[SerializeField] UISprite spriteStamp;
	[SerializeField] UISprite spriteBonus;

	[SerializeField] internal UISprite spritePlatoonInfoBase;

	[SerializeField] internal UISprite spritePlatoonRank;
	[SerializeField] UILabel labelPlatoonRankValue;
	[SerializeField] UILabel labelPlatoonClassPointValue;
	[SerializeField] UILabel labelNextRankValue;

	[SerializeField]  internal UILabel labelOwnAbility;
	[SerializeField] UISprite spriteJobIcon;
	[SerializeField] UILabel labelOwnAbilityName;

	// ========================================= //
	bool isRaidAfter;

	// ========================================= //
	internal override IEnumerator RunInit()
	{
		// The base initialization finishes before anything below reads content.
		yield return StartCoroutine(RunInit(false));

		var raidContent = content as RaidContent;
		var raidData = raidContent.raidData;
		var receiveStatus = raidContent.receiveStatus;
		int teamLevel = receiveStatus.team_level;

		// Set here and read only in RunInit: true shows groupAfter, false shows groupBefore, and
		// true also skips the countdown below.
		isRaidAfter = raidContent.IsRaidAfter;

		groupBefore.gameObject.SetActive(!isRaidAfter);
		groupAfter.gameObject.SetActive(isRaidAfter);

		// ------------------------------------------ //
		// 作戦名
		if(!isRaidAfter)
		{
			if(raidData != null)
			{
				labelOperationName.text = raidData.name;
				spriteOperationNameBase.gameObject.SetActive(true);
			}
			else
			{
				// With no operation data, the name is blanked and its backing sprite is hidden.
				labelOperationName.text = "";
				spriteOperationNameBase.gameObject.SetActive(false);
			}
		}
		else
		{
			labelEnemyName.text = raidData.raid_enemy_name;

			ApplyRaidEnemyLevel(labelEnemyLv, raidData, receiveStatus);

			labelEnded.text = MenuUtility.GetText("C_MENU_RAID_ENDED", raidData.name);

			// The stamp uses the punitive image by default and switches to the failed image only
			// when the status reports the Failed raid state.
			string key = "OpeOutStampPunitive";
			if(receiveStatus.IsConditionRaidStateValid(RequirementRaidState.Failed))
			{
				key = "OpeOutStampFailed";
			}
			MenuUtility.ChangeSpriteTexture(spriteStamp, key);

			spriteBonus.gameObject.SetActive(false);
		}


		// ------------------------------------------ //
		if(raidData != null && !isRaidAfter)
		{
			// TimeSpan parts share the sign of the whole span, so once the start has passed each
			// part is zero or negative and clamps to 0. For example, 2 h 30 min ahead shows 0, 2,
			// 30, and 1 h 15 min past shows 0, 0, 0.
			var ts = raidData.startAt - GameManager.ServerTime;

			int restDay = ts.Days;
			int restHour = ts.Hours;
			int restMinute = ts.Minutes;

			if(restDay < 0)
			{
				restDay = 0;
			}
			if(restHour < 0)
			{
				restHour = 0;
			}
			if(restMinute < 0)
			{
				restMinute = 0;
			}

			labelNextTimeValue.text = MenuUtility.GetText("C_MENU_COMMON_REST_TIME_DHM", restDay, restHour, restMinute);

			labelNextTimeNone.enabled = false;
		}
		else
		{
			// After the raid, or with no operation data, the countdown label and value are hidden
			// and the no-data text is shown instead.
			labelNextTime.enabled = false;
			labelNextTimeValue.enabled = false;
			labelNextTimeNone.enabled = true;
			labelNextTimeNone.text = MenuUtility.GetText("C_MENU_RAID_OUT_NO_DATA");
		}

		// 小隊ランク
		int nowTeamClassPoint = receiveStatus.team_class_point;

		labelPlatoonRankValue.text = "" + teamLevel;
		labelPlatoonClassPointValue.text = "" + nowTeamClassPoint;

		// The points still needed come from the next level's required total: 500 required with 320
		// held shows 180, and a surplus clamps to 0. With no entry for the next level, the value
		// shows "----".
		var teamLvData = TeamLevelDatabase.GetFromLv(teamLevel + 1);
		if(teamLvData != null)
		{
			int needClassPoint = teamLvData.class_point;
			int nextTeamClassPoint = needClassPoint - nowTeamClassPoint;
			if(nextTeamClassPoint < 0)
			{
				nextTeamClassPoint = 0;
			}

			labelNextRankValue.text = "" + nextTeamClassPoint;
		}
		else
		{
			labelNextRankValue.text = "----";
		}

		// 自身能力
		var jobId = receiveStatus.user_raid.job_id;

		labelOwnAbility.text = MenuUtility.GetText("C_MENU_RAID_OUT_OWN_ABILITY");
		MenuUtility.ChangeSpriteTexture(spriteJobIcon, MenuUtility.GetJobIconName(jobId));

		// The ability shown is the job's first ability, followed by the multiply text with the
		// count the player holds.
		var jobData = Database<RaidJobDatabase, RaidJobData>.Get((int)jobId);
		var abilityData = Database<AbilityDatabase, AbilityData>.Get(jobData.ability_id_1);

		int ownNum = receiveStatus.user_raid.job_ability_count;

		labelOwnAbilityName.text = abilityData.name + MenuUtility.GetText("C_MENU_COMMON_MULTIPLY_NUM", ownNum);

		yield return 0;
	}

	internal override IEnumerator RunEnd()
	{
		Debug.Log("RaidContentSubOperationsRoomOut.RunEnd() S");
		//---------------------------------------------------------
		yield return StartCoroutine(base.RunEnd());
		//---------------------------------------------------------
		Debug.Log("RaidContentSubOperationsRoomOut.RunEnd() E");
	}

	// ========================================= //
	public override void ReqDisp(bool blIn, float addDelay)
	{
		base.ReqDisp(blIn, addDelay);

		menuTweenInfo.ReqDisp(blIn, addDelay);
		menuTweenAfterOrBefore.ReqDisp(blIn, addDelay);
		menuTweenStatus.ReqDisp(blIn, addDelay);

		menuTweenChat.ReqDisp(blIn, addDelay);
	}

	public override bool IsDispInEnd()
	{
		// True only when the base and all four tweens have finished showing; evaluation stops at
		// the first one that has not.
		bool b
			= base.IsDispInEnd()
			&& menuTweenInfo.IsDispInEnd()
			&& menuTweenAfterOrBefore.IsDispInEnd()
			&& menuTweenStatus.IsDispInEnd()

			&& menuTweenChat.IsDispInEnd();

		return b;
	}

	public override bool IsDispOutEnd()
	{
		bool b
			= base.IsDispOutEnd()
			&& menuTweenInfo.IsDispOutEnd()
			&& menuTweenAfterOrBefore.IsDispOutEnd()
			&& menuTweenStatus.IsDispOutEnd()

			&& menuTweenChat.IsDispOutEnd();

		return b;
	}

	// ========================================= //
	protected override IEnumerator OnMessageGetStateAndTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter)
	{
		// A plain poll result inserts new messages without scrolling to them, while the pulldown
		// and send-comment variants below pass true.
		return OnMessageGetStateAndTeamBoardFinished_internal(getter, false);
	}

	protected override IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterPulldown(RaidContent.NewRaidStateGetterByPolling getter)
	{
		return OnMessageGetStateAndTeamBoardFinished_internal(getter, true);
	}

	protected override IEnumerator OnMessageGetStateAndTeamBoardFinishedAfterSendComment(RaidContent.NewRaidStateGetterByPolling getter)
	{
		return OnMessageGetStateAndTeamBoardFinished_internal(getter, true);
	}

	IEnumerator OnMessageGetStateAndTeamBoardFinished_internal(RaidContent.NewRaidStateGetterByPolling getter, bool scrollTo)
	{
		// Status and comment times are refreshed on every poll result, even when no new messages
		// arrived.
		RenewVariableStatus();
		subChat.RenewCommentTime();

		if(getter.HasNewMessages)
		{
			// Input is disabled for the animated insert, which runs as a coroutine on raidContent,
			// and control is returned once it completes.
			raidContent.SetControl(false);

			yield return raidContent.StartCoroutine(subChat.RunInsertNewerMessagesInRaidContentWithAnimation(getter.GotMessages, scrollTo));

			raidContent.RetControl();
		}
	}

	protected override IEnumerator OnMessageGetOlderTeamBoardFinished(RaidContent.NewRaidStateGetterByPolling getter)
	{
		subChat.RenewCommentTime();

		// Older messages go in without animation or input blocking, and an empty result marks the
		// oldest message as received.
		if(getter.GotMessages.Count > 0)
		{
			yield return raidContent.StartCoroutine(subChat.RunInsertOlderMessagesInRaidContentWithoutAnimation(getter.GotMessages));
		}
		else
		{
			subChat.IsOldestMessageReceived = true;
		}
	}
}
