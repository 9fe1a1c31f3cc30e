/*
 * A projectile that, once launched, homes on a target, applies damage on contact and destroys
 * itself. Update steers it through FlyTowardsTarget while the target exists. If the target is
 * lost, Update restores time scale and grayscale for the special shot modes and destroys the
 * projectile. A hit spawns the hit effect and applies either plain melee damage, when no ability
 * is set, or kill, break-sight or part-break damage followed by an optional callback. Start also
 * schedules destruction after five seconds.
 */
using System.Collections;
using UnityEngine;

internal class MagicGunShot : MonoBehaviour
{
	[SerializeField]
	internal float speed;

	internal bool launched = false;
	internal bool hit = false;
	internal Transform targetTransform;
	internal GameObject hitEffect;
	internal Ability ability;

	internal bool	breakingSight;
	internal bool	killSight;
	internal bool	adHocEffect;
	internal delegate void	CallBackEffect();
	internal CallBackEffect	callBackEffect;

	internal CombatAttributes attacker;
	internal CombatAttributes target;
	internal string hitEffectSound;

	/// <summary>
	/// Seconds after launch during which the heading blends from initialSpeedDir toward the target.
	/// </summary>
	internal float		initialSpeedDecreaseTime;

	private float		pastTimeAfterLaunch = 0;
	private Damage.AttackResult		result;

	internal Vector3 initialSpeedDir = Vector3.zero;

	void Start () {
		StartCoroutine(DestroySelf(5.0f));
	}

	void Update () {
		if(launched &&
		   target != null &&
		   hit == false){
			FlyTowardsTarget();
		}else if(launched &&
				 target == null){
			if(killSight || breakingSight || adHocEffect){
				MissionController.Instance.ChangeTimeScale(1.0f);
				MissionCamera.Instance.GrayscaleEffectOnOff(false);
			}
			hit = true;
			StartCoroutine(DestroySelf(0.0f));
		}

		if(launched){
			pastTimeAfterLaunch += Time.deltaTime;
		}
	}

	internal void OnDestroy()
	{
		hitEffect = null;
	}

	internal void FlyTowardsTarget () {
		Vector3 targetPosition = targetTransform.position;
		float distance = Vector3.Distance(transform.position, targetTransform.position);
		float targetRadius = target.GetComponent<EnemyCommonData>().charaController.radius;

		if(distance >= targetRadius){
			Vector3 direction = (targetPosition - transform.position).normalized * speed;
			// Blend example: with initialSpeedDecreaseTime 0.5 and 0.25 s elapsed, velocity is
			// halfway between the initial direction and the direct heading. The blend is skipped
			// within 1.1 times the target radius.
			if(pastTimeAfterLaunch < initialSpeedDecreaseTime &&
			   distance >= targetRadius * 1.1f){
				Vector3 initialDir = initialSpeedDir * speed;
				direction = Vector3.Lerp(initialDir, direction, pastTimeAfterLaunch / initialSpeedDecreaseTime);
			}
			targetPosition = transform.position + direction * Time.deltaTime;
			transform.LookAt(targetPosition);
			transform.position = targetPosition;
			distance = Vector3.Distance(transform.position, targetTransform.position);
		}

		// Distance is measured again after the step, so a hit can register in the same frame the
		// shot closes in.
		if(distance < targetRadius){
			hit = true;
			if(!string.IsNullOrEmpty(hitEffectSound)){
				SoundUtility.PlaySE(gameObject, hitEffectSound);
			}
			Utility.Instantiate(MissionController.Instance.transform.parent.gameObject, hitEffect, transform.position, Quaternion.identity);
			// Only a critical plain hit by the mission's player shows the critical effect.
			if(ability == null){
		        result = Damage.MeleeAttackDamage(attacker, target, 0.0f);
				if(result == Damage.AttackResult.Crit){
					if(MissionController.Instance.thePlayer == attacker.thisCharacter){
						AbilityManager.Instance.ShowCriticalHitEffect();
					}
				}
			}else{
				if(killSight){
					Damage.MeleeKillDamage(attacker, target, 0.0f);
				}else if(breakingSight){
					Damage.MeleeBreakSightDamage(ability, attacker, target, 0.0f);
				}else if(adHocEffect){
					Damage.MeleeBreakSightDamage(ability, attacker, target, 0.0f);
					EnemyCommonData enemyCommonData = target.GetComponent<EnemyCommonData>();
					enemyCommonData.BreakParticularPart(ability);
				}
				if(callBackEffect != null){
					callBackEffect();
				}
			}
			Destroy(gameObject);
		}
	}

	internal void Launch () {
		launched = true;
		pastTimeAfterLaunch = 0;
	}

	internal IEnumerator DestroySelf(float wait) {
		yield return new WaitForSeconds(wait);
		Destroy(gameObject);
		yield return true;
	}

}
