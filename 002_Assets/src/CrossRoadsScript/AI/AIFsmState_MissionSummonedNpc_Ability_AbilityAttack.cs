/*
 * Runs one summoned-character ability from preparation to finish, including chained follow-ups, as
 * a step machine that advances once per frame. Start locks movement, starts preparing ability 0,
 * and switches both the summoner and the NPC into their ability roles. Update walks through Ready,
 * AbilityStart, an optional approach or retreat, the invoke animation and the invoke itself, and
 * loops back to AbilityStart while the chain goes on. A raid timeout, a lost target or a reset
 * request diverts the flow to CheckChainEnd or End. End lifts the movement lock and resets the
 * ability.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
internal class AIFsmState_MissionSummonedNpc_Ability_AbilityAttack : AIFsmState
{
	//-------------------------------------------------------------------------
	protected enum Step
	{
		None			= 0,

		Ready			= 1,
		AbilityStart	= 2,
		MoveReady		= 3,
		Move			= 4,
		InvokeInit		= 5,
		InvokeReady		= 6,
		InvokeWait		= 7,
		Invoke			= 8,
		InvokeEndWait	= 9,
		CheckChainEnd	= 10,
		End				= 11,
	}//enum Step

	//-------------------------------------------------------------------------
	protected PlayerCharacterOnMission npc;
	protected AIFsmState_MissionSummonedNpc_Ability_AbilityAttack.Step step = Step.None;
	private float timer;

	/// <summary>
	/// The bounds are filled in MoveReady from the prepared ability. The squared forms let Move
	/// compare against sqrMagnitude without taking a square root.
	/// </summary>
	private float attackMinDistance;
	private float attackMaxDistance;
	private float attackMinDistanceSqr;
	private float attackMaxDistanceSqr;
	/// <summary>
	/// True when MoveReady chose to close in and false when it chose to back away; Move uses it
	/// together with lastDistanceSqr to notice when the NPC is heading the wrong way.
	/// </summary>
	private bool isApproach;
	private float lastDistanceSqr;

	//-------------------------------------------------------------------------
	internal AIFsmState_MissionSummonedNpc_Ability_AbilityAttack( PlayerCharacterOnMission npc ) : base( "AbilityAttack" )
	{
		this.npc = npc;
	}//AIFsmState_MissionSummonedNpc_Ability_AbilityAttack()

	//-------------------------------------------------------------------------
	internal override void Init()
	{
		base.Init();

		this.step = Step.None;
		this.timer = 0.0f;
		this.attackMinDistance = 0.0f;
		this.attackMaxDistance = 0.0f;
		this.attackMinDistanceSqr = 0.0f;
		this.attackMaxDistanceSqr = 0.0f;
		this.isApproach = false;
		lastDistanceSqr = 0.0f;
	}//Init()

	//-------------------------------------------------------------------------
	internal override void Start()
	{
		base.Start();

		// Set here and cleared only in End.
		this.npc.cannotMove = true;

		// Both coroutines run over later frames, and Ready polls GetPreparedAbility until their
		// result appears.
		npc.StartCoroutine( npc.PrepareAbility() );
		npc.ability.StartCoroutine( npc.ability.SetAbilityToUse( 0 ));
		if( npc.targetEnemy != null ) {
			npc.ability.abilityTarget = npc.targetEnemy.attribute;
		}

		// The summoner is switched to auto-attack and its own ability status is marked Resulted,
		// while the NPC takes over in UseAbility.
		PlayerCharacterOnMission owner = npc.SummonedOwner;
		owner.SetState( PlayerCharacterOnMission.PlayerState.AutoAttacking );


		owner.ability.status = AbilityController.AbilityStatus.Resulted;

		npc.SetState( PlayerCharacterOnMission.PlayerState.UseAbility );

		this.step = Step.Ready;
	}//Start()

	//-------------------------------------------------------------------------
	internal override void Update( float deltaTime )
	{
		base.Update( deltaTime );

		// This check runs before the switch on every frame. In a raid, any time left under one
		// whole second truncates to 0 and ends the state; for example, 0.9 s left gives sec 0.
		if( MissionController.Instance.raidMission ) {
			// タイマーが0以下になったら終了
			int sec = (int)RaidMissionTimeoutMonitor.Instance.timeLeft;
			if( sec <= 0 ) {
				step = Step.End;
			}
		}
		// Setting End here keeps the later steps, which read targetEnemy, from running without a
		// target.
		if( npc.targetEnemy == null ) {	// ターゲットがいなかったら
			step = Step.End;
		}

		// リセットを書けるチェック
		if( step != Step.CheckChainEnd && step != Step.End && npc.resetBehavior ) {
			// This runs only before CheckChainEnd. Clearing resetBehavior below makes each request
			// act once, and CheckChainEnd then uses chainCount to decide whether anything is left
			// to do.
			npc.DestroyMagicEffects();
			npc.ability.Reset();
			npc.resetBehavior = false;
			npc.SetState( PlayerCharacterOnMission.PlayerState.Idle );
			step = Step.CheckChainEnd;	// チェインを打ち切る
		}

		switch( step ) {
		case Step.Ready :
			timer += deltaTime;
			// Waits at least 0.1 s, and then waits for the prepared ability produced by the
			// coroutines started in Start.
			if( timer >= 0.1f ) {
				if( npc.ability.GetPreparedAbility() != null ) {
					step = Step.AbilityStart;
				}
			}
			break;
		case Step.AbilityStart :
			if (!MissionController.Instance.raidMission) {
				// A dead target is replaced only outside raids and only when this game constant is
				// 1. If no living enemy or no new target is found, the dead target stays.
				if(Database<GameConstantDatabase, GameConstantData>.Get ("ENABLE_MISSION_ON_ABILITY_CHAIN_TARGET_CHANGE").IntValue == 1) {
					if( npc.targetEnemy.IsDead() == true ) {	// ターゲットの敵が倒されていたら
						EnemyCommonData[] enemyArray = MissionEnemyManager.Instance.GetAllEnemiesAlive();
						if( enemyArray.Length > 0 ) {	// 生きている敵がいたら
							EnemyCommonData enemyCommonData = MissionEnemyManager.Instance.GetTargetEnemy(npc);
							if( enemyCommonData != null ) {	// ターゲット変更できたら
								npc.ChangeTarget( enemyCommonData, false );
								npc.ability.abilityTarget = enemyCommonData.attribute;
							}
						}
					}
				}
			}
			// Moving abilities walk into range only outside raids; in a raid, every ability is
			// invoked from where the NPC stands.
			if( npc.ability.GetPreparedAbility().isMoving && !MissionController.Instance.raidMission ) {
				step = Step.MoveReady;
			}
			else {
				step = Step.InvokeInit;
			}
			break;
		case Step.MoveReady :
			{
				AbilityController abilityController = npc.ability;
				Ability ability = abilityController.GetPreparedAbility();
				float charaRadius = npc.charaController.radius;
				CharacterController targetController = npc.targetEnemy.charaController;
				if( targetController != null )
				{
					charaRadius += targetController.radius;
				}
				// Both collider radii are added so the range is measured between the two surfaces.
				// For example, an ability max of 3 with radii of 0.5 and 0.5 gives 4, squared 16.
				// A zero minimum stays 0, so no minimum applies.
				this.attackMaxDistance = ability.attackMaxDistance + charaRadius;
				this.attackMaxDistanceSqr = this.attackMaxDistance * this.attackMaxDistance;
				this.attackMinDistance = ability.attackMinDistance;
				if( this.attackMinDistance > 0.0f ) {
					this.attackMinDistance += charaRadius;
				}
				this.attackMinDistanceSqr = this.attackMinDistance * this.attackMinDistance;

				// The distance is taken in 3D before y is zeroed. The flattened, normalized dir
				// then points along the ground from the NPC to the enemy.
				Vector3 dir = npc.targetEnemy.Position - npc.Position;
				float distanceSqr = dir.sqrMagnitude;
				dir.y = 0.0f;
				dir = dir.normalized;
				// When too far, the goal is the point at max range on the NPC's side of the enemy.
				// For example, standing 5 away with a max of 4 puts the goal 4 from the enemy,
				// toward the NPC.
				if( distanceSqr > this.attackMaxDistanceSqr ) {
					this.isApproach = true;
					npc.targetPos = npc.targetEnemy.Position - dir * this.attackMaxDistance;
				}
				else if( distanceSqr < this.attackMinDistanceSqr ) {
					this.isApproach = false;
					Vector3 pos = npc.targetEnemy.Position - dir * this.attackMinDistance;
					MissionController mc = MissionController.Instance;
					// If the retreat point is outside the walls, dir is rotated about the enemy by
					// 30, 60 and so on up to 180 degrees. At each angle one side is tried first,
					// picked at random, and then the other. The first point inside the walls is
					// used; if none is found, the last point tried is kept.
					if( !mc.IsPosInsideTheWalls( pos ) ) {
						float signFlag = 1.0f;
						if( Random.Range( 0, 100 ) < 50 ) {
							signFlag = -1.0f;
						}
						npc.targetPos = npc.targetEnemy.Position;
						for( float angle = 30.0f; angle <= 180.0f; angle += 30.0f ) {
							Quaternion quat = Quaternion.Euler( 0.0f, angle * signFlag, 0.0f );
							pos = quat*dir * this.attackMinDistance + npc.targetEnemy.Position;
							if( !mc.IsPosInsideTheWalls( pos ) ) {
								quat = Quaternion.Euler( 0.0f, -angle * signFlag, 0.0f );
								pos = quat*dir * this.attackMinDistance + npc.targetEnemy.Position;
								if( mc.IsPosInsideTheWalls( pos ) ) {
									break;
								}
							}
							else {
								break;
							}
						}
					}
					npc.targetPos = pos;
				}
				else {
					npc.targetPos = npc.targetEnemy.Position;	// カメラが動いている時も考慮して
					npc.SetLookAt( npc.targetPos );
					step = Step.InvokeInit;
					break;
				}
				npc.SetLookAt( npc.targetPos );
				npc.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
				step = Step.Move;
			}
			break;
		case Step.Move :
			if(!npc.isPlayingRunAnimation()) {
				npc.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Run);
			}
			
			// Being inside the band ends the move. Otherwise, a distance that grows while
			// approaching, or shrinks while backing off, compared with the last recorded value,
			// sends the flow back to MoveReady to re-aim.
			float distSqr = (npc.targetEnemy.Position - npc.Position).sqrMagnitude;
			if( this.attackMinDistanceSqr <= distSqr && distSqr <= this.attackMaxDistanceSqr ) {
				step = Step.InvokeInit;
			}
			else if( (this.isApproach == true && distSqr > this.lastDistanceSqr)
					 || (this.isApproach == false && distSqr < this.lastDistanceSqr) ) {
				step = Step.MoveReady;
			}
			else {
				npc.SetLookAt( this.npc.targetPos );
				lastDistanceSqr = distSqr;
			}
			break;
		case Step.InvokeInit :
			npc.SetLookAt(npc.targetEnemy.Position);
			npc.ability.status = AbilityController.AbilityStatus.Idle;
			if (npc.ability.GetPreparedAbility().categoryID == 2) {
				// スキルをセットしてない。なので振り向くだけ
				step = Step.Invoke;

			} else {
				step = Step.InvokeReady;
			}
			break;
		case Step.InvokeReady :
			// Models other than Rain must first play PrepareAbility_Start and reach
			// PrepareAbility_Loop, waiting here one frame at a time. The Rain model skips that
			// wait.
			if( npc.modelType != PlayerCharacterOnMission.ModelType.Rain ) {
				if( !npc.IsCurrentAnimation( PlayerCharacterOnMission.Animation.PrepareAbility_Start )
					&& !npc.IsCurrentAnimation( PlayerCharacterOnMission.Animation.PrepareAbility_Loop ) ) {
					npc.PlayAnimationForce( PlayerCharacterOnMission.Animation.PrepareAbility_Start );
					break;
				}
				else if( !npc.IsCurrentAnimation( PlayerCharacterOnMission.Animation.PrepareAbility_Loop ) ) {
					break;
				}
			}
			npc.PlayAnimationForce( PlayerCharacterOnMission.Animation.Idle );
			
			npc.ResetAbilityFlag(0);
			
			npc.PlayAnimationForce( PlayerCharacterOnMission.Animation.InvokeAbility );
			npc.ability.magic = true;
			if( MissionController.Instance.raidMission && !npc.IsSummonedNpc() ) {
				// ハートが全て増えるまでクールタイムをリセット
				npc.ability.abilitySlots[npc.ability.slotIndex].timeAfterInvoked = 0.0f;	// ここで変更しないと記憶絆スキルが発動しない
				npc.ability.abilitySlots[npc.ability.slotIndex].available = false;	// 絆スキルスロットからは消しておく
			}
			step = Step.InvokeWait;
			break;
		case Step.InvokeWait :
			// The ability is invoked on the next step only once the animation is out of any blend
			// and past invokeAbilityFrame.
			if( !npc.IsInTransition()
				&&npc.IsPassedCurrentAnimationFrame( npc.invokeAbilityFrame ) ) {
				step = Step.Invoke;
			}
			break;
		case Step.Invoke :
			// Runs for a single frame; the next step then waits for both the end of the animation
			// and a Resulted status.
			npc.DestroyMagicEffects();
			npc.ability.Invoke();
			step = Step.InvokeEndWait;
			break;
		case Step.InvokeEndWait :
			// アニメーションが終わったら
			if( !npc.IsCurrentAnimation( PlayerCharacterOnMission.Animation.InvokeAbility, true )
				 && npc.ability.status == AbilityController.AbilityStatus.Resulted ) {
				step = Step.CheckChainEnd;
			}
			break;
		case Step.CheckChainEnd :
			
			if( npc.ability.chainCount < 2 ) {
				//スキルのチェイン完了
				step = Step.End;
				
			} else {
				// A chain of 2 or more restarts from AbilityStart, not Ready, so no new
				// preparation coroutine runs. The status goes back to Idle for the next link.
				npc.SetState( PlayerCharacterOnMission.PlayerState.UseAbility );
				npc.ability.status = AbilityController.AbilityStatus.Idle;
				npc.ability.GoNext();
				step = Step.AbilityStart;
				
			}
			break;
		case Step.End :
			// Set on every frame spent in End.
			TransitionValue = 0;
			break;
		}
	}//Update()

	//-------------------------------------------------------------------------
	internal override void End()
	{
		// Undoes Start: the NPC goes idle, its guard returns to normal, the movement lock is
		// lifted and the ability is reset.
		npc.SetState( PlayerCharacterOnMission.PlayerState.Idle );
		npc.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
		this.npc.cannotMove = false;
		npc.RequestPlayAnimation( PlayerCharacterOnMission.Animation.Idle );

		npc.ability.Reset();

		base.End();
	}//End()

	//-------------------------------------------------------------------------
	internal override string DebugLogText()
	{
		string baseText = base.DebugLogText();

		string text = baseText;
		text += "Step = "	+ this.step		+ "\n";

		return text;
	}//DebugLogText()
}//class AIFsmState_MissionSummonedNpc_Ability_AbilityAttack
