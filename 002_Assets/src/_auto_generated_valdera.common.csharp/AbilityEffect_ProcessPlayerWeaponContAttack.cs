/*
 * Drives a multi-hit player weapon ability, spread over one or more animations. Setup, which
 * subclasses override, fills the animation list, the per-hit trigger frames, attackCount and the
 * other tuning fields before ProcessStart plays the first animation. Each ProcessUpdate checks
 * whether any listed animation is still playing. Outside raid missions it moves the player toward
 * the target until within reach, and it counts hits from ability triggers or animation frames,
 * applying physical damage and voices for each. When the hits run out, the animation stops or the
 * player dies, WaitEnd lets endWaitTime accumulate while no listed animation plays, then ends the
 * process.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// プレイヤー武器能力攻撃（連続攻撃）基底
/// </summary>
internal class AbilityEffect_ProcessPlayerWeaponContAttack : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Attack,
		WaitEnd,
	}

	internal enum AttackTriggerType
	{
		AnimationEvent,
		AnimationFrame,
	}

	protected AttackTriggerType attackTriggerType;

	protected int attackCount;
	protected int currentAttackCount;
	protected float endWaitTime;

	private float endWaitElapsedTime;
	protected float moveSpeed = 14.0f;
	protected bool isPlayAttackVoice = true;

	/// <summary>
	/// A frame count into the last animation after which AnimationEvent mode forces each remaining
	/// hit; 999 is the default.
	/// </summary>
	protected int endAttackSafeCheckFrame = 999;

	protected List<PlayerCharacterOnMission.Animation> AnimationIdList = new List<PlayerCharacterOnMission.Animation>();
	protected List<int> AttackTriggerAnimationFrameList = new List<int>();

	protected virtual void Setup()
	{
	}

	internal override void OnDestroy()
	{
		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}

	protected override void ReleaseResources()
	{
	}

	protected override void ProcessStart()
	{
		Setup();

		// User must be a PlayerCharacterOnMission, and AnimationIdList needs at least one entry,
		// as index 0 is played here.
		PlayerCharacterOnMission pc = User as PlayerCharacterOnMission;

		pc.ResetAbilityFlagAll();
		pc.PlayAnimationForce(AnimationIdList[0]);

		this.ProcessState = 0;
		this.currentAttackCount = 0;

		pc.PlayVoice("PC_RANDOM_BATTLE_MULTIPLE_ATTACKS", true);
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		MissionController mission = MissionController.Instance;
		PlayerCharacterOnMission pc = User as PlayerCharacterOnMission;

		bool isAnimation = false;
		foreach (var anim in AnimationIdList)
		{
			if (pc.IsCurrentAnimation(anim))
			{
				isAnimation = true;
			}
		}

		if (isAnimation)
		{
			IsTargetLook = true;
		}

		// Leaving the listed animations ends the attack even if hits remain, so hits are counted
		// only while one of them plays.
		if (!isAnimation || pc.IsDead())
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}

		bool isHitTarget = false;
		Vector3 targetPosition = GetTargetPosition(true);
		// Within reach when closer than the ability's maximum distance plus the target's model
		// radius.
		if (Vector3.Distance(targetPosition, pc.Position) < ability.attackMaxDistance + Target.GetModelRadius())
		{
			isHitTarget = true;
		}

		switch ((State)ProcessState)
		{
			case State.Attack:

				// プレイヤー移動
				if (!mission.raidMission)
				{
					if (!isHitTarget)
					{
						targetPosition.y = pc.Position.y;
						// Moves horizontally toward the target at moveSpeed units per second; at
						// 14 with a 0.02 s frame, that is a 0.28 step.
						pc.Position = (targetPosition - (pc.Position)).normalized * this.moveSpeed * Time.deltaTime + (pc.Position);
					}
				}

				if (currentAttackCount < attackCount)
				{
					// Hit n (1-based) reads ability trigger n.
					bool isHit = pc.IsAbilityTrigger(-1, currentAttackCount + 1); // AbilityHit1～5

					if (attackTriggerType == AttackTriggerType.AnimationFrame)
					{
						if (currentAttackCount < AttackTriggerAnimationFrameList.Count)
						{
							// In AnimationFrame mode, hit n needs animation n playing and past its
							// listed frame; hits beyond the frame list fall back to the trigger
							// check above.
							isHit = pc.IsCurrentAnimation(AnimationIdList[currentAttackCount]) && pc.IsPassedCurrentAnimationFrame(AttackTriggerAnimationFrameList[currentAttackCount]);
						}
					}

					/// 『追撃』が8連撃になった時に、使い方がスペックと違っていたので、
					/// AnimationEvent 対応しとく
					if (!isHit
						&& attackTriggerType == AttackTriggerType.AnimationEvent)
					{
						// Once the last animation passes endAttackSafeCheckFrame, this forces a
						// hit on every update, so any remaining hits land one per update.
						if (pc.IsCurrentAnimation(AnimationIdList[AnimationIdList.Count - 1])
							&& pc.IsPassedCurrentAnimationFrame(endAttackSafeCheckFrame))
						{
							// 最後のアニメーションの時
							// 999 フレーム再生していたら強制ヒット
							// ※ 決着モーション
							isHit = true;
						}
					}

					if (isHit)
					{
						EffectOnTarget(new EffectParam(EffectType.PhysicalDamage, EffectTargetType.Target));
						currentAttackCount++;


						// With attackCount 5, hits 1–3 and 5 play the random voice and hit 4 plays
						// the big-attack voice.
						if (currentAttackCount == attackCount - 1)
						{
							pc.PlayVoice("PC_BATTLE_ATTACK_BIG", false);
						}
						else
						{
							pc.PlayVoice("PC_RANDOM_BATTLE_MULTIPLE_ATTACKS", true);
						}

						if (currentAttackCount == attackCount)
						{
							ProcessState = (int)State.WaitEnd;
						}
					}
				}
				break;

			case State.WaitEnd:
				IsTargetLook = false;
				if (!isAnimation)
				{
					// Time counts only while no listed animation plays, so the end wait starts
					// after the animation finishes.
					endWaitElapsedTime += Time.deltaTime;

					if (endWaitElapsedTime >= endWaitTime)
					{
						SetProcessEnd();
					}
				}
				break;
			default:
				break;
		}
	}
}
