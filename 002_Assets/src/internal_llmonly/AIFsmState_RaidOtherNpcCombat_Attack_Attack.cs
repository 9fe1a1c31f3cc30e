/*
 * Drives one raid NPC through a single scripted attack run, advanced once per Update by the step
 * enum. It picks a point ahead of the player's defence position by platoon slot and runs there. It
 * plays an attack, shows the attack log and a damage number on targetEnemy, and runs back to the
 * platoon's start offset. It then destroys its own game object and reports TransitionValue 1. Each
 * wait step adds deltaTime to its own timer, so Init must run before Start for a fresh run, and
 * losing the target at any point jumps straight to End.
 */
using System;
using UnityEngine;

internal class AIFsmState_RaidOtherNpcCombat_Attack_Attack : AIFsmState
{
	/// <summary>
	/// Only stores the character; the timers and step are set by Init, and the run begins when
	/// Start sets SetAttackPoint.
	/// </summary>
	internal AIFsmState_RaidOtherNpcCombat_Attack_Attack(PlayerCharacterOnMission character) : base("Attack")
	{
		this.character = character;
	}

	/// <summary>
	/// Resets every per-run field. No step clears its own timer, so without Init before a second
	/// Start each wait step would pass at once.
	/// </summary>
	internal override void Init()
	{
		base.Init();
		this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.None;
		this.targetPos = Vector3.zero;
		this.limitTime = 0f;
		this.runWaitTimer = 0f;
		this.moveWaitTimer = 0f;
		this.attackStartWaitTimer = 0f;
		this.attackTimingWaitTimer = 0f;
		this.attackEndWaitTimer = 0f;
		this.awayStartWaitTimer = 0f;
		this.awayEndWaitTimer = 0f;
	}

	/// <summary>
	/// Arms the sequence; until this runs the step is None, which no case handles, so Update does
	/// nothing but the target check.
	/// </summary>
	internal override void Start()
	{
		base.Start();
		this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.SetAttackPoint;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		// Checked before the switch on every frame, so a lost target overrides any step, even None
		// or mid-move. End then runs in the same frame: the object is destroyed without the away
		// leg and without the step that sets CombatantPlatoonCamera back to false.
		if (this.character.targetEnemy == null)
		{
			this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.End;
		}
		switch (this.step)
		{
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.SetAttackPoint:
			// Any platoonType outside 0 to 3 keeps this default of four units straight ahead.
			// Slots 0 and 1 stand 1.95 left or right and 2 ahead; slots 2 and 3 stand 2.65 to the
			// side and 2.5 ahead. For example, slot 2 with the defence position at (10,0,0) gives
			// (7.35,0,2.5).
			this.targetPos = RaidMissionController.Instance.player_def_pos + Vector3.forward * 4f;
			this.character.touchedTheWall = false;
			if (this.character.platoonType == 0)
			{
				this.targetPos = RaidMissionController.Instance.player_def_pos + Vector3.left * 1.95f + Vector3.forward * 2f;
			}
			else if (this.character.platoonType == 1)
			{
				this.targetPos = RaidMissionController.Instance.player_def_pos + Vector3.right * 1.95f + Vector3.forward * 2f;
			}
			else if (this.character.platoonType == 2)
			{
				this.targetPos = RaidMissionController.Instance.player_def_pos + Vector3.left * 2.65f + Vector3.forward * 2.5f;
			}
			else if (this.character.platoonType == 3)
			{
				this.targetPos = RaidMissionController.Instance.player_def_pos + Vector3.right * 2.65f + Vector3.forward * 2.5f;
			}
			this.character.SetLookAt(this.targetPos, 0f);
			// Raised for the whole attack leg and lowered only in AwayStartWait.
			RaidMissionCombatantPlatoon.Instance.CombatantPlatoonCamera = true;
			this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.RunWaitTime;
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.RunWaitTime:
			// Each timer counts real frame time, so a 0.1 s wait can overshoot by up to one frame;
			// at 0.03 s frames it passes on the fourth frame, at 0.12 s.
			this.runWaitTimer += deltaTime;
			if (this.runWaitTimer >= 0.1f)
			{
				if (!this.character.isPlayingRunAnimation())
				{
					this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
				}
				this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.MoveWaitTime;
			}
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.MoveWaitTime:
			this.moveWaitTimer += deltaTime;
			if (this.moveWaitTimer >= 0.1f)
			{
				this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.MoveReady;
			}
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.MoveReady:
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AwayReady:
			// Shared by both legs, so each leg gets a fresh two-second cap on its movement.
			this.limitTime = 0f;
			if (this.step == AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.MoveReady)
			{
				this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.Move;
			}
			else
			{
				this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.Away;
			}
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.Move:
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.Away:
		{
			bool flag = false;
			// Sets the height to y = 0 every frame before moving.
			this.character.Position -= Vector3.up * this.character.Position.y;
			// In a raid mission outside battle the leg ends at once in Idle with no movement,
			// going straight on to the attack or to AwayEndWait.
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
					// Each frame moves by direction times speed times frame time, whatever the
					// remaining distance: with speed 5 and a 0.02 s frame that is 0.1 units. In a
					// raid mission the leg also ends once limitTime passes 2 s, even if the point
					// is not reached.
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
				// Arrival counts within 1.25 units; outside a raid mission this is the only way a
				// leg ends.
				if (Vector3.Distance(this.targetPos, this.character.Position) < 1.25f)
				{
					flag = true;
				}
			}
			if (flag)
			{
				// Move and Away share the movement code, and only this branch tells them apart:
				// Move goes on to the attack, Away to the final wait.
				if (this.step == AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.Move)
				{
					this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackStartWait;
				}
				else
				{
					if (!this.character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Idle))
					{
						this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
					}
					this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AwayEndWait;
				}
			}
			break;
		}
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackStartWait:
			this.attackStartWaitTimer += deltaTime;
			// After a 0.05 s pause, Idle is requested if it is not already playing, before
			// AttackStart calls AttackAnimation.
			if (this.attackStartWaitTimer >= 0.05f)
			{
				if (!this.character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Idle))
				{
					this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}
				this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackStart;
			}
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackStart:
			// Runs for one frame; AttackTimingWait then checks for the normal attack or Gun_Shoot
			// animation.
			this.character.AttackAnimation();
			this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackTimingWait;
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackTimingWait:
		{
			// Gate for the 0.2 s timer. For Sword, Spear and MagicalGun the timer runs only once
			// the normal attack animation has passed frame 6; other categories count from the
			// first frame. If neither a normal attack nor Gun_Shoot is playing, NormalAttack is
			// requested again while the timer keeps running.
			bool flag2 = true;
			if (this.character.isPlayingNormalAttackAnimation())
			{
				if (this.character.attribute.weaponCategory == WeaponCategory.Sword && !this.character.IsPassedCurrentAnimationFrame(6))
				{
					flag2 = false;
				}
				if (this.character.attribute.weaponCategory == WeaponCategory.Spear && !this.character.IsPassedCurrentAnimationFrame(6))
				{
					flag2 = false;
				}
				if (this.character.attribute.weaponCategory == WeaponCategory.MagicalGun && !this.character.IsPassedCurrentAnimationFrame(6))
				{
					flag2 = false;
				}
			}
			else if (!this.character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Gun_Shoot))
			{
				this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.NormalAttack);
			}
			if (flag2)
			{
				this.attackTimingWaitTimer += deltaTime;
				if (this.attackTimingWaitTimer >= 0.2f)
				{
					this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.Attack;
				}
			}
			break;
		}
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.Attack:
			// Runs for a single frame. The log and damage values come from the platoon singleton,
			// and the damage display on targetEnemy starts only when toDamage is above zero, so a
			// zero result shows only the log.
			RaidMissionCombatantPlatoon.Instance.ShowAttackLog(this.character);
			if (RaidMissionCombatantPlatoon.Instance.toDamage > 0)
			{
				this.character.StartCoroutine(Damage.ShowDamage(this.character.targetEnemy, RaidMissionCombatantPlatoon.Instance.toDamage, 0.3f, false, false, false, false));
			}
			this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackEndWait;
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AttackEndWait:
			// The timer advances only on frames with neither a normal attack nor Gun_Shoot
			// playing, and it is not reset if one starts again. After 0.2 s of such frames the
			// character's attack flags are cleared.
			if (!this.character.isPlayingNormalAttackAnimation() && !this.character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Gun_Shoot))
			{
				this.attackEndWaitTimer += deltaTime;
				if (this.attackEndWaitTimer >= 0.2f)
				{
					this.character.attackAnimationPlayed = false;
					this.character.timeAfterLastAttack = 0f;
					this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.SetAwayPoint;
				}
			}
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.SetAwayPoint:
			// startPos is indexed by platoonType, so unlike the attack point this step needs
			// platoonType to be a valid index.
			this.targetPos = RaidMissionController.Instance.player_def_pos + RaidMissionCombatantPlatoon.Instance.startPos[this.character.platoonType];
			this.character.SetLookAt(this.targetPos, 0f);
			if (!this.character.isPlayingRunAnimation())
			{
				this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
			}
			this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AwayStartWait;
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AwayStartWait:
			this.awayStartWaitTimer += deltaTime;
			if (this.awayStartWaitTimer >= 0.1f)
			{
				RaidMissionCombatantPlatoon.Instance.CombatantPlatoonCamera = false;
				this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AwayReady;
			}
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.AwayEndWait:
			this.awayEndWaitTimer += deltaTime;
			if (this.awayEndWaitTimer >= 0.1f)
			{
				this.step = AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.End;
			}
			break;
		case AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step.End:
			// The step stays End, so this repeats on each later Update until the owning FSM acts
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

	private AIFsmState_RaidOtherNpcCombat_Attack_Attack.Step step;

	private Vector3 targetPos = Vector3.zero;

	/// <summary>
	/// Seconds spent on the current movement leg; reset in MoveReady and AwayReady.
	/// </summary>
	private float limitTime;

	private float runWaitTimer;

	private float moveWaitTimer;

	private float attackStartWaitTimer;

	private float attackTimingWaitTimer;

	private float attackEndWaitTimer;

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
		AttackStartWait,
		AttackStart,
		AttackTimingWait,
		Attack,
		AttackEndWait,
		SetAwayPoint,
		AwayStartWait,
		AwayReady,
		Away,
		AwayEndWait,
		End
	}
}
