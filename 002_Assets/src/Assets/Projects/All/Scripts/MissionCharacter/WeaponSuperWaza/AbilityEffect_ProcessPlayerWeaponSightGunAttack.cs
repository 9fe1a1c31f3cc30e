/*
 * Runs a single-shot gun sight attack as a state machine: Shot, then HitWait, then WaitAction,
 * then WaitEnd. LoadResources fills four prefab fields, and ProcessStart forces the attack
 * animation, spawns the start effect, plays voice and sound, and may make the player invincible.
 * On ability trigger 1, ProcessUpdate fires one MagicGunShot from the weapon_effect1 joint. The
 * shot's hit callback sets isProjectileHit, starts a grayscale, 0.3 time-scale pause and removes
 * the start effect. WaitAction waits out that pause in real time and restores the screen, time
 * scale and guard status, and ProcessEnd repeats the restore for paths that skip it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 共通のテスト用AbilityEffect
internal class AbilityEffect_ProcessPlayerWeaponSightGunAttack : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot,			// 射出
		HitWait,		// 到達待ち
		WaitAction,		// 演出の終了待ち
		WaitEnd,		// 終了待機
	}
	
	// リソース
	GameObject rootEffectPrefab;
	GameObject shotEffectPrefab;
	GameObject projectileEffectPrefab;
	/// <summary>
	/// The hit effect loads the L variant, while the muzzle and projectile use the M variants.
	/// </summary>
	GameObject hitEffectPrefab;

	// 生成されているエフェクト
	GameObject rootEffectObject;
	GameObject shotEffectObject;
	GameObject projectileEffectObject;
	
	// フラグ
	bool isShot;
	bool isProjectileHit;
	
	// 演出終了の時刻
	float actionWaitEndRealTime;
	// 終了待ちのタイマー
	float endWaitTimer;
	// 発動前のガード状態
	CombatCharacterData.GUARD_STATUS beforeGuardStatus;
	
	protected PlayerCharacterOnMission.Animation AnimationId = PlayerCharacterOnMission.Animation.BreakingAttack;
	protected float ActionTime = 0.25f;
	
	internal override void OnDestroy()
	{
		rootEffectPrefab = null;
		shotEffectPrefab = null;
		projectileEffectPrefab = null;
		hitEffectPrefab = null;
		
		base.OnDestroy();
	}
		
	// リソースのロード
	override protected IEnumerator LoadResources()
	{
		// キルサイトのパーティクルのロード
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
			"KILLSIGHT_START", 
			(GameObject res) => { rootEffectPrefab = res; }
		));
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
			"MAGIC_GUN_HIT_L", 
			(GameObject res) => { hitEffectPrefab = res; }
		));		
		// Each nested load is yielded before the next one starts, so the loads run one after
		// another.
		yield return true;
	}

	// 開始
	override protected void ProcessStart()
	{
		// アニメーションを再生	
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;		
		// ゾーン用のアニメーションステートのリセット
		user.ResetAbilityFlagAll();
		
		user.PlayAnimationForce(AnimationId);
		
		
		ProcessState = (int)State.Shot;
		
		// マスク式エフェクトからもらうために追加
		rootEffectObject = rootEffectPrefab.Instantiate(user.gameObject) as GameObject;
		rootEffectObject.transform.rotation = user.Rotation;
		
		// キル進攻発見のボイスを再生
		PlayInvokeVoice();

		// サウンドの再生
		SoundUtility.PlaySE(user.gameObject, "COMBAT_BREAK_SIGHT_INVOKE");

		// エフェクトのリセット
		MissionCamera.Instance.GrayscaleEffectOnOff(false);
		MissionController.Instance.ChangeTimeScale(1.0f);
		
		// キルサイト発動時に攻撃の間は無敵にする
		beforeGuardStatus = user.guardStatus;
		// Invincibility is granted only when this constant is 1. The old status is saved either
		// way for the later restores.
		if(Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SIGHT_ATTACK_INVINCIBLE").IntValue == 1){
			user.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE);
		}
		
		if(MissionController.Instance.raidMission == false)
		{
			// Outside raid missions, the player turns to the target once, here at the start.
			user.SetLookAt(Target.Position, 0.0f);
		}
		IsTargetLook = false;
		
		isShot = false;
		isProjectileHit = false;
		
		endWaitTimer = 0.0f;
	}

	// 終了
	override protected void ProcessEnd()
	{
		// エフェクトのリセット
		MissionCamera.Instance.GrayscaleEffectOnOff(false);
		MissionController.Instance.ChangeTimeScale(1.0f);
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
		if(user.guardStatus == CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE){
			user.SetGuardStatus(beforeGuardStatus);
		}
	}
	
	// 更新
	override protected void ProcessUpdate()
	{
		// アニメーション終了の判定が始まるフレーム
		const bool isResumeActionPossible = true;
				
		MissionController mission = MissionController.Instance;
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
		
		bool isGuardStatus = user.IsCurrentAnimation(AnimationId) == isResumeActionPossible;

		// 制限時間を過ぎているか死んでたら
		if(isShot == false)
		{
			// This check runs only until the shot is fired. After that, the process waits for the
			// shot even if the animation ends or the player dies.
			if(isGuardStatus == false || user.IsDead() || Target == null)
			{
				ProcessState = (int)State.WaitEnd;
				IsTargetLook = false;
			}
		}
				
		// 状態別の処理
		switch((State)ProcessState)
		{
		// 射出
		case State.Shot:
			// 2発以上のとき、当たり判定か1が来たら弾を生成する
			if(user.IsAbilityTrigger((int)AnimationId, 1))
			{
				// 攻撃音を鳴らす
				user.PlayAttackSE();
				
				// 自身のmuzzle_nodeを取得
				Transform muzzle = user.GetJoint("weapon_effect1");
					
				// 生成する
				shotEffectObject = shotEffectPrefab.Instantiate(muzzle.gameObject) as GameObject; // muzzleフラッシュ
				// The muzzle comes from the named joint, not from a muzzle field.
				shotEffectObject.transform.rotation = user.Rotation;

				// The shot starts 0.2 units ahead of the muzzle, in the muzzle's local space, and
				// is created under the user's parent.
				projectileEffectObject = projectileEffectPrefab.Instantiate(this.User.transform.parent.gameObject, muzzle.TransformPoint(Vector3.forward * 0.2f), Quaternion.identity) as GameObject; // 弾本体
				projectileEffectObject.transform.rotation = user.Rotation;
				// 本体初期設定
				MagicGunShot projectile = projectileEffectObject.GetComponent<MagicGunShot>();
				projectile.targetTransform = Target.damageEffectRoot;		// 参照先
				projectile.attacker = this.User.attribute;		// 攻撃者
				projectile.target = this.Target.attribute;			// 対象者
				projectile.ability = ability;

				// 弾の個別設定
				ShotSetting(ref projectile);

				// ヒット時のコールバック
				projectile.hitEffect = hitEffectPrefab;
				// Both hitEffect and this callback are assigned after ShotSetting, so they replace
				// any values an override sets. The callback records the hit, starts the pause and
				// removes the start effect.
				projectile.callBackEffect = () =>
				{
					isProjectileHit = true;
					
					// サウンドの再生
					SoundUtility.PlaySE(user.gameObject, "COMBAT_CRITICAL_HIT");
					
					// エフェクトをかける
					MissionCamera.Instance.GrayscaleEffectOnOff(true);
					mission.ChangeTimeScale(0.3f);
					
					// エフェクトの削除(継続して出る場合があるらしいので、ここで消す)
					if(rootEffectObject != null)
					{
						Destroy(rootEffectObject);
					}
					
					// 開始待ち時間を計算
					actionWaitEndRealTime = Time.realtimeSinceStartup + ActionTime;
				};
				// 射出
				projectile.Launch();
				
				isShot = true;
				
				ProcessState = (int)State.HitWait;
			}
			break;
		case State.HitWait:
			// Unity reports a destroyed projectile as null, so a shot that vanished without
			// hitting also moves the state on.
			if(isProjectileHit || projectileEffectObject == null)
			{
				ProcessState = (int)State.WaitAction;
			}
			
			break;
		case State.WaitAction:
			if(isProjectileHit)
			{
				// realtimeSinceStartup ignores the 0.3 time scale, so the pause lasts 0.25 real
				// seconds.
				if(actionWaitEndRealTime <= Time.realtimeSinceStartup)
				{
					// エフェクトのリセット
					MissionCamera.Instance.GrayscaleEffectOnOff(false);
					MissionController.Instance.ChangeTimeScale(1.0f);
					if(user.guardStatus == CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE){
						user.SetGuardStatus(beforeGuardStatus);
					}
					
					ProcessState = (int)State.WaitEnd;
				}
			}
			else
			{
				// No hit means no pause was started, so there is nothing to restore.
				ProcessState = (int)State.WaitEnd;
			}
			break;
		case State.WaitEnd:
			IsTargetLook = false;
			// エフェクトの削除(継続して出る場合があるらしいので、ここで消す)
			if(rootEffectObject != null)
			{
				// The callback does not run without a hit, so the start effect is removed here in
				// that case.
				Destroy(rootEffectObject);
			}
			// キルサイト後の硬直
			endWaitTimer += Time.deltaTime;
			
			// The timer uses scaled deltaTime. The process also ends at once if the animation has
			// stopped.
			if(isGuardStatus == false || endWaitTimer >= 0.1f)
			{
				SetProcessEnd();
			}
			break;
		}
	}
	
	// AbilityController側への後始末
	override protected void SetAbilityControllerResult()
	{
		MissionController mission = MissionController.Instance;
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
		
		// プレイヤーがAbilityControllerのキャラであれば除外する
		if(abilityController != null)
		{
			abilityController.status = AbilityController.AbilityStatus.Idle;
		}
		if(user != null)
		{
			user.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
		}
		mission.nowState = MissionController.playState.normal;
	}
	
	// play the invoke voice (override)
	virtual internal void PlayInvokeVoice()
	{
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
		user.PlayVoice(PlayerCharacterOnMission.VoiceID.Breaksight, 0.0f);
	}
	
	// 弾の個別設定(override)
	virtual internal void ShotSetting(ref MagicGunShot shot)
	{
		// This runs before hitEffect and callBackEffect are assigned, and after the target,
		// attacker and ability are set.
		shot.breakingSight = true;
	}
}
