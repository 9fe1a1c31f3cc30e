/*
 * Drives a player-side combat character in missions and raids. Each frame, Update ticks the AI
 * (built on demand by SetAI), runs the animation hook, the pinch-line check, the delayed voice and
 * the win sequence, then applies root-motion movement through MoveByCharaController, which first
 * pushes the character apart from its target and the other friend. State changes go through
 * SetState, which also sets guard status and clears attack status for attack and ability states.
 * The ability coroutines play clips and wait on numbered flags in the animation event receiver
 * that InitializeCharacter attaches; they also own the three magic effect slots. Voice IDs map to
 * sound keys, with mission start and end variants chosen from mission progress, shared voice types
 * and party HP.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using RAIN.Core;
using RAIN.Motion;

// ミッション用プレイヤーキャラクター
internal class PlayerCharacterOnMission : CombatCharacterData
{
	/// <summary>
	/// Action state read by the AI and ability code. The trailing aliases share values with Idle or
	/// AutoAttacking, so a comparison against Idling, Neutral or Concentration matches Idle.
	/// </summary>
	public enum PlayerState
	{
		Idle = 0,						// 通常
		Run,							// 走り中
		CanNotMove,						// 移動禁止
		AutoAttacking,					// 自動攻撃

		ChangingTarget,                 // ターゲット変更中
		BreakingAttack,                 // ブレイク攻撃(サイト破壊）
		LimitBreak,						// リミットブレイク
		PrepareAbility,                 // アビリティ溜め
		UseAbility,						// アビリティ使用
		CancelAbility,					// アビリティキャンセル

		ReadyDodge,						// 回避発生前
		Dodge,							// 回避
		DodgeEndWait,					// 終了待ち
		Paralyze,						// 麻痺

		Die,							// 死亡

		DisappearRun,					// 消える時の走りモーション
		Idling = Idle,
		Neutral = Idle,
		Concentration = Idle,
		SpecialAttacking = AutoAttacking,
	}

	// アビリティのアニメーションイベントのフラグ番号 (GetAbilityFlag / ResetAbilityFlag)
	internal static class AbilityFlag
	{
		/// <summary>
		/// Same index 0 that UseAbility resets and waits on with a literal 0 for the invoke
		/// trigger.
		/// </summary>
		internal const int SIGHT_ATTACK = 0;
	}
	
	/// <summary>
	/// Converted to sound keys by playVoice. Nothing is the marker for no pending delayed voice,
	/// and an ID with no case there plays nothing.
	/// </summary>
	internal enum VoiceID
	{
		MissionStart = 0,				// ミッション開始時ボイス
		MissionStartSimpleEasy,			// ミッション簡易版開始時ボイス(難易度easy)
		MissionStartSimpleNormal,		// ミッション簡易版開始時ボイス(難易度normal)
		MissionStartSimpleHard,			// ミッション簡易版開始時ボイス(難易度hard)
		MissionStartEasy,				// ミッション開始時ボイス(難易度音声かぶり,easy)
		MissionStartNormal,				// ミッション開始時ボイス(難易度音声かぶり,normal)
		MissionStartHard,				// ミッション開始時ボイス(難易度音声かぶり,hard)

		MissionCompleted,				// ミッション終了時ボイス
		MissionCompletedSimpleEasy,		// ミッション簡易版終了時ボイス(easy)
		MissionCompletedSimpleNormal,	// ミッション簡易版終了時ボイス(normal)
		MissionCompletedSimpleHard,		// ミッション簡易版終了時ボイス(hard)
		MissionCompletedEasy,			// ミッション終了時ボイス(部隊員HP66%以上)
		MissionCompletedNormal,			// ミッション終了ボイス(部隊員HP33%以上66%未満)
		MissionCompletedHard,			// ミッション終了ボイス(部隊員HP33%未満)

		Attack,							// 通常攻撃
		Guard,							// ガードボイス
		Dodge,							// 回避

		Breaksight,						// ブレイクサイト攻撃
		Killsight,						// 一定確率でブレイクサイト成功した時のボイス

		AbilityComboStart,				// コンボアビリティ発動時
		AbilityHeal,					// 回復魔法発動時

		Damaged,						// ダメージ受けた
		BigDamaged,						// 強ダメージ受けた
		DieMyself,						// 自隊員死亡
		DieCompany,						// 味方隊員死亡（Avatarのみ）

		SummonedEntry,					// 召喚キャラ登場
		SummonedExit,					// 召喚キャラ消える

		Nothing,						// 再生なし
	}

	/// <summary>
	/// Indexes the dialogues array, and MAX sizes that array, so any new entry must go before MAX.
	/// </summary>
	internal enum dialogueDefine
	{
		Start = 0,						// ミッション開始
		FriendDead,						// 友人やられ
		Thanks,							// お礼
		Pinch,							// ピンチ
		MissionEnd,						// ミッション終了
		ThanksForHelp,					// 助けてくれてありがとう
		MAX,
	}

	/// <summary>
	/// Avatar voices are looked up by sex and voice type. The values from Ace to King put their own
	/// name in place of "PC" in voice keys, and the remaining non-Avatar values put an empty string
	/// there.
	/// </summary>
	internal enum ModelType
	{
		Avatar = 0,
		Ace,
		Deuce,
		Trey,
		Cater,
		Cinque,
		Sice,
		Seven,
		Eight,
		Nine,
		Jack,
		Queen,
		King,
		Rain,
		HumanWeapon,
		Mea,
		Enemy,
		Normal = Avatar,
		Chara = Avatar,
	}	

	/// <summary>
	/// Applied through ChangeStance. Concentration hides break sights for the main player, starts
	/// the concentration effect and attaches the Concentration buff; Attack ends that buff and
	/// clears the effects.
	/// </summary>
	internal enum CombatStance
	{
		Attack = 0,
		Concentration,
	}

	// ------------------- SerializeField -------------------
	[SerializeField]
	internal AbilityController ability;
	/// <summary>
	/// Start overwrites this with the AbilityManager singleton, so an inspector value only lasts
	/// until Start runs.
	/// </summary>
	[SerializeField]
	internal AbilityManager abilityManager;
	[SerializeField]
	internal float			attackRange;
	[SerializeField]
	internal bool			rangedWeapon;
	[SerializeField]
	internal float			breakingAttackRange;

	[SerializeField]
	internal GameObject		targetMarker;
	[SerializeField]
	internal Transform		statusWidget;
	/// <summary>
	/// If it is unset, ShowDialogue creates it on first use; OnDestroy destroys its GameObject.
	/// </summary>
	[SerializeField]
	internal DialogueInBattle dialogue;
	[SerializeField]
	internal Transform		abilityCameraPoint;
	[SerializeField]
	internal Transform		breakingAttackCameraPoint;

	[SerializeField]
	internal Transform		muzzle;
	[SerializeField]
	internal Transform		magicEffectRoot;
	[SerializeField]
	internal Transform		magicEffectHandL;
	[SerializeField]
	internal Transform		magicEffectHandR;
	[SerializeField]
	internal Transform		magicEffectBody;
	/// <summary>
	/// Prefabs loaded in InitializeCharacter and used as templates by StartMagicPrepareEffect.
	/// OnDestroy only clears these references.
	/// </summary>
	[SerializeField]
	internal GameObject		magicEffectHand1;
	[SerializeField]
	internal GameObject		magicEffectHand2;
	[SerializeField]
	internal GameObject		magicEffectHand3;
	[SerializeField]
	internal GameObject		magicEffectBodyAura;
	[SerializeField]
	internal FootSETriggerSetter seSetter;
	
	// ------------------- Non SerializeField -------------------
	internal int	invokeAbilityFrame;

	/// <summary>
	/// Non-null only when RAIN removal is enabled and SetAI built a controller for this role. While
	/// it is null, Update retries SetAI every frame and SetAIEnabled falls back to the RAIN
	/// components.
	/// </summary>
	internal AIController aiController;

	/// <summary>
	/// Changed through ChangeTarget so the marker, sight and camera stay in step. When it is null,
	/// UseAbility cancels and the distance helpers return 0.
	/// </summary>
	public EnemyCommonData	targetEnemy;
	public EnemyCommonData	targetInSight;
	internal CombatStance combatStance;
	public int				skillChain;

	/// <summary>
	/// Backing field. Only SetState applies entry side effects; assigning the property directly
	/// skips them.
	/// </summary>
	PlayerState _state = PlayerState.Idle;
	public PlayerState state {
		get {
			return _state;
		}
		set {
			if (_state != value)
				_state = value;
		}
	}

	// 走っている
	internal Vector3		prevPos = Vector3.zero;

	// 攻撃
	internal float			timeAfterLastAttack;
	internal AnimatorStateInfo stateInfo;
	float					animTime;
	public bool				goNext;
	internal int			chainLength;
	internal int			chainIndex;
	internal MissionCamera	missionCamera;
	internal TargetSight	targetSight;

	internal bool			resetBehavior;
	// アビリティ
	internal string[]		dialogues = new string[(int)dialogueDefine.MAX];
	/// <summary>
	/// Set once the pinch line has been shown, so ShowCheckPinchDialogue stops checking while it
	/// stays set.
	/// </summary>
	private bool			isShowPinchDialogue = false;

	// 消える移動中
	internal bool			outFromRoot;
	internal Vector3		newPos;

	// （連続の）順番
	internal int			chain;
	/// <summary>
	/// While true, DoesItWaitForAdditionalCommand keeps yielding, which holds
	/// EnableToMoveAutomatically before its timed wait.
	/// </summary>
	internal bool			waitForAdditionalCommand;
	/// <summary>
	/// Cleared by InitializeMission, ResetAbilityStatus, Revive and EnableToMoveAutomatically.
	/// </summary>
	internal bool			cannotMove;
	// HPバーへの参照
	internal PC_HP_Bar		hpBar;
	// APバーへの参照
	internal PC_AP_Bar      apBar;
	// 100%ゲージへの参照
	internal LimitGauge		gauge100;
	internal bool			touchedTheWall;

	internal GameObject		magicEffect1;
	internal GameObject		magicEffect2;
	internal GameObject		magicEffect3;

	// 遠距離武器
	internal bool			hasRangedWeapon;
	internal bool			attackAnimationPlayed;
	internal bool			IsDetectedGoSign {get; set;}
	internal PlayerCharacterOnMission SummonedOwner {get; set;}

	internal Sex sexID;
	internal int voiceType;
	internal ModelType modelType;
	internal int platoonType;			// (0:自小隊)(1:自部隊の他小隊)(2:他の部隊から助っ人)

	/// <summary>
	/// Random 0.1–0.5 countdown that ControlWinAnimation uses between its WAIT and ANIMATION steps.
	/// </summary>
	internal float			winWaitTime;
	/// <summary>
	/// Break attack flags. Entering BreakingAttack sets the push status and clears the other two.
	/// breakingAttackDodge makes IsDodge report true once a dodge is requested during a break
	/// attack.
	/// </summary>
	internal bool			breakingAttackedStatus;
	internal bool			breakingAttackPushStatus;
	internal bool			breakingAttackDodge;
	internal bool			breakingAttackCanseledStatus;
	/// <summary>
	/// Seconds spent overlapping a target that is running. MoveByCharaController pushes apart once
	/// it exceeds 2 and stops adding at 1000.
	/// </summary>
	private float			hitTimer;
	/// <summary>
	/// Countdown for the pending delayed voice, driven by ControlPlayVoice. A voiceDelayId of
	/// Nothing means nothing is pending.
	/// </summary>
	private float			voiceDelayTime;
	private VoiceID			voiceDelayId = VoiceID.Nothing;
	/// <summary>
	/// Bonus values keyed by enemy ID and by raid ID, copied from battle parameters and read by
	/// GetSpecificEffectAddValue. Each stays null until ReflectBattleParameter receives a non-null
	/// table.
	/// </summary>
	private Dictionary<int, int> specificEffectTargetEnemyAddTable;
	private Dictionary<int, int> specificEffectTargetRaidBossAddTable;
	/// <summary>
	/// Starts true. While it is true, AttackAnimation alternates among the three normal attack
	/// motions instead of always playing the first.
	/// </summary>
	private bool			isBattleRefine = true;
	/// <summary>
	/// Last normal attack motion played (1, 2 or 3). AttackAnimation picks one of the other two
	/// next time.
	/// </summary>
	private int				preMotionNumber = 1;
	/// <summary>
	/// The pinch line shows when the HP ratio is at or below this value.
	/// </summary>
	private readonly float	ShowPinchDialogueHpRatio = 0.25f;

	/// <summary>
	/// Values index AnimationDataArray one to one, so enum order and array order must stay matched;
	/// Max is the entry count. Sword, spear and gun combo entries reuse the same Animator state
	/// names and differ only by index.
	/// </summary>
	internal enum Animation : int
	{
		None = -1,
		
		Idle = 0,								// Base Layer.Idle
		Run,									// Base Layer.Run
		NormalAttack,							// Base Layer.Normal Attack
		NormalAttack2,							// Base Layer.Normal Attack 2
		NormalAttack3,							// Base Layer.Normal Attack 3
		
		Concentration_Start,					// Base Layer.Concentration Start	集中
		Concentration_Loop,						// Base Layer.Concentration Loop	集中
		Concentration_End,						// Base Layer.Idle			待機に戻す
		
		PrepareAbility_Start,					// Base Layer.Prepare Ability Start	溜め
		PrepareAbility_Loop,					// Base Layer.Prepare Ability Loop	溜め
		InvokeAbility,							// Base Layer.Invoke Ability		発動

		LimitBreak_Start,						// Base Layer.Limit Break Start
		LimitBreak_Loop,						// Base Layer.Limit Break Loop
		LimitBreak_End,							// Base Layer.Limit Break End

		BreakingAttack,							// Base Layer.Breaking Attack		ブレーク攻撃
		Guard_Start,							// Base Layer.Guard Start			ガード
		Guard_Loop,								// Base Layer.Guard Loop			ガード
		Guard_End,								// Base Layer.Guard End				ガード
		BackStep,								// Base Layer.Back Step				ステップ

		Damage,									// Base Layer.Damaged				被弾

		KnockDown_Start,						// Base Layer.Knocked Down Start	ダウン
		KnockDown_Loop,							// Base Layer.Knocked Down Loop		ダウン
		KnockDown_End,							// Base Layer.Knocked Down End		ダウン
		
		Die_Start,								// Base Layer.Die					死亡
		Die_Loop,								// Base Layer.Dead					死亡ループ
		Win,									// Base Layer.Win					勝利
		Revive,									// Base Layer.Revive				蘇生

		Dodge_Start,							// Base Layer.Avoid Start			回避
		Dodge_End,								// Base Layer.Avoid End				回避

		Summoned_Appear_Run,					// Base Layer.Appear Run			すいすい系召喚キャラ歩いて登場
		Summoned_Appear,						// Base Layer.Appear				すいすい系召喚キャラ止まったところで登場
		Summoned_Disappear_Run,					// Base Layer.Disappear Run			すいすい系召喚キャラ消える

		Sword_DoubleAttack_1,					// Base Layer.Double Attack 1		剣専用
		Sword_DoubleAttack_2,					// Base Layer.Double Attack 2		剣専用
		Sword_TripleAttack_1,					// Base Layer.Triple Attack 1		剣専用
		Sword_TripleAttack_2,					// Base Layer.Triple Attack 2		剣専用
		Sword_TripleAttack_3,					// Base Layer.Triple Attack 3		剣専用
		Sword_QuadAttack_1,						// Base Layer.Quad Attack 1			剣専用
		Sword_QuadAttack_2,						// Base Layer.Quad Attack 2			剣専用
		Sword_QuadAttack_3,						// Base Layer.Quad Attack 3			剣専用
		Sword_PentaAttack_1,					// Base Layer.Penta Attack 1		剣専用
		Sword_PentaAttack_2,					// Base Layer.Penta Attack 2		剣専用
		Sword_PentaAttack_3,					// Base Layer.Penta Attack 3		剣専用
		Sword_PentaAttack_4,					// Base Layer.Penta Attack 4		剣専用

		Spear_Skewer,							// Base Layer.Skewer				槍専用
		Spear_DoubleAttack_1,					// Base Layer.Double Attack 1		槍専用
		Spear_DoubleAttack_2,					// Base Layer.Double Attack 2		槍専用
		Spear_TripleAttack_1,					// Base Layer.Triple Attack 1		槍専用
		Spear_TripleAttack_2,					// Base Layer.Triple Attack 2		槍専用
		Spear_TripleAttack_3,					// Base Layer.Triple Attack 3		槍専用
		Spear_QuadAttack_1,						// Base Layer.Quad Attack 1			槍専用
		Spear_QuadAttack_2,						// Base Layer.Quad Attack 2			槍専用
		Spear_QuadAttack_3,						// Base Layer.Quad Attack 3			槍専用
		Spear_QuadAttack_4,						// 新規槍4段目（表記同じ）
		Spear_PentaAttack_1,					// Base Layer.Penta Attack 1		槍専用
		Spear_PentaAttack_2,					// Base Layer.Penta Attack 2		槍専用
		Spear_PentaAttack_3,					// Base Layer.Penta Attack 3		槍専用
		Spear_PentaAttack_4,					// Base Layer.Penta Attack 4		槍専用
		Spear_PentaAttack_5,					// Base Layer.Penta Attack 5		槍専用

		Spear_Jump,								// Base Layer.Jump					槍専用
		Spear_Hi_Jump,							// Base Layer.Hi Jump				槍専用

		Spear_Wheel_Start,						// Base Layer.Wheel Start			槍専用
		Spear_Wheel_Loop,						// Base Layer.Wheel Loop			槍専用
		Spear_Wheel_Charge_Loop,				// Base Layer.Wheel Charge Loop		槍専用
		Spear_Wheel_End,						// Base Layer.Wheel End				槍専用

		Spear_Ability_1,						// Base Layer.Ability 1				槍専用
		Spear_Ability_2,						// Base Layer.Ability 2				槍専用

		Gun_Aim_Start,							// Base Layer.Aim Start				銃専用
		Gun_Aim_Loop,							// Base Layer.Aim Loop				銃専用
		Gun_Shoot,								// Base Layer.Shoot					銃専用
		Gun_Shoot_End,							// Base Layer.Shoot End				銃専用

		Gun_DoubleAttack_1,						// Base Layer.Double Attack 1		銃専用
		Gun_DoubleAttack_2,						// Base Layer.Double Attack 2		銃専用
		Gun_DoubleAttack_3,						// Base Layer.Double Attack 3		銃専用
		Gun_TripleAttack_1,						// Base Layer.Triple Attack 1		銃専用
		Gun_TripleAttack_2,						// Base Layer.Triple Attack 2		銃専用
		Gun_TripleAttack_3,						// Base Layer.Triple Attack 3		銃専用
		Gun_TripleAttack_4,						// Base Layer.Triple Attack 4		銃専用
		Gun_QuadAttack_1,						// Base Layer.Quad Attack 1			銃専用
		Gun_QuadAttack_2,						// Base Layer.Quad Attack 2			銃専用
		Gun_QuadAttack_3,						// Base Layer.Quad Attack 3			銃専用
		Gun_QuadAttack_4,						// Base Layer.Quad Attack 4			銃専用
		Gun_QuadAttack_5,						// Base Layer.Quad Attack 5			銃専用
		Gun_PentaAttack_1,						// Base Layer.Penta Attack 1		銃専用
		Gun_PentaAttack_2,						// Base Layer.Penta Attack 2		銃専用
		Gun_PentaAttack_3,						// Base Layer.Penta Attack 3		銃専用
		Gun_PentaAttack_4,						// Base Layer.Penta Attack 4		銃専用
		Gun_PentaAttack_5,						// Base Layer.Penta Attack 5		銃専用
		Gun_PentaAttack_6,						// Base Layer.Penta Attack 6		銃専用

		Ace_CardSpecial,						// Base Layer.action1_s				エース トランプ使用
		Ace_CardSpecialL,						// Base Layer.action1_l				エース トランプ使用(持続)

		Max
	}

	/// <summary>
	/// Registered in Awake through SetAnimationData. Each entry pairs an Animator state path with a
	/// second string that is empty for loop and follow-on states. Concentration_End points at the
	/// Idle state, so ending concentration means returning to Idle.
	/// </summary>
	private static readonly AnimationData[] AnimationDataArray =
	{
		// Base Layer
		new AnimationData("Base Layer.Idle", "idle"),
		new AnimationData("Base Layer.Run", "run"),
		new AnimationData("Base Layer.Normal Attack", "attack"),
		new AnimationData("Base Layer.Normal Attack 2", "attack2"),
		new AnimationData("Base Layer.Normal Attack 3", "attack3"),
		new AnimationData("Base Layer.Concentration Start", "concentrate start"),
		new AnimationData("Base Layer.Concentration Loop", string.Empty),
		new AnimationData("Base Layer.Idle", "concentrate end"),
		new AnimationData("Base Layer.Prepare Ability Start", "prepare ability"),
		new AnimationData("Base Layer.Prepare Ability Loop", string.Empty),
		new AnimationData("Base Layer.Invoke Ability", "invoke ability"),
		new AnimationData("Base Layer.Limit Break Start", "limit break start"),
		new AnimationData("Base Layer.Limit Break Loop", string.Empty),
		new AnimationData("Base Layer.Limit Break End", "limit break end"),
		new AnimationData("Base Layer.Breaking Attack", "breaking attack"),
		new AnimationData("Base Layer.Guard Start", "guard start"),
		new AnimationData("Base Layer.Guard Loop", string.Empty),
		new AnimationData("Base Layer.Guard End", "guard end"),
		new AnimationData("Base Layer.Back Step", "backstep"),
		new AnimationData("Base Layer.Damaged", "damaged"),
		new AnimationData("Base Layer.Knocked Down Start", "knocked down start"),
		new AnimationData("Base Layer.Knocked Down Loop", string.Empty),
		new AnimationData("Base Layer.Knocked Down End", "knocked down end"),
		new AnimationData("Base Layer.Die", "die"),
		new AnimationData("Base Layer.Dead", string.Empty),
		new AnimationData("Base Layer.Win", "win"),
		new AnimationData("Base Layer.Revive", "revive"),
		new AnimationData("Base Layer.Avoid Start", "avoid"),
		new AnimationData("Base Layer.Avoid End", string.Empty),
		new AnimationData("Base Layer.Appear Run", "appear run"),
		new AnimationData("Base Layer.Appear", "appear"),
		new AnimationData("Base Layer.Disappear Run", "disappear run"),
		new AnimationData("Base Layer.Double Attack 1", "double attack"),
		new AnimationData("Base Layer.Double Attack 2", string.Empty),
		new AnimationData("Base Layer.Triple Attack 1", "triple attack"),
		new AnimationData("Base Layer.Triple Attack 2", string.Empty),
		new AnimationData("Base Layer.Triple Attack 3", string.Empty),
		new AnimationData("Base Layer.Quad Attack 1", "quad attack"),
		new AnimationData("Base Layer.Quad Attack 2", string.Empty),
		new AnimationData("Base Layer.Quad Attack 3", string.Empty),
		new AnimationData("Base Layer.Penta Attack 1", "penta attack"),
		new AnimationData("Base Layer.Penta Attack 2", string.Empty),
		new AnimationData("Base Layer.Penta Attack 3", string.Empty),
		new AnimationData("Base Layer.Penta Attack 4", string.Empty),
		new AnimationData("Base Layer.Skewer", "skewer"),
		new AnimationData("Base Layer.Double Attack 1", "double attack"),					// Spear_DoubleAttack_1
		new AnimationData("Base Layer.Double Attack 2", string.Empty),						// Spear_DoubleAttack_2
		new AnimationData("Base Layer.Triple Attack 1", "triple attack"),					// Spear_TripleAttack_1
		new AnimationData("Base Layer.Triple Attack 2", string.Empty),						// Spear_TripleAttack_2
		new AnimationData("Base Layer.Triple Attack 3", string.Empty),						// Spear_TripleAttack_3
		new AnimationData("Base Layer.Quad Attack 1", "quad attack"),						// Spear_QuadAttack_1
		new AnimationData("Base Layer.Quad Attack 2", string.Empty),						// Spear_QuadAttack_2
		new AnimationData("Base Layer.Quad Attack 3", string.Empty),						// Spear_QuadAttack_3
		new AnimationData("Base Layer.Quad Attack 4", string.Empty),						// Spear_QuadAttack_4
		new AnimationData("Base Layer.Penta Attack 1", "penta attack"),						// Spear_PentaAttack_1
		new AnimationData("Base Layer.Penta Attack 2", string.Empty),						// Spear_PentaAttack_2
		new AnimationData("Base Layer.Penta Attack 3", string.Empty),						// Spear_PentaAttack_3
		new AnimationData("Base Layer.Penta Attack 4", string.Empty),						// Spear_PentaAttack_4
		new AnimationData("Base Layer.Penta Attack 5", string.Empty),						// Spear_PentaAttack_5

		new AnimationData("Base Layer.Jump", "jump"),										// Spear_Jump
		new AnimationData("Base Layer.Hi Jump", "hi jump"),									// Spear_Hi_Jump

		new AnimationData("Base Layer.Wheel Start", "wheel start"),							// Spear_Wheel_Start
		new AnimationData("Base Layer.Wheel Loop", string.Empty),							// Spear_Wheel_Loop
		new AnimationData("Base Layer.Wheel Charge Loop", string.Empty),					// Spear_Wheel_Charge_Loop
		new AnimationData("Base Layer.Wheel End", "wheel end"),								// Spear_Wheel_End

		new AnimationData("Base Layer.Ability 1", "ability1"),								// Spear_Ability_1
		new AnimationData("Base Layer.Ability 2", "ability2"),								// Spear_Ability_2

		new AnimationData("Base Layer.Aim Start", "aim"),									// Gun_Aim_Start
		new AnimationData("Base Layer.Aim Loop", string.Empty),								// Gun_Aim_Loop
		new AnimationData("Base Layer.Shoot", "shoot"),										// Gun_Shoot
		new AnimationData("Base Layer.Shoot End", string.Empty),							// Gun_Shoot_End

		new AnimationData("Base Layer.Double Attack 1", "double attack"),					// Gun_DoubleAttack_1
		new AnimationData("Base Layer.Double Attack 2", string.Empty),						// Gun_DoubleAttack_2
		new AnimationData("Base Layer.Double Attack 3", string.Empty),						// Gun_DoubleAttack_3
		
		new AnimationData("Base Layer.Triple Attack 1", "triple attack"),					// Gun_TripleAttack_1
		new AnimationData("Base Layer.Triple Attack 2", string.Empty),						// Gun_TripleAttack_2
		new AnimationData("Base Layer.Triple Attack 3", string.Empty),						// Gun_TripleAttack_3
		new AnimationData("Base Layer.Triple Attack 4", string.Empty),						// Gun_TripleAttack_4
		
		new AnimationData("Base Layer.Quad Attack 1", "quad attack"),						// Gun_QuadAttack_1
		new AnimationData("Base Layer.Quad Attack 2", string.Empty),						// Gun_QuadAttack_2
		new AnimationData("Base Layer.Quad Attack 3", string.Empty),						// Gun_QuadAttack_3
		new AnimationData("Base Layer.Quad Attack 4", string.Empty),						// Gun_QuadAttack_4
		new AnimationData("Base Layer.Quad Attack 5", string.Empty),						// Gun_QuadAttack_5
		
		new AnimationData("Base Layer.Penta Attack 1", "penta attack"),						// Gun_PentaAttack_1
		new AnimationData("Base Layer.Penta Attack 2", string.Empty),						// Gun_PentaAttack_2
		new AnimationData("Base Layer.Penta Attack 3", string.Empty),						// Gun_PentaAttack_3
		new AnimationData("Base Layer.Penta Attack 4", string.Empty),						// Gun_PentaAttack_4
		new AnimationData("Base Layer.Penta Attack 5", string.Empty),						// Gun_PentaAttack_5
		new AnimationData("Base Layer.Penta Attack 6", string.Empty),						// Gun_PentaAttack_6

		new AnimationData("Base Layer.action1_s", "special"),								// Ace_CardSpecial
		new AnimationData("Base Layer.action1_l", string.Empty),							// Ace_CardSpecialL
	};

	/// <summary>
	/// Registers the animation table before Start and before any animation request can be made.
	/// </summary>
	internal override void Awake()
	{
		base.Awake();
		SetAnimationData(AnimationDataArray);
	}

	// Use this for initialization
	internal void	Start () {
		// キャラクタコントローラーへの参照取得
		charaController = gameObject.GetComponent<CharacterController>();
		// Enabled for setup only. MoveByCharaController later enables it just around each Move
		// call and disables it afterwards.
		charaController.enabled = true;
		
		// Caches scene singletons and the TargetSight. abilityManager replaces whatever the
		// inspector held.
		missionCamera = MissionCamera.Instance;
		targetSight = FindObjectOfType(typeof(TargetSight)) as TargetSight;
		abilityManager = AbilityManager.Instance;
		
		// The backing state already starts at Idle and SetState returns early on an unchanged
		// state, so this applies no entry side effects.
		SetState(PlayerState.Idle);
		damageEffectRadius = 0.3f; // 0.2の場合3キャラ分もタッチできない
		hitTimer = 0;

		// SetAI may leave aiController null when RAIN removal is off or no role matches; Update
		// then retries it every frame.
		alreadyDeadStatus = false;
		SetAI();
	}

	/// <summary>
	/// Shared by all instances. SetAI refreshes it from the BATTLE_RAIN_REMOVE_ENABLE constant
	/// unless the debug setting holds a positive value.
	/// </summary>
	internal static bool IsEnableRAINRemove = false;

	// Update is called once per frame
	internal override void Update()
	{
		base.Update();
		
		// AI更新
		if (aiController != null)
		{
			// The AI ticks before the animation hook, voice and win handling, and the root-motion
			// movement below in the same frame.
			aiController.Update(Time.deltaTime);
		}
		else
		{
			SetAI();
		}

		// Subclass hook, empty in this class.
		AnimationController();
		// ピンチ時のセリフ表示
		ShowCheckPinchDialogue();
		ControlPlayVoice();
		ControlWinAnimation();
		
		// animationはそのままで、actualな位置は既に求まっているので、そちらに従う
		if (!MissionController.Instance.raidMission) {
			// In battle, animation speed is the slow multiplier times the haste multiplier times
			// MotionSpeed (for example 0.5 × 1.5 × 1 = 0.75), and root motion goes through the
			// collision-aware mover. Outside battle only MotionSpeed applies and plain Move is
			// used. Raid missions skip all of this movement and turning.
			if (MissionController.Instance.inBattle) {
				// バトル中攻撃速度とmotionSpeedを加味して、移動する
				SetAnimationSpeed((attribute.GetSlowSpeed()*attribute.GetHasteSpeed())*MotionSpeed);
				
				MoveByCharaController( GetAnimationDeltaPosition() );
			} else {
				SetAnimationSpeed(MotionSpeed);
				Move(GetAnimationDeltaPosition());
			}
			
			Turn(GetAnimationDeltaRotation());
			// During the win clip, pitch and roll are forced to zero so root rotation cannot tilt
			// the character.
			if (isPlayingWinAnimation()) {
				Vector3 rot = EulerAngles;
				if (rot.x != 0 || rot.z != 0) {
					rot.x = rot.z = 0;
					EulerAngles = rot;
				}
			}
		}
		
		// 回避が完全には終わっていないが、移動を終了する
		if (!IsDead() && state == PlayerState.Dodge) {
			// In Dodge, reaching Dodge_End moves to DodgeEndWait. If no dodge clip is playing at
			// all, the dodge is restarted through PlayDodgeAnimation.
			if (isPlayingDodgeAnimation()) {
				if (IsCurrentAnimation(Animation.Dodge_End))
					SetState(PlayerState.DodgeEndWait);
			} else {
				PlayDodgeAnimation();
			}
		}
		
	}

	// もろもろ制御してCharacterController.Moveを呼ぶ
	internal void	MoveByCharaController(Vector3 moveVector)
	{
		// Keeps this character outside the target's circle. The combined radius is both radii
		// minus 0.05, so two radii of 0.5 give 0.95. If the centres are closer than that, this
		// character is not running, and the target is not running or the overlap has lasted over 2
		// seconds, the move vector is replaced by a step toward the point 0.95 from the target
		// along the separating line, clamped inside the walls.
		if (this.targetEnemy != null && this.targetEnemy.charCollisionFlag && state != PlayerState.DisappearRun) {
			float selfRadius = GetModelRadius();
			float otherRadius = targetEnemy.GetModelRadius();
			float adjust = -0.05f;
			float combinedRadius = selfRadius + otherRadius + adjust;
			Vector3 selfToOther = Position - targetEnemy.Position;
			if (selfToOther.magnitude < combinedRadius) {
				if (isPlayingRunAnimation() == false && (targetEnemy.isPlayingRunAnimation() == false || hitTimer > 2.0f)) {
					Vector3 newPos2 = selfToOther.normalized * combinedRadius + targetEnemy.Position;
					newPos2 = MissionController.Instance.GetPosInsideTheWalls(newPos2, false);
					moveVector = (newPos2 - Position) * Time.deltaTime;
				}
				else if (hitTimer < 1000.0f) {
					hitTimer += Time.deltaTime;
				}
			} else {
				hitTimer = 0;
			}
		}

		// 重なり回避
		if (this == MissionController.Instance.friendA || this == MissionController.Instance.friendB) {
			// アイドル、通常攻撃中は重なり回避
			if(isPlayingIdleAnimation() || isPlayingNormalAttackAnimation() || isPlayingWinAnimation()){
				
				// Friends also keep the same radius gap from the main player while idle, attacking
				// or winning. This correction is added to the move vector rather than replacing
				// it.
				float selfRadius = GetModelRadius();
				float otherRadius = MissionController.Instance.thePlayer.GetModelRadius();
				float adjust = -0.05f;
				float combinedRadius = selfRadius + otherRadius + adjust;
				Vector3 selfToOther = Position - MissionController.Instance.thePlayer.Position;
				if (selfToOther.magnitude < combinedRadius) {
					Vector3 newPos2 = selfToOther.normalized * combinedRadius + MissionController.Instance.thePlayer.Position;
					newPos2 = MissionController.Instance.GetPosInsideTheWalls(newPos2, false);
					moveVector += (newPos2 - Position) * Time.deltaTime;
				}
			}
		}
		// Separation between the two friends runs only when both exist and both have HP above 0.
		// Each friend offsets itself from the other one's position.
		if (this == MissionController.Instance.friendA || this == MissionController.Instance.friendB) {
			if (MissionController.Instance.IsExistFriendA() &&
			    MissionController.Instance.IsExistFriendB() &&
				MissionController.Instance.friendA.attribute.HP > 0 &&
				MissionController.Instance.friendB.attribute.HP > 0) {
				// アイドル、通常攻撃中は重なり回避
				if (isPlayingIdleAnimation() || isPlayingNormalAttackAnimation() || isPlayingWinAnimation()) {
					
					float selfRadius = MissionController.Instance.friendA.GetModelRadius();
					Vector3 otherPos;
					if (this == MissionController.Instance.friendA) {
						otherPos = MissionController.Instance.friendB.Position;
					} else {
						otherPos = MissionController.Instance.friendA.Position;
					}
					float otherRadius = MissionController.Instance.friendB.GetModelRadius();
					float adjust = -0.05f;
					float combinedRadius = selfRadius + otherRadius + adjust;
					Vector3 selfToOther = Position - otherPos;
					if (selfToOther.magnitude < combinedRadius) {
						Vector3 newPos2 = selfToOther.normalized * combinedRadius + otherPos;
						newPos2 = MissionController.Instance.GetPosInsideTheWalls(newPos2, false);
						moveVector += (newPos2 - Position) * Time.deltaTime;
					}
				}
			}
		}
		
		// A CharacterController only collides with enabled colliders, so the target's controller,
		// and for summoned NPCs the main player's controller, are switched on just for this Move
		// and off again afterwards. When the position is inside the walls, the wall trigger is set
		// false before the move and true after it.
		if (state != PlayerState.DisappearRun) {
			if (this.targetEnemy != null && this.targetEnemy.charCollisionFlag) {
				this.targetEnemy.charaController.enabled = true;
			}
			
			if (IsSummonedNpc()) {
				MissionController.Instance.thePlayer.charaController.enabled = true;
			}
			if (MissionController.Instance.IsPosInsideTheWalls(Position)) {
				MissionController.Instance.ChangeWallTrigger(false);
			}
		}
		
		// This character's own controller is enabled only for the duration of the Move call.
		charaController.enabled = true;
		charaController.Move(moveVector);
		charaController.enabled = false;
		
		
		if (state != PlayerState.DisappearRun) {
			if (MissionController.Instance.IsPosInsideTheWalls(Position)) {
				MissionController.Instance.ChangeWallTrigger(true);
			}
			
			if (IsSummonedNpc()) {
				MissionController.Instance.thePlayer.charaController.enabled = false;
			}
			
			if (this.targetEnemy != null && this.targetEnemy.charCollisionFlag) {
				this.targetEnemy.charaController.enabled = false;
			}
		}
		

		// プレイヤーはy座標が強制的に0
		Vector3 tempVec = transform.position;
		tempVec.y = 0;
		transform.position = tempVec;
	}
	
	internal override void  LateUpdate()
	{
		base.LateUpdate();
		
		// A character that has dropped below ground level is put back with SetGround after the
		// other updates.
		if (Position.y < 0.0f)
		{
			SetGround();
		}
	}

	internal override void OnDestroy()
	{
		// A summoned NPC removes itself from the mission's summoned list before teardown.
		if (IsSummonedNpc()) {
			MissionController.Instance.summonedNpcList.Remove(this);
		}
		
		magicEffectHand1 = null;
		magicEffectHand2 = null;
		magicEffectHand3 = null;
		magicEffectBodyAura = null;
		
		// The dialogue bubble is parented to the mission UI rather than to this object, so it is
		// destroyed explicitly here.
		if (dialogue != null) {
			MonoBehaviour.Destroy(dialogue.gameObject);
			dialogue = null;
		}
		
		if (targetMarker != null) {
			Destroy(targetMarker);
			targetMarker = null;
		}
		
		base.OnDestroy();
	}

	internal virtual void InitializeCharacter()
	{
		// Activates every Animator under the avatar controller. The one on the object named
		// "Avatar" becomes the main animator with the real event receiver; the others get a
		// DummyEventReceiver pointing back here. Without an "Avatar" child, eventReceiver stays
		// unset, so the flag helpers return 0 and the wait coroutines stop at once.
		if( avatarController != null ) {
			var animators = avatarController.GetComponentsInChildren<Animator>( true );
			foreach( var anim in animators ) {
				anim.gameObject.SetActive( true );
				if( anim.gameObject.name == "Avatar" ) {
					animator = anim;
					eventReceiver = anim.gameObject.AddComponent<AnimationEventReceiver>();
					eventReceiver.owner = this;
				}
				else {
					var dummyEvent = anim.gameObject.AddComponent<DummyEventReceiver>();
					dummyEvent.owner = this;
				}
			}
		}

		// Starts with a full attack delay; InitializeMission overwrites it later.
		timeAfterLastAttack = attribute.ATTACK_DELAY;
		// Effect prefabs are loaded from Resources by path, and a path that does not load leaves
		// null through the as cast.
		meleeHitEffectPrefab = Resources.Load("Mission/System/AbilityEffect/" + meleeHitEffectName) as GameObject;

		magicEffectHand1 = Resources.Load("Mission/System/AbilityEffect/common_effect/charge00") as GameObject;
		magicEffectHand2 = Resources.Load("Mission/System/AbilityEffect/common_effect/charge02") as GameObject;
		magicEffectHand3 = Resources.Load("Mission/System/AbilityEffect/common_effect/charge_up") as GameObject;
		magicEffectBodyAura = Resources.Load("Mission/System/AbilityEffect/common_effect/charge_aura00") as GameObject;
	}

	internal override void InitializeMission()
	{
		base.InitializeMission();
		cannotMove = false;
		// Reapplies the stored stance so the concentration buff and effects match it at mission
		// start.
		ChangeStance(combatStance);
		MissionController missionController = MissionController.Instance;
		// The main player starts with the full attack delay. With MISSION_START_FRIEND_LEAD_ENABLE
		// at 0, friends get a random 10–80% of the delay (0.2–1.6 for a delay of 2). Otherwise
		// they get the full delay minus a random amount up to MISSION_START_FRIEND_LEAD_TIME.
		if (missionController.thePlayer == this) {
			timeAfterLastAttack = attribute.GetAttackDelay();
		} else {
			GameConstantData gameConstantData = Database<GameConstantDatabase, GameConstantData>.Get("MISSION_START_FRIEND_LEAD_ENABLE");
			if (gameConstantData.IntValue == 0) {
				timeAfterLastAttack = UnityEngine.Random.Range(attribute.GetAttackDelay() * 0.1f, attribute.GetAttackDelay() * 0.8f);
			} else {
				timeAfterLastAttack = attribute.GetAttackDelay() - UnityEngine.Random.Range(0f, Database<GameConstantDatabase, GameConstantData>.Get("MISSION_START_FRIEND_LEAD_TIME").FloatValue);
			}
		}
		ability.Reset();
		damageStatus = DAMAGE_STATUS.DAMAGE_STATUS_NONE;
		winStatus = WIN_STATUS.WIN_STATUS_NONE;
		attackedStatus = false;
		attackedAnimationStatus = false;
		breakingAttackedStatus = false;
		breakingAttackPushStatus = false;
		breakingAttackDodge = false;
		
		// Drops any delayed voice still pending from the previous mission.
		voiceDelayId = VoiceID.Nothing;
		voiceDelayTime = 0;
		
		// Dead characters re-enter in the die loop and living ones in Idle, both forced without
		// the request check.
		if (IsDead()) {
			SetState(PlayerState.Die);
			PlayAnimationForce((int)Animation.Die_Loop);
		} else {
			SetState(PlayerState.Idle);
			PlayAnimationForce((int)Animation.Idle);
		}
	}

	/// <summary>
	/// Includes renderers on inactive children.
	/// </summary>
	internal void SetupSkinnedMeshRenderer()
	{
		SkinnedMeshRenderer[] childrenRenderers;
		childrenRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		SetSkinnedMeshRenderer(childrenRenderers);
	}

	/// <summary>
	/// Job ID comes from the global raid status rather than from data, while job level comes from
	/// data. The dialogue strings fill the slots that ShowDialogue reads.
	/// </summary>
	internal void CopyUserData(UserData data)
	{
		sexID = data.sex;
		voiceType = data.voice;
		attribute.LEVEL = data.level;
		RaidStatusData raidStatusData = GameManager.RaidStatusData.ReferenceValue;
		attribute.JOB_ID = raidStatusData.user_raid.job_id;
		attribute.JOB_LEVEL = data.job_level;
		dialogues[(int)dialogueDefine.Start] = data.mission_start_text;
		dialogues[(int)dialogueDefine.FriendDead] = data.mission_praise_text;
		dialogues[(int)dialogueDefine.Thanks] = data.mission_encouragement_text;
		dialogues[(int)dialogueDefine.Pinch] = data.mission_pinch_text;
		dialogues[(int)dialogueDefine.MissionEnd] = data.mission_end_text;
		dialogues[(int)dialogueDefine.ThanksForHelp] = data.thanks_text;
	}

	/// <summary>
	/// Same mapping as CopyUserData, but job ID and level are passed in by the caller.
	/// </summary>
	internal void CopyUserProfileData(UserProfileData data, Job jobId, int jobLevel)
	{
		sexID = data.sex;
		voiceType = data.voice;
		attribute.LEVEL = data.level;
		attribute.JOB_ID = jobId;
		attribute.JOB_LEVEL = jobLevel;
		dialogues[(int)dialogueDefine.Start] = data.mission_start_text;
		dialogues[(int)dialogueDefine.FriendDead] = data.mission_praise_text;
		dialogues[(int)dialogueDefine.Thanks] = data.mission_encouragement_text;
		dialogues[(int)dialogueDefine.Pinch] = data.mission_pinch_text;
		dialogues[(int)dialogueDefine.MissionEnd] = data.mission_end_text;
		dialogues[(int)dialogueDefine.ThanksForHelp] = data.thanks_text;
	}
	
	/// <summary>
	/// The tables and list are copied into new collections, so later changes to battleParams do not
	/// reach this character. A null source leaves the previous value in place.
	/// </summary>
	internal void ReflectBattleParameter(BattleParameterCharacter battleParams)
	{
		attribute.CopyUserData(battleParams);
		if (battleParams.specificEffectTargetEnemyAddTable != null) {
			specificEffectTargetEnemyAddTable = new Dictionary<int, int>(battleParams.specificEffectTargetEnemyAddTable);
		}
		if (battleParams.specificEffectTargetRaidBossAddTable != null) {
			specificEffectTargetRaidBossAddTable = new Dictionary<int, int>(battleParams.specificEffectTargetRaidBossAddTable);
		}
		if (battleParams.equipAttachAutoAbilityDataList != null) {
			ability.equipAttachAutoAbilityDataList = new List<BattleAbilityData>(battleParams.equipAttachAutoAbilityDataList);
		}
	}

	/// <summary>
	/// An Idle request is refused unless Run or PrepareAbility_Loop is current, so other clips
	/// finish first. Every other animation is allowed.
	/// </summary>
	protected override bool IsPlayEnableAnimation(int animId)
	{
		bool isPlayable = true;
		Animation anim = (Animation)animId;
		switch (anim) {
		case Animation.Idle:// アイドル中以外は、即時停止する
			if (!IsCurrentAnimation(Animation.Run) &&
				!IsCurrentAnimation(Animation.PrepareAbility_Loop)) {
					isPlayable = false;// アイドルに変えない
			}
			break;
		}
		return isPlayable;
	}

	internal void RequestPlayAnimation(Animation anim)
	{
		base.RequestPlayAnimation((int)anim);
	}

	internal void PlayAnimationForce(Animation anim)
	{
		base.PlayAnimationForce((int)anim);
	}

	/// <summary>
	/// Chooses the resting clip for the current condition: the die loop when dead, the
	/// concentration start in Concentration stance, and Idle otherwise.
	/// </summary>
	internal void RequestPlayIdleAnimation()
	{
		if (IsDead()) {
			RequestPlayAnimation(Animation.Die_Loop);
		}
		else if (combatStance == CombatStance.Concentration) {
			RequestPlayAnimation(Animation.Concentration_Start);
		}
		else {
			RequestPlayAnimation(Animation.Idle);
		}
	}

	/// <summary>
	/// Bypasses the request system and plays the die loop state by name on whichever animation
	/// driver is present.
	/// </summary>
	internal void PlayDieLoopAnimationForce()
	{
		if (avatarController != null) {
			avatarController.Play(AnimationDataArray[(int)Animation.Die_Loop].stateInfoName);
		}
		else {
			animator.Play(AnimationDataArray[(int)Animation.Die_Loop].stateInfoName);
		}
	}

	internal bool IsCurrentAnimation(Animation anim, bool requestCheck = true) {
		return IsCurrentAnimation((int)anim, requestCheck);
	}

	/// <summary>
	/// Per-frame hook called from Update, empty in this class.
	/// </summary>
	internal virtual void AnimationController() { }

	/// <summary>
	/// The stance is stored before either branch runs, so later calls to RequestPlayIdleAnimation
	/// see the new stance.
	/// </summary>
	internal void ChangeStance(CombatStance stance)
	{
		bool isPlay = true;//Motion再生いる？
		bool isBuffStart = true; // 集中Buff開始/終了いる？
		// Motion changes happen only in battle. During the win sequence neither the motion nor the
		// concentration effect starts, but the buff handling below still runs.
		if (!MissionController.Instance.inBattle) {
			// バトル中じゃない
			isPlay = false;
		}
		if (winStatus != WIN_STATUS.WIN_STATUS_NONE) {
			// 勝利アニメ中
			isPlay = false;
			isBuffStart = false;
		}
		
		BreakingSightManager breakSightMgr = BreakingSightManager.Instance;
		
		combatStance = stance;
		if (stance == CombatStance.Concentration) {
			// For the main player, entering concentration hides and destroys all break sights and
			// flags the sight manager.
			if (MissionController.Instance.thePlayer == this) {
				breakSightMgr.HideAllBreakingSigths();
				breakSightMgr.DestroyAllBreakingSight();
				breakSightMgr.isPlayerConcentration = true;
			}
			if (IsDead() == false) {
				if (isPlay && isPlayingIdleAnimation()) {
					RequestPlayAnimation(Animation.Concentration_Start);
				}
				if (isBuffStart == true) {
					StartConcentrationEffect();
				}
				// The buff is attached only if it is not already active, so repeated calls do not
				// stack it.
				if (IsEnableBuff(BattleBuffType.Concentration) == false) {
					// 集中Buff追加
					AttachBuff(BattleBuffType.Concentration, 0, 0.0f);
				}
			}
		}
		else {
			if (MissionController.Instance.thePlayer == this) {
				breakSightMgr.isPlayerConcentration = false;
			}
			// Leaving concentration asks an active buff to end instead of removing it directly,
			// then clears all three magic effects.
			if (IsEnableBuff(BattleBuffType.Concentration)) {
				// 強制的に不調
				Concentration concentration = GetEnableBuff(BattleBuffType.Concentration) as Concentration;
				concentration.ForceEndRequest();
			}
			if (isPlay && isPlayingConcentrationAnimation()) {
				RequestPlayAnimation(Animation.Concentration_End);
			}
			DestroyMagicEffects();
		}
	}

	internal override void	PlayAttackSE()
	{
	}

	/// <summary>
	/// Performs one auto attack against targetEnemy, which must be non-null. A hit, back attack or
	/// crit then applies each enabled on-hit debuff (poison, blind, paralyze, silence, slow)
	/// through the slotted auto ability with the matching ID. An enabled buff with no matching
	/// slotted ability applies nothing.
	/// </summary>
	internal virtual void AutoAttacking() {
		// 麻痺の確率不調判定
		if (IsEnableDebuff(BattleDebuffType.Paralyze)) {
			Paralyze paralyze = GetEnableDebuff(BattleDebuffType.Paralyze) as Paralyze;
			// A paralysis roll that succeeds cancels the attack before attackedStatus is set, so
			// ResetAttackStatus will not zero the timer for it.
			if (paralyze.IsTemporarilyParalyze(true)) {// 発動後の武器攻撃がキャンセルされる
				paralyze.TemporarilyParalyze();
				return;
			}
		}
		
		attackedStatus = true;
		
		Damage.AttackResult result = Damage.MeleeAttackDamage(attribute, targetEnemy.attribute, 0f);
		// The crit effect is shown only for the main player.
		if (result == Damage.AttackResult.Crit) {
			if (MissionController.Instance.thePlayer == this) {
				abilityManager.ShowCriticalHitEffect();
			}
		}
		if (result == Damage.AttackResult.Hit || result == Damage.AttackResult.BackAttack || result == Damage.AttackResult.Crit) {
			BattleDebuffType debuffType = BattleDebuffType.None;
			if (IsEnableBuff(BattleBuffType.PoisonAttack)) {
				// 毒耐性の攻撃付与
				debuffType = BattleDebuffType.Poison;
				AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(
					AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target, debuffType);
				effectParam.effectPos = targetEnemy.targetPos;
				Ability ability = null;
				foreach (Ability currAbility in this.ability.autoAbilitySlot) {
					// IDs 6601 to 6605 pair in order with the poison, blind, paralyze, silence and
					// slow blocks.
					if (currAbility.abilityID == 6601) {// 毒耐性
						ability = currAbility;
						break;
					}
				}
				if (ability != null) {
					AbilityEffect.DebuffAttach(ability, attribute.thisCharacter, targetEnemy.attribute.thisCharacter, effectParam.debuffType);
				}
			}
			if (IsEnableBuff(BattleBuffType.BlindAttack)) {
				// 暗闇耐性の攻撃付与
				debuffType = BattleDebuffType.Blind;
				AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(
					AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target, debuffType);
				effectParam.effectPos = targetEnemy.targetPos;
				Ability ability = null;
				foreach (Ability currAbility in this.ability.autoAbilitySlot) {
					if (currAbility.abilityID == 6602) {// 暗闇耐性
						ability = currAbility;
						break;
					}
				}
				if (ability != null) {
					AbilityEffect.DebuffAttach(ability, attribute.thisCharacter, targetEnemy.attribute.thisCharacter, effectParam.debuffType);
				}
			}
			if (IsEnableBuff(BattleBuffType.ParalyzeAttack)) {
				// 麻痺耐性の攻撃付与
				debuffType = BattleDebuffType.Paralyze;
				AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(
					AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target, debuffType);
				effectParam.effectPos = targetEnemy.targetPos;
				Ability ability = null;
				foreach (Ability currAbility in this.ability.autoAbilitySlot) {
					if (currAbility.abilityID == 6603) {// 麻痺耐性
						ability = currAbility;
						break;
					}
				}
				if (ability != null) {
					AbilityEffect.DebuffAttach(ability, attribute.thisCharacter, targetEnemy.attribute.thisCharacter, effectParam.debuffType);
				}
			}
			if (IsEnableBuff(BattleBuffType.SilenceAttack)) {
				// 沈黙耐性の攻撃付与
				debuffType = BattleDebuffType.Silence;
				AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(
					AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target, debuffType);
				effectParam.effectPos = targetEnemy.targetPos;
				Ability ability = null;
				foreach (Ability currAbility in this.ability.autoAbilitySlot) {
					if (currAbility.abilityID == 6604) {// 沈黙耐性
						ability = currAbility;
						break;
					}
				}
				if (ability != null) {
					AbilityEffect.DebuffAttach(ability, attribute.thisCharacter, targetEnemy.attribute.thisCharacter, effectParam.debuffType);
				}
			}
			if (IsEnableBuff(BattleBuffType.SlowAttack)) {
				// 減速耐性の攻撃付与
				debuffType = BattleDebuffType.Slow;
				AbilityEffect.EffectParam effectParam = new AbilityEffect.EffectParam(
					AbilityEffect.EffectType.None, AbilityEffect.SubEffectType.BuffAttach, AbilityEffect.EffectTargetType.Target, debuffType);
				effectParam.effectPos = targetEnemy.targetPos;
				Ability ability = null;
				foreach (Ability currAbility in this.ability.autoAbilitySlot) {
					if (currAbility.abilityID == 6605) {// 減速耐性
						ability = currAbility;
						break;
					}
				}
				if (ability != null) {
					AbilityEffect.DebuffAttach(ability, attribute.thisCharacter, targetEnemy.attribute.thisCharacter, effectParam.debuffType);
				}
			}
		}
	}

	internal void KillTheEnemy() {
	}

	/// <summary>
	/// For the main player, moves the target marker and, when the target actually changes, shows
	/// the ability sight, highlights the best chain, clears attack status and enters
	/// ChangingTarget. Tapping the current target only reshows the sight. Other characters just
	/// store the new target.
	/// </summary>
	public void	ChangeTarget(EnemyCommonData newTarget, bool tapped = false)
	{
		MissionController missionController = MissionController.Instance;
		if (missionController.thePlayer == this) {
			// 旧ターゲットマーカー非表示
			if (targetEnemy != null)
				targetEnemy.SetTargeted(false);
			
			// 新ターゲットマーカー表示
			if (newTarget != null)
				newTarget.SetTargeted(true);

			// Compared before targetEnemy is assigned at the end of the method, so this detects a
			// real change.
			if (targetEnemy != newTarget) {
				abilityManager.StartCoroutine(abilityManager.ShowAbiltyTargetSight(newTarget, false));
				
				// 次のアビリの位置を変える
				abilityManager.HighlightBestChain(newTarget);
				
				ResetAttackStatus();
				SetState(PlayerState.ChangingTarget);
			}
			else if (tapped) {
				abilityManager.StartCoroutine(abilityManager.ShowAbiltyTargetSight(newTarget, true));
			}

			// The camera gets true only when the target is unchanged and non-null.
			if (targetEnemy == newTarget && newTarget != null)
				MissionCamera.Instance.ChangeTarget(true, tapped);
			else
				MissionCamera.Instance.ChangeTarget(false, tapped);
		}

		targetEnemy = newTarget;
	}

	/// <summary>
	/// Returns true unless the character is in a break attack, limit break, ability charge or
	/// death. Using or cancelling an ability blocks only when checkUseAbiilty is set.
	/// </summary>
	public bool isUseSpecialAttack(bool useBreakingAttack, bool checkUseAbiilty) {
		bool isNext = true;

		// ブレイク中
		if (state == PlayerState.BreakingAttack) {
			isNext = false;
		}
		// リミットブレイク中 溜め中 死亡中
		if (state == PlayerState.LimitBreak ||
		    state == PlayerState.PrepareAbility ||
		    state == PlayerState.Die) {
			isNext = false;
		}
		// アビリティ発動中
		if (state == PlayerState.UseAbility || state == PlayerState.CancelAbility) {
			if (checkUseAbiilty) {
				isNext = false;
			}
		}

		return isNext;
	}

	/// <summary>
	/// Sets both attack flags. With isBattleRefine on and a weapon other than the magical gun,
	/// picks at random between the two normal attack motions that differ from preMotionNumber;
	/// after motion 2, for example, it plays NormalAttack or NormalAttack3. The int Range(0, 2)
	/// yields only 0 or 1.
	/// </summary>
	internal virtual void	AttackAnimation()
	{
		attackAnimationPlayed = true;
		attackedAnimationStatus = true;
		
		if (isBattleRefine) {
			int weaponMotionNum = 1;
			if (attribute.weaponCategory != WeaponCategory.MagicalGun) {
				int rndNum = UnityEngine.Random.Range(0, 2);
				if (rndNum >= 0 && rndNum < 2) {
					if (preMotionNumber == 1) {
						if (rndNum == 0) {
							PlayAnimationForce(Animation.NormalAttack2);
							preMotionNumber = 2;
						} else if (rndNum == 1) {
							PlayAnimationForce(Animation.NormalAttack3);
							preMotionNumber = 3;
						}
					} else if (preMotionNumber == 2) {
						if (rndNum == 0) {
							PlayAnimationForce(Animation.NormalAttack);
							preMotionNumber = 1;
						} else if (rndNum == 1) {
							PlayAnimationForce(Animation.NormalAttack3);
							preMotionNumber = 3;
						}
					} else {
						if (rndNum == 0) {
							PlayAnimationForce(Animation.NormalAttack);
							preMotionNumber = 1;
						} else if (rndNum == 1) {
							PlayAnimationForce(Animation.NormalAttack2);
							preMotionNumber = 2;
						}
					}
				}
			}
		} else {
			PlayAnimationForce(Animation.NormalAttack);
		}
	}

	internal virtual void AutoAttackAnimation() { }

	internal void ReturnToIdleAnimation() {
		RequestPlayAnimation(Animation.Idle);
	}

	internal virtual void PlayReviveAnimation() {
		PlayAnimationForce(Animation.Revive);
	}

	/// <summary>
	/// During the first 15 frames of the break attack clip, and in any dodge state, the flinch is
	/// ignored. In raids a flinch is only requested while auto-attacking within the attack delay,
	/// and a down shows the same Damage clip. In missions a hit or down cancels ability and attack,
	/// returns to Idle and forces Damage, while REVIVE plays the revive clip.
	/// </summary>
	internal override void PlayDamageAnimation() {
		// ブレイク攻撃アニメ中は被弾キャンセル
		if (state == PlayerState.BreakingAttack) {
			if (IsCurrentAnimation(Animation.BreakingAttack) && !IsPassedCurrentAnimationFrame(15)) {
				return;
			}
		}
		if (state == PlayerState.ReadyDodge || state == PlayerState.Dodge || state == PlayerState.DodgeEndWait) {
			return;
		}
		if (MissionController.Instance.raidMission) {
			// レイド
			// 連打中はのけぞらない
			if (state == PlayerState.AutoAttacking && timeAfterLastAttack < attribute.GetAttackDelay()) {
				switch (damageStatus) {
				case DAMAGE_STATUS.DAMAGE_STATUS_HIT:
					// のけぞりアニメ中に、自動攻撃毎の再生リクエストを出すと、のけぞりアニメが中断して
					// 透明になってしまう場合があるので、連打中はのけぞらないように対応した。
					PlayVoice(VoiceID.Damaged);
					RequestPlayAnimation(Animation.Damage);
					break;
				case DAMAGE_STATUS.DAMAGE_STATUS_DOWN:
					PlayVoice(VoiceID.BigDamaged);
					RequestPlayAnimation(Animation.Damage);// レイドではダウンアニメなし
					break;
				}
			}
		} else {
			// ミッション
			switch (damageStatus) {
			case DAMAGE_STATUS.DAMAGE_STATUS_HIT:
				PlayVoice(VoiceID.Damaged);
				ResetAbilityStatus();
				ResetAttackStatus();
				SetState(PlayerState.Idle);
				PlayAnimationForce(Animation.Damage);
				break;
			case DAMAGE_STATUS.DAMAGE_STATUS_DOWN:
				PlayVoice(VoiceID.BigDamaged);
				ResetAbilityStatus();
				ResetAttackStatus();
				SetState(PlayerState.Idle);
				PlayAnimationForce(Animation.Damage);
				break;  // 暫定
			case DAMAGE_STATUS.DAMAGE_STATUS_REVIVE:
				ResetAbilityStatus();
				ResetAttackStatus();
				PlayReviveAnimation();
				break;
			}
		}
	}

	/// <summary>
	/// Like a mission hit, but enters Paralyze instead of Idle.
	/// </summary>
	internal override void PlayParalyzeDamageAnimation() {
		PlayVoice(VoiceID.Damaged);
		ResetAbilityStatus();
		ResetAttackStatus();
		SetState(PlayerState.Paralyze);
		PlayAnimationForce(Animation.Damage);
	}

	/// <summary>
	/// Clears ability and attack state and zeroes the attack timer before entering Dodge; Update
	/// then watches for Dodge_End.
	/// </summary>
	internal override void PlayDodgeAnimation() {
		ResetAbilityStatus();
		ResetAttackStatus();
		timeAfterLastAttack = 0;
		SetState(PlayerState.Dodge);
		PlayAnimationForce(Animation.Dodge_Start);
	}

	/// <summary>
	/// Zeroes the timer only when an attack has been made since the last reset, so a second call
	/// does nothing.
	/// </summary>
	internal void	ResetAttackStatus()
	{
		if (attackedStatus) {
			timeAfterLastAttack = 0;
			attackedStatus = false;
		}
	}

	/// <summary>
	/// Cancels any ability in progress, frees movement and removes all three magic effects.
	/// </summary>
	internal void ResetAbilityStatus() {
		cannotMove = false;
		ability.Reset();
		DestroyMagicEffects();
	}

	/// <summary>
	/// Called every frame from Update. NONE waits for clearBattle, ends any guard buffs, and goes
	/// to END if dead or START otherwise. START waits until no damage or attack clip plays. WAIT
	/// counts down a random 0.1–0.5 before forcing Win. ANIMATION requests Idle once Win stops. END
	/// holds until InitializeMission or Revive sets NONE again.
	/// </summary>
	internal virtual void ControlWinAnimation()
	{
		switch (winStatus) {
		case WIN_STATUS.WIN_STATUS_NONE:
			MissionController missionController = MissionController.Instance;
			
			if (missionController.clearBattle) {
				// ガードバフ強制終了要求
				if (IsEnableBuff(BattleBuffType.Guard)) {// 暫定 レイド用
					Guard guard = GetEnableBuff(BattleBuffType.Guard) as Guard;
					guard.ForceEndRequest();
				}
				// ガードノーエフェクトバフ強制終了要求
				if (IsEnableBuff(BattleBuffType.GuardNoEffect)) {// 暫定 レイド用
					GuardNoEffect guardNoEffect = GetEnableBuff(BattleBuffType.GuardNoEffect) as GuardNoEffect;
					guardNoEffect.ForceEndRequest();
				}
				if (IsDead()) {
					winStatus = WIN_STATUS.WIN_STATUS_END;
				} else {
					winStatus = WIN_STATUS.WIN_STATUS_START;
				}
			}
			break;
		case WIN_STATUS.WIN_STATUS_START:
			if (!isPlayingDamageAnimation() && !isPlayingAttackAnimation()) {
				// 被弾と攻撃のアニメが同期しない限りはスッキリする
				winStatus = WIN_STATUS.WIN_STATUS_WAIT;
				winWaitTime = UnityEngine.Random.Range(0.1f, 0.5f);
			}
			break;
		case WIN_STATUS.WIN_STATUS_WAIT:
			winWaitTime -= Time.deltaTime;
			if (winWaitTime < 0.0f) {
				winStatus = WIN_STATUS.WIN_STATUS_ANIMATION;
				DestroyMagicEffects();
				PlayAnimationForce(Animation.Win);
			}
			break;
		case WIN_STATUS.WIN_STATUS_ANIMATION:
			if (!isPlayingWinAnimation()) {
				winStatus = WIN_STATUS.WIN_STATUS_END;
				ReturnToIdleAnimation();
			}
			break;
		case WIN_STATUS.WIN_STATUS_END:
			break;
		}
	}

	internal virtual void	PlayWinAnimation() {
		RequestPlayAnimation(Animation.Win);
	}

	internal override bool isPlayingIdleAnimation()
	{
		if (IsCurrentAnimation(Animation.Idle)) {
			return true;
		}
		return false;
	}

	internal bool isPlayingConcentrationAnimation()
	{
		if (IsCurrentAnimation(Animation.Concentration_Start) || IsCurrentAnimation(Animation.Concentration_Loop)) {
			return true;
		}
		return false;
	}

	internal bool isPlayingConcentrationStartEndAnimation()
	{
		if (IsCurrentAnimation(Animation.Concentration_Start) || IsCurrentAnimation(Animation.Concentration_End)) {
			return true;
		}
		return false;
	}

	internal override bool isPlayingNormalAttackAnimation()
	{
		if (IsCurrentAnimation(Animation.NormalAttack) ||
		    IsCurrentAnimation(Animation.NormalAttack2) ||
		    IsCurrentAnimation(Animation.NormalAttack3)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Unlike isPlayingNormalAttackAnimation, this includes BreakingAttack; ControlWinAnimation
	/// waits on it before starting the win.
	/// </summary>
	internal override bool isPlayingAttackAnimation()
	{
		if (IsCurrentAnimation(Animation.NormalAttack) ||
		    IsCurrentAnimation(Animation.NormalAttack2) ||
		    IsCurrentAnimation(Animation.NormalAttack3) ||
		    IsCurrentAnimation(Animation.BreakingAttack)) {
			return true;
		}
		return false;
	}

	internal override bool isPlayingBreakingAttackAnimation()
	{
		if (IsCurrentAnimation(Animation.BreakingAttack)) {
			return true;
		}
		return false;
	}

	internal override bool isPlayingDamageAnimation()
	{
		if (IsCurrentAnimation(Animation.Damage)) {
			return true;
		}
		return false;
	}

	internal override bool isPlayingWinAnimation()
	{
		if (IsCurrentAnimation(Animation.Win)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Reads layer 0 of the Animator by raw state name, bypassing the animation table, which has no
	/// entry for this state.
	/// </summary>
	internal bool isPlayingStartAnimation()
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Start")) {
			return true;
		}
		return false;
	}

	internal override bool isPlayingRunAnimation()
	{
		if (IsCurrentAnimation(Animation.Run)) {
			return true;
		}
		return false;
	}

	internal bool isPlayingAimingAnimation()
	{
		if (IsCurrentAnimation(Animation.Gun_Aim_Start) || IsCurrentAnimation(Animation.Gun_Aim_Loop)) {
			return true;
		}
		return false;
	}

	internal override bool isPlayingDieAnimation()
	{
		if (IsCurrentAnimation(Animation.Die_Start) || IsCurrentAnimation(Animation.Die_Loop)) {
			return true;
		}
		return false;
	}

	internal bool isPlayingReviveAnimation()
	{
		if (IsCurrentAnimation(Animation.Revive)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Covers both halves of the dodge; IsDodge narrows the invincible window within them.
	/// </summary>
	internal override bool isPlayingDodgeAnimation()
	{
		if (IsCurrentAnimation(Animation.Dodge_Start) || IsCurrentAnimation(Animation.Dodge_End)) {
			return true;
		}
		return false;
	}

	internal bool isPlayingTheAnimation(string name)
	{
		if (animator.GetCurrentAnimatorStateInfo(0).IsName(name)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The flag helpers forward to the event receiver and do nothing when there is none.
	/// </summary>
	internal void ResetAbilityFlagAll()
	{
		if (eventReceiver != null) {
			eventReceiver.ResetAbilityFlagAll();
		}
	}

	internal virtual void ResetAbilityFlag(int id)
	{
		if (eventReceiver != null) {
			eventReceiver.ResetAbilityFlag(id);
		}
	}

	internal virtual void SetAbilityFlag(int id)
	{
		if (eventReceiver != null) {
			eventReceiver.Ability(id);
		}
	}

	/// <summary>
	/// Reads the flag without consuming it and returns 0 with no receiver. IsAbilityTrigger and the
	/// wait coroutines decrement it instead.
	/// </summary>
	internal virtual int GetAbilityFlag(int id)
	{
		int result = 0;
		if (eventReceiver != null) {
			result = eventReceiver.abilityFlag[id];
		}
		return result;
	}

	/// <summary>
	/// The reaction is chosen from the damaging ability's reaction power: above the second
	/// resistance is a down, above the first is a hit, and anything else returns with no reaction.
	/// The status is stored only under normal guard and never over a pending revive; with no
	/// damaging ability it becomes NONE under normal guard. Raids play the reaction at once and
	/// clear it, while missions leave damageStatus set.
	/// </summary>
	internal override void Damaged()
	{
		DAMAGE_STATUS status = DAMAGE_STATUS.DAMAGE_STATUS_NONE;
		if (damagedAbility != null) {
			if (damagedAbility.damage_reaction_power > damage_reaction_resistance2) {
				status = DAMAGE_STATUS.DAMAGE_STATUS_DOWN;
			}
			else if (damagedAbility.damage_reaction_power > damage_reaction_resistance) {
				status = DAMAGE_STATUS.DAMAGE_STATUS_HIT;
			}
			else {
				return;// アニメーションしない
			}
		}
		if (damageStatus != DAMAGE_STATUS.DAMAGE_STATUS_REVIVE) {
			switch (guardStatus) {
			case GUARD_STATUS.GUARD_STATUS_NORMAL:// 通常
				damageStatus = status;
				break;
			case GUARD_STATUS.GUARD_STATUS_HARD:// 強靭化中
				break;
			case GUARD_STATUS.GUARD_STATUS_SUPER_HARD:// 強靭化中
				break;
			case GUARD_STATUS.GUARD_STATUS_INVINCIBLE_REVIVE:// 蘇生無敵
				break;
			case GUARD_STATUS.GUARD_STATUS_INVINCIBLE:// 無敵
				break;
			}
		}
		if (MissionController.Instance.raidMission) {
			this.PlayDamageAnimation();
			damageStatus = DAMAGE_STATUS.DAMAGE_STATUS_NONE;
		}
	}
	
	/// <summary>
	/// Invincible during Dodge_Start and during the first DODGE_END_ANIMATION_INVINCIBLE_FRAME_NUM
	/// frames of Dodge_End. It also returns true whenever a dodge has been requested during a break
	/// attack.
	/// </summary>
	internal override bool IsDodge()
	{
		bool result = false;
		if (isPlayingDodgeAnimation()) {
			if (IsCurrentAnimation(Animation.Dodge_Start) ||
			    (IsCurrentAnimation(Animation.Dodge_End) &&
				 !IsPassedCurrentAnimationFrame(Database<GameConstantDatabase, GameConstantData>.Get("DODGE_END_ANIMATION_INVINCIBLE_FRAME_NUM").IntValue))) {
				result = true;
			}
		}
		if (breakingAttackDodge) {
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Temporary paralysis can trigger only when the character is not jumping, invincible, dead or
	/// summoning, and only in Idle or AutoAttacking. With PARALYZE_PLAYER_ABILITY_BLOCK_ENABLE at
	/// 1, PrepareAbility also qualifies.
	/// </summary>
	internal override bool IsEnableTemporarilyParalyze()
	{
		bool result = true;
		if (IsJump() || IsInvincible() || IsDead()) {
			result = false;
		}
		if (Database<GameConstantDatabase, GameConstantData>.Get("PARALYZE_PLAYER_ABILITY_BLOCK_ENABLE").IntValue == 1) {
			if (state != PlayerState.Idle &&
			    state != PlayerState.AutoAttacking &&
			    state != PlayerState.PrepareAbility) {	// 溜め中も攻撃モーションがあるため(検証結果A)行動発動可能
				result = false;
			}
		} else {
			if (state != PlayerState.Idle &&
			    state != PlayerState.AutoAttacking) {
				result = false;
			}
		}
		if (IsSummoningNpc()) {
			result = false;
		}
		return result;
	}

	// 召喚準備も入れる
	internal bool IsSummoningNpc()
	{
		// True while charging or using an ability whose first sequence entry has category 8. The
		// sequence must have at least one entry when it is non-null.
		bool result = false;
		//召喚士コンボは特別とする
		if (state == PlayerState.PrepareAbility || state == PlayerState.UseAbility) {
			if (ability != null && ability.sequence != null && ability.sequence[0].categoryID == 8) {
				result = true;
			}
		}
		return result;
	}
	
	/// <summary>
	/// A dodge requested during a break attack is diverted: it only sets breakingAttackDodge and
	/// resets the ability's dodge, and the state stays BreakingAttack. Entering BreakingAttack
	/// resets the break flags. Entering it or any limit break or ability state clears attack status
	/// and sets super-hard guard.
	/// </summary>
	internal void SetState(PlayerState setPlayerState) {
		// Re-entering the current state does nothing, so entry effects run once per transition.
		if (state == setPlayerState) return;
		PlayerState currState = state;
		switch (currState) {
		case PlayerState.BreakingAttack:
			if (setPlayerState == PlayerState.ReadyDodge) {
				breakingAttackDodge = true;
				ability.ResetDodge();
				return;
			}
			break;
		}
		
		state = setPlayerState;
		switch (setPlayerState) {
		case PlayerState.BreakingAttack:
			breakingAttackPushStatus = true;
			breakingAttackedStatus = false;
			breakingAttackDodge = false;
			ResetAttackStatus();
			SetGuardStatus(GUARD_STATUS.GUARD_STATUS_SUPER_HARD);
			break;
		case PlayerState.LimitBreak:
		case PlayerState.PrepareAbility:
		case PlayerState.UseAbility:
			ResetAttackStatus();
			SetGuardStatus(GUARD_STATUS.GUARD_STATUS_SUPER_HARD);
			break;
		default:
			break;
		}
	}

	internal virtual IEnumerator ApplyDamageEffect(float wait, float moveBackRate, bool hitEffect ,bool hitCount)
	{
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(wait));
		
		if( targetEnemy != null ) {
		}
		
		yield return true;
	}

	// ダメージ演出の間、カメラをグレースケール・モーションブラーにする
	internal IEnumerator ApplyDamageEffect(float wait, float moveBackRate, bool gray, bool motBlur, bool hitEffect = true)
	{
		// Each camera effect is switched off after the inner wait only if this call switched it
		// on.
		MissionCamera cam = MissionCamera.Instance;
		if (cam != null && gray) { cam.GrayscaleEffectOnOff(true); }
		if (cam != null && motBlur) { cam.MotionBlurOnOff(true); }
		yield return StartCoroutine(ApplyDamageEffect(wait, moveBackRate, hitEffect, true));
		if (cam != null && gray) { cam.GrayscaleEffectOnOff(false); }
		if (cam != null && motBlur) { cam.MotionBlurOnOff(false); }
	}

	// 溜め
	internal IEnumerator PrepareAbility()
	{
		// Starts the charge clip and spawns the charge effects, then finishes after one step
		// without waiting for the clip.
		PlayAnimationForce(Animation.PrepareAbility_Start);
		StartMagicPrepareEffect();
		yield return true;
	}

	/// <summary>
	/// Creates the concentration effect in slot 1 only if the slot is empty and removes slots 2 and
	/// 3. An object already in slot 1 is kept, even one spawned by StartMagicPrepareEffect.
	/// </summary>
	internal void StartConcentrationEffect()
	{
		if (!IsDead()) {
			if (magicEffect1 == null) {
				GameObject charge = Resources.Load("Mission/System/AbilityEffect/common_effect/concentration_root_m") as GameObject;
				magicEffect1 = Utility.Instantiate(gameObject, charge, Vector3.zero, Quaternion.identity);
			}
			Destroy(magicEffect2);
			Destroy(magicEffect3);
		}
	}

	// Effect:魔法の発生
	internal void StartMagicPrepareEffect()
	{
		// Hand effects are attached under attackMagicLauncher and the aura under magicEffectBody.
		// Each slot is filled only when empty, so repeated calls do not duplicate effects.
		if (magicEffect1 == null) {
			magicEffect1 = Utility.Instantiate(attackMagicLauncher.gameObject, magicEffectHand1, Vector3.zero, Quaternion.identity);
		}
		if (magicEffect2 == null) {
			magicEffect2 = Utility.Instantiate(attackMagicLauncher.gameObject, magicEffectHand2, Vector3.zero, Quaternion.identity);
		}
		if (magicEffect3 == null) {
			magicEffect3 = Utility.Instantiate(magicEffectBody.gameObject, magicEffectBodyAura, Vector3.zero, Quaternion.identity);
			magicEffect3.transform.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// With no target the ability is cancelled. For categories other than 2, summoned NPCs first
	/// make sure the charge clip has reached its loop. Flag 0 is then reset, the invoke clip forced
	/// and the magic flag set; after 0.1 s and any transition, the coroutine waits for flag 0 or
	/// for the clip to end. Effects are then removed and the ability is invoked.
	/// </summary>
	internal virtual IEnumerator UseAbility()
	{
		// 起動した時に対象がいなくなるアビリティが大半のため、発動させない
		if (targetEnemy == null) {
			ability.Cancel();
			yield break;
		}

		if (ability.GetPreparedAbility().categoryID != 2) { // 召喚バトルではない
			
			//召喚士コンボは特別とする
			if (IsSummonedNpc()) {// 召喚キャラは、準備アニメを終えてから、発動アニメに移行する
				if (IsCurrentAnimation(Animation.PrepareAbility_Start) == false &&
				    IsCurrentAnimation(Animation.PrepareAbility_Loop) == false) {
						// 溜めが終わっていなければ、溜めをリクエスト
						PlayAnimationForce(Animation.PrepareAbility_Start);
						yield return new WaitForSeconds(0.1f);// リクエストの待ち時間 // 暫定
				}
				while (IsCurrentAnimation(Animation.PrepareAbility_Loop) == false) {
					yield return null;
				}
			}

			// Reset before the clip starts so that a flag left from an earlier invoke cannot end
			// the wait at once.
			ResetAbilityFlag(0);

			PlayAnimationForce(Animation.InvokeAbility);
			ability.magic = true;
			yield return new WaitForSeconds(0.1f);// リクエストの待ち時間 // 暫定
			// Waiting out the transition keeps WaitForAbilityTrigger from seeing the previous clip
			// and stopping early, since it stops once InvokeAbility is no longer current.
			while (animator.IsInTransition(0)) {
				yield return null;
			}
			yield return StartCoroutine(WaitForAbilityTrigger((int)Animation.InvokeAbility, 0));
		}
		
		DestroyMagicEffects();
		ability.Invoke();
		yield return true;
	}

	/// <summary>
	/// Removes all effects and goes straight back to AutoAttacking without any clip change.
	/// </summary>
	internal virtual IEnumerator CancelAbility()
	{
		// 魔法の停止
		Destroy(magicEffect1);
		Destroy(magicEffect2);
		Destroy(magicEffect3);
		SetState(PlayerState.AutoAttacking);
		yield return true;
	}

	internal void DestroyMagicEffects()
	{
		Destroy(magicEffect1);
		Destroy(magicEffect2);
		Destroy(magicEffect3);
	}

	/// <summary>
	/// Keeps slot 1, such as the concentration effect, while removing the charge effects.
	/// </summary>
	internal void DestroyMagicEffects2()
	{
		Destroy(magicEffect2);
		Destroy(magicEffect3);
	}
	
	/// <summary>
	/// Polls once per frame until the ability manager allows invocation.
	/// </summary>
	internal IEnumerator CanInvokeAbility()
	{
		while (!abilityManager.canInvoke) {
			yield return null;
		}
		yield return true;
	}

	/// <summary>
	/// Centre-to-centre distance. It returns 0 when there is no target, the same value as standing
	/// on top of the target.
	/// </summary>
	internal float GetDistanceToTarget() {
		float distance = 0.0f;
		if (targetEnemy != null) {
			distance = Vector3.Distance(targetEnemy.Position, Position);
		}
		return distance;
	}

	/// <summary>
	/// Switches the camera to ability mode and waits 0.8 through WaitForSecondsAndBoundByPause; the
	/// camera state is not changed back here.
	/// </summary>
	internal IEnumerator AbilityCamera() {
		missionCamera.currentState = MissionCamera.CameraState.Ability;
		missionCamera.StartAbilityCamera(this);
		yield return StartCoroutine(
			WaitForSecondsAndBoundByPause(0.8f));
		yield return true;
		
	}

	// 連続で自動動作する時のためのウエイトコルーチン
	internal IEnumerator EnableToMoveAutomatically(float waitTime) {
		// First waits while waitForAdditionalCommand holds, then waits waitTime through
		// GetRealTime, then frees movement and resumes auto attack.
		yield return StartCoroutine(DoesItWaitForAdditionalCommand());
		yield return StartCoroutine(GetRealTime.WaitForSecondsByRealTime(waitTime));
		cannotMove = false;
		SetState(PlayerState.AutoAttacking);
		yield return true;
	}

	internal IEnumerator DoesItWaitForAdditionalCommand() {
		while (waitForAdditionalCommand) {
			yield return null;
		}
		yield return true;
	}

	/// <summary>
	/// Creates the bubble on first use under the mission UI parent, typed Player for the main
	/// player and Friend otherwise. A line shows only if that slot's text is non-empty and the
	/// character is alive.
	/// </summary>
	internal void ShowDialogue(dialogueDefine type, float time)
	{
		if (dialogue == null)
		{
			dialogue = Instantiate(MissionController.Instance.dialogueInBattleSource, Vector3.zero, Quaternion.identity) as DialogueInBattle;
			dialogue.transform.parent = MissionController.Instance.uiParent;
			dialogue.transform.localScale = Vector3.one;
			dialogue.SetupPlayer(this, (MissionController.Instance.thePlayer == this) ? DialogueInBattle.Type.Player : DialogueInBattle.Type.Friend);
		}
		if (dialogue != null && dialogues[(int)type] != null && dialogues[(int)type] != string.Empty && !IsDead()) {
			dialogue.ShowDialoge(dialogues[(int)type], time);
		}
	}

	// 残りhpが少なくなったらピンチのセリフを出す
	private void ShowCheckPinchDialogue()
	{
		if (!isShowPinchDialogue) {
			// HP is divided by HP_MAX and compared with ShowPinchDialogueHpRatio; the Pinch line
			// then shows for 2.0.
			float hpRatio = attribute.HP / attribute.HP_MAX;
			if (hpRatio <= ShowPinchDialogueHpRatio) {
				ShowDialogue(PlayerCharacterOnMission.dialogueDefine.Pinch, 2.0f);
				isShowPinchDialogue = true;
			}
		}
	}

	/// <summary>
	/// Sets animation speed to 0 or back to 1 and toggles the AI. Resuming always sets speed 1, not
	/// whatever speed was set before.
	/// </summary>
	internal void	Pause(bool value)
	{
		if (avatarController != null) {
			avatarController.Speed = value ? 0 : 1;
		} else if (animator != null) {
			animator.speed = value ? 0 : 1;
		}
		SetAIEnabled(!value);
	}

	/// <summary>
	/// Resets abilities and all cooldowns, sets AutoAttacking, turns the AI on, reapplies the
	/// stance, resets attributes, clears flags, drops the target and all debuffs, and plays a heal
	/// sound. Raids play the revive clip directly. Missions set REVIVE damage status and revive
	/// invincibility, which PlayDamageAnimation turns into the revive clip.
	/// </summary>
	internal void Revive() {
		ability.Reset();
		// しれっとCD解放しています
		ability.ResetAllSlotCoolDown();
		SetState(PlayerState.AutoAttacking);
		SetAIEnabled(true);
		
		alreadyDeadStatus = false;
		cannotMove = false;
		ChangeStance(combatStance);
		attribute.Reset();
		winStatus = WIN_STATUS.WIN_STATUS_NONE;
		attackedStatus = false;
		attackedAnimationStatus = false;
		breakingAttackPushStatus = false;
		breakingAttackedStatus = false;
		breakingAttackDodge = false;
		// Runs after the state is set. For the main player with a previous target, the target
		// change therefore switches the state from AutoAttacking to ChangingTarget.
		ChangeTarget(null, false);
		
		DetachDebuff(BattleMultiDebuffType.DebuffAll);
		
		SoundUtility.PlaySE(gameObject, "COMBAT_CURAGA_HIT");
		
		if (MissionController.Instance.raidMission) {
			// レイド
			PlayReviveAnimation();
		} else {
			// ミッション
			damageStatus = DAMAGE_STATUS.DAMAGE_STATUS_REVIVE;
			SetGuardStatus(GUARD_STATUS.GUARD_STATUS_INVINCIBLE_REVIVE);
		}
	}

	/// <summary>
	/// Refreshes the RAIN-removal flag from game constants unless the nullable debug setting holds
	/// a positive value. When removal is on and no controller exists, disables the RAIN components
	/// and builds the mission or raid controller for this role: player, friend (raid other-NPC
	/// combat or job ability variants first) or summoned NPC. A character matching no role keeps a
	/// null controller, and Update calls this again each frame.
	/// </summary>
	internal void SetAI() {
		if (GameManager.DebugRAINRemoveSetting == null || GameManager.DebugRAINRemoveSetting.GetValueOrDefault(-1) <= 0) {
			PlayerCharacterOnMission.IsEnableRAINRemove = (Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_RAIN_REMOVE_ENABLE").IntValue == 1);
		}
		if ((aiController == null) && PlayerCharacterOnMission.IsEnableRAINRemove) {
			base.GetComponent<RAINAgent>().enabled = false;
			base.GetComponent<AICharacterController>().enabled = false;
			
			if (IsPlayer()) {
				if (!MissionController.Instance.raidMission) {
					aiController = new MissionPlayerAIController(this);
				} else {
					aiController = new RaidPlayerAIController(this);
				}
			} else if (IsFriend()) {
				if (IsRaidOtherNpcComtat()) {
					aiController = new RaidOtherNpcCombatAIController(this);
				} else if (IsRaidOtherNpcJobAbility()) {
					aiController = new RaidOtherNpcJobAbilityAIController(this);
				} else if (!MissionController.Instance.raidMission) {
					aiController = new MissionFriendAIController(this);
				} else {
					aiController = new RaidFriendAIController(this);
				}
			} else if (IsSummonedNpc()) {
				if (!MissionController.Instance.raidMission) {
					aiController = new MissionSummonedNpcAIController(this);
				} else {
					aiController = new RaidSummonedNpcAIController(this);
				}
			}

			if (aiController != null) {
				aiController.Initialize();
			}
		}
	}

	/// <summary>
	/// Uses the custom controller when one exists; otherwise toggles the RAIN components directly.
	/// </summary>
	internal override void SetAIEnabled(bool enabled_flag) {
		if (base.gameObject != null) {
			if (aiController != null) {
				aiController.Enable = enabled_flag;
			} else {
				this.gameObject.GetComponent<AICharacterController>().enabled = enabled_flag;
				this.gameObject.GetComponent<RAINAgent>().enabled = enabled_flag;
			}
		}
	}

	// プレイヤーは少し大きめにターゲットにしやすくしている
	internal override float GetTargetDistanceExRadius() {
		// Gap between the two circles: centre distance minus both radii, clamped at 0. For
		// example, 3.0 apart with radii 0.5 and 1.0 gives 1.5. It returns 0 with no target.
		float distanceExRadius = 0;
		float selfRadius = GetModelRadius();
		if (targetEnemy != null) {
			selfRadius += targetEnemy.GetModelRadius();
			distanceExRadius = (Position - targetEnemy.Position).magnitude - selfRadius;
			if (distanceExRadius < 0) {
				distanceExRadius = 0; // これがないとバグる
			}
		}
		return distanceExRadius;
	}

	// キャラ別ボイス
	internal void PlayVoice(string keyName, bool isRandom)
	{
		// Avatars look up the voice by sex and voice type, picking at random when isRandom is set.
		// Other models replace every "PC" in the key with their name, so "PC_BATTLE_ENTRY" becomes
		// "ACE_BATTLE_ENTRY", and ignore isRandom. Summoned NPCs use the overload without a game
		// object; others use StopAndPlay on this object.
		if (modelType == ModelType.Avatar) {
			if (isRandom == false) {
				SoundUtility.PlayPcVoice(gameObject, keyName, sexID, voiceType);
			}
			else {
				SoundUtility.PlayRandomPcVoice(gameObject, keyName, sexID, voiceType);
			}
		} else {
			string modelName = string.Empty;
			switch (modelType) {
			case ModelType.Ace:		modelName = "ACE";		break;
			case ModelType.Deuce:	modelName = "DEUCE";	break;
			case ModelType.Trey:	modelName = "TREY";		break;
			case ModelType.Cater:	modelName = "CATER";	break;
			case ModelType.Cinque:	modelName = "CINQUE";	break;
			case ModelType.Sice:	modelName = "SICE";		break;
			case ModelType.Seven:	modelName = "SEVEN";	break;
			case ModelType.Eight:	modelName = "EIGHT";	break;
			case ModelType.Nine:	modelName = "NINE";		break;
			case ModelType.Jack:	modelName = "JACK";		break;
			case ModelType.Queen:	modelName = "QUEEN";	break;
			case ModelType.King:	modelName = "KING";		break;
			}
			keyName = keyName.Replace("PC", modelName);
			if (IsSummonedNpc() == false) {
				SoundUtility.PlayVoice(gameObject, keyName, SoundManager.PlayAudioMode.StopAndPlay);
			}
			else {
				SoundUtility.PlayVoice(keyName);// 厳密に止める必要ない
			}
		}
	}

	/// <summary>
	/// Counts the pending voice down each frame and plays it when the count reaches 0. Death or a
	/// non-positive remaining time drops it unplayed.
	/// </summary>
	internal void ControlPlayVoice()
	{
		if (voiceDelayId != VoiceID.Nothing) {
			if (voiceDelayTime > 0 && !IsDead()) {
				voiceDelayTime -= Time.deltaTime;
				if (voiceDelayTime <= 0) {
					playVoice(voiceDelayId);
					voiceDelayId = VoiceID.Nothing;
					voiceDelayTime = 0;
				}
			} else {
				voiceDelayId = VoiceID.Nothing;
				voiceDelayTime = 0;
			}
		}
	}

	/// <summary>
	/// A delay of zero or less plays the voice at once. Otherwise the voice is queued, replacing
	/// any voice already pending.
	/// </summary>
	internal void PlayVoice(VoiceID voiceId, float delayTime = 0)
	{
		if (delayTime <= 0) {
			playVoice(voiceId);
		} else {
			voiceDelayId = voiceId;
			voiceDelayTime = delayTime;
		}
	}

	/// <summary>
	/// Start and end IDs without Simple play companion keys for friendA and friendB and the plain
	/// key for anyone else. Attack, Guard and Dodge share one random key. Damaged plays only when
	/// Range(0, 3) returns 0, about one call in three.
	/// </summary>
	internal void playVoice(VoiceID voiceId)
	{
		switch (voiceId) {
		case VoiceID.MissionStart:
			PlayVoice("PC_BATTLE_MISSION_START_NORMAL", false);
			break;
		case VoiceID.MissionStartSimpleEasy:
			PlayVoice("PC_BATTLE_MISSION_START_EASY", false);
			break;
		case VoiceID.MissionStartSimpleNormal:
			PlayVoice("PC_BATTLE_MISSION_START_NORMAL", false);
			break;
		case VoiceID.MissionStartSimpleHard:
			PlayVoice("PC_BATTLE_MISSION_START_HARD", false);
			break;
		case VoiceID.MissionStartEasy:
			if (this == MissionController.Instance.friendA) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_START_EASY_01", false);
			} else if (this == MissionController.Instance.friendB) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_START_EASY_02", false);
			} else {
				PlayVoice("PC_BATTLE_MISSION_START_EASY", false);
			}
			break;
		case VoiceID.MissionStartNormal:
			if (this == MissionController.Instance.friendA) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_START_NORMAL_01", false);
			} else if (this == MissionController.Instance.friendB) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_START_NORMAL_02", false);
			} else {
				PlayVoice("PC_BATTLE_MISSION_START_NORMAL", false);
			}
			break;
		case VoiceID.MissionStartHard:
			if (this == MissionController.Instance.friendA) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_START_HARD_01", false);
			} else if (this == MissionController.Instance.friendB) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_START_HARD_02", false);
			} else {
				PlayVoice("PC_BATTLE_MISSION_START_HARD", false);
			}
			break;
			
		case VoiceID.MissionCompleted:
			PlayVoice("PC_BATTLE_MISSION_END_NORMAL", false);
			break;
		case VoiceID.MissionCompletedSimpleEasy:
			PlayVoice("PC_BATTLE_MISSION_END_EASY", false);
			break;
		case VoiceID.MissionCompletedSimpleNormal:
			PlayVoice("PC_BATTLE_MISSION_END_NORMAL", false);
			break;
		case VoiceID.MissionCompletedSimpleHard:
			PlayVoice("PC_BATTLE_MISSION_END_HARD", false);
			break;
		case VoiceID.MissionCompletedEasy:
			if (this == MissionController.Instance.friendA) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_END_EASY_01", false);
			} else if (this == MissionController.Instance.friendB) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_END_EASY_02", false);
			} else {
				PlayVoice("PC_BATTLE_MISSION_END_EASY", false);
			}
			break;
		case VoiceID.MissionCompletedNormal:
			if (this == MissionController.Instance.friendA) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_END_NORMAL_01", false);
			} else if (this == MissionController.Instance.friendB) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_END_NORMAL_02", false);
			} else {
				PlayVoice("PC_BATTLE_MISSION_END_NORMAL", false);
			}
			break;
		case VoiceID.MissionCompletedHard:
			if (this == MissionController.Instance.friendA) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_END_HARD_01", false);
			} else if (this == MissionController.Instance.friendB) {
				PlayVoice("PC__BATTLE_COMPANION_MISSION_END_HARD_02", false);
			} else {
				PlayVoice("PC_BATTLE_MISSION_END_HARD", false);
			}
			break;
			
		case VoiceID.Attack:
		case VoiceID.Guard:
		case VoiceID.Dodge:
			PlayVoice("PC_RAMDOM_BATTLE_SHAZAM", true);
			break;
		case VoiceID.Breaksight:
			PlayVoice("PC_RANDOM_BATTLE_SIGHT_ATTACK", true);
			break;
		case VoiceID.Killsight:
			PlayVoice("PC_BATTLE_SPECIALMOVE_KILLSIGHT", false);
			break;
		case VoiceID.AbilityComboStart:
			PlayVoice("PC_BATTLE_SPECIALMOVE_1", false);
			break;
		case VoiceID.AbilityHeal:
			PlayVoice("PC_ABILITY_RECOVERY", false);
			break;
			
		case VoiceID.Damaged:
			if (UnityEngine.Random.Range(0, 3) == 0) {
				PlayVoice("PC_RAMDOM_BATTLE_DAMAGE", true);
			}
			break;
		case VoiceID.BigDamaged:
			PlayVoice("PC_BATTLE_DAMAGE_2", false);
			break;
		case VoiceID.DieMyself:
			PlayVoice("PC_BATTLE_KNOCKOUT", false);
			break;
		case VoiceID.DieCompany:
			PlayVoice("PC_RAMDOM_BATTLE_KNOCKOUT_MEMBER", true);
			break;
			
		case VoiceID.SummonedEntry:
			PlayVoice("PC_BATTLE_ENTRY", false);
			break;
		case VoiceID.SummonedExit:
			PlayVoice("PC_BATTLE_EXIT", false);
			break;
		}
	}

	/// <summary>
	/// On the last mission level outside raids, the main player uses the Hard start and others use
	/// Hard or SimpleHard depending on a shared voice. Otherwise the main player picks SimpleEasy
	/// when sharing, or SimpleEasy or SimpleNormal at random. Others that share a voice use Easy
	/// when they match the main player's sex and voice type, or else Easy or Normal at random.
	/// Others with no shared voice use SimpleEasy or SimpleNormal. friendA and friendB are delayed
	/// by 0.7–0.9 and 0.5–0.6.
	/// </summary>
	internal void PlayStartVoice()
	{
		VoiceID playVoiceId = VoiceID.MissionStartSimpleNormal;
		
		// ボイスがかぶっている人間がいないかどうか
		int countsSameVoice = GetCountSameVoiceType();// 自分含めない
		
		// missionProgress is compared as zero-based: with missionLevels 3, progress 2 is the last
		// level.
		if ((MissionController.Instance.missionProgress == MissionController.Instance.missionLevels - 1) && !MissionController.Instance.raidMission) {
			// 最後のミッション
			if (this == MissionController.Instance.thePlayer) {
				playVoiceId = VoiceID.MissionStartHard;
			} else {
				if (countsSameVoice > 0) {
					playVoiceId = VoiceID.MissionStartHard;
				} else {
					playVoiceId = VoiceID.MissionStartSimpleHard;
				}
			}
		} else {
			if (this == MissionController.Instance.thePlayer) {
				// 一人目かつかぶっている声が誰かいる
				if (countsSameVoice > 0) {
					playVoiceId = VoiceID.MissionStartSimpleEasy;
				} else {
					// かぶっていなさそうなので、突き放さない
					int playRndNum = UnityEngine.Random.Range(0, 2);
					if (playRndNum == 0) {
						playVoiceId = VoiceID.MissionStartSimpleEasy;
					} else {
						playVoiceId = VoiceID.MissionStartSimpleNormal;
					}
				}
			} else {
				if (countsSameVoice > 0) {
					// 他に誰かいる時、音声がかぶっていたら
					if (sexID == MissionController.Instance.thePlayer.sexID &&
					    voiceType == MissionController.Instance.thePlayer.voiceType) {
						// どストレート
						playVoiceId = VoiceID.MissionStartEasy;
					} else {
						// かぶっていなさそうなので、突き放さない
						int playRndNum = UnityEngine.Random.Range(0, 2);
						if (playRndNum == 0) {
							playVoiceId = VoiceID.MissionStartEasy;
						} else {
							playVoiceId = VoiceID.MissionStartNormal;
						}
					}
				} else {
					// 一般パーティー
					int playRndNum = UnityEngine.Random.Range(0, 2);
					if (playRndNum == 0) {
						playVoiceId = VoiceID.MissionStartSimpleEasy;
					} else {
						playVoiceId = VoiceID.MissionStartSimpleNormal;
					}
				}
			}
		}
		
		// 途中参加キャラには、間をあける
		if (this == MissionController.Instance.friendA) {
			PlayVoice(playVoiceId, UnityEngine.Random.Range(0.7f, 0.9f));
		} else if (this == MissionController.Instance.friendB) {
			PlayVoice(playVoiceId, UnityEngine.Random.Range(0.5f, 0.6f));
		} else {
			PlayVoice(playVoiceId, 0);
		}
	}

	/// <summary>
	/// The tier comes from whole-party HP percentage: 66 and above is Easy, 33–65 is Normal, below
	/// 33 is Hard; 600 of 1000 gives 60, which is Normal. The Simple variant is used when nobody
	/// shares this voice, and the main player is never counted as sharing. friendA and friendB are
	/// delayed by 0.8–1.1 and 1.6–1.9.
	/// </summary>
	internal void PlayEndVoice()
	{
		VoiceID playVoiceId = VoiceID.MissionCompletedSimpleNormal;
		
		// ボイスがかぶっている人間がいないかどうか
		int countsSameVoice = 0;
		if (this != MissionController.Instance.thePlayer) {
			countsSameVoice = GetCountSameVoiceType();
		}
		
		int playMemberHpPercentage = GetPercentPartyHp();
		if (playMemberHpPercentage >= 66) {
			if (countsSameVoice == 0) {
				playVoiceId = VoiceID.MissionCompletedSimpleEasy;
			} else {
				playVoiceId = VoiceID.MissionCompletedEasy;
			}
		} else if (playMemberHpPercentage >= 33) {
			if (countsSameVoice == 0) {
				playVoiceId = VoiceID.MissionCompletedSimpleNormal;
			} else {
				playVoiceId = VoiceID.MissionCompletedNormal;
			}
		} else {
			if (countsSameVoice == 0) {
				playVoiceId = VoiceID.MissionCompletedSimpleHard;
			} else {
				playVoiceId = VoiceID.MissionCompletedHard;
			}
		}
		
		// 複数人いる場合は
		if (this == MissionController.Instance.friendA) {
			PlayVoice(playVoiceId, UnityEngine.Random.Range(0.8f, 1.1f));
		} else if (this == MissionController.Instance.friendB) {
			PlayVoice(playVoiceId, UnityEngine.Random.Range(1.6f, 1.9f));
		} else {
			PlayVoice(playVoiceId, 0);
		}
	}

	// 自分とかぶっているボイスタイプがいるかどうか
	internal int GetCountSameVoiceType()
	{
		// Scans every PlayerCharacterOnMission in the scene except this one for a matching voice
		// type and sex; each call searches the whole scene.
		int countsSameVoice = 0;
		PlayerCharacterOnMission[] players = FindObjectsOfType (typeof(PlayerCharacterOnMission)) as PlayerCharacterOnMission[];
		foreach (PlayerCharacterOnMission currThere in players) {
			if (this != currThere && voiceType == currThere.voiceType && sexID == currThere.sexID) {
				countsSameVoice = countsSameVoice + 1;
			}
		}
		return countsSameVoice;
	}
	// 友人全員HPの %
	internal int GetPercentPartyHp()
	{
		// Sums HP and max HP over every player character in the scene and truncates the
		// percentage, so 1450 of 2000 gives 72. It returns 0 when the summed maximum is 0.
		int currPercent = 0;
		float currHp = 0;
		float maxHp = 0;
		
		PlayerCharacterOnMission[] players = FindObjectsOfType (typeof(PlayerCharacterOnMission)) as PlayerCharacterOnMission[];
		foreach (PlayerCharacterOnMission currThere in players) {
			currHp += currThere.attribute.HP;
			maxHp += currThere.attribute.HP_MAX;
		}
		
		if (maxHp > 0) {
			currPercent = (int)(currHp * 100 / maxHp);
		}
		
		return currPercent;
	}

	/// <summary>
	/// Waits one frame at a time until flag triggerID is set or clip animationID stops being
	/// current. A negative animationID waits until the flag is set or the character dies. On exit
	/// it decrements the flag, whichever condition ended the wait.
	/// </summary>
	internal IEnumerator WaitForAbilityTrigger(int animationID, int triggerID)
	{
		if (eventReceiver == null || eventReceiver.abilityFlag == null) {
			yield break;
		}
		while (eventReceiver.abilityFlag[triggerID] == 0 && (((animationID < 0) && !IsDead()) || IsCurrentAnimation(animationID, true))) {
			yield return null;
		}
		eventReceiver.DecrementAbilityFlag(triggerID);
		yield return true;
	}

	// 現在の animationID 中に triggerID を処理して、真偽値を返す
	internal bool IsAbilityTrigger(int animationID, int triggerID)
	{
		// Non-blocking check. Returns false while the flag is unset and the clip is still current
		// or animationID is negative. Otherwise it decrements the flag and returns true, including
		// when the clip ended without the flag being set.
		if (eventReceiver == null || eventReceiver.abilityFlag == null) {
			return false;
		}
		if (eventReceiver.abilityFlag[triggerID] == 0) {
			if ((animationID < 0) || IsCurrentAnimation(animationID, true)) {
				return false;
			}
		}
		eventReceiver.DecrementAbilityFlag(triggerID);
		return true;
	}

	/// <summary>
	/// Same wait, but ends when none of the three normal attack clips is current.
	/// </summary>
	internal IEnumerator WaitForNormalAttackTrigger(int triggerID)
	{
		if (eventReceiver == null || eventReceiver.abilityFlag == null) {
			yield break;
		}
		while (eventReceiver.abilityFlag[triggerID] == 0 && isPlayingNormalAttackAnimation())
		{
			yield return null;
		}
		eventReceiver.DecrementAbilityFlag(triggerID);
		yield return true;
	}

	internal override CombatCharacterData GetTarget()
	{
		return (targetEnemy as CombatCharacterData);
	}

	/// <summary>
	/// Looks up a per-enemy bonus: normal enemies by enemyData.id and raid bosses by raid_id, with
	/// 0 when there is no table or no entry. The enemy ID branch wins when enemyData and its table
	/// are both present.
	/// </summary>
	internal override int GetSpecificEffectAddValue(CombatCharacterData target)
	{
		int result = 0;
		if (target.IsEnemy()) {
			EnemyCommonData enemy = target as EnemyCommonData;
			if (enemy != null) {
				if (enemy.enemyData != null && specificEffectTargetEnemyAddTable != null) {
					int enemyId = enemy.enemyData.id;
					if (specificEffectTargetEnemyAddTable.ContainsKey(enemyId)) {
						result = specificEffectTargetEnemyAddTable[enemyId];
					}
				} else if (enemy.raidEnemyData != null && specificEffectTargetRaidBossAddTable != null) {
					int raidId = enemy.raidEnemyData.raid_id;
					if (specificEffectTargetRaidBossAddTable.ContainsKey(raidId)) {
						result = specificEffectTargetRaidBossAddTable[raidId];
					}
				}
			}
		}
		return result;
	}

	// ここからブレイク関係
	internal override float GetBreakingAttackWaitTime()
	{
		// Fixed break attack timings: 0 wait before, 0 during the action, and 0.5 before the
		// animation starts.
		return 0;
	}

	internal override float GetBreakingAttackActionWaitTime()
	{
		return 0;
	}

	internal override float GetBreakingAttackAnimationStartWaitTime()
	{
		return 0.5f;
	}

	/// <summary>
	/// Enters BreakingAttack first so guard and break flags are set before the clip starts. In
	/// raids, a character other than the main player is recorded as the mission's
	/// breakingAttackChara.
	/// </summary>
	internal override void OnBreakingAttackAnimationStart()
	{
		SetState(PlayerState.BreakingAttack);
		if (MissionController.Instance.thePlayer != this && MissionController.Instance.raidMission) {
			MissionController.Instance.breakingAttackChara = this;
		}
		PlayAnimationForce(Animation.BreakingAttack);
	}

	internal override float GetDieAnimationEndWaitTime()
	{
		return 0;
	}

	/// <summary>
	/// Deactivates the character as soon as the die clip ends, since the wait time above is 0.
	/// </summary>
	internal override void OnDieAnimationEnd()
	{
		SetActive(false);
	}
}
