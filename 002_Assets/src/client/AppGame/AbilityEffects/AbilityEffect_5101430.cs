/*
 * Runs an enemy projectile attack on the Ability3 animation, using Shot, FlyTowardTarget and
 * WaitEnd states. Up to frame 38 the user faces the target. At frame 38 a shot effect is parented
 * to the magic launcher and a free projectile is spawned at the launcher's position. During flight
 * the projectile is stepped toward the target's hit effect root on each update. On contact, the
 * code plays the hit effect and sound, applies element damage and destroys the projectile. The
 * process ends only when the animation has stopped and WaitEnd has run for at least one second.
 * ReleaseResources destroys leftover shot or projectile objects.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 地面攻撃用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101430 : AbilityEffect_ProcessBase {
	internal enum State {		// ステート.
		Shot	= 0,	// ショット.
		FlyTowardTarget,		// 標的へ向かって飛行.
		WaitEnd					// 終了待ち.
	}
	
	private GameObject	shotEffectPrefab;				// ショットエフェクトPrefab.
	private GameObject	projectileEffectPrefab;			// 弾用エフェクトPrefab.
	private GameObject	hitEffectPrefab;				// ヒットエフェクトPrefab.
	
	private readonly EnemyCommonData.Animation	AnimationId		= EnemyCommonData.Animation.Ability3;
	
	/// <summary>
	/// These instances are created at launch. ReleaseResources destroys any that still exist when
	/// the process is released.
	/// </summary>
	private GameObject	shotEffectObject;				// ショットエフェクトオブジェクト.
	private GameObject	projectileEffectObject;			// 弾用エフェクトオブジェクト.
	
	/// <summary>
	/// Combined with the target's model radius to give the hit distance.
	/// </summary>
	private readonly float	ProjectileRadius	= 0.5f;	// 弾用エフェクトの半径.
	
	//! コンストラクタ.
	public AbilityEffect_5101430() {
	}

	internal override void OnDestroy() {
		shotEffectPrefab		= null;
		projectileEffectPrefab	= null;
		hitEffectPrefab			= null;
		base.OnDestroy();
	}

	// リソースをロードする.	0.0f〜1.0fで進捗(progress)を返す.
	protected override IEnumerator LoadResources() {
		// The prefabs are loaded one at a time in sequence; a prefab that fails to load only skips
		// its own visual later.
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_THUNDER_BALL_INVOKE", 
		                                                                             delegate(GameObject res) {
			shotEffectPrefab		= res;
		}
		));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_THUNDER_BALL_PROJECTILE", 
		                                                                             delegate(GameObject res) {
			projectileEffectPrefab	= res;
		}
		));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine("BOMB_THUNDER_BALL_HIT", 
		                                                                             delegate(GameObject res) {
			hitEffectPrefab			= res;
		}
		));
		
		yield return true;
	}
	
	// リソースを解放する.
	protected override void ReleaseResources() {
		if (shotEffectObject != null) {
			UnityEngine.Object.Destroy(shotEffectObject);
		}
		
		if (projectileEffectObject != null) {
			UnityEngine.Object.Destroy(projectileEffectObject);
		}
	}
	
	// 処理を開始する.
	protected override void ProcessStart() {
		EnemyCommonData enemy		= User as EnemyCommonData;
		
		enemy.RequestPlayAnimation(AnimationId);
		
		ProcessState				= (int)State.Shot;
	}
	
	// 処理を終了する.
	protected override void ProcessEnd() {
	}
	
	// 処理を実行する.
	protected override void ProcessUpdate() {
		bool enabled		= true;
		MissionController	missionController			= MissionController.Instance;
		EnemyCommonData enemy		= User as EnemyCommonData;
		bool isAnimePlayed	= enemy.IsCurrentAnimation(AnimationId) == enabled;
		
		// アニメーション中.
		if (isAnimePlayed == true) {
			// ターンひにっち前.
			if (enemy.IsPassedCurrentAnimationFrame(38) == false ) {
				IsTargetLook		= true;
			}
			// ターン完了.
			else {
				IsTargetLook		= false;
			}
		}
		
		switch (ProcessState) {
		case (int)State.Shot:
			// Interruption is checked only here. An animation that ends before frame 38 launches
			// nothing, but a projectile already in flight is not stopped when the animation ends.
			if (isAnimePlayed == false) {
				ProcessState	= (int)State.WaitEnd;
				IsTargetLook	= false;
			}
			else {
				if (enemy.IsPassedCurrentAnimationFrame(38) == true ) {
					Transform launcherTransform		= User.attackMagicLauncher;
					
					SoundUtility.PlaySE(launcherTransform.gameObject, "COMBAT_BOMB_S_SHOT");
					
					// ショット用エフェクト.
					if (shotEffectPrefab != null) {
						shotEffectObject		= Utility.Instantiate(launcherTransform.gameObject, shotEffectPrefab);
					}
					
					// 弾用エフェクト.
					if (projectileEffectPrefab != null) {
						// The projectile is not parented to the launcher, so after spawning it is
						// moved only by the flight step below.
						projectileEffectObject	= Utility.Instantiate(missionController.transform.parent.gameObject, projectileEffectPrefab, launcherTransform.position, Quaternion.identity);
					}
					
					IsCheckContinueFlag	= false;
					
					ProcessState		= (int)State.FlyTowardTarget;
				}
			}
			break;
		case (int)State.FlyTowardTarget:
			Vector3 TargetPos = Target.abilityHitEffectRoot.position;
			// The target's current position is used on every update, so the projectile homes in on
			// a moving target.
			float distance = AbilityEffect.FlyMoveTowardTarget(projectileEffectObject, TargetPos, ProjectileSpeed, false);
			// For example, with a model radius of 0.8, the hit happens once the distance is below
			// 0.5 + 0.8 = 1.3.
			if( distance < ProjectileRadius + Target.GetModelRadius() ) {
				// If there is no projectile object, the distance test can still advance the state,
				// but no damage or hit effect is applied.
				if (projectileEffectObject != null) {
					Vector3 hitPosition		= projectileEffectObject.transform.position;
					string hitSeCueName		= "COMBAT_BOMB_S_SHOT_HIT";
					AbilityEffect.FlyHit(hitPosition, hitEffectPrefab, hitSeCueName);
					
					EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.ElementDamage,		AbilityEffect.EffectTargetType.Target ));

					UnityEngine.Object.Destroy(projectileEffectObject);
				}
				ProcessState		= (int)State.WaitEnd;
			}
			break;
		case (int)State.WaitEnd:
			// The one-second wait counts from entering WaitEnd. For example, if the hit lands 0.3
			// s before the animation stops, the process ends about 0.7 s after it stops.
			if (isAnimePlayed == false && ProcessStateElapsedTime >= 1.0f) {
				SetProcessEnd();
			}
			break;
		}
	}
}
