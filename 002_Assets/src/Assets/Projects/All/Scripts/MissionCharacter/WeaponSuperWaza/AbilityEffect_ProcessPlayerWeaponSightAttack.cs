/*
 * Runs a player's sight attack as a state machine: AttackReady, then Attack, then WaitAction, then
 * WaitEnd. ProcessStart forces the attack animation, spawns the start effect, plays voice and
 * sound, and may make the player invincible after saving the old guard status. In State.Attack,
 * ProcessUpdate walks the player toward the target until the SIGHT_ATTACK flag fires. It then
 * applies damage and holds a grayscale, 0.3 time-scale pause. WaitAction and ProcessEnd undo the
 * pause and the invincibility, and SetAbilityControllerResult hands control back.
 */
using UnityEngine;
using System.Collections;

// 共通のテスト用AbilityEffect
internal class AbilityEffect_ProcessPlayerWeaponSightAttack : AbilityEffect_ProcessBase
{
	internal enum State
	{
		AttackReady,	// 攻撃準備
		Attack,			// 攻撃中
		WaitAction,		// 演出の終了待ち
		WaitEnd,		// 終了待機
	}
	
	// リソース
	GameObject rootEffectPrefab;
	// 生成されているエフェクト
	GameObject rootEffectObject;
	
	// 演出終了の時刻
	float actionWaitEndRealTime;
	// 終了待ちのタイマー
	float endWaitTimer;
	// 発動前のガード状態
	CombatCharacterData.GUARD_STATUS beforeGuardStatus;
	
	protected PlayerCharacterOnMission.Animation AnimationId = PlayerCharacterOnMission.Animation.BreakingAttack;
	protected float ActionTime = 0.25f;
	
	// リソースのロード
	override protected IEnumerator LoadResources()
	{
		// キルサイトのパーティクルのロード
		yield return StartCoroutine(AbilityEffectDefinition.GetEffectPrefabCoroutine(
			"KILLSIGHT_START", 
			(GameObject res) => { rootEffectPrefab = res; }
		));
		yield return true;
	}
	
	// リソースの解放
	override protected void ReleaseResources()
	{
		if(rootEffectObject != null)
		{
			Destroy(rootEffectObject);
		}
		rootEffectPrefab = null;
	}
	
	// 開始
	override protected void ProcessStart()
	{
		// アニメーションを再生	
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
		
		// ゾーン用のアニメーションステートのリセット
		user.ResetAbilityFlagAll();
		
		user.PlayAnimationForce(AnimationId);

		ProcessState = (int)State.AttackReady;
		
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
		// way.
		if(Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SIGHT_ATTACK_INVINCIBLE").IntValue == 1){
			user.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE);
		}
		
		// 向きの初期化
		IsTargetLook = false;
		
		endWaitTimer = 0.0f;
	}

	// 終了
	override protected void ProcessEnd()
	{
		// エフェクトのリセット
		MissionCamera.Instance.GrayscaleEffectOnOff(false);
		// This repeats the WaitAction restore. An interruption during WaitAction jumps to WaitEnd
		// before that restore can run.
		MissionController.Instance.ChangeTimeScale(1.0f);
		PlayerCharacterOnMission user = User as PlayerCharacterOnMission;
		// The saved status is restored only while the player is still invincible, so a guard
		// status changed by something else is kept.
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
		
		// The constant is true, so this only says whether the attack animation is still playing.
		bool isGuardStatus = user.IsCurrentAnimation(AnimationId) == isResumeActionPossible;

		// 制限時間を過ぎているか死んでたら
		if( isGuardStatus == false || user.IsDead() || Target == null)
		{
			ProcessState = (int)State.WaitEnd;
			IsTargetLook = false;
		}
				
		// 状態別の処理
		switch((State)ProcessState)
		{
		case State.AttackReady:
			const int AttackReadyFrame = 8;
			// Until animation frame 8, the player neither faces the target nor moves.
			if(user.IsPassedCurrentAnimationFrame(AttackReadyFrame))
			{
				IsTargetLook = true;
				ProcessState = (int)State.Attack;
			}
			break;
			
		// 攻撃中
		case State.Attack:
			if(mission.raidMission == false)
			{
				// 対象位置
				Vector3 targetPos = Target.Position;
				// 距離を質量付きで
				float diff = Vector3.Distance(User.Position, targetPos) - (User.attribute.ATTACK_RANGE + Target.GetModelRadius());	// targetに当たり判定の大きさを付加
				// 距離が離れていたら近づく
				if(diff >= 0)
				{
					// diff is the gap left beyond attack range plus target radius. For distance 5,
					// range 2 and radius 0.5, diff is 2.5. At movingSpeed 10 and deltaTime 0.1 the
					// player moves 1 per frame, and the last step covers exactly the rest,
					// stopping at range.
					Vector3 movementPos = User.Position;			// Unit.deltaTime後の位置
					float movingDistance = ability.movingSpeed * Time.deltaTime;	// Unit.deltaTimeで動く距離
					if(diff < movingDistance)
					{
						User.Move((targetPos - movementPos).normalized * diff);
					}
					else
					{
						User.Move((targetPos - movementPos).normalized * movingDistance);
					}
				}
			}

			// 当たり判定フレーム
			if(user.GetAbilityFlag(PlayerCharacterOnMission.AbilityFlag.SIGHT_ATTACK) > 0)
			{
				// ダメージ
				ApplyDamage();

				// サウンドの再生
				SoundUtility.PlaySE(user.gameObject, "COMBAT_CRITICAL_HIT");

				// エフェクトをかける
				MissionCamera.Instance.GrayscaleEffectOnOff(true);
				mission.ChangeTimeScale(0.3f);
				// Clearing the flag keeps this hit from being seen again on a later frame.
				user.ResetAbilityFlag(PlayerCharacterOnMission.AbilityFlag.SIGHT_ATTACK);
				
				// 向きの調整を解除
				IsTargetLook = false;
				
				// エフェクトの削除(継続して出る場合があるらしいので、ここで消す)
				if(rootEffectObject != null)
				{
					Destroy(rootEffectObject);
				}
				
				// 開始待ち時間を計算
				actionWaitEndRealTime = Time.realtimeSinceStartup + ActionTime;
				
				// The deadline uses realtimeSinceStartup, which ignores the 0.3 time scale, so the
				// pause lasts 0.25 real seconds.
				ProcessState = (int)State.WaitAction;
			}
			break;
		case State.WaitAction:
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
			break;

		case State.WaitEnd:
			IsTargetLook = false;
			// エフェクトの削除(継続して出る場合があるらしいので、ここで消す)
			if(rootEffectObject != null)
			{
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
			// The controller is reset only when one is set, the player state only for a player,
			// and the mission state always.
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
		// Subclasses override this and ApplyDamage to change the voice or the damage without
		// changing the state machine.
		user.PlayVoice(PlayerCharacterOnMission.VoiceID.Breaksight, 0.0f);
	}
	
	// give damage when attack is hit (override)
	virtual internal void ApplyDamage()
	{
		Damage.MeleeBreakSightDamage(ability, User.attribute, Target.attribute, 0.0f);
	}
}
