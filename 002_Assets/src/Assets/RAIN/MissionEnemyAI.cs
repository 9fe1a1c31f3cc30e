/*
 * Controls a mission enemy with two finite state machines run one after the other.
 * MissionEnemyAIController starts a ready-phase machine first. Once that machine's IsEnd returns
 * true, the controller starts the battle machine and from then on updates only that one.
 * MissionEnemyAIModelFsm_BattleAttack_RainTrace steps from MoveOrIdle to AbilityAttack to End. The
 * first of these states repositions or idles the enemy until an attack is allowed; the second
 * selects an ability, moves into its distance band and invokes it. All of these states read and
 * write the shared EnemyCommonData (targetPos, timers, CurrentState) and read MissionController
 * singleton data.
 */
using UnityEngine;

class MissionEnemyAIController : AIController
{
	private EnemyCommonData enemy = null;
	private MissionEnemyAIModelFsm_Ready_RainTrace readyAI = null;
	private MissionEnemyAIModelFsm_Battle_RainTrace battleAI = null;
	private AIModelFsm currentAI = null;
	
	internal MissionEnemyAIController (EnemyCommonData enemy)
	{
		this.enemy = enemy;
	}

	internal EnemyCommonData Enemy {
		get {
			return enemy;
		}
	}

	internal override void Initialize ()
	{
		// Both machines are created and initialized up front, but only the ready machine is
		// started here.
		readyAI = new MissionEnemyAIModelFsm_Ready_RainTrace (enemy);
		readyAI.Initialize ();
		battleAI = new MissionEnemyAIModelFsm_Battle_RainTrace (enemy);
		battleAI.Initialize ();

		readyAI.Start ();
		currentAI = readyAI;
	}

	protected override void AIUpdate (float deltaTime)
	{
		if (readyAI == null || battleAI == null) {
			return;
		}

		// The switch happens before Update, so the battle machine receives its first Update on the
		// same tick that the ready machine ends. Nothing switches back to the ready machine.
		if (currentAI == readyAI) {
			if (readyAI.IsEnd ()) {
				battleAI.Start ();
				currentAI = battleAI;
			}			
		}


		if(currentAI != null)
		{
			currentAI.Update (deltaTime);
		}
	}

	internal bool IsCurrentBattleAI ()
	{
		if (currentAI != null && currentAI == battleAI) {
			return true;
		}
		return false;
	}

	internal override string DebugLogText ()
	{
		if (currentAI != null) {
			return currentAI.DebugLogText ();
		}
		return string.Empty;
	}

}

class MissionEnemyAIModelFsm_BattleAttack_RainTrace : AIModelFsm
{
	internal enum State
	{
		MoveOrIdle,			//移動またはアイドル
		AbilityAttack,		//アビリティ攻撃
		End,				//終了
		Max
	}
	
	internal enum Transition
	{
		MoveOrIdleEnd = State.MoveOrIdle,				//移動またはアイドル終了
		AbilityAttackEnd = State.AbilityAttack,			//アビリティ攻撃終了
	}

	protected EnemyCommonData enemy;

	internal MissionEnemyAIModelFsm_BattleAttack_RainTrace (EnemyCommonData enemy) : base (0)
	{
		this.enemy = enemy;
	}
	
	protected override void CreateStateArray ()
	{
		// Sized by Max, so each State value indexes its own slot.
		stateArray = new AIFsmState[(int)State.Max];
		stateArray [(int)State.MoveOrIdle] = new AIFsmState_MissionEnemy_BattleAttack_MoveOrIdle (enemy);
		stateArray [(int)State.AbilityAttack] = new AIFsmState_MissionEnemy_BattleAttack_AbilityAttack (enemy);
		stateArray [(int)State.End] = new AIFsmState_Utility_End ();
	}
	
	protected override void TransitionCheck (int currentState, int transitionValue)
	{
		switch ((State)currentState) {
		case State.MoveOrIdle:
			if (transitionValue == (int)Transition.MoveOrIdleEnd) {
				TransitionState ((int)State.AbilityAttack);
			}
			break;

		case State.AbilityAttack:
			if (transitionValue == (int)Transition.AbilityAttackEnd) {
				TransitionState ((int)State.End);
			}
			break;
			
		default:
			break;
		}
	}

	/// <summary>
	/// True once the AbilityAttack state has emitted its end value. From then on no transition
	/// leaves End.
	/// </summary>
	internal bool IsEnd ()
	{
		return (CurrentState == (int)State.End);
	}

	internal override string DebugLogText ()
	{
		string tmp = base.DebugLogText ();
		tmp = "--MissionEnemyAIModelFsm_BattleAttack_RainTrace--\n" + tmp;
		return tmp;
	}
}

class AIFsmState_MissionEnemy_BattleAttack_MoveOrIdle : AIFsmState
{
	enum Step
	{
		None,		//なし
		MoveReady,		//移動準備
		Move,		//移動中
		IdleReady,		//アイドル準備
		Idle,		//アイドル中
		End,		//終了する
	}
	
	private EnemyCommonData enemy;
	private Step step;
	private Vector3 idleLookTargetPos = Vector3.zero;
	
	internal AIFsmState_MissionEnemy_BattleAttack_MoveOrIdle (EnemyCommonData enemy) : base ("MoveOrIdle")
	{
		this.enemy = enemy;
	}
	
	internal override void Init ()
	{
		base.Init ();
		step = Step.None;
		idleLookTargetPos = Vector3.zero;
	}
	
	internal override void Start ()
	{
		base.Start ();
		step = Step.MoveReady;
	}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		MissionController missionController = MissionController.Instance;
		Camera mainCamera = MissionController.Instance.mainCamera;
		//視界IN判定
		bool isInsideMainCamera = (missionController.thePlayer != null && missionController.thePlayer.targetEnemy == enemy);
		// The start-of-battle delay counts down only while this state runs.
		if (enemy.battleStartAttackWaitTimer > 0f) {
			enemy.battleStartAttackWaitTimer -= deltaTime;
		}
		
		// These checks run before the step switch on every tick. They override any step, so an
		// allowed attack ends repositioning immediately.
		if (enemy.abilityController.interval == false && enemy.timeAfterLastAttack >= enemy.attribute.GetAttackDelay () && enemy.battleStartAttackWaitTimer <= 0f) {
			step = Step.End;
		}
		
		//ターゲットがいなければワープへ
		PlayerCharacterOnMission PC = enemy.targetPC;
		// A missing or dead target also ends this state, and it does so before any branch below
		// uses enemy.targetPC.
		if (PC != null) {
			if (PC.IsDead ()) {
				step = Step.End;			
			}
		} else {
			step = Step.End;			
		}
		
		switch (step) {
			
		case Step.MoveReady:
			bool moveReady = false;
			Vector3 targetPos= enemy.Position;
			// A destination set less than 1 second ago is reused, and the enemy goes straight to
			// Move. Move resets targetPosSetTime to 0 on arrival, so the next MoveReady always
			// picks a new destination.
			if ((Time.time - enemy.targetPosSetTime) < 1f) {
				moveReady = true;
			} else {
				Vector3 currentPos = enemy.Position;
				float movingDistance = UnityEngine.Random.Range (4f, 10f);	//移動距離
				
				// An enemy outside the walls heads toward the nearest point inside them,
				// travelling the random 4 to 10 units instead of going all the way there.
				if (! missionController.IsPosInsideTheWalls(currentPos))
				{
					targetPos = missionController.GetPosInsideTheWalls (currentPos, false);
					Vector3 targetDirection =( targetPos - currentPos);
					targetDirection = targetDirection.normalized;
					targetPos = targetDirection * movingDistance + currentPos;
				}
				else
				{
				bool isNoMainCameraFind = false;
				// The constant value 1 enables picking a destination inside the camera view. Any
				// other value goes directly to the side-step fallback.
				if (Database<GameConstantDatabase, GameConstantData>.Get ("ENABLE_MISSION_ENEMY_IN_CAMERA").IntValue == 1) {
					int retry = 0;
					while (retry < 5) {				//視界内の場所へ近づくように５回リトライ
						Vector3 cameraForward = mainCamera.transform.TransformDirection (Vector3.forward);
						Vector3 playerDir = missionController.thePlayer.Position - mainCamera.transform.position;
						playerDir.y = 0;
						playerDir = playerDir.normalized;
						//カメラとプレイヤーの位置に対する法線ベクトル
						Vector3 front = missionController.thePlayer.Position + playerDir * (1 + enemy.GetModelRadius ()) - mainCamera.transform.position;
						//カメラから15m離れたところ
						Vector3 far = missionController.thePlayer.Position + playerDir * (15 + enemy.GetModelRadius ()) - mainCamera.transform.position;
						// These dot products give the view depth of two points beyond the player,
						// 1 and 15 units plus the model radius along the camera-to-player ground
						// direction. The random depth drawn between them places the destination
						// between those two points.
						float frontDot = Vector3.Dot (cameraForward, front);
						float farDot = Vector3.Dot (cameraForward, far);
						
						float v = UnityEngine.Random.Range (0.2f, 0.8f);
						float h = UnityEngine.Random.Range (0.2f, 0.8f);
						movingDistance = UnityEngine.Random.Range (frontDot, farDot);
						//到達点
						targetPos = mainCamera.ViewportToWorldPoint (new Vector3 (h, v, movingDistance));
						targetPos.y = enemy.Position.y;
						targetPos =  missionController.GetPosInsideTheWalls(targetPos, false);
						Vector3 toTargetPos = targetPos - enemy.Position;
						// Accepts the point when its squared distance from the enemy is at least 4
						// plus the model radius. For a radius of 0.5 that is 4.5, or about 2.1
						// units away. Otherwise it tries again, up to 5 times.
						if (toTargetPos.sqrMagnitude >= 4 + enemy.GetModelRadius ()) {
							break;
						}
						retry++;
					}
					
					if (retry >= 5) {
						isNoMainCameraFind = true;
					}
				} else {
					isNoMainCameraFind = true;
				}
				
				//視界内に存在する場所への移動に失敗したら
				if (isNoMainCameraFind) {
					float angle;
					// The side-step fallback turns the direction to the target by a random yaw: 90
					// to 135 degrees when within 2 units (excluding radius), which is closer to
					// sideways, and 45 to 100 degrees otherwise. After failed camera retries,
					// movingDistance holds the last random view depth rather than the 4 to 10
					// value.
					if (enemy.GetTargetDistanceExRadius () <= 2) {
						angle = UnityEngine.Random.Range (90f, 135f);
					} else {
						angle = UnityEngine.Random.Range (45f, 100f);
					}
					Vector3 targetDirection = (enemy.targetPC.Position - currentPos).normalized;
					//プレイヤーと敵の直線を軸に回転した場合、体の右か左かどっち 0-180で左判定、180-360で右判定
					float crossAxisAngle = Quaternion.FromToRotation (enemy.transform.forward, targetDirection).eulerAngles.y;
					// The yaw of the rotation from the enemy's facing to the target direction
					// decides the side. A yaw of 0 up to 180 negates the angle.
					if ((0 <= crossAxisAngle) && (crossAxisAngle < 180)) {
						angle = -angle;
					}
					Quaternion rotation = Quaternion.Euler (0, angle, 0);
					targetPos = rotation * targetDirection * movingDistance + currentPos;
					targetPos.y = enemy.Position.y;
					// If the rotated point leaves the stage, the mirrored angle is used once. The
					// result is then clamped inside the walls either way.
					if (!missionController.IsPosInsideTheWalls(targetPos))
					{
						//ステージ外だったら反対側へ
						angle = -angle;
						rotation = Quaternion.Euler (0, angle, 0);
						targetPos = rotation * targetDirection * movingDistance + currentPos;
						targetPos.y = enemy.Position.y;
					}
				}
				targetPos = missionController.GetPosInsideTheWalls(targetPos, false);
				}
				if (isInsideMainCamera) {
					Vector3 vp = mainCamera.WorldToViewportPoint (targetPos);
					// The negative margin shrinks the accepted viewport to 0.2 to 0.8 on both
					// axes. A destination outside that box, or behind the camera (z below 0),
					// cancels the move, and the enemy idles facing the player instead, skipping
					// IdleReady.
					const float LookAtOver = -0.2f;
					if (vp.x < 0f - LookAtOver || vp.x > 1f + LookAtOver || vp.y < 0f - LookAtOver || vp.y > 1f + LookAtOver || vp.z < 0f) {
						idleLookTargetPos = new Vector3 (enemy.targetPC.Position.x, enemy.Position.y, enemy.targetPC.Position.z);
						step = Step.Idle;
						break;
					}
				}
				
				targetPos.y = enemy.Position.y;
				enemy.targetPos = targetPos;
				enemy.targetPosSetTime = Time.time;
				// Only a newly chosen destination triggers the run animation; a reused one does
				// not.
				enemy.RequestPlayAnimation (EnemyCommonData.Animation.Run);	//実際に移動する場合は走るアニメーション
				moveReady = true;
			}
			if (moveReady) {
				step = Step.Move;
			}
			break;
		case Step.Move:
			bool isMoveEnd = false;
			
			// This timer advances by Time.deltaTime, not the deltaTime parameter. It resets to 0
			// only when it exceeds movingDuration.
			enemy.timeAfterStartMoving += Time.deltaTime;
			if (enemy.timeAfterStartMoving > enemy.movingDuration) {
				enemy.timeAfterStartMoving = 0f;
				isMoveEnd = true;
			} else {
				if (enemy.movingDuration == 0f) {
					isMoveEnd = true;
				}
				enemy.SetLookAt (enemy.targetPos);
				
				Vector3 deltaPos = enemy.GetAnimationDeltaPosition () * 2f;	//2倍の速度
				// Arrival counts when the remaining distance is within twice the animation step
				// plus the model radius. For example, a step of 0.1 and a radius of 0.5 give 0.7.
				if ((enemy.targetPos - enemy.Position).magnitude <= (deltaPos.magnitude + enemy.GetModelRadius ())) {
					enemy.targetPosSetTime = 0;
					isMoveEnd = true;
				}
			}
			
			if (isMoveEnd) {
				step = Step.IdleReady;
			}
			
			break;
		case Step.IdleReady:
			// If the enemy is within 1 unit of its target (excluding radius) or stop duration is
			// 0, it stays in IdleReady. It stays there until the attack or target checks at the
			// top set End.
			if (enemy.GetTargetDistanceExRadius () < 1f || enemy.GetStopDuration () == 0) {
				//NOP
			} else {
				// The look point keeps the enemy's own height so it turns only horizontally toward
				// the player.
				idleLookTargetPos = new Vector3 (enemy.targetPC.Position.x, enemy.Position.y, enemy.targetPC.Position.z);
				step = Step.Idle;
			}
			break;
		case Step.Idle:
			if (enemy.isPlayingIdleAnimation () == false) {
				enemy.RequestPlayAnimation (EnemyCommonData.Animation.Idle);	//アイドルアニメーション
			}
			enemy.SetLookAt (idleLookTargetPos);
			enemy.timeAfterStopped += Time.deltaTime;
			// After the stop duration the timer resets and a new destination is chosen. This
			// continues until the attack conditions end the state.
			if (enemy.timeAfterStopped > enemy.GetStopDuration ()) {
				enemy.timeAfterStopped = 0f;
				step = Step.MoveReady;
			}
			break;
		case Step.End:
			TransitionValue = (int)MissionEnemyAIModelFsm_BattleAttack_RainTrace.Transition.MoveOrIdleEnd;
			break;
		}
	}
	
	internal override string DebugLogText ()
	{
		string tmp = base.DebugLogText ();
		tmp += "Step = " + step + "\n";
		return tmp;
	}
}

class AIFsmState_MissionEnemy_BattleAttack_AbilityAttack : AIFsmState
{
	/// <summary>
	/// Start moves the step to Ready or End. Update then advances the step at most one case per
	/// tick, except that End repeats its transition value.
	/// </summary>
	protected enum Step
	{
		None,
		
		Ready,
		
		AbilityStart,
		MoveReady,
		Move,
		Invoke,
		InvokeEndWait,
		
		End
	}
	
	protected EnemyCommonData enemy;
	protected Step step;
	
	/// <summary>
	/// The distance band of the selected ability, padded with both characters' radii. The squared
	/// forms are compared with squared distances so no square root is needed.
	/// </summary>
	private float attackMinDistance;
	private float attackMaxDistance;
	private float attackMinDistanceSqr;
	private float attackMaxDistanceSqr;
	private bool  isApproach;
	/// <summary>
	/// Squared target distance from the previous Move tick. It is used to detect moving the wrong
	/// way.
	/// </summary>
	private float lastDistanceSqr;
	
	internal AIFsmState_MissionEnemy_BattleAttack_AbilityAttack (EnemyCommonData enemy) : base ("AbilityAttack")
	{
		this.enemy = enemy;
	}
	
	internal override void Init ()
	{
		base.Init ();
		
		this.step = Step.None;
		attackMinDistance = 0;
		attackMaxDistance = 0;
		attackMinDistanceSqr = 0;
		attackMaxDistanceSqr = 0;
		isApproach = false;
		lastDistanceSqr = 0;
	}
	
	internal override void Start ()
	{
		base.Start ();
		
		Ability ability = enemy.abilityController.SelectAbility ();
		// Without an ability or a target, the state goes straight to End. It then emits its end
		// value on the first Update.
		if (ability == null || enemy.targetPC == null) {
			step = Step.End;
		} else {
			enemy.abilityController.abilityTarget = enemy.targetPC.attribute;
			enemy.CurrentState = EnemyCommonData.State.PrepareAbility;
			step = Step.Ready;
		}
	}
	
	internal override void Update (float deltaTime)
	{
		base.Update (deltaTime);
		
		bool isStop = false;
		
		PlayerCharacterOnMission PC = enemy.targetPC;
		if (PC != null) {
			if (PC.IsDead ()) {
				isStop = true;
			}
		} else {
			isStop = true;
		}
		
		if (isStop) {
			step = Step.End;
		}
		
		EnemyAbilityController abilityController = enemy.abilityController;
		switch (step) {
			
		case Step.Ready:
			abilityController.preparing = false;
			enemy.CurrentState = EnemyCommonData.State.UseAbility;
			step = Step.AbilityStart;
			break;
		case Step.AbilityStart:
			// Abilities flagged isMoving first close to within their distance band; others are
			// invoked at once.
			if (abilityController.preparedAbility.isMoving) {
				step = Step.MoveReady;
			} else {
				step = Step.Invoke;
			}
			break;
		case Step.MoveReady:
			Ability selectedAbility = abilityController.preparedAbility;
			
			// Both radii pad the band. For example, attackMaxDistance 3 with radii 0.5 and 0.5
			// gives 4, so 16 squared.
			float radiusSum = enemy.charaController.radius;
			CharacterController targetCharacterController = enemy.targetPC.charaController;
			if (targetCharacterController != null) {
				radiusSum += targetCharacterController.radius;
			}
			
			attackMaxDistance = selectedAbility.attackMaxDistance + radiusSum;
			attackMaxDistanceSqr = attackMaxDistance * attackMaxDistance;
			attackMinDistance = selectedAbility.attackMinDistance;
			// A minimum of 0 is left unpadded, so a zero minimum keeps no lower bound at all.
			if (attackMinDistance > 0) {
				attackMinDistance += radiusSum;
			}
			attackMinDistanceSqr = attackMinDistance * attackMinDistance;
			
			Vector3 toTargetPC = enemy.targetPC.Position - enemy.Position;
			// The distance is taken in 3D before y is zeroed. Only the direction used for
			// destinations is flattened.
			float targetDistanceSqr = toTargetPC.sqrMagnitude;
			toTargetPC.y = 0;
			toTargetPC = toTargetPC.normalized;
			
			if (targetDistanceSqr > attackMaxDistanceSqr) {
				isApproach = true;
				// A large starting value ensures the first Move tick of an approach never counts
				// as moving away.
				lastDistanceSqr = 9999999;
				// The destination lies on the line to the target, attackMaxDistance short of it.
				enemy.targetPos = enemy.targetPC.Position - toTargetPC * attackMaxDistance;
				enemy.RequestPlayAnimation (EnemyCommonData.Animation.Run);
			} else if (targetDistanceSqr < attackMinDistanceSqr) {
				isApproach = false;
				Vector3 targetPos = enemy.targetPC.Position - toTargetPC * attackMinDistance;
				
				MissionController missionController = MissionController.Instance;
				//後ろが壁判定外なら、左右30 * n の位置を探す
				if (!missionController.IsPosInsideTheWalls (targetPos))
				{
					float isLeft = 1;
					if (UnityEngine.Random.Range (0, 100) < 50) {
						isLeft = -1;
					}
					
					enemy.targetPos = enemy.targetPC.Position;
					for (float angle = 30f; angle <= 180f; angle += 30f) {
						Quaternion rotation = Quaternion.Euler (0, angle * isLeft, 0);
						targetPos = enemy.targetPC.Position - rotation * toTargetPC * attackMinDistance;
						if (! missionController.IsPosInsideTheWalls(targetPos))
						{
							rotation = Quaternion.Euler (0, -angle * isLeft, 0);
							targetPos = enemy.targetPC.Position - rotation * toTargetPC * attackMinDistance;
							if(missionController.IsPosInsideTheWalls(targetPos))
							{
								break;
							}
						}
						else
						{
							break;
						}
					}
				}
				
				enemy.targetPos = targetPos;
				enemy.RequestPlayAnimation (EnemyCommonData.Animation.Run);
			} else {
				// Already inside the band: the destination is the target itself, and Move can
				// invoke on its first check.
				enemy.targetPos = enemy.targetPC.Position;
			}
			
			enemy.SetLookAt (enemy.targetPos);
			
			step = Step.Move;
			break;
		case Step.Move:
			float targetDistanceSqr2 = (enemy.targetPC.Position - enemy.Position).sqrMagnitude;
			// Being inside the band from min to max invokes the ability, whichever direction the
			// enemy was moving.
			if ((attackMinDistanceSqr <= targetDistanceSqr2) && (targetDistanceSqr2 <= attackMaxDistanceSqr)) {
				step = Step.Invoke;
			}
			else if(isApproach && targetDistanceSqr2 > lastDistanceSqr){	//近づいているのに、距離が増えたらやり直し
				step = Step.MoveReady;
			}
			else if(!isApproach && targetDistanceSqr2 < lastDistanceSqr){	//遠ざかっているのに、距離が近くなったらやり直せ
				step = Step.MoveReady;
			}
			else{
				enemy.SetLookAt (enemy.targetPos);
				lastDistanceSqr = targetDistanceSqr2;
			}
			break;
		case Step.Invoke:
			// Status is set to Start before Invoke. The step then waits for the ability controller
			// to report Resulted.
			abilityController.status = AbilityController.AbilityStatus.Start;
			abilityController.Invoke ();
			
			step = Step.InvokeEndWait;
			break;
		case Step.InvokeEndWait:
			if (abilityController.status == AbilityController.AbilityStatus.Resulted) {
				// Status is returned to Idle here so that the next ability can begin from Idle.
				abilityController.status = AbilityController.AbilityStatus.Idle;
				step = Step.End;
			}
			break;
			
		case Step.End:
			TransitionValue = (int)MissionEnemyAIModelFsm_BattleAttack_RainTrace.Transition.AbilityAttackEnd;
			break;
		}
	}
	
	internal override void End ()
	{
		// Restores the enemy to Idle whenever this state ends, including early ends with no
		// ability.
		enemy.CurrentState = EnemyCommonData.State.Idle;
		base.End ();
	}
	
	internal override string DebugLogText ()
	{
		string tmp = base.DebugLogText ();
		tmp += "Step = " + step + "\n";
		return tmp;
	}
}
