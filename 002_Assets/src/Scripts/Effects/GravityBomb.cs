/*
 * Drives one projectile that waits at a shot transform, flies a spawned bullet to its target, and
 * then pulls nearby living enemies toward the impact point while firing a callback a set number of
 * times before destroying itself. Setup must run before the first Update, because Update
 * dereferences shotTransform, target and ability. Update steps a four-state machine: Shot,
 * FlyTowardTarget, WaitBomb and WaitEnd. Each WaitBomb frame calls pullEnemies, which scales the
 * pull with distDecay. The callback can read GetTarget and GetHitPos.
 */
using System;
using MagicSupport;
using UnityEngine;

internal class GravityBomb : MonoBehaviour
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

	private GravityBomb.State state;

	/// <summary>
	/// Accumulates from the first Update and is never reset between states, so shotTime and
	/// bombWaitTime are both measured from that same start.
	/// </summary>
	private float stateElapsedTime;

	private GameObject bulletEffectObject;

	protected float bombEffectTime = 1f;

	protected int currentHitCount;

	/// <summary>
	/// Each hit tick fires after this interval: bombEffectTime divided by the ability's VARIABLE_1.
	/// </summary>
	protected float hitIntervalTime;

	protected float hitElapsedTime;

	protected Ability ability;

	private Action<GravityBomb> hitCallback;

	private Vector3 pullPoint = Vector3.zero;

	private EnemyCommonData[] enemies;

	/// <summary>
	/// Pull weights are read in Setup from the game constant database and chosen for each enemy by
	/// its damage_reaction_resistance.
	/// </summary>
	private float WEIGHT_LIGHT;

	private float WEIGHT_NORMAL;

	private float WEIGHT_HEAVY;

	private float WEIGHT_VERY_HEAVY;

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
		case GravityBomb.State.Shot:
			// Until shotTime has passed, the object keeps following the shot transform.
			base.transform.position = this.shotTransform.position;
			if (this.stateElapsedTime >= this.shotTime)
			{
				this.bulletEffectObject = Utility.Instantiate(base.gameObject, this.bulletEffectPrefab, Vector3.zero, Quaternion.identity);
				// Deactivating and then reactivating the new instance makes its components run
				// OnDisable and OnEnable again.
				this.bulletEffectObject.SetActive(false);
				this.bulletEffectObject.SetActive(true);
				this.state = GravityBomb.State.FlyTowardTarget;
			}
			break;
		case GravityBomb.State.FlyTowardTarget:
		{
			Vector3 targetPos = this.target.Position;
			targetPos.y += this.targetPosOffsetY;
			// The hit test uses radius plus the target's model radius; with 0.5 and 1.2, the
			// bullet hits inside 1.7 units.
			float distance = AbilityEffect.FlyMoveTowardTarget(this.bulletEffectObject, targetPos, this.speed, true);
			if (distance < this.radius + this.target.GetModelRadius())
			{
				if (this.bulletEffectObject != null)
				{
					this.hitPos = this.bulletEffectObject.transform.position;
					// The hit point is flattened to height zero and also becomes the pull point.
					this.hitPos.y = 0f;
					AbilityEffect.FlyHit(this.hitPos, this.hitEffectPrefab, this.hitSE);
					UnityEngine.Object.Destroy(this.bulletEffectObject);
				}
				if (this.ability.VARIABLE_1 > 0)
				{
					this.hitIntervalTime = this.bombEffectTime / (float)this.ability.VARIABLE_1;
				}
				// Starting at a full interval makes the first callback fire on the first tick
				// after bombWaitTime. With bombEffectTime 1 and VARIABLE_1 = 4, the interval is
				// 0.25 s, giving four callbacks in all.
				this.hitElapsedTime = this.hitIntervalTime;
				this.pullPoint = this.hitPos;
				this.state = GravityBomb.State.WaitBomb;
			}
			break;
		}
		case GravityBomb.State.WaitBomb:
			// Enemies are pulled on every WaitBomb frame, both before and during the hit ticks.
			this.pullEnemies();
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
						this.hitElapsedTime = 0f;
						if (this.currentHitCount >= this.ability.VARIABLE_1)
						{
							this.state = GravityBomb.State.WaitEnd;
						}
					}
				}
				else
				{
					// When VARIABLE_1 is zero or negative, no callback ever fires, and the bomb
					// ends once bombWaitTime has passed.
					this.state = GravityBomb.State.WaitEnd;
				}
			}
			break;
		case GravityBomb.State.WaitEnd:
			// Destroying the root GameObject also removes any children it still has.
			UnityEngine.Object.Destroy(base.gameObject);
			break;
		}
	}

	internal void Setup(GameObject bulletEffectPrefab, GameObject hitEffectPrefab, float shotTime, float bombWaitTime, float bombEffectTime, float speed, float radius, string hitSE, Transform shotTransform, CombatCharacterData target, float targetPosOffsetY, Ability ability, Action<GravityBomb> hitCallback)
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
		this.state = GravityBomb.State.Shot;
		this.ability = ability;
		this.targetPosOffsetY = targetPosOffsetY;
		this.hitCallback = hitCallback;
		base.transform.position = shotTransform.position;
		// Reads the four weight constants once per Setup, so the pull loop does not query the
		// database every frame.
		this.WEIGHT_LIGHT = Database<GameConstantDatabase, GameConstantData>.Get("GRAVITY_WEIGHT_LIGHT").FloatValue;
		this.WEIGHT_NORMAL = Database<GameConstantDatabase, GameConstantData>.Get("GRAVITY_WEIGHT_NORMAL").FloatValue;
		this.WEIGHT_HEAVY = Database<GameConstantDatabase, GameConstantData>.Get("GRAVITY_WEIGHT_HEAVY").FloatValue;
		this.WEIGHT_VERY_HEAVY = Database<GameConstantDatabase, GameConstantData>.Get("GRAVITY_WEIGHT_VERY_HEAVY").FloatValue;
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

	private void pullEnemies()
	{
		// Re-queries the living enemies on every call; VARIABLE_2 is the pull range in world
		// units.
		this.enemies = MissionEnemyManager.Instance.GetAllEnemiesAlive();
		float variable = (float)this.ability.VARIABLE_2;
		foreach (EnemyCommonData enemyCommonData in this.enemies)
		{
			float distance = Vector3.Distance(enemyCommonData.transform.position, this.pullPoint);
			if (distance < variable)
			{
				float weight = 0f;
				// A resistance above 50 counts as very heavy, above 30 as heavy, above 10 as
				// normal, and anything else as light.
				if (enemyCommonData.damage_reaction_resistance > 50)
				{
					weight = this.WEIGHT_VERY_HEAVY;
				}
				else if (enemyCommonData.damage_reaction_resistance > 30)
				{
					weight = this.WEIGHT_HEAVY;
				}
				else if (enemyCommonData.damage_reaction_resistance > 10)
				{
					weight = this.WEIGHT_NORMAL;
				}
				else
				{
					weight = this.WEIGHT_LIGHT;
				}
				// With a range of 4 and an enemy 2 units away, distDecay gives 0.25, so the pull
				// strength is a quarter of the weight.
				float pullStrength = weight * this.distDecay(distance, variable);
				if (enemyCommonData != null && pullStrength > 0f)
				{
					// The lerp factor is deltaTime times pullStrength; a strength of 2 at 0.02 s
					// closes 4% of the remaining gap this frame.
					enemyCommonData.transform.position = Vector3.Lerp(enemyCommonData.transform.position, this.pullPoint, Time.deltaTime * pullStrength);
				}
			}
		}
	}

	private float distDecay(float dist, float variable)
	{
		// Uses a quadratic falloff: 1 at the pull point and 0 at the edge of the range; a zero or
		// negative range gives a flat 1. For example, with range 4, distance 1 gives 9/16.
		if (variable <= 0f)
		{
			return 1f;
		}
		if (dist > variable)
		{
			return 0f;
		}
		return (dist - variable) * (dist - variable) / (variable * variable);
	}

	internal enum State
	{
		Shot,
		FlyTowardTarget,
		WaitBomb,
		WaitEnd
	}
}
