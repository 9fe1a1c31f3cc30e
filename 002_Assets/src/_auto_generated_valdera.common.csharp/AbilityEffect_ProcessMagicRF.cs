/*
 * Runs a magic projectile attack as a per-update state machine on top of
 * AbilityEffect_ProcessBase. ProcessStart spawns the hand and projectile effect objects at the
 * user's magic launcher, under the mission controller's parent object, and plays the shot sound.
 * The first ProcessUpdate in Shot creates a Missile aimed at Target; the Missile's hit callback
 * then spawns the hit effect, plays the hit sound and applies element damage to whichever target
 * the missile reports. The process then sits in WaitEnd until 0.1 seconds of state time pass and
 * calls SetProcessEnd, while ReleaseResources destroys the spawned effect objects.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 魔法・リーサルフレイム
/// </summary>
internal class AbilityEffect_ProcessMagicRF : AbilityEffect_ProcessBase
{
	/// <summary>
	/// Stored in the base class's integer ProcessState, so Shot, being the first member, is state
	/// 0.
	/// </summary>
	internal enum State
	{
		Shot,
		FlyTowardTarget,
		WaitEnd,
	}

	protected GameObject handEffectPrefab;
	protected GameObject projectileEffectPrefab;
	protected GameObject hitEffectPrefab;

	protected GameObject handEffectObject;
	protected GameObject projectileEffectObject;

	protected string shotSE = string.Empty;
	protected string hitSE = string.Empty;

	protected float shotWaitTime = 0.35f;
	protected float projectileRadius = 0.4f;

	internal override void OnDestroy()
	{
		this.handEffectPrefab = null;
		this.projectileEffectPrefab = null;
		this.hitEffectPrefab = null;

		base.OnDestroy();
	}

	protected override IEnumerator LoadResources()
	{
		yield return true;
	}

	protected override void ReleaseResources()
	{
		if (this.handEffectObject != null)
		{
			Object.Destroy(this.handEffectObject);
		}
		if (this.projectileEffectObject != null)
		{
			Object.Destroy(this.projectileEffectObject);
		}
	}

	protected override void ProcessStart()
	{
		MissionController mission = MissionController.Instance;

		// 0 is State.Shot, so the first update launches the missile.
		this.ProcessState = 0;

		this.IsTargetLook = true;

		Transform launcher_tf = this.User.attackMagicLauncher;
		this.handEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, this.handEffectPrefab, launcher_tf.position, this.User.Rotation);
		this.projectileEffectObject = Utility.Instantiate(mission.transform.parent.gameObject, this.projectileEffectPrefab, launcher_tf.position, this.User.Rotation);

		SoundUtility.PlaySE(this.projectileEffectObject, this.shotSE);
	}

	protected override void ProcessEnd()
	{
	}

	protected override void ProcessUpdate()
	{
		// Checked before the switch so that, on a frame where the user is dead, no missile is
		// launched and the wait-to-end path runs instead.
		if (this.User.IsDead())
		{
			this.ProcessState = (int)State.WaitEnd;
		}
		switch ((State)this.ProcessState)
		{
			case State.Shot:
				// The callback captures this local rather than the field, so OnDestroy clearing
				// hitEffectPrefab afterwards does not change what the callback spawns.
				GameObject localHitEffectPrefab = this.hitEffectPrefab;

				GameObject go = Utility.NewGameObject(MissionController.Instance.transform.parent.gameObject);
				go.name = "RF";
				Missile missle = go.AddComponent<Missile>();
				missle.Setup(
					this.projectileEffectPrefab,
					0,
					this.ProjectileSpeed,
					this.User.attackMagicLauncher,
					this.Target,
					(hitMissile) =>
					{
						GameObject hitEffectObject = Utility.Instantiate(MissionController.Instance.transform.parent.gameObject, localHitEffectPrefab, hitMissile.GetHitPos(), Quaternion.identity);
						if (this.hitSE != string.Empty)
						{
							SoundUtility.PlaySE(hitEffectObject, this.hitSE);
						}
						// SetTarget with the missile's reported target means the damage goes to
						// the character actually hit, not necessarily the current Target.
						EffectParam effect_param = new EffectParam(EffectType.ElementDamage, EffectTargetType.SetTarget);
						effect_param.setTarget = hitMissile.GetTarget();
						this.EffectOnTarget(effect_param);
					}
					);
				// The missile carries its own flight and hit handling, so this process moves
				// straight to WaitEnd in the same update.
				this.ProcessState = (int)State.WaitEnd;
				break;

			case State.FlyTowardTarget:
				Vector3 target_pos = this.Target.abilityHitEffectRoot.position;

				float distance = AbilityEffect.FlyMoveTowardTarget(this.projectileEffectObject, target_pos, this.ProjectileSpeed, true);
				// A hit counts once the gap is below the sum of both radii; for example 0.4 + a
				// model radius of 0.6 registers a hit under 1.0.
				if (distance < this.projectileRadius + this.Target.GetModelRadius())
				{
					if (this.projectileEffectObject != null)
					{
						Vector3 hit_pos = this.projectileEffectObject.transform.position;

						AbilityEffect.FlyHit(hit_pos, this.hitEffectPrefab, this.hitSE);

						this.EffectOnTarget(new EffectParam(EffectType.ElementDamage, EffectTargetType.Target));

						Object.Destroy(this.projectileEffectObject);
					}
					this.ProcessState = (int)State.WaitEnd;
				}
				break;

			case State.WaitEnd:
				this.IsTargetLook = false;
				if (this.ProcessStateElapsedTime >= 0.1f)
				{
					this.SetProcessEnd();
				}
				break;
			default:
				break;
		}
	}
}
