/*
 * Runs an enemy missile volley. While the attack clip plays, the right and left muzzles each fire
 * four missiles at fixed frames and the tail muzzle fires one. Each missile is a new GameObject
 * with a Missile component, set up toward the target with a callback that applies a hit effect and
 * element area damage at the hit position. After the volley, or if the clip stops or the enemy
 * dies, the ability waits until every missile is gone or ten seconds pass, then ends once the clip
 * is no longer playing. ReleaseResources destroys any missile objects still alive.
 */
using System.Collections;
using System.Collections.Generic;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////

class AbilityEffect_1203130 : AbilityEffect_ProcessBase
{///{
	/// <summary>
	/// ステートの種類
	/// </summary>
	internal enum State
	{
		Shot = 0,	//! 発射
		WaitHit,	//! 着弾待ち
		WaitEnd,	//! 処理終了待ち
	}

	//! エフェクトPrefab
	GameObject shotEffectPrefab = null;
	GameObject projectileEffectPrefab = null;
	GameObject hitEffectPrefab = null;

	GameObject tailShotEffectPrefab = null;
	GameObject tailProjectileEffectPrefab = null;
	GameObject tailHitEffectPrefab = null;

	/// <summary>
	/// Per-muzzle counters. Each one is both the index of the next frame to wait for in its array
	/// and the number of shots fired from that muzzle.
	/// </summary>
	int shootNumR = 0;
	int shootNumL = 0;
	int shootNumTail = 0;
	List<Missile> missileList = new List<Missile>();

	//! アニメーションID
	static readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability3;

	//! 弾発射のフレーム
	readonly int[] ShootFrameR = new int[]{28, 38, 48, 58};
	/// <summary>
	/// Left shots trail the right ones by five frames, so the two sides alternate; the tail fires
	/// once, at frame 43.
	/// </summary>
	readonly int[] ShootFrameL = new int[]{33, 43, 53, 63};
	readonly int[] ShootFrameTail = new int[]{43};
///}

///{
	internal override void OnDestroy()
	{///{
		shotEffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;

		tailShotEffectPrefab = null;
		tailProjectileEffectPrefab = null;
		tailHitEffectPrefab = null;
		base.OnDestroy();
	}///}

	/// <summary>
	/// リソース読み込み
	/// </summary>
	protected override IEnumerator LoadResources()
	{///{
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_MISSILE_MUZZLE", (res) => { shotEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_MISSILE_PROJECTILE", (res) => { projectileEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_MISSILE_HIT", (res) => { hitEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_MISSILE_MUZZLE_TAIL", (res) => { tailShotEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_MISSILE_PROJECTILE_TAIL", (res) => { tailProjectileEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("SCORPION_MISSILE_HIT_TAIL", (res) => { tailHitEffectPrefab = res; }));
		yield return true;
	}///}

	/// <summary>
	/// リソース解放
	/// </summary>
	protected override void ReleaseResources()
	{///{
		// A destroyed Unity object compares equal to null, so only missiles still alive are
		// destroyed here.
		if (missileList != null)
		{
			foreach (Missile missile in missileList)
			{
				if (missile != null)
				{
					Object.Destroy (missile.gameObject);
				}
			}
		}
	}///}

	/// <summary>
	/// 処理開始
	/// </summary>
	protected override void ProcessStart()
	{///{
		// アニメーション再生開始
		EnemyCommonData enemy = User as EnemyCommonData;
		enemy.RequestPlayAnimation(AnimationId);

		ProcessState = (int)State.Shot;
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
		m_scorpion1 scorpion = User as m_scorpion1;

		// アニメーション中か
		bool animation = thisEnemy.IsCurrentAnimation(AnimationId) == flag;
		if (animation)
		{///
			if (!thisEnemy.IsPassedCurrentAnimationFrame(28))
			{
				IsTargetLook = true;	// ターゲットを向き続ける
			}
			else
			{
				IsTargetLook = false;	// ターゲットを向き続けない
			}
		}///

		// 倒れていたら、問答無用で処理終了
		if (User.IsDead())
		{
			// A dead user overrides whatever state was set, on every update, so no further
			// missiles are fired.
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}

		switch ((State)ProcessState)
		{///{
		case State.Shot:
			{///{
				// アニメーションした
				if (animation)
				{
					// 弾を発射するフレームならば、発射
					bool flagR = false;
					bool flagL = false;
					bool flagTail = false;

					// Each muzzle checks only its next frame. A counter that has reached the end
					// of its array never fires again.
					if(shootNumR < ShootFrameR.Length)
					{
						flagR = thisEnemy.IsPassedCurrentAnimationFrame(ShootFrameR[shootNumR]);
					}
					if(shootNumL < ShootFrameL.Length)
					{
						flagL = thisEnemy.IsPassedCurrentAnimationFrame(ShootFrameL[shootNumL]);
					}
					if(shootNumTail < ShootFrameTail.Length)
					{
						flagTail = thisEnemy.IsPassedCurrentAnimationFrame(ShootFrameTail[shootNumTail]);
					}

					if(flagR||flagL)
					{
						// Slots are fixed: 0 right, 1 left, 2 tail, and an empty slot is skipped.
						// The tail slot is filled only inside this block, on an update where a
						// side muzzle also fires; its frame, 43, is also a left-muzzle frame.
						Transform[] muzzlePoints = new Transform[3];
						if(flagR)
						{
							muzzlePoints[0] = scorpion.transformRightMissileMuzzle;
							shootNumR++;
						}
						if(flagL)
						{
							muzzlePoints[1] = scorpion.transformLeftMissileMuzzle;
							shootNumL++;
						}
						if(flagTail)
						{
							muzzlePoints[2] = scorpion.transformTailMissileMuzzle;
							shootNumTail++;
						}

						for(int i=0;i<3;i++)
						{
							bool isTailShot = i == 2;
							if (muzzlePoints[i] != null)
							{
								if (isTailShot == false)
								{
									if (shotEffectPrefab != null)
									{
										Utility.Instantiate (muzzlePoints [i].gameObject, shotEffectPrefab);
									}
								}
								else
								{
									if (tailShotEffectPrefab != null) {
										Utility.Instantiate (muzzlePoints [i].gameObject, tailShotEffectPrefab);
									}
								}


								// Each missile gets its own GameObject under the mission
								// controller's parent, named by slot; for example, the tail
								// missile is Missile2.
								GameObject missileObject = Utility.NewGameObject (mission.transform.parent.gameObject);
								missileObject.name = "Missile"+i;
								Missile missile = missileObject.AddComponent<Missile>();

								if (isTailShot == false)
								{
									missile.Setup (projectileEffectPrefab, 0.0f, ProjectileSpeed, muzzlePoints [i], Target, (hitMissile) => {
										// Side hits scatter the visual effect by up to 1 unit in X
										// and Z and from -0.5 to 1 in Y, while damage uses the
										// unscattered hit position. Only side hits play the impact
										// sound.
										Vector3 offset = new Vector3(Random.Range(-1.0f, 1.0f),Random.Range(-0.5f, 1.0f),Random.Range(-1.0f, 1.0f));
										Utility.Instantiate (mission.transform.parent.gameObject, hitEffectPrefab, hitMissile.GetHitPos()+offset, Quaternion.identity);
										var eff = new EffectParam (EffectType.ElementDamage, EffectTargetType.EnemyRange);
										eff.effectPos = hitMissile.GetHitPos();
										EffectOnTarget (eff);
										SoundUtility.PlaySE (Target.gameObject, "COMBAT_M_SCORPION_CANNON_HIT");
									});
								}
								else
								{
									missile.Setup (tailProjectileEffectPrefab, 0.0f, ProjectileSpeed, muzzlePoints [i], Target, (hitMissile) => {
										Utility.Instantiate (mission.transform.parent.gameObject, tailHitEffectPrefab, hitMissile.GetHitPos(), Quaternion.identity);
										var eff = new EffectParam (EffectType.ElementDamage, EffectTargetType.EnemyRange);
										eff.effectPos = hitMissile.GetHitPos();
										EffectOnTarget (eff);
									});
								}
								missileList.Add(missile);
							}
						}
					}

					// The volley is over once the three counters reach their array lengths of 4, 4
					// and 1.
					if(shootNumR>=ShootFrameR.Length&&shootNumL>=ShootFrameL.Length&&shootNumTail>=ShootFrameTail.Length)
					{
						ProcessState = (int)State.WaitHit;
					}
				}
				else
				{
					// If the clip stops mid-volley, any unfired shots are dropped and the ability
					// goes to waiting for hits.
					ProcessState = (int)State.WaitHit;
				}
			}///}
			break;

		case State.WaitHit:
			{///{
				// Facing is released for good here, even though the clip may still be playing.
				IsTargetLook = false;
				// 全部の弾が着弾したなら、処理を終了
				bool allHit = true;
				foreach (Missile missile in missileList)
				{
					// A non-null entry is a missile not yet destroyed; a single one keeps the
					// ability waiting, up to the 10-second limit.
					if (missile != null)
					{
						allHit = false;
						break;
					}
				}

				if (allHit || ProcessStateElapsedTime >= 10)
				{
					ProcessState = (int)State.WaitEnd;
				}
			}///}
			break;

		case State.WaitEnd:
			{///{
				// アニメーション終了ならば終了
				if (!animation)
				{
					// WaitEnd still waits for the clip itself to stop, so even a dead enemy ends
					// only when the clip is no longer current.
					SetProcessEnd();
				}
			}///}
			break;
		}///}
	}///}
}
