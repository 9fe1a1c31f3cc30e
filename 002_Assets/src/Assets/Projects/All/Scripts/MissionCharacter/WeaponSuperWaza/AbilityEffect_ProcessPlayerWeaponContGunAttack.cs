/*
 * Runs a player's continuous gun attack. Across a run of attack animations, each ability trigger
 * fires a fan of magic gun projectiles at the target. LoadResources fills the three prefab fields
 * that MagicGunAbility instantiates, and OnDestroy drops them. ProcessUpdate drives the inherited
 * ProcessState, attackCount and currentAttackCount: each trigger in State.Attack starts a
 * MagicGunAbility coroutine, which adds its shots to shotList. State.WaitEnd ends the process only
 * after IsForMagicGunShotReached reports that every shot is gone and the animation has stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 共通のテスト用AbilityEffect
internal class AbilityEffect_ProcessPlayerWeaponContGunAttack : AbilityEffect_ProcessPlayerWeaponContAttack
{
	// リソース
	GameObject shotEffectPrefab;
	GameObject projectileEffectPrefab;
	GameObject hitEffectPrefab;

	// 弾のリスト
	List<MagicGunShot> shotList = new List<MagicGunShot>();
	
	// 攻撃回数以外での弾の追加枚数
	protected List<int> additionalShopNumForEachAttack = new List<int>();

	// 今の攻撃のアニメーション（AnimationIdList の攻撃回数番目、最後の攻撃の後は最後のもの）
	protected PlayerCharacterOnMission.Animation AnimationId
	{
		// With three animations, currentAttackCount is 3 after the last attack, and the clamp
		// turns that into index 2. This keeps WaitEnd checking the final animation.
		get { return AnimationIdList[Mathf.Clamp(currentAttackCount, 0, AnimationIdList.Count - 1)]; }
	}
	
	internal override void OnDestroy()
	{
		shotEffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;
		
		base.OnDestroy();
	}
	
	// リソースのロード
	override protected IEnumerator LoadResources()
	{
		// マジックガンエフェクトのロード
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
			"MAGIC_GUN_MUZZLE_M", 
			(GameObject res) => { shotEffectPrefab = res; }
		));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
			"MAGIC_GUN_PROJECTILE_M", 
			(GameObject res) => { projectileEffectPrefab = res; }
		));
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
			"MAGIC_GUN_HIT_M", 
			(GameObject res) => { hitEffectPrefab = res; }
		));	
		
		yield return true;
	}
	
	// 更新
	override protected void ProcessUpdate()
	{
		// プレイヤーの参照
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;			
		
		// アニメーションが対象のものか
		bool isCurrentAnimation = false;
		// It counts as the attack if any listed animation is playing. If none is playing, the flag
		// stays false and WaitEnd is forced below.
		foreach(PlayerCharacterOnMission.Animation item in AnimationIdList)
		{
			if(user.IsCurrentAnimation(item))
			{
				isCurrentAnimation = true;
			}
		}
		
		// 対象のアニメーション中は方向を固定する
		if(isCurrentAnimation == true)
		{
			IsTargetLook = true;
		}
		
		// 死んでたら終了させる
		if(isCurrentAnimation == false || user.IsDead())
		{
			// This runs before the switch, so an interrupted or dead player stops firing in the
			// same frame, even with attacks left.
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}
		
		
		// 状態別の処理
		switch((State)ProcessState)
		{
		// 攻撃
		case State.Attack:
			// 残りの攻撃回数があるとき
			if(currentAttackCount < attackCount)
			{
				// 2発以上のとき、当たり判定か1が来たら弾を生成する
				if(user.IsAbilityTrigger((int)AnimationId, 1))
				{
					// 攻撃効果の生成				
					StartCoroutine(MagicGunAbility(user, () => { EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target)); }, additionalShopNumForEachAttack.Count > currentAttackCount ? additionalShopNumForEachAttack[currentAttackCount] : 0));
					
					// The trigger check and the extra-shot lookup both used the count before this
					// increment, so attack 0 reads the list's first entry.
					currentAttackCount++;

					if(currentAttackCount == attackCount)
					{
						ProcessState = (int)State.WaitEnd;
					}
				}
			}
			break;
		// アニメーション終了待ち
		case State.WaitEnd:			
			IsTargetLook = false;
			// アニメーションの残りが0以下のときに攻撃が終わっていれば終了とする
			if(IsForMagicGunShotReached() && user.IsCurrentAnimation(AnimationId) == false)
			{
				// Both conditions are needed: every shot destroyed and the last animation no
				// longer playing. Either one alone keeps the process running.
				SetProcessEnd();
			}
			
			break;
		}
	}
	
	//攻撃コルーチン
	IEnumerator MagicGunAbility(PlayerCharacterOnMission shooter, MagicGunShot.CallBackEffect callBackAfterHit, int additionalShotCount)
	{
		// 攻撃者のデータを取得
		CombatCharacterData chara = User;
		// 銃口の取得
		Transform muzzle = shooter.muzzle;		
		// The loop never yields, so additionalShotCount + 1 projectiles all leave in one frame.
		// With no muzzle, nothing fires and the process goes to WaitEnd.
		if(muzzle != null)
		{
			// 銃口から弾を打ち出す。
			for(int i = 0; i <= additionalShotCount; i++)
			{
				// 攻撃音を鳴らす
				shooter.PlayAttackSE();

				// 生成する
				GameObject muzzleFlash = shotEffectPrefab.Instantiate(muzzle.gameObject, Vector3.zero, Quaternion.identity) as GameObject; // muzzleフラッシュ
				muzzleFlash.transform.rotation = chara.Rotation;
				GameObject projectile = projectileEffectPrefab.Instantiate(this.User.transform.parent.gameObject, muzzle.TransformPoint(Vector3.forward * 0.7f), Quaternion.identity) as GameObject; // 弾本体
				projectile.transform.rotation = chara.Rotation;

				// 標的なし
				if(shooter.targetEnemy == null)
				{
					// Without a target the coroutine stops mid-loop, and the later shots in the
					// fan are not fired.
					ProcessState = (int)State.WaitEnd;
					yield break;
				}

				// MagicGunShotの取得
				MagicGunShot shot = projectile.GetComponent<MagicGunShot>();
				// 弾本体に必要な情報を設定する
				shot.targetTransform = AbilityEffect.GetEffectTargetPos(this.Target, AbilityEffect.VisualEffectTarget.Chest);		// 参照先
				shot.attacker = this.User.attribute;		// 攻撃者
				shot.target = this.Target.attribute;			// 対象者
				shot.hitEffectSound = string.Empty;				// ヒット時の着弾音
								
				// ヒット時のコールバック
				shot.ability = ability;
				shot.hitEffect = this.hitEffectPrefab;
				shot.callBackEffect = callBackAfterHit;
				
				// 攻撃目標へ向かうベクトルと時間
				Vector3 diff = shot.targetTransform.position - shot.transform.position;
				float dist = diff.magnitude;
				// 目標へ向かうXZ平面に対する方向べクトルの生成
				Vector3 diff_xz = diff;
				diff_xz.y = 0.0f;
				float diff_xz_size = diff_xz.magnitude;
				float y_diff = shot.targetTransform.position.y - shot.transform.position.y;
				
				float time = dist / shot.speed;

				// 最初の初速度
				float multiplier_to_right_vec = 0.0f;
				
				// The sideways offset is dist / (mul * divider). With additionalShotCount = 3
				// (four shots), the divider is 20 - 1*5 = 15 and mul runs 1, 2, -2, -1. That gives
				// offsets dist/15, dist/30, -dist/30 and -dist/15, so the outer shots, with the
				// smallest mul, lean furthest.
				if(additionalShotCount % 2 == 1)
				{
					// 発射するショットが偶数の場合
					
					// 右に弾を広げるための除数
					int divider_for_right = 20 - ((additionalShotCount - 1) / 2) * 5;
					// 前後に散らすための乗数
					int mul = 1;
					if(i < (additionalShotCount + 1) / 2)
					{
						// 後ろ
						mul = i + 1;
					}
					else
					{
						// 前
						mul = -(additionalShotCount - i + 1);
					}
					
					multiplier_to_right_vec = 1.0f * dist / (mul * divider_for_right);
				}
				else if(additionalShotCount % 2 == 0)
				{
					// 発射するショットが奇数の場合
					
					// 右に弾を広げるための除数
					int divider_for_right = 20 - ((additionalShotCount / 2) - 1) * 5;
					// 前後に散らすための乗数
					int mul = 1;
					if(i < additionalShotCount / 2)
					{
						// 後ろ
						mul = i + 1;
					}
					else if(i > additionalShotCount / 2)
					{
						// 前
						mul = -(additionalShotCount - i + 1);
					}
					else
					{
						// 正面
						mul = 0;
					}
					
					// With additionalShotCount = 2 (three shots), the divider is 20 and mul runs
					// 1, 0, -1, giving dist/20, 0 and -dist/20. With 0 extra shots, mul is 0 and
					// the single shot flies straight.
					if(mul != 0)
					{
						multiplier_to_right_vec = 1.0f * dist / (mul * divider_for_right);
					}
					else
					{
						multiplier_to_right_vec = 0.0f;
					}
				}
				
				// 正面 
				Vector3 forward = shooter.transform.forward;

				// 上
				Vector3 up_n = shooter.transform.up;				
				// Lift is added only for fans. A target 1 unit higher and 4 units away on the
				// ground plane adds 0.125 times up before the direction is normalised.
				Vector3 up = additionalShotCount > 0 ? up_n * y_diff / (2.0f * diff_xz_size) : Vector3.zero;				

				// 右
				Vector3 right = Vector3.Cross(forward, up_n) * multiplier_to_right_vec;
				
				// 総合的な方向ベクトルを求める
				shot.initialSpeedDir = (forward + up + right).normalized;		
				shot.initialSpeedDecreaseTime = 0.5f;

				// 弾を射出
				shot.Launch();
				shotList.Add(shot);
			}
			yield return true;
		}
		else
		{
			ProcessState = (int)State.WaitEnd;
			yield break;
		}
	}
	
	// マジックガンショットに必要なオブジェクトが使用済みかどうか
	// true : もう今は使えないMagicGunShot含む、
	// false : 動作中です
	bool IsForMagicGunShotReached()
	{
		bool isAllReached = true;
		foreach(MagicGunShot shot in shotList)
		{
			// Unity's overloaded == treats destroyed objects as null, so a shot counts as finished
			// once its GameObject is gone. An empty list returns true.
			if(shot != null)
			{
				// 動作中のがあるので未到達
				isAllReached = false;
			}
		}
		return isAllReached;
	}

	void tcm()
	{
		EffectOnTarget(new AbilityEffect.EffectParam(AbilityEffect.EffectType.PhysicalDamage, AbilityEffect.EffectTargetType.Target));
	}
}
