/*
 * A missile that follows the shot transform for shotTime seconds, then spawns its bullet effect
 * and flies at constant speed toward the target's damage effect root. Within 0.4 units plus the
 * target's model radius, it destroys the effect, records the hit position, invokes the callback
 * and moves to End. End destroys the object on the next frame, and losing the target also leads to
 * End.
 */
using UnityEngine;

internal class Missile : MonoBehaviour
{
	internal enum State
	{
		None = 0,
		Shot,
		FlyTowardTarget,
		End,
	}

	private Vector3 hitPos = Vector3.zero;
	private GameObject bulletEffectPrefab = null;
	private float shotTime;
	private float speed;
	private Transform shotTransform;
	private CombatCharacterData target;
	private System.Action<Missile> hitCallback;
	/// <summary>
	/// State stays None until Setup runs, and None matches no case, so an unset missile only
	/// accumulates time.
	/// </summary>
	private State state;
	private float stateElapsedTime;
	private GameObject bulletEffectObject;

	internal CombatCharacterData GetTarget()
	{
		return target;
	}

	internal Vector3 GetHitPos()
	{
		return hitPos;
	}

	private void OnDestroy()
	{
		bulletEffectPrefab = null;
	}

	private void Update()
	{
		stateElapsedTime += Time.deltaTime;
		switch(state)
		{
			case State.Shot:
				transform.position = shotTransform.position;
				if(stateElapsedTime >= shotTime)
				{
					bulletEffectObject = Utility.Instantiate(gameObject, bulletEffectPrefab, Vector3.zero, Quaternion.identity);
					// Switching the new effect off and on again re-runs its disable and enable
					// callbacks.
					bulletEffectObject.SetActive(false);
					bulletEffectObject.SetActive(true);

					state = State.FlyTowardTarget;
				}
				break;
			case State.FlyTowardTarget:
				{
					if(target != null)
					{
						Vector3 targetPosition = target.damageEffectRoot.position;
						transform.LookAt(targetPosition);
						transform.position = transform.position + (targetPosition - transform.position).normalized * speed * Time.deltaTime;
					
						float distance = Vector3.Distance(transform.position, targetPosition);
						if(distance < GetHitDistance())
						{
							if(bulletEffectObject != null)
							{
								Destroy(bulletEffectObject);
							}
							hitPos = transform.position;
							if(hitCallback != null)
							{
								hitCallback(this);
							}
							state = State.End;
						}
					}
					else
					{
						state = State.End;
					}
				}
				break;
			case State.End:
				Destroy(gameObject);
				break;
		}
	}

	internal void Setup(GameObject bulletEffectPrefab, float shotTime, float speed, Transform shotTransform, CombatCharacterData target, System.Action<Missile> hitCallback)
	{
		this.bulletEffectPrefab = bulletEffectPrefab;
		this.shotTime = shotTime;
		this.speed = speed;
		this.shotTransform = shotTransform;
		this.target = target;
		this.hitCallback = hitCallback;


		state = State.Shot;
		transform.position = shotTransform.position;
	}

	private float GetHitDistance()
	{
		// Example: a model radius of 0.6 gives a hit distance of 1.0, and with no target only 0.4
		// is used.
		float	hitDistance = 0.4f;
		float	radius = 0.0f;
		if(target != null)
		{
			radius = target.GetModelRadius();
		}
		return hitDistance + radius;
	}
}
