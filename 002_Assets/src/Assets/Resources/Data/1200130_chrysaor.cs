/*
 * Runs an enemy's advance-then-spray attack. The enemy plays a start clip and stays in the loop
 * clip until the target is close, five seconds pass, or it is bound. It then plays an end clip,
 * during which up to five poison shots are launched at fixed frames. Each shot is a
 * PoisonProjectile that falls under gravity from the muzzle; on reaching ground level it spawns a
 * hit effect and applies element damage with a poison debuff around the landing point.
 * ProcessUpdate advances every live projectile before the state switch, and the ability ends only
 * after every projectile has landed and none of the three clips is playing.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////

class AbilityEffect_1200130 : AbilityEffect_ProcessBase
{///{
	/// <summary>
	/// ステートの種類
	/// </summary>
	internal enum State
	{
		Run = 0,	//! 前進
		Shot,		//! 発射
		WaitEnd,	//! 処理終了待ち
	}

	//! エフェクトPrefab
	GameObject shotEffectPrefab = null;
	GameObject shot2EffectPrefab = null;
	GameObject projectileEffectPrefab = null;
	GameObject hitEffectPrefab = null;

	/// <summary>
	/// Index of the next entry in ProjectileShotFrameArray, which is also the number of shots fired
	/// so far.
	/// </summary>
	int poisonProjectileShotNum = 0;
	/// <summary>
	/// Every projectile fired in this use; entries stay in the list after landing and are told
	/// apart by IsEnd.
	/// </summary>
	List<PoisonProjectile> projectileList = new List<PoisonProjectile>();

	//! アニメーションID
	readonly EnemyCommonData.Animation AnimationStartId = EnemyCommonData.Animation.Ability3_Start;
	readonly EnemyCommonData.Animation AnimationLoopId = EnemyCommonData.Animation.Ability3_Loop;
	readonly EnemyCommonData.Animation AnimationEndId = EnemyCommonData.Animation.Ability3_End;

	/// <summary>
	/// Frames of the end clip at which each shot fires, in order. At most one shot is fired per
	/// update, so if several of these frames pass in one update, the rest fire on the following
	/// updates.
	/// </summary>
	readonly int[] ProjectileShotFrameArray = new []{ 61, 71, 81, 93, 102 };
///}

///{
	internal override void OnDestroy()
	{///{
		// Destroys any projectile effect objects still in flight before the prefab references are
		// dropped.
		foreach (PoisonProjectile projectile in projectileList)
		{
			projectile.DestroyObject();
		}
		shotEffectPrefab = null;
		shot2EffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;
		base.OnDestroy();
	}///}

	/// <summary>
	/// リソース読み込み
	/// </summary>
	protected override IEnumerator LoadResources()
	{///{
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("MARDUK_POISON_MUZZLE", (res) => { shotEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("MARDUK_POISON_PROJECTILE_2", (res) => { shot2EffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("MARDUK_POISON_PROJECTILE_3", (res) => { projectileEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("MARDUK_POISON_HIT", (res) => { hitEffectPrefab = res; }));
		yield return true;
	}///}

	/// <summary>
	/// リソース解放
	/// </summary>
	protected override void ReleaseResources()
	{///{
	}///}

	/// <summary>
	/// 処理開始
	/// </summary>
	protected override void ProcessStart()
	{///{
		// アニメーション再生開始
		EnemyCommonData enemy = User as EnemyCommonData;
		enemy.RequestPlayAnimation(AnimationStartId);

		ProcessState = (int)State.Run;

		SoundUtility.PlaySE(enemy.gameObject, "COMBAT_M_MARDUK_POISON_CO");
	}///}

	/// <summary>
	/// 処理終了
	/// </summary>
	protected override void ProcessEnd()
	{///{
	}///}

	/// <summary>
	/// 処理の更新
	/// </summary>
	protected override void ProcessUpdate()
	{///{
		bool flag = true;
		MissionController mission = MissionController.Instance;
		EnemyCommonData thisEnemy = User as EnemyCommonData;

		// アニメーション中か
		bool animationStart = thisEnemy.IsCurrentAnimation(AnimationStartId) == flag;
		bool animationLoop = thisEnemy.IsCurrentAnimation(AnimationLoopId) == flag;
		bool animationEnd = thisEnemy.IsCurrentAnimation(AnimationEndId) == flag;

		if(animationStart||animationLoop)
		{
			IsTargetLook = true;	// ターゲットを向き続ける
		}
		else if(animationEnd)
		{
			IsTargetLook = true;	// ターゲットを向き続ける
		}
		
		// Projectiles are advanced in every state, so shots keep falling after the state has moved
		// to WaitEnd.
		foreach (PoisonProjectile proj in projectileList)
		{
			if (proj.IsEnd() == false)
			{
				proj.Update (Time.deltaTime);
			}
		}

		switch ((State)ProcessState)
		{///{
		case State.Run:
			{///{
				// Nothing is checked while the start clip plays; the run-end checks only happen
				// during the loop clip.
				if(animationLoop)
				{
					bool endRun = false;

					// The run stops on any of three conditions: distance to the target (excluding
					// radius) of 10 or less, five seconds elapsed in this state, or a Bind debuff
					// on the enemy.
					float targetDist = thisEnemy.GetTargetDistanceExRadius();
					if(targetDist <= 10)
					{
						endRun = true;
					}
					if(ProcessStateElapsedTime >= 5.0f)
					{
						endRun = true;
					}
					if(thisEnemy.IsEnableDebuff(BattleDebuffType.Bind))
					{
						endRun = true;
					}
					if(endRun)
					{
						// The enemy is turned toward the target's current position just as the end
						// clip is requested.
						thisEnemy.SetLookAt (Target.Position, 0.0f);
						thisEnemy.RequestPlayAnimation(AnimationEndId);
						ProcessState = (int)State.Shot;
					}
				}
				else if(!animationStart && !animationLoop)
				{
					// If neither the start nor the loop clip is playing, the attack skips shooting
					// entirely and goes to WaitEnd.
					ProcessState = (int)State.WaitEnd;
				}
			}///}
			break;

		case State.Shot:
			{///{
				// アニメーション終了
				if (animationEnd && poisonProjectileShotNum < ProjectileShotFrameArray.Length)
				{
					// 毒弾発射フレーム
					if(thisEnemy.IsPassedCurrentAnimationFrame(ProjectileShotFrameArray[poisonProjectileShotNum]))
					{
						// Only the current index is checked, so shots fire in order. Once all five
						// are fired, or the end clip stops, the else branch below moves to
						// WaitEnd.
						Transform muzzlePoint = thisEnemy.attackMagicLauncher;

						// The muzzle rotation is turned -90 degrees about Y. The flashes and the
						// shot direction both use this rotation, so the shot travels along the
						// rotated forward axis.
						Quaternion rot = muzzlePoint.rotation * Quaternion.Euler(0, -90, 0);
						Utility.Instantiate (mission.transform.parent.gameObject, shotEffectPrefab, muzzlePoint.position, rot);
						Utility.Instantiate (mission.transform.parent.gameObject, shot2EffectPrefab, muzzlePoint.position, rot);

						Vector3 shootDir = rot * new Vector3(0, 0, 1);
						// ability.VARIABLE_1 is passed as the gravity ratio. The callback built
						// here runs once, when the projectile reaches the ground, and receives the
						// landing point.
						PoisonProjectile projectile = new PoisonProjectile(muzzlePoint.position, shootDir, ProjectileSpeed, ability.VARIABLE_1, projectileEffectPrefab, (hitPos) => {
							Utility.Instantiate (mission.transform.parent.gameObject, hitEffectPrefab, hitPos, Quaternion.identity);
							SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_MARDUK_POISON_HIT");

							// Element damage and the poison debuff are applied in one pass to
							// enemies in range of the landing point.
							var effParam = new EffectParam (EffectType.ElementDamage, SubEffectType.BuffAttach, EffectTargetType.EnemyRange, BattleDebuffType.Poison);
							effParam.effectPos = hitPos;

							
							EffectOnTarget (effParam);
						});

						projectileList.Add(projectile);
						poisonProjectileShotNum++;
					}

				}
				else
				{
					ProcessState = (int)State.WaitEnd;
				}
			}///}
			break;

		case State.WaitEnd:
			{///{
				// 全部の弾の挙動が終了した
				bool allProjectileEnd = true;
				// Only landed projectiles count as finished, so one still falling keeps the
				// ability alive even after every clip has ended.
				foreach(PoisonProjectile proj in projectileList)
				{
					if(proj.IsEnd()==false)
					{
						allProjectileEnd = false;
					}
				}

				// アニメーション終了は、終了
				if (allProjectileEnd && !animationStart && !animationLoop && !animationEnd)
				{
					SetProcessEnd();
				}
			}///}
			break;
		}///}
	}///}

	/// <summary>
	/// A falling shot with no upward launch speed. Its position is computed from total elapsed time
	/// rather than stepped per frame: constant horizontal speed plus a drop from the muzzle height.
	/// </summary>
	class PoisonProjectile
	{
		Vector3 shotPos = Vector3.zero;
		Vector3 shotDir = Vector3.zero;
		float moveSpeed = 0.0f;
		float gravityRatio = 0.0f;
		System.Action<Vector3> endCallback = null;

		GameObject effectObject = null;

		float timer = 0.0f;
		bool isEnd = false;

		internal PoisonProjectile(Vector3 shotPos, Vector3 shotDir, float moveSpeed, float gravityRatio, GameObject projectileEffectPrefab, System.Action<Vector3> endCallback)
		{
			this.shotPos = shotPos;

			this.shotDir = shotDir;
			// The direction is flattened and normalized, so moveSpeed is purely horizontal
			// whatever the muzzle pitch.
			this.shotDir.y = 0.0f;
			this.shotDir = this.shotDir.normalized;

			this.moveSpeed = moveSpeed;

			this.gravityRatio = gravityRatio;
			// Ratios at or below 1 are raised to 1, so the fall is never slower than the 9.8 base
			// gravity.
			if(gravityRatio <= 1f)
			{
				this.gravityRatio = 1f;
			}
			this.endCallback = endCallback;

			if (projectileEffectPrefab != null)
			{
				MissionController mission = MissionController.Instance;

				Vector3 objPos = shotPos;
				this.effectObject = Utility.Instantiate (mission.transform.parent.gameObject, projectileEffectPrefab, objPos, Quaternion.identity);
			}

			timer = 0f;
			isEnd = false;
		}

		internal void Update(float deltaTime)
		{
			if(isEnd == false)
			{
				timer += deltaTime;

				Vector3 newPos = shotPos + shotDir * moveSpeed * timer;
				// Height is shotPos.y - 0.5 * 9.8 * gravityRatio * t^2. For example, from height 3
				// with ratio 1, 4.9t^2 = 3 gives a landing at about t = 0.78s, by which time a
				// speed of 10 has carried it about 7.8 units.
				newPos.y = shotPos.y - 0.5f * (9.8f * gravityRatio) * timer * timer;

				if(newPos.y <= 0.0f)
				{
					newPos.y = 0.0f;
				}
				this.effectObject.transform.position = newPos;

				// Reaching the ground reports the ground point to the callback, destroys the
				// effect object, and sets isEnd, so later Update calls do nothing.
				if(newPos.y <= 0.0f)
				{
					if (endCallback != null)
					{
						Vector3 hitPos = this.effectObject.transform.position;
						hitPos.y = 0.0f;

						endCallback(hitPos);
					}

					if(effectObject != null)
					{
						Object.Destroy(effectObject);
					}
					isEnd = true;
				}
			}
		}

		internal bool IsEnd ()
		{
			return isEnd;
		}

		/// <summary>
		/// Cleanup path used by OnDestroy; unlike landing, it neither calls the callback nor sets
		/// isEnd.
		/// </summary>
		internal void DestroyObject()
		{
			if(effectObject != null)
			{
				Object.Destroy(effectObject);
			}
		}
	}
}
