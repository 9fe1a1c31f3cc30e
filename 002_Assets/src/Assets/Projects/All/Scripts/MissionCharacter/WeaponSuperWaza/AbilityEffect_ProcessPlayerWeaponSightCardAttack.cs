/*
 * Runs a card-throwing sight attack for an AceOnMission user as a state machine: Shot, then
 * HitWait, then WaitAction, then WaitEnd. At animation frame 6, ProcessUpdate spawns the user's
 * attack card and launches it at the target. The card's hit callback sets isProjectileHit and
 * starts a grayscale, 0.3 time-scale pause. WaitAction waits out that pause in real time, then
 * restores the screen, time scale and saved guard status. ProcessEnd repeats that restore for
 * paths that skip it.
 */
using UnityEngine;

// 共通のテスト用AbilityEffect
internal class AbilityEffect_ProcessPlayerWeaponSightCardAttack : AbilityEffect_ProcessBase
{
	internal enum State
	{
		Shot,			// 射出
		HitWait,		// 到達待ち
		WaitAction,		// 演出の終了待ち
		WaitEnd,		// 終了待機
	}
	
	// 生成したカードの取得
	GameObject cardObject;
	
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
	

	// 開始
	override protected void ProcessStart()
	{
		// アニメーションを再生	
		AceOnMission user = User as AceOnMission;
		
		// ゾーン用のアニメーションステートのリセット
		user.ResetAbilityFlagAll();
		
		user.PlayAnimationForce(AnimationId);

		// 状態の初期化
		ProcessState = (int)State.Shot;

		// エフェクトのリセット
		MissionCamera.Instance.GrayscaleEffectOnOff(false);
		MissionController.Instance.ChangeTimeScale(1.0f);
		
		// キルサイト発動時に攻撃の間は無敵にする
		beforeGuardStatus = user.guardStatus;
		if(Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_SIGHT_ATTACK_INVINCIBLE").IntValue == 1){
			user.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE);
		}
		
		if(MissionController.Instance.raidMission == false)
		{
			// Outside raid missions, the user turns to the target once, here at the start.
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
		const int MaskAppearFrame = 6;
				
		MissionController mission = MissionController.Instance;
		AceOnMission user = User as AceOnMission;
		
		bool isGuardStatus = user.IsCurrentAnimation(AnimationId) == isResumeActionPossible;

		// カード到達前で制限時間を過ぎているか死んでたら
		if(isShot == false)
		{
			// This check runs only until the card is thrown. Once it is in flight, the process
			// waits for it even if the animation ends or the user dies.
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
			// カード射出フレーム
			if(user.IsPassedCurrentAnimationFrame(MaskAppearFrame))
			{
				// 子オブジェクトを作成
				cardObject = user.attackCard.Instantiate(this.User.transform.parent.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
				// The offset is in the user's local space: 1.6 up and 0.7 forward.
				cardObject.transform.position = user.transform.TransformPoint(new Vector3(0, 1.6f, 0.7f)); // y軸は顔の高さ、z軸は少し前を指定。
				
				// 子が持っているコンポーネントを取得
				AceCardProjectile card = cardObject.GetComponent<AceCardProjectile>();
				card.targetTransform = Target.damageEffectRoot; //参照先
				card.attacker = this.User.attribute; // 攻撃者
				card.target = this.Target.attribute; // 対象者
				card.ability = ability;
				// Speed is set before CardSetting, so an override can change it. The callback is
				// assigned after CardSetting, so it replaces any callback the override sets.
				card.speed = 20.0f;
				
				// カードの個別設定
				CardSetting(ref card);
				
				// ヒット時のコールバック設定
				card.callBackEffect = () =>
				{
					// This can run frames after the throw. It only records the hit and starts the
					// pause; WaitAction does the restore.
					isProjectileHit = true;
					
					// サウンドの再生
					SoundUtility.PlaySE(user.gameObject, "COMBAT_CRITICAL_HIT");
					
					// エフェクトをかける
					MissionCamera.Instance.GrayscaleEffectOnOff(true);
					mission.ChangeTimeScale(0.3f);
					
					// 開始待ち時間を計算
					actionWaitEndRealTime = Time.realtimeSinceStartup + ActionTime;
				};
				
				card.Launch(); // 実行
				
				isShot = true;
				
				ProcessState = (int)State.HitWait;
			}
			break;
		case State.HitWait:
			// Unity reports a destroyed card as null, so a card that vanished without hitting also
			// moves the state on.
			if(isProjectileHit || cardObject == null)
			{
				ProcessState = (int)State.WaitAction;
			}
			
			break;
		case State.WaitAction:
			if(isProjectileHit)
			{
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
		AceOnMission user = User as AceOnMission;
		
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
	
	// カードの個別設定(override)
	virtual internal void CardSetting(ref AceCardProjectile card)
	{
		
	}
}
