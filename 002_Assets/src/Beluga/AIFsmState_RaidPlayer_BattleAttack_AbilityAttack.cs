/*
 * Moves one raid character through an ability chain, one step per Update call. First it waits for
 * ability preparation to finish. It then runs to an attack point and invokes each chained ability
 * until the chain stops or is blocked. Finally it back-steps to the character's default position
 * and reports completion through TransitionValue. Start must run before Update does anything,
 * because Init leaves the step at None. Start locks movement and sets super-hard guard, and
 * ChainEnd releases both. The RaidMissionController move flag for this character is set at
 * SetAttackPoint and cleared at BackStepEnd.
 */
using UnityEngine;

internal class AIFsmState_RaidPlayer_BattleAttack_AbilityAttack : AIFsmState
{
	/// <summary>
	/// Update compares ranges of these values (from AbilityChainStartWait up to but not including
	/// ChainEnd) to decide when a lost target cuts the chain short, so reordering or inserting
	/// values changes that range.
	/// </summary>
	protected enum Step
	{
		None,
		Ready,
		SetAttackPoint,
		MoveWaitTime,
		MoveReady,
		Move,
		AbilityChainStartWait,
		InvokeInit,
		InvokeReady,
		InvokeWait,
		Invoke,
		InvokeEndWait,
		CheckChainEnd,
		Reset,
		ChainEnd,
		ChainEndWait,
		SetBackPoint,
		BackStepStartWait,
		BackStepReady,
		BackStep,
		BackStepEndWait,
		BackStepEnd,
		EndWait,
		End,
		Stop,
	};

	protected PlayerCharacterOnMission character;
	protected Step step;

	/// <summary>
	/// Seconds spent in the current Move or BackStep; the step ends when this passes limitMax (0.4
	/// for melee, 0.5 for ranged).
	/// </summary>
	private float limitTime;
	private float limitMax;
	/// <summary>
	/// Shared destination for both the forward move and the back-step, recomputed at SetAttackPoint
	/// and SetBackPoint.
	/// </summary>
	private Vector3 targetPos = Vector3.zero;
	/// <summary>
	/// These wait timers only accumulate deltaTime; Init is the only place that zeroes them.
	/// </summary>
	private float moveWaitTimer;
	private float abilityChainStartWaitTimer;
	private float abilityChainEndWaitTimer;
	private float backStepStartWaitTimer;
	private float backStepEndWaitTimer;
	private float endWaitTimer;

	internal AIFsmState_RaidPlayer_BattleAttack_AbilityAttack(PlayerCharacterOnMission character)
		: base("AbilityAttack")
	{
		this.character = character;
	}

	internal override void Init()
	{
		base.Init();

		// With step None, no case in Update matches, so nothing happens until Start sets Ready.
		this.step = Step.None;
		this.targetPos = Vector3.zero;

		this.limitTime = 0f;
		this.limitMax = 0f;
		this.moveWaitTimer = 0f;
		this.abilityChainStartWaitTimer = 0f;
		this.abilityChainEndWaitTimer = 0f;
		this.backStepStartWaitTimer = 0f;
		this.backStepEndWaitTimer = 0f;
		this.endWaitTimer = 0f;
	}

	internal override void Start()
	{
		base.Start();

		// ● アビリティ発動チェイン開始
		character.cannotMove = true;
		character.StartCoroutine (character.PrepareAbility ());
		// Forcing PrepareAbility_Start only when neither preparation animation is current avoids
		// restarting a preparation already in progress.
		if (character.IsCurrentAnimation (PlayerCharacterOnMission.Animation.PrepareAbility_Start) == false &&
		    character.IsCurrentAnimation (PlayerCharacterOnMission.Animation.PrepareAbility_Loop) == false) {
			character.PlayAnimationForce (PlayerCharacterOnMission.Animation.PrepareAbility_Start);
		}
		
		character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_SUPER_HARD);
		
		step = Step.Ready;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		
		if( MissionController.Instance.raidMission ){
			int time_left_int = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
			// The int cast truncates, so any remaining time under one second (for example 0.7)
			// counts as 0. Update then jumps straight to End, skipping ChainEnd and the back-step.
			if(time_left_int <= 0){
				//停止して待機に戻る。
				step = Step.End;
			}
		}

		// ターゲットチェック
		if (step >= Step.AbilityChainStartWait && step < Step.ChainEnd && character.targetEnemy == null) {
			step = Step.ChainEnd;
		}

		switch (step) {
		// アビリティ準備
		case Step.Ready:
			// A negative prepareTime while preparing is still set marks the end of preparation;
			// clearing preparing keeps this from firing twice.
			if (character.ability.preparing && character.ability.prepareTime < 0f) {
				character.ability.preparing = false;
				character.SetState (PlayerCharacterOnMission.PlayerState.UseAbility);
				character.DestroyMagicEffects2 ();
				
				step = Step.SetAttackPoint;
			}
			break;
		// 移動先設定
		case Step.SetAttackPoint:
			MissionController mission = MissionController.Instance;
			// If the character is none of thePlayer, friendA or friendB, targetPos stays at the
			// current position, and Move ends on its first frame because the distance is under
			// 0.5.
			this.targetPos = this.character.Position;
			// 移動先の座標を計算
			this.character.touchedTheWall = false;
			if (mission.thePlayer == this.character) {
				this.targetPos = RaidMissionController.Instance.player_def_pos;
				// Example: a default position of (0,0,0) plus a first dummy offset of (0,0,3)
				// gives an attack point of (0,0,3).
				this.targetPos += RaidMissionController.Instance.dummyTargetPosition[0];
				RaidMissionController.Instance.player_move_flag = true;
			} else if (mission.friendA == this.character) {
				this.targetPos = RaidMissionController.Instance.friend_a_def_pos;
				this.targetPos += RaidMissionController.Instance.dummyTargetPosition[0];
				RaidMissionController.Instance.friend_a_move_flag = true;
			} else if (mission.friendB == this.character) {
				this.targetPos = RaidMissionController.Instance.friend_b_def_pos;
				this.targetPos += RaidMissionController.Instance.dummyTargetPosition[0];
				RaidMissionController.Instance.friend_b_move_flag = true;
			}
			if (this.character.isPlayingRunAnimation() == false) {
				this.character.RequestPlayAnimation (PlayerCharacterOnMission.Animation.Run);
			}
			step = Step.MoveWaitTime;
			break;

		case Step.MoveWaitTime:
			moveWaitTimer += deltaTime;
			if(moveWaitTimer >= 0.2f){
				step = Step.MoveReady;
			}
			break;
		// 移動前準備
		case Step.MoveReady:
		// Move and BackStep share this setup; the current step decides which movement step
		// follows.
		case Step.BackStepReady:
			if (character.hasRangedWeapon == false) {
				this.limitMax = 0.4f;
			} else {
				this.limitMax = 0.5f;
			}
			limitTime = 0f;
			if (step == Step.MoveReady) {
				step = Step.Move;
			} else {
				step = Step.BackStep;
			}
			break;
		// 移動
		case Step.Move:
		case Step.BackStep:
			// attribute based
			this.character.charaController.enabled = true;// 移動処理

			this.limitTime += deltaTime;
			float speed = this.character.attribute.GetMoveSpeed();
			// Melee characters always move. Ranged characters move when the run animation is
			// playing, or once limitTime passes 0.2 s. Speed is halved, so speed 4 at deltaTime
			// 0.02 moves 0.04 units per frame.
			if(character.isPlayingRunAnimation() || (limitTime > 0.2f && character.hasRangedWeapon) || character.hasRangedWeapon == false){
				this.character.Position += (this.targetPos - this.character.Position).normalized * speed * deltaTime * 0.5f;// 移動
			}
			// 移動終了判定
			bool moveEnd = false;
			// 制限時間を超えたら終了
			if (this.limitTime > this.limitMax) {
				moveEnd = true;
			}
			// ターゲットに一定以下距離になったら終了
			if (Vector3.Distance(this.targetPos, this.character.Position) < 0.5f) {
				moveEnd = true;
			}
			// 移動終了処理
			if (moveEnd) {
				// 移動終了
				this.character.Position = this.targetPos;
				this.limitTime = 0f;
				this.character.charaController.enabled = false;// 移動終了
				this.character.RequestPlayIdleAnimation();
				// 攻撃していくかバックステップ後終了を判定
				if (this.step == Step.Move) {
					step = Step.AbilityChainStartWait;
				} else {
					step = Step.BackStepEndWait;
				}
			}
			break;
		// アビリティチェイン開始待機
		case Step.AbilityChainStartWait:
			abilityChainStartWaitTimer += deltaTime;
			// After 0.2 s, Idle is requested each frame until it is current, and only then does
			// the character face the target and start invoking.
			if(abilityChainStartWaitTimer >= 0.2f){
				if(character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Idle)==false){
					character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);
				}else{
					character.SetLookAt(character.targetEnemy.Position);
					step = Step.InvokeInit;
				}
			}
			break;
		// アビリティ発動初期化
		case Step.InvokeInit:
			character.SetLookAt(character.targetEnemy.Position);
			// アビリティ状態の初期化
			character.ability.status = AbilityController.AbilityStatus.Idle;
			// 支援アビリティなら準備モーションを飛ばす
			if (character.ability.GetPreparedAbility().categoryID != (int)Ability.Category.Buff) {
				step = Step.InvokeReady;
			} else {
				step = Step.Invoke;
			}
			break;
		// アビリティ発動準備
		case Step.InvokeReady:
			// 魔法の場合は準備状態に遷移する
			if (character.modelType != PlayerCharacterOnMission.ModelType.HumanWeapon) {
				if (character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Start) == false &&
				    character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Loop) == false) {
					character.PlayAnimationForce(PlayerCharacterOnMission.Animation.PrepareAbility_Start);
					return;
				} else if (character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.PrepareAbility_Loop) == false) {
					return;
				}
			}
			
			character.PlayAnimationForce(PlayerCharacterOnMission.Animation.Idle);
			character.ResetAbilityFlag(0);// アビリティ　ダメージ処理用のフラグ初期化
			
			character.PlayAnimationForce(PlayerCharacterOnMission.Animation.InvokeAbility);
			character.ability.magic = true;
			
			if (MissionController.Instance.raidMission == true && character.IsSummonedNpc() == false)
			{
				// SLOT空いたらすぐ使えるバグつぶし
				character.ability.abilitySlots[character.ability.slotIndex].timeAfterInvoked = 0.0f;
				character.ability.abilitySlots[character.ability.slotIndex].available = false;
			}

			step = Step.InvokeWait;
			break;
		// 発動準備モーションチェック
		case Step.InvokeWait:
			// Invoke waits until the animator is out of transition and past invokeAbilityFrame of
			// the current animation.
			if (character.IsInTransition() == false && character.IsPassedCurrentAnimationFrame(character.invokeAbilityFrame)) {
				step = Step.Invoke;
			}
			break;
		// 発動
		case Step.Invoke:
			character.DestroyMagicEffects();
			character.ability.Invoke();
			step = Step.InvokeEndWait;
			break;
		// 発動モーション終了待機
		case Step.InvokeEndWait:
			// Both conditions are needed: the invoke animation must be over and the ability must
			// have reached Resulted.
			if (character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.InvokeAbility, true) == false &&
			    character.ability.status == AbilityController.AbilityStatus.Resulted) {
				// 途中キャンセル時はチェインを終了する
				if (character.ability.blocked) {
					step = Step.Reset;
				} else {
					step = Step.CheckChainEnd;
				}
			}
			break;
		// チェイン終了チェック
		case Step.CheckChainEnd:
			// A chainCount below 2 ends the chain; otherwise GoNext advances, and the loop returns
			// to InvokeInit for the next ability.
			if (character.ability.chainCount < 2) {
				step = Step.ChainEnd;
			} else {
				character.SetState (PlayerCharacterOnMission.PlayerState.UseAbility);
				character.ability.status = AbilityController.AbilityStatus.Idle;
				// チェイン継続
				character.ability.GoNext ();
				step = Step.InvokeInit;
			}
			break;
		// リセットして終了
		case Step.Reset:
			// Reset holds for one frame before moving on to ChainEnd.
			step = Step.ChainEnd;
			break;
		// チェイン終了
		case Step.ChainEnd:
			character.SetState(PlayerCharacterOnMission.PlayerState.Idle);// 攻撃終了で待機に戻す
			character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
			character.cannotMove = false;// 操作可能に戻す
			character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Idle);// 待機モーションに遷移
			character.ability.Reset();
			step = Step.ChainEndWait;
			break;
		// チェイン終了待機
		case Step.ChainEndWait:
			abilityChainEndWaitTimer += deltaTime;
			if(abilityChainEndWaitTimer >= 0.05f){
				// For a friend during the opening raid battle, the state fades to white, sets
				// timeLeft to 1, marks the mission dead and parks at Stop. Stop has no case, so
				// only the timeout check at the top of Update can still move it.
				if( character.IsFriend() && MissionController.Instance.openingRaidBattle == true ){
					MissionController manager = MissionController.Instance;
					manager.screen.FadeOutWhite(1.5f);
					RaidMissionTimeoutMonitor raid = manager.GetComponent<RaidMissionTimeoutMonitor>();
					raid.timeLeft = 1.0f;
					MissionController.Instance.nowState = MissionController.playState.dead;
					step = Step.Stop;
				}else{
					step = Step.SetBackPoint;
				}
			}
			break;
		// バックステップ地点設定
		case Step.SetBackPoint:
			MissionController mission2 = MissionController.Instance;
			// Unlike SetAttackPoint, the back-step point is the bare default position, with no
			// dummy offset added.
			this.targetPos = this.character.Position;
			if (mission2.thePlayer == this.character) {
				this.targetPos = RaidMissionController.Instance.player_def_pos;
			} else if (mission2.friendA == this.character) {
				this.targetPos = RaidMissionController.Instance.friend_a_def_pos;
			} else if (mission2.friendB == this.character) {
				this.targetPos = RaidMissionController.Instance.friend_b_def_pos;
			}
			character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.BackStep);
			step = Step.BackStepStartWait;
			break;

		case Step.BackStepStartWait:
			backStepStartWaitTimer += deltaTime;
			if(backStepStartWaitTimer >= 0.1f){
				step = Step.BackStepReady;
			}
			break;
		
		case Step.BackStepEndWait:
			backStepEndWaitTimer += deltaTime;
			if(backStepEndWaitTimer >= 0.5f){
				step = Step.BackStepEnd;
			}
			break;
		// バックステップ終了
		case Step.BackStepEnd:
			// BackStepEnd is outside the target-check range, so targetEnemy has to be null-checked
			// here.
			if (character.targetEnemy != null) {
				character.SetLookAt(character.targetEnemy.Position);
			}
			MissionController mission3 = MissionController.Instance;
			if (mission3.thePlayer == this.character) {
				RaidMissionController.Instance.player_move_flag = false;
			} else if (mission3.friendA == this.character) {
				RaidMissionController.Instance.friend_a_move_flag = false;
			} else if (mission3.friendB == this.character) {
				RaidMissionController.Instance.friend_b_move_flag = false;
			}
			step = Step.EndWait;
			break;
		case Step.EndWait:
			endWaitTimer += deltaTime;
			if(endWaitTimer >= 0.2f){
				step = Step.End;
			}
			break;
		// 終了。次の処理に移動する
		case Step.End:
			// TransitionCheck in the owning FSM reads this value; its AbilityAttack case moves to
			// CheckTarget when the value equals (int)State.AbilityAttack.
			TransitionValue = 2;// アビリティ攻撃終了
			break;
		}
	}

	internal override string DebugLogText()
	{
		string log = base.DebugLogText();
		log += "Step = " + step + "\n";
		return log;
	}
}
