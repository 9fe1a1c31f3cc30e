/*
 * Drives one enemy ranged attack as a three-state machine. ProcessStart plays the attack clip.
 * ProcessUpdate fires a single projectile once animation frame 38 is passed, then steers it toward
 * the target each update until it is within hit range. On a hit it applies element damage to the
 * target and a poison debuff around the impact point. LoadResources fetches the three effect
 * prefabs beforehand, and ReleaseResources destroys any muzzle or projectile instance that still
 * exists.
 */
using System.Collections;
using RAIN.Action;
using RAIN.Core;
using RAIN.Representation;
using UnityEngine;

////////////////////////////////////////////////////////////////////////////////

class AbilityEffect_1200120 : AbilityEffect_ProcessBase
{///{
	/// <summary>
	/// ステートの種類
	/// </summary>
	internal enum State
	{
		Shot = 0,			//! 発射
		FlyTowardTarget,	//! 飛んでいく
		WaitEnd,			//! 処理終了待ち
	}

	//! エフェクトPrefab
	GameObject shotEffectPrefab = null;
	GameObject projectileEffectPrefab = null;
	GameObject hitEffectPrefab = null;

	GameObject shotEffectObject = null;
	GameObject projectileEffectObject = null;

	//! アニメーションID
	readonly EnemyCommonData.Animation AnimationId = EnemyCommonData.Animation.Ability2;

	//! 飛ぶオブジェクトの当たり判定距離
	readonly float ProjectileRadius = 0.5f;
///}

////////////////////////////////////////////////////////////////////////////////

	internal override void OnDestroy()
	{///{
		// Only the prefab references are dropped here; the spawned instances are destroyed in
		// ReleaseResources.
		shotEffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;
		base.OnDestroy();
	}///}

	/// <summary>
	/// リソース読み込み
	/// </summary>
	protected override IEnumerator LoadResources()
	{///{
		// The prefabs are loaded one after another. A prefab that stays null is simply not
		// spawned, because the spawn code checks each one first.
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("MARDUK_POISON_MUZZLE", (res) => { shotEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("MARDUK_POISON_PROJECTILE", (res) => { projectileEffectPrefab = res; }));
		yield return StartCoroutine (AbilityEffectDefinition.GetEffectPrefabCoroutine ("MARDUK_POISON_HIT", (res) => { hitEffectPrefab = res; }));
		yield return true;
	}///}

	/// <summary>
	/// リソース解放
	/// </summary>
	protected override void ReleaseResources()
	{///{
		if (shotEffectObject != null) { Object.Destroy(shotEffectObject); }
		if (projectileEffectObject != null) { Object.Destroy(projectileEffectObject); }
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

		// アニメーション中か
		bool animation = thisEnemy.IsCurrentAnimation(AnimationId) == flag;
		// The enemy keeps turning toward the target until the firing frame, 38, and then holds its
		// facing.
		if (animation)
		{///
			if (!thisEnemy.IsPassedCurrentAnimationFrame(38))
			{
				IsTargetLook = true;	// ターゲットを向き続ける
			}
			else
			{
				IsTargetLook = false;	// ターゲットを向き続けない
			}
		}///

		switch ((State)ProcessState)
		{///{
		case State.Shot:
			{///{
				// アニメーション終了
				if (!animation)
				{
					// If the clip stops before frame 38 is passed, no projectile is fired and the
					// ability just waits to end.
					ProcessState = (int)State.WaitEnd;
					IsTargetLook = false;	// ターゲットを向き続けない
				}
				// 弾発射フレーム
				else if (thisEnemy.IsPassedCurrentAnimationFrame(38))
				{
					Transform muzzlePoint = User.attackMagicLauncher;

					if (shotEffectPrefab != null)
					{
						shotEffectObject = Utility.Instantiate (muzzlePoint.gameObject, shotEffectPrefab);
					}
					if (projectileEffectPrefab != null)
					{
						projectileEffectObject = Utility.Instantiate (mission.transform.parent.gameObject, projectileEffectPrefab, muzzlePoint.position, Quaternion.identity);
					}

					IsCheckContinueFlag = false;
					ProcessState = (int)State.FlyTowardTarget;
				}
			}///}
			break;

		case State.FlyTowardTarget:
			{///{
				// 弾を移動
				Vector3 targetPos = Target.Position;
				// Target.Position is read again every update, so the projectile is moved toward
				// where the target is now. A hit is a distance below 0.5 plus the target's model
				// radius; for example, a radius of 1.5 makes any distance under 2.0 count.
				float distance = AbilityEffect.FlyMoveTowardTarget (projectileEffectObject, targetPos, ProjectileSpeed, false);

				// 弾がターゲットに命中したら処理終了へ遷移
				if (distance < ProjectileRadius + Target.GetModelRadius())
				{
					// With no projectile object (for example, when its prefab was null), no hit
					// effect, damage or poison is applied, but the state still moves to WaitEnd.
					if(projectileEffectObject != null)
					{
						Vector3 hitPos = projectileEffectObject.transform.position;
						hitPos.y = 0.0f;
						AbilityEffect.FlyHit (hitPos, hitEffectPrefab, null);
						SoundUtility.PlaySE(thisEnemy.gameObject, "COMBAT_M_MARDUK_POISON_HIT");

						EffectOnTarget (new EffectParam (EffectType.ElementDamage, EffectTargetType.Target));

						// This second, separate pass attaches the poison debuff to targets in
						// range of the ground-level impact point, not just the single target.
						var effParam = new EffectParam (EffectType.None, SubEffectType.BuffAttach, EffectTargetType.EnemyRange, BattleDebuffType.Poison);
						effParam.effectPos = hitPos;
						EffectOnTarget (effParam);
						Destroy(projectileEffectObject);
					}
					ProcessState = (int)State.WaitEnd;
				}
			}///}
			break;

		case State.WaitEnd:
			{///{
				// アニメーション終了
				if (!animation)
				{// アニメーション終了 && 一定秒数経過してたら、終了
					// After the clip ends, the ability still holds until 1.5 seconds have elapsed
					// in this state.
					if (ProcessStateElapsedTime >= 1.5f)
					{
						SetProcessEnd();
					}
				}
			}///}
			break;
		}///}
	}///}
}
