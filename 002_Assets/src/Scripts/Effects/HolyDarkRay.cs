/*
 * Drives one projectile that waits at a shot transform, flies a spawned bullet to its target, and
 * then fires a hit callback a set number of times before destroying itself. Setup must run before
 * the first Update, because Update dereferences shotTransform, target and ability. Update steps a
 * four-state machine: Shot, FlyTowardTarget, WaitBomb and WaitEnd. The callback reads GetTarget
 * and GetHitPos for each tick.
 */
using System;
using MagicSupport;
using UnityEngine;

internal class HolyDarkRay : MonoBehaviour
{
	private GameObject bulletEffectPrefab;

	private GameObject hitEffectPrefab;

	private float shotTime;

	private float bombWaitTime = 1f;

	private float speed;

	private Transform shotTransform;

	private CombatCharacterData target;

	private Vector3 hitPos = Vector3.zero;

	private float radius = 0.5f;

	private string hitSE = string.Empty;

	protected float targetPosOffsetY;

	private HolyDarkRay.State state;

	/// <summary>
	/// Accumulates from the first Update and is never reset between states, so shotTime and
	/// bombWaitTime are both measured from that same start.
	/// </summary>
	private float stateElapsedTime;

	private GameObject bulletEffectObject;

	protected float bombEffectTime = 1f;

	protected int currentHitCount;

	/// <summary>
	/// The interval between hit ticks is bombEffectTime divided by the ability's VARIABLE_1, and it
	/// stays zero when VARIABLE_1 is not positive.
	/// </summary>
	protected float hitIntervalTime;

	protected float hitElapsedTime;

	protected Ability ability;

	private Action<HolyDarkRay> hitCallback;

	internal CombatCharacterData GetTarget()
	{
		return this.target;
	}

	internal Vector3 GetHitPos()
	{
		return this.hitPos;
	}

	private void OnDestroy()
	{
		this.bulletEffectPrefab = null;
	}

	private void Update()
	{
		this.stateElapsedTime += Time.deltaTime;
		switch (this.state)
		{
		case HolyDarkRay.State.Shot:
			// Until shotTime has passed, the object keeps following the shot transform.
			base.transform.position = this.shotTransform.position;
			if (this.stateElapsedTime >= this.shotTime)
			{
				this.bulletEffectObject = Utility.Instantiate(base.gameObject, this.bulletEffectPrefab, Vector3.zero, Quaternion.identity);
				// Deactivating and then reactivating the new instance makes its components run
				// OnDisable and OnEnable again.
				this.bulletEffectObject.SetActive(false);
				this.bulletEffectObject.SetActive(true);
				this.state = HolyDarkRay.State.FlyTowardTarget;
			}
			break;
		case HolyDarkRay.State.FlyTowardTarget:
		{
			Vector3 targetPos = this.target.Position;
			targetPos.y += this.targetPosOffsetY;
			// The bullet hits once its remaining distance is below radius plus the target's model
			// radius; with 0.5 and 1.2, that is 1.7 units.
			float distance = AbilityEffect.FlyMoveTowardTarget(this.bulletEffectObject, targetPos, this.speed, true);
			if (distance < this.radius + this.target.GetModelRadius())
			{
				if (this.bulletEffectObject != null)
				{
					this.hitPos = this.bulletEffectObject.transform.position;
					// The hit position is flattened to height zero before the hit effect and the
					// callbacks use it.
					this.hitPos.y = 0f;
					AbilityEffect.FlyHit(this.hitPos, this.hitEffectPrefab, this.hitSE);
					UnityEngine.Object.Destroy(this.bulletEffectObject);
				}
				if (this.ability.VARIABLE_1 > 0)
				{
					this.hitIntervalTime = this.bombEffectTime / (float)this.ability.VARIABLE_1;
				}
				// Starting at a full interval makes the first callback fire on the first tick
				// after bombWaitTime. With bombEffectTime 1 and VARIABLE_1 = 5, the callbacks come
				// 0.2 s apart, five in all.
				this.hitElapsedTime = this.hitIntervalTime;
				this.state = HolyDarkRay.State.WaitBomb;
			}
			break;
		}
		case HolyDarkRay.State.WaitBomb:
			if (this.stateElapsedTime >= this.bombWaitTime)
			{
				if (this.ability.VARIABLE_1 > 0)
				{
					this.hitElapsedTime += Time.deltaTime;
					if (this.hitElapsedTime >= this.hitIntervalTime)
					{
						if (this.hitCallback != null)
						{
							this.hitCallback(this);
						}
						this.currentHitCount++;
						// The elapsed time resets after each callback, so every later tick needs a
						// full interval to build up again.
						this.hitElapsedTime = 0f;
						if (this.currentHitCount >= this.ability.VARIABLE_1)
						{
							this.state = HolyDarkRay.State.WaitEnd;
						}
					}
				}
				else
				{
					// When VARIABLE_1 is zero or negative, no callback ever fires, and the ray
					// ends once bombWaitTime has passed.
					this.state = HolyDarkRay.State.WaitEnd;
				}
			}
			break;
		case HolyDarkRay.State.WaitEnd:
			UnityEngine.Object.Destroy(base.gameObject);
			break;
		}
	}

	internal void Setup(GameObject bulletEffectPrefab, GameObject hitEffectPrefab, float shotTime, float bombWaitTime, float bombEffectTime, float speed, float radius, string hitSE, Transform shotTransform, CombatCharacterData target, float targetPosOffsetY, Ability ability, Action<HolyDarkRay> hitCallback)
	{
		this.bulletEffectPrefab = bulletEffectPrefab;
		this.hitEffectPrefab = hitEffectPrefab;
		this.shotTime = shotTime;
		this.bombWaitTime = bombWaitTime;
		this.speed = speed;
		this.shotTransform = shotTransform;
		this.target = target;
		this.radius = radius;
		this.hitSE = hitSE;
		this.state = HolyDarkRay.State.Shot;
		this.ability = ability;
		this.targetPosOffsetY = targetPosOffsetY;
		this.hitCallback = hitCallback;
		// Places the object at the shot transform at once, rather than on the first Update.
		base.transform.position = shotTransform.position;
	}

	private float GetHitDistance()
	{
		// Returns radius plus the target's model radius, or radius alone when there is no target.
		float modelRadius = 0f;
		if (this.target != null)
		{
			modelRadius = this.target.GetModelRadius();
		}
		return this.radius + modelRadius;
	}

	internal enum State
	{
		Shot,
		FlyTowardTarget,
		WaitBomb,
		WaitEnd
	}
}
