/*
 * Scripts one raid NPC's job-ability turn as a per-frame step machine. It runs to a fixed point
 * ahead and to the left of the player's defence position and shows the job-ability log. It waits
 * while the cover buff from another player is active, then runs back to the ability start offset.
 * Finally it destroys its own game object and sets TransitionValue 1, on which
 * RaidOtherNpcJobAbilityAIModelFsm_Ability_RainTrace moves from its Ability state to End. Timers
 * are cleared only in Init, and the sequence begins in Start.
 */
using System;
using UnityEngine;

internal class AIFsmState_RaidOtherNpcJobAbility_Ability_Ability : AIFsmState
{
	internal AIFsmState_RaidOtherNpcJobAbility_Ability_Ability(PlayerCharacterOnMission character) : base("Ability")
	{
		this.character = character;
	}

	/// <summary>
	/// Clears step and all timers; this is needed before each run because no step resets its own
	/// timer.
	/// </summary>
	internal override void Init()
	{
		base.Init();
		this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.None;
		this.targetPos = Vector3.zero;
		this.limitTime = 0f;
		this.runWaitTimer = 0f;
		this.moveWaitTimer = 0f;
		this.abilityStartWaitTimer = 0f;
		this.abilityWaitTimer = 0f;
		this.abilityEndWaitTimer = 0f;
		this.awayStartWaitTimer = 0f;
		this.awayEndWaitTimer = 0f;
	}

	internal override void Start()
	{
		base.Start();
		this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.SetAttackPoint;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		// No targetEnemy check comes before the switch here, so the sequence runs through to End
		// regardless of the target.
		switch (this.step)
		{
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.SetAttackPoint:
			// One point for every NPC, and platoonType plays no part: a defence position at
			// (0,0,0) gives (-3.45,0,3.2).
			this.targetPos = RaidMissionController.Instance.player_def_pos + Vector3.left * 3.45f + Vector3.forward * 3.2f;
			this.character.SetLookAt(this.targetPos, 0f);
			this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.RunWaitTime;
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.RunWaitTime:
			this.runWaitTimer += deltaTime;
			if (this.runWaitTimer >= 0.1f)
			{
				if (!this.character.isPlayingRunAnimation())
				{
					this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
				}
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.MoveWaitTime;
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.MoveWaitTime:
			this.moveWaitTimer += deltaTime;
			if (this.moveWaitTimer >= 0.1f)
			{
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.MoveReady;
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.MoveReady:
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AwayReady:
			// Resets the movement cap so the outward and return legs each get up to 2 s in a raid
			// mission.
			this.limitTime = 0f;
			if (this.step == AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.MoveReady)
			{
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.Move;
			}
			else
			{
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.Away;
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.Move:
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.Away:
		{
			bool flag = false;
			// y is set to 0 each frame. If a raid mission is out of battle, the leg ends at once
			// with Idle. Otherwise the character moves toward targetPos at move speed until it is
			// within 1.25 units or, in a raid mission, 2 s have passed.
			this.character.Position -= Vector3.up * this.character.Position.y;
			if (MissionController.Instance.raidMission && !MissionController.Instance.inBattle)
			{
				this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				flag = true;
			}
			if (!flag)
			{
				this.character.charaController.enabled = true;
				float num = this.character.attribute.GetMoveSpeed();
				if (MissionController.Instance.raidMission)
				{
					this.character.charaController.Move((this.targetPos - this.character.Position).normalized * num * deltaTime);
					this.limitTime += deltaTime;
					if (this.limitTime > 2f)
					{
						flag = true;
					}
				}
				else
				{
					this.character.charaController.Move((this.targetPos - this.character.Position).normalized * num * deltaTime);
				}
				if (Vector3.Distance(this.targetPos, this.character.Position) < 1.25f)
				{
					flag = true;
				}
			}
			if (flag)
			{
				if (this.step == AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.Move)
				{
					this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityStartWait;
				}
				else
				{
					if (!this.character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Idle))
					{
						this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
					}
					this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AwayEndWait;
				}
			}
			break;
		}
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityStartWait:
			this.abilityStartWaitTimer += deltaTime;
			if (this.abilityStartWaitTimer >= 0.05f)
			{
				if (!this.character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Idle))
				{
					this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityStart;
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityStart:
			// Runs for one frame, taking the log from the RaidMissionAbility singleton; a fixed 1
			// s wait follows.
			RaidMissionAbility.Instance.ShowJobAbilityLog();
			this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityWait;
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityWait:
			this.abilityWaitTimer += deltaTime;
			if (this.abilityWaitTimer >= 1f)
			{
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityEndWait;
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AbilityEndWait:
			// Holds here as long as the character carries the RaidJobCover_FromAnotherPlayer buff.
			// Once the buff is gone, now_cover_user_id is zeroed on each frame, and the step
			// leaves after 0.5 s of buff-free frames, not necessarily in a row.
			if (!this.character.IsEnableBuff(BattleBuffType.RaidJobCover_FromAnotherPlayer))
			{
				RaidMissionAbility.Instance.now_cover_user_id = 0;
				this.abilityEndWaitTimer += deltaTime;
				if (this.abilityEndWaitTimer >= 0.5f)
				{
					this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.SetAwayPoint;
				}
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.SetAwayPoint:
			// The return offset is a single startPos shared by every NPC, not indexed by slot.
			this.targetPos = RaidMissionController.Instance.player_def_pos + RaidMissionAbility.Instance.startPos;
			this.character.SetLookAt(this.targetPos, 0f);
			if (!this.character.isPlayingRunAnimation())
			{
				this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
			}
			this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AwayStartWait;
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AwayStartWait:
			this.awayStartWaitTimer += deltaTime;
			if (this.awayStartWaitTimer >= 0.1f)
			{
				// Clears the platoon camera flag, which this state itself never sets.
				RaidMissionCombatantPlatoon.Instance.CombatantPlatoonCamera = false;
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AwayReady;
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.AwayEndWait:
			this.awayEndWaitTimer += deltaTime;
			if (this.awayEndWaitTimer >= 0.1f)
			{
				this.step = AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.End;
			}
			break;
		case AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step.End:
			// Stays in End and repeats on each Update until the model FSM moves to its End state
			// on TransitionValue 1.
			UnityEngine.Object.Destroy(this.character.gameObject);
			this.TransitionValue = 1;
			break;
		}
	}

	internal override string DebugLogText()
	{
		return base.DebugLogText() + "Step = " + this.step + "\n";
	}

	private PlayerCharacterOnMission character;

	private AIFsmState_RaidOtherNpcJobAbility_Ability_Ability.Step step;

	private Vector3 targetPos = Vector3.zero;

	private float limitTime;

	private float runWaitTimer;

	private float moveWaitTimer;

	private float abilityStartWaitTimer;

	private float abilityWaitTimer;

	private float abilityEndWaitTimer;

	private float awayStartWaitTimer;

	private float awayEndWaitTimer;

	private enum Step
	{
		None,
		SetAttackPoint,
		RunWaitTime,
		MoveWaitTime,
		MoveReady,
		Move,
		AbilityStartWait,
		AbilityStart,
		AbilityWait,
		AbilityEndWait,
		SetAwayPoint,
		AwayStartWait,
		AwayReady,
		Away,
		AwayEndWait,
		End
	}
}
