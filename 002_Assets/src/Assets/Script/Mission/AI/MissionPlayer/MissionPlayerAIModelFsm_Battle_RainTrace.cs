/*
 * Drives one mission character through battle as a state machine: CreateStateArray builds one
 * state object per State value, each state's Update posts a Transition value, and TransitionCheck
 * turns that value into the next state. The normal loop is ActionStart, GetTarget,
 * AttackSequenceWait, AttackSequence and back to ActionStart, and AttackSequence steps a nested
 * attack machine until it ends. Before the per-state switch, TransitionCheck reads
 * MissionController and the character on every call and may jump to Win, Damage, Dodge, Paralyze
 * or Die. All of these except Win lead back to ActionStart. The states that take a character share
 * the one PlayerCharacterOnMission given to the constructor.
 */
using UnityEngine;

/// <summary>
/// ミッションのPlayer戦闘AI：レインの滝
/// </summary>
internal class MissionPlayerAIModelFsm_Battle_RainTrace : AIModelFsm
{
	/// <summary>
	/// ステート
	/// </summary>
	internal enum State
	{
		ActionStart = 0,	//さあ、次はどんな魔王が相手だ！！
		GetTarget,			//ターゲット取得

		/// <summary>
		/// Holds the character until damage and dodge handling have settled, then lets the attack
		/// start.
		/// </summary>
		AttackSequenceWait,	
		/// <summary>
		/// Steps a nested attack state machine until that machine reports its end.
		/// </summary>
		AttackSequence,

		Damage,				//ダメージ
		Die,				//戦闘不能
		Dodge,				//回避
		Paralyze,			//麻痺

		Win,				//最後のミッション終了

		/// <summary>
		/// Max counts the nine real states and sizes stateArray, so a new state must be added above
		/// it.
		/// </summary>
		Max
	};

	/// <summary>
	/// トランジション
	/// </summary>
	internal enum Transition
	{
		/// <summary>
		/// Each value is compared only inside the case of the state that posts it, so the numbers
		/// need not be unique across states.
		/// </summary>
		ActionStartEnd = 0,
		GetTargetEnd,

		AttackSequenceWaitEnd,
		AttackSequenceEnd,

		DamageEnd,
		DieEnd,
		DodgeEnd,
		ParalyzeEnd,
		/// <summary>
		/// TargetSet has the same value as GetTargetEnd, so posting either name ends the GetTarget
		/// state.
		/// </summary>
		TargetSet = GetTargetEnd,
	};

	/// <summary>
	/// The states built in CreateStateArray read and change this same character.
	/// </summary>
	protected PlayerCharacterOnMission character;

	internal MissionPlayerAIModelFsm_Battle_RainTrace(PlayerCharacterOnMission character) : base(0)
	{
		this.character = character;
	}

	protected override void CreateStateArray()
	{
		// Each slot is indexed by its State value, so the slot order must match the enum.
		this.stateArray = new AIFsmState[(int)State.Max];

		this.stateArray[(int)State.ActionStart]				= new AIFsmState_MissionPlayer_Battle_ActionStart();
		this.stateArray[(int)State.GetTarget]				= new AIFsmState_MissionPlayer_Battle_GetTarget(this.character);

		this.stateArray[(int)State.AttackSequenceWait]		= new AIFsmState_MissionPlayer_Battle_AttackSequenceWait(this.character);
		this.stateArray[(int)State.AttackSequence]			= new AIFsmState_MissionPlayer_Battle_AttackSequence(this.character);

		this.stateArray[(int)State.Damage]					= new AIFsmState_MissionPlayer_Battle_Damage(this.character);
		this.stateArray[(int)State.Die]						= new AIFsmState_MissionPlayer_Battle_Die(this.character);
		this.stateArray[(int)State.Dodge]					= new AIFsmState_MissionPlayer_Battle_Dodge(this.character);
		this.stateArray[(int)State.Paralyze]				= new AIFsmState_MissionPlayer_Battle_Paralyze(this.character);

		this.stateArray[(int)State.Win]						= new AIFsmState_MissionPlayer_Battle_Win(this.character);
	}

	/// <summary>
	/// The global checks run first and return as soon as one forces a state; the current state's
	/// posted value decides the next step only when none of them fires.
	/// </summary>
	protected override void TransitionCheck(int currentState, int transitionValue)
	{
		//--------------------------------------------------------------
		// グローバルなトランジション
		//--------------------------------------------------------------
		//ミッション終了
		if (!MissionController.Instance.inBattle && MissionController.Instance.clearBattle == true)
		{
			//最後のミッション終了
			this.TransitionState((int)State.Win);
			return;
		}

		//ミッション中
		if (MissionController.Instance.inBattle == true)
		{
			//戦闘不能
			if (this.character.IsDead() == false)
			{
				//ダメージ
				if (this.character.damageStatus != CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_NONE)
				{
					this.TransitionState((int)State.Damage);
					return;
				}

				//回避
				if (this.character.isPlayingDodgeAnimation() == false &&
					this.character.state == PlayerCharacterOnMission.PlayerState.ReadyDodge)
				{
					this.TransitionState((int)State.Dodge);
					return;
				}

				//アビリティで麻痺
				if (this.character.IsEnableDebuff(BattleDebuffType.Paralyze))
				{
					// Only a temporary paralyze, and only while the character accepts a temporary
					// paralyze, interrupts the current state.
					Paralyze paralyze = this.character.GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
					if (paralyze.IsTemporarilyParalyze() && this.character.IsEnableTemporarilyParalyze())
					{
						this.TransitionState((int)State.Paralyze);
						return;
					}
				}
			}
			else
			{
				// While the battle runs, a dead character is moved to Die whatever state it is in.
				this.TransitionState((int)State.Die);
				return;
			}
		}
		//ミッション終了の可能性あり
		else
		{
			// Outside battle, a dead character that is thePlayer has its HP set to 1; dead friends
			// are left unchanged.
			if (this.character.IsDead() == true)
			{
				//主人公を選択中の場合、復活
				if (MissionController.Instance.thePlayer == this.character)
				{
					this.character.attribute.HP = 1;
				}
			}
		}

		//--------------------------------------------------------------
		// 各ステートのトランジション
		//--------------------------------------------------------------
		switch (currentState)
		{
			//---------------------------
			// さあ、次はどんな魔王が相手だ！！
			//---------------------------
			case (int)State.ActionStart:
			{
				// A dead character goes to Die instead of looking for a target.
				if (transitionValue == (int)Transition.ActionStartEnd)
				{
					if (this.character.IsDead() == false)
					{
						//"ターゲット取得" へ
						this.TransitionState((int)State.GetTarget);
					}
					else
					{
						//"戦闘不能" へ
						this.TransitionState((int)State.Die);
					}
				}
				break;
			}

			//--------------------
			// ターゲット取得
			//--------------------
			case (int)State.GetTarget:
			{
				if (transitionValue == (int)Transition.GetTargetEnd)
				{
					//"次の攻撃待ち" へ
					this.TransitionState((int)State.AttackSequenceWait);
				}
				break;
			}

			//-------------------------------
			// 次の攻撃待ち
			//-------------------------------
			case (int)State.AttackSequenceWait:
			{
				if (transitionValue == (int)Transition.AttackSequenceWaitEnd)
				{
					//"攻撃（シーケンス）" へ
					this.TransitionState((int)State.AttackSequence);
				}
				break;
			}

			//---------------------------------
			// 攻撃（シーケンス）
			//---------------------------------
			case (int)State.AttackSequence:
			{
				// Each finished attack returns to ActionStart, so death and targeting are checked
				// again before the next attack.
				if (transitionValue == (int)Transition.AttackSequenceEnd)
				{
					//"さあ、次はどんな魔王が相手だ！！" へ
					this.TransitionState((int)State.ActionStart);
				}

				break;
			}

			//------------------------------
			// ダメージ
			//------------------------------
			case (int)State.Damage:
			{
				// Damage, Die, Dodge and Paralyze each resume the loop from ActionStart once they
				// post their end value.
				if (transitionValue == (int)Transition.DamageEnd)
				{
					//"さあ、次はどんな魔王が相手だ！！" へ
					this.TransitionState((int)State.ActionStart);
				}
				break;
			}

			//------------------------------
			// 戦闘不能
			//------------------------------
			case (int)State.Die:
			{
				// Die posts DieEnd only after the character is alive again.
				if (transitionValue == (int)Transition.DieEnd)
				{
					//"さあ、次はどんな魔王が相手だ！！" へ
					this.TransitionState((int)State.ActionStart);
				}
				break;
			}

			//------------------------------
			// 回避
			//------------------------------
			case (int)State.Dodge:
			{
				if (transitionValue == (int)Transition.DodgeEnd)
				{
					//"さあ、次はどんな魔王が相手だ！！" へ
					this.TransitionState((int)State.ActionStart);
				}
				break;
			}

			//---------------------------------------
			// アビリティで一時的な麻痺
			//---------------------------------------
			case (int)State.Paralyze:
			{
				if (transitionValue == (int)Transition.ParalyzeEnd)
				{
					//"さあ、次はどんな魔王が相手だ！！" へ
					this.TransitionState((int)State.ActionStart);
				}
				break;
			}
		}
	}

	internal override string DebugLogText()
	{
		string str = base.DebugLogText();
		// Puts a header line naming this machine in front of the base log text.
		str = "--MissionPlayerAIModelFsm_Battle_RainTrace--\n" + str;
		return str;
	}
}

/// <summary>
/// 通常戦闘：さあ、次はどんな魔王が相手だ！！
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_ActionStart : AIFsmState
{
	internal AIFsmState_MissionPlayer_Battle_ActionStart()
		: base("ActionStart")
	{
	}

	/// <summary>
	/// Has no work of its own and posts ActionStartEnd on its first Update.
	/// </summary>
	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.ActionStartEnd;
	}
}

/// <summary>
/// 通常戦闘：ターゲット取得
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_GetTarget : AIFsmState
{
	PlayerCharacterOnMission character;
	/// <summary>
	/// True after Init until the first target is set; it chooses between the first-target lookup
	/// and the next-target lookup.
	/// </summary>
	bool isFirstGetTarget;

	internal AIFsmState_MissionPlayer_Battle_GetTarget(PlayerCharacterOnMission character)
		: base("GetTarget")
	{
		this.character = character;
	}

	internal override void Init()
	{
		base.Init();
		this.isFirstGetTarget = true;
	}

	internal override void Start()
	{
		base.Init();
	}

	/// トランジション値を取得
	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		// A new target is looked up when there is none or the current one is no longer alive; a
		// living target is kept.
		bool isRetarget = true;
		// 次のターゲットがおらず、ターゲットがすでに死亡している場合、リターゲット
		if (this.character.targetEnemy == null)
		{
			isRetarget = true;
		}
		else if (this.character.targetEnemy.alive == false)
		{
			// ターゲットを逃した
			if (this.character.IsPlayer())
			{
				// アビリティゲージターゲットサイトを表示していたら削除
				AbilityManager abilityManager = AbilityManager.Instance;
				// When the lost target belonged to the player, a target sight that is still shown
				// for it is hidden.
				if (abilityManager.show)
				{
					abilityManager.HideAbilityTargetSight();
				}
			}

			isRetarget = true;
		}
		else
		{
			isRetarget = false;
		}

		if (isRetarget)
		{
			// "ターゲット変更"中だったら、Idle状態に戻す
			if (this.character.state == PlayerCharacterOnMission.PlayerState.ChangingTarget &&
				this.character.targetEnemy != null)
			{
				this.character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
			}

			// 対象データ取得
			EnemyCommonData[] alives = MissionEnemyManager.Instance.GetAllEnemiesAlive();

			// With no enemies alive nothing is changed, and without a target the state posts
			// nothing and tries again on the next Update.
			if (alives.Length > 0)
			{
				// 最初なら最初のターゲットに変更
				if (this.isFirstGetTarget)
				{
					// 最初の対象
					EnemyCommonData enemy = MissionEnemyManager.Instance.GetFirstTargetEnemy(this.character);
					if (enemy != null)
					{
						this.character.ChangeTarget(enemy);
					}
				}
				else
				{
					// 次の対象
					EnemyCommonData enemy = MissionEnemyManager.Instance.GetTargetEnemy(this.character);
					if (enemy != null)
					{
						this.character.ChangeTarget(enemy);
					}
				}
			}
		}

		// The state advances only once a target exists; isFirstGetTarget is cleared then, so every
		// later lookup uses GetTargetEnemy.
		if (this.character.GetTarget() != null)
		{
			GameObject go = this.character.GetTarget().gameObject;
			//ボス判定
			if (go != null && this.character.isUseSpecialAttack(false, true))
			{
				this.character.ChangeTarget(go.GetComponent<EnemyCommonData>());
			}

			this.isFirstGetTarget = false;
			this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.GetTargetEnd;
		}
	}
}

/// <summary>
/// 通常戦闘：次の攻撃待ち
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_AttackSequenceWait : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_MissionPlayer_Battle_AttackSequenceWait(PlayerCharacterOnMission character)
		: base("AttackSequenceWait")
	{
		this.character = character;
	}

	/// トランジション値を取得
	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		// A null character skips every check and advances at once.
		if (this.character != null)
		{
			// When isUseSpecialAttack(false, true) is false, pending damage is simply cleared;
			// otherwise the state returns without posting while a damage or revive animation plays
			// or damage is pending, so the Damage state can handle it.
			if (this.character.isUseSpecialAttack(false, true) == false)
			{
				//ダメージモーション
				this.character.damageStatus = CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_NONE;
			}
			else
			{
				//ダメージモーション中
				if (this.character.isPlayingDamageAnimation() == true ||
					this.character.isPlayingReviveAnimation() == true ||
					this.character.damageStatus != CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_NONE)
				{
					return;//Damageステートで処理
				}

				//とっておきの行動中
				if (this.character.guardStatus == CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE_REVIVE)
				{
					this.character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
				}
			}

			//回避モーション中
			if (this.character.isPlayingDodgeAnimation() == true)
			{
				return;//Dodgeステートで処理
			}

			//回避処理中
			if (this.character.state == PlayerCharacterOnMission.PlayerState.ReadyDodge ||
				this.character.state == PlayerCharacterOnMission.PlayerState.Dodge)
			{
				return;//Dodgeステートで処理
			}


			if (this.character.state == PlayerCharacterOnMission.PlayerState.DodgeEndWait)
			{
				this.character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
			}

		}

		this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.AttackSequenceWaitEnd;
	}
}

/// <summary>
/// 通常戦闘：攻撃（シーケンス）
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_AttackSequence : AIFsmState
{
	PlayerCharacterOnMission character;
	/// <summary>
	/// A new attack machine is created each time this state starts; it is null between Init and
	/// Start, so Update does nothing then.
	/// </summary>
	MissionPlayerAIModelFsm_BattleAttack_RainTrace attackAI;

	internal AIFsmState_MissionPlayer_Battle_AttackSequence(PlayerCharacterOnMission character)
		: base("AttackSequence")
	{
		this.character = character;
	}

	internal override void Init()
	{
		base.Init();
		this.attackAI = null;
	}

	internal override void Start()
	{
		base.Start();

		//攻撃状態
		if (this.character.targetEnemy != null &&
			this.character.targetEnemy.alive &&
			this.character.isUseSpecialAttack(false, true))//ボス
		{
			this.character.SetState(PlayerCharacterOnMission.PlayerState.AutoAttacking);
			this.character.SetGuardStatus(CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL);
		}

		//プレイヤーAIインスタンス作成
		this.attackAI = new MissionPlayerAIModelFsm_BattleAttack_RainTrace(this.character);
		this.attackAI.Initialize();
		this.attackAI.Start();
	}

	/// トランジション値を取得
	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		if (this.attackAI != null)
		{
			this.attackAI.Update(deltaTime);
			// The nested machine gets the same deltaTime on every Update, and AttackSequenceEnd is
			// posted once it reports IsEnd.
			if (this.attackAI.IsEnd() == true)
			{
				this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.AttackSequenceEnd;
			}
		}
	}

	internal override string DebugLogText()
	{
		// Adds the nested attack machine's log after this state's own log when that machine
		// exists.
		string str = base.DebugLogText() + "\n";
		if (this.attackAI != null)
		{
			str += this.attackAI.DebugLogText();
		}
		return str;
	}
}

/// <summary>
/// 通常戦闘：ダメージ
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_Damage : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_MissionPlayer_Battle_Damage(PlayerCharacterOnMission character)
		: base("Damage")
	{
		this.character = character;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		// All of the work happens in one Update; clearing damageStatus stops the global Damage
		// check from sending the character back into this state.
		this.character.PlayDamageAnimation();
		this.character.damageStatus = CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_NONE;
		this.character.SetState(PlayerCharacterOnMission.PlayerState.Idle);
		this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.DamageEnd;
	}
}

/// <summary>
/// 通常戦闘：戦闘不能
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_Die : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_MissionPlayer_Battle_Die(PlayerCharacterOnMission character)
		: base("Die")
	{
		this.character = character;
	}

	internal override void Start()
	{
		base.Start();

		// Stops the AI, removes magic effects and the target, and marks the character dead before
		// the animation and voices start.
		this.character.SetAIEnabled(false);
		this.character.DestroyMagicEffects();
		this.character.ChangeTarget(null);
		this.character.SetState(PlayerCharacterOnMission.PlayerState.Die);
		
		//死亡モーション
		if (!this.character.IsCurrentAnimation(PlayerCharacterOnMission.Animation.Die_Loop))
		{
			this.character.RequestPlayAnimation(PlayerCharacterOnMission.Animation.Die_Start);
		}

		//戦闘不能セリフ
		if (this.character.alreadyDeadStatus == false)
		{
			//間隔を開けて、順番に表示
			float voiceFrameOffset = 0.1f;

			//誰かに戦闘不能セリフ
			this.character.PlayVoice(PlayerCharacterOnMission.VoiceID.DieMyself);

			//プレイヤー選択中＆プレイヤー生存中
			if (this.character != MissionController.Instance.thePlayer &&
				MissionController.Instance.thePlayer.IsDead() == false)
			{
				MissionController.Instance.thePlayer.PlayVoice(PlayerCharacterOnMission.VoiceID.DieCompany, Random.Range(voiceFrameOffset, voiceFrameOffset + 0.2f));
				voiceFrameOffset += 0.3f;
			}

			//フレンドA＆フレンドＡ生存中
			if (MissionController.Instance.IsExistFriendA() &&
				this.character != MissionController.Instance.friendA &&
				MissionController.Instance.friendA.IsDead() == false)
			{
				MissionController.Instance.friendA.PlayVoice(PlayerCharacterOnMission.VoiceID.DieCompany, Random.Range(voiceFrameOffset, voiceFrameOffset + 0.2f));
				voiceFrameOffset += 0.3f;
			}

			//フレンドＢ＆フレンドＢ生存中
			if (MissionController.Instance.IsExistFriendB() &&
				this.character != MissionController.Instance.friendB &&
				MissionController.Instance.friendB.IsDead() == false)
			{
				MissionController.Instance.friendB.PlayVoice(PlayerCharacterOnMission.VoiceID.DieCompany, Random.Range(voiceFrameOffset, voiceFrameOffset + 0.2f));
				voiceFrameOffset += 0.3f;
			}

			//ダイアログセリフ
			// フレンドＡ
			float dialoguePlayOffset = 2.0f;
			if ((MissionController.Instance.IsExistFriendA() && this.character == MissionController.Instance.friendA) ||
				(MissionController.Instance.IsExistFriendB() && this.character == MissionController.Instance.friendB))
			{
				if (MissionController.Instance.thePlayer.IsDead() == false)
				{
					MissionController.Instance.thePlayer.ShowDialogue(PlayerCharacterOnMission.dialogueDefine.FriendDead, dialoguePlayOffset);
				}
			}
			//プレイヤー
			if (MissionController.Instance.IsExistFriendA())
			{
				if (this.character == MissionController.Instance.thePlayer ||
					(MissionController.Instance.IsExistFriendB() && this.character == MissionController.Instance.friendB))
				{
					if (MissionController.Instance.friendA.IsDead() == false)
					{
						MissionController.Instance.friendA.ShowDialogue(PlayerCharacterOnMission.dialogueDefine.FriendDead, dialoguePlayOffset);
					}
				}
			}
			if (MissionController.Instance.IsExistFriendB())
			{
				if (this.character == MissionController.Instance.thePlayer ||
					(MissionController.Instance.IsExistFriendA() && this.character == MissionController.Instance.friendA))
				{
					if (MissionController.Instance.friendB.IsDead() == false)
					{
						MissionController.Instance.friendB.ShowDialogue(PlayerCharacterOnMission.dialogueDefine.FriendDead, dialoguePlayOffset);
					}
				}
			}
		}
		this.character.alreadyDeadStatus = true;
	}

	/// トランジション値を取得
	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		
		//死亡復活
		if (this.character.IsDead() == false)
		{
			this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.DieEnd;
		}
	}
}

/// <summary>
/// 通常戦闘：回避
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_Dodge : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_MissionPlayer_Battle_Dodge(PlayerCharacterOnMission character)
		: base("Dodge")
	{
		this.character = character;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		//回避目標を選択
		Vector3 lookAtVector = this.character.Position + this.character.transform.forward;

		//レイド戦時には、移動しない
		if (MissionController.Instance.raidMission == false)
		{
			int loop;
			Vector3 characterPos = this.character.Position;
			Vector3[] destination = new Vector3[8];

			// Eight candidate points lie 10 units away at 45° steps around the facing direction,
			// each flattened to y = 0.
			for (int n = 0; n < 8; n++)
			{
				destination[n] = characterPos + Quaternion.AngleAxis(45.0f * n, Vector3.up) * this.character.transform.forward * 10.0f;
				destination[n].y = 0.0f;
			}

			MissionObjective mo = MissionController.Instance.GetCurrentObjective();
			// Inside the walls, candidates are clamped to the objective's east, west, north and
			// south bounds; outside the walls, any candidate outside them collapses onto the
			// character's position and so has zero length.
			if (MissionController.Instance.IsPosInsideTheWalls(characterPos))
			{
				float maxX = mo.eastEnd.position.x;
				float minX = mo.westEnd.position.x;
				float maxZ = mo.northEnd.position.z;
				float minZ = mo.southEnd.position.z;

				for (loop = 0; loop < 8; loop++)
				{
					if (destination[loop].x > maxX)
						destination[loop].x = maxX;

					if (destination[loop].x < minX)
						destination[loop].x = minX;

					if (destination[loop].z > maxZ)
						destination[loop].z = maxZ;

					if (destination[loop].z < minZ)
						destination[loop].z = minZ;
				}
			}
			else
			{
				for (loop = 0; loop < 8; loop++)
				{
					if (MissionController.Instance.IsPosInsideTheWalls(destination[loop]) == false)
						destination[loop] = characterPos;
				}
			}

			if (mo.enemyInstances != null)
			{
				foreach (GameObject e in mo.enemyInstances)
				{
					if (e != null)
					{
						EnemyCommonData enemy = e.GetComponent<EnemyCommonData>();
						if (enemy != null)
						{
							float enemyRadius = enemy.GetModelRadius();
							Vector3 diff = characterPos - enemy.Position;
							float distanceToEnemy = diff.magnitude;

							//距離より攻撃可能な半径が大きくないか
							if (distanceToEnemy >= enemyRadius)
							{
								for (int n = 0; n < 8; n++)
								{
									Vector3 c = enemy.Position;
									float r = enemyRadius;

									//線分ABを通る直線ax+by+c=0
									float a = destination[n].z - characterPos.z;
									float b = characterPos.x - destination[n].x;
									float cc = -(a * characterPos.x + b * characterPos.z);

									Vector3 characterToDestination = destination[n] - characterPos;
									float lineLength = characterToDestination.magnitude;
									float secX = (destination[n].x - characterPos.x) / lineLength;
									float secZ = (destination[n].z - characterPos.z) / lineLength;
									float secA = -secZ;
									float secB = secX;
									float t = (-a * c.x + -b * c.z + -1.0f * cc) / (a * secA + b * secB);

									// A line whose t is above r is skipped; otherwise p1 and p2
									// are where the line meets the enemy circle, and the candidate
									// is cut back to whichever of them is nearer than the current
									// length.
									if (r < t)
										continue;

									// Example with (x, z): character at the origin, candidate (10,
									// 0), enemy at (5, 1) with r = 2 gives t = -1, foot (5, 0), p
									// = √3, p1 ≈ (6.73, 0) and p2 ≈ (3.27, 0), so the candidate
									// becomes (3.27, 0).
									float tX = c.x + t * secA;
									float tZ = c.z + t * secB;
									float p = Mathf.Sqrt(r * r - t * t);
									Vector3 p1 = new Vector3(tX + p * secX, 0.0f, tZ + p * secZ);
									Vector3 p2 = new Vector3(tX - p * secX, 0.0f, tZ - p * secZ);

									Vector3 toP1 = p1 - characterPos;
									if (toP1.magnitude < lineLength)
									{
										destination[n] = p1;
										lineLength = toP1.magnitude;
									}

									Vector3 toP2 = p2 - characterPos;
									if (toP2.magnitude < lineLength)
									{
										destination[n] = p2;
									}

								}
							}
						}
					}
				}
			}

			// Picks the longest candidate, keeping the earliest on ties, and stops at the first
			// one that kept its full 10 units; if every candidate has zero length, the default
			// target stays.
			float lastLength = 0.0f;
			for (int n = 0; n < 8; n++)
			{
				Vector3 d = destination[n] - characterPos;
				float curLength = d.magnitude;
				if (curLength > lastLength)
				{
					lookAtVector = destination[n];
					lastLength = curLength;

					if (lastLength >= 10.0f)
						break;
				}
			}
		}

		// The whole dodge runs in this single Update: voice, dodge reset, facing, animation, then
		// DodgeEnd.
		this.character.PlayVoice(PlayerCharacterOnMission.VoiceID.Dodge);
		this.character.ability.ResetDodge();
		this.character.SetLookAt(lookAtVector);
		this.character.PlayDodgeAnimation();
		this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.DodgeEnd;
	}
}

/// <summary>
/// 通常戦闘：アビリティで一時的な麻痺
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_Paralyze : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_MissionPlayer_Battle_Paralyze(PlayerCharacterOnMission character)
		: base("Paralyze")
	{
		this.character = character;
	}

	internal override void Update(float deltaTime)
	{
		base.Update(deltaTime);

		// Applies the temporary paralyze and posts ParalyzeEnd in the same Update; a missing
		// debuff only skips the paralyze call.
		Paralyze paralyze = this.character.GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
		if (paralyze != null)
		{
			paralyze.TemporarilyParalyze();
		}
		this.TransitionValue = (int)MissionPlayerAIModelFsm_Battle_RainTrace.Transition.ParalyzeEnd;
	}
}

/// <summary>
/// 最後のミッション終了
/// </summary>
internal class AIFsmState_MissionPlayer_Battle_Win : AIFsmState
{
	PlayerCharacterOnMission character;

	internal AIFsmState_MissionPlayer_Battle_Win(PlayerCharacterOnMission character)
		: base("Win")
	{
		this.character = character;
	}

	internal override void Start()
	{
		base.Start();
		// Win has no outgoing transition, so the character stays in this state; the target is
		// cleared once, on entry.
		this.character.ChangeTarget(null);

		MissionController mc = MissionController.Instance;
		//最後のミッション終了＆プレイヤー生存中
		int missionProgress = mc.missionProgress;
		// The closing dialogue (4.0 s) and the end voice play only when missionProgress equals
		// missionLevels and the character is alive.
		if (missionProgress == mc.missionLevels &&
			this.character.IsDead() == false)
		{
			this.character.ShowDialogue(PlayerCharacterOnMission.dialogueDefine.MissionEnd, 4.0f);
			this.character.PlayEndVoice();
		}
	}
}
