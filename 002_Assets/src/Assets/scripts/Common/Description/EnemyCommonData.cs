/*
 * Runs one enemy through a mission or raid battle. It loads stats, hate weights and ability slots
 * from enemy data, picks which party member to attack, and handles per-frame movement, timers and
 * death. It also chooses raid-boss attacks and looks up effect prefab keys. Awake registers the
 * shared animation table; Start wires the animation event receiver and the AI; Update then ticks
 * the AI controller, attack and breaking-sight timers, the die-and-fade sequence and root-motion
 * movement. targetPC, alive and the sight object are fields shared across these steps, and the
 * raid methods read RaidMissionController's parameter data and the remaining raid time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RAIN.Core;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// UseAbility and SelectFatalDamagedVoice yield true once and end, and VoiceToneSetting and
/// BreakParticularPart have empty bodies. Behaviour for those hooks therefore comes only from
/// overrides, since all four are virtual.
/// </summary>
internal class EnemyCommonData : CombatCharacterData
{
	/// <summary>
	/// Values are cast to int for the base animation calls and for AnimationDataArray. None is -1
	/// so that Idle is 0 and lines up with the first table entry, and Max sits after the last real
	/// value. A new value needs a table entry at the matching position.
	/// </summary>
	internal enum Animation
	{
		None = -1,

		Idle,
		Run,
		NormalAttack,
		Damage,
		Die,
		Dead,
		Ability1,
		Ability2,
		Ability3,
		Ability4,
		Ability5,
		Ability1_Start,
		Ability1_Loop,
		Ability1_End,
		Ability2_Start,
		Ability2_Loop,
		Ability2_End,
		Ability3_Start,
		Ability3_Loop,
		Ability3_End,
		Ability4_Start,
		Ability4_Loop,
		Ability4_End,
		Ability5_Start,
		Ability5_Loop,
		Ability5_End,
		BheiReload_Start,
		BheiReload_Loop,
		BheiReload_End,
		AvatarGunShoot_Start,
		AvatarGunShoot_Loop,
		AvatarGunShoot,
		AvatarGunShoot_End,
		BehemothTurnLeft,
		BehemothAttack1,
		BehemothAttack2,
		BehemothAttack3,
		BehemothMeteo,
		BehemothDieL,
		BehemothAbility1,
		JamArmorIdle2,
		JamArmorAttack1,
		JamArmorAttack2,
		JamArmorAttack3,
		JamArmorAttack4,
		JamArmorAttack5,
		JamArmorTransform,
		JamArmorTransback,
		JamArmorChant,
		JamArmorDie1L,
		JamArmorDie2L,
		JamArmorDie1,
		JamArmorDie2,
		JamArmorAbility1,
		JamArmorAbility2,
		PanzerStart,
		PanzerAttackReady1,
		PanzerAttack1,
		PanzerAttackReady2,
		PanzerAttack2,
		PanzerAttack3,
		PanzerAttack4,
		PanzerAttack5,
		PanzerAttackEnd,
		PanzerAbilityReady,
		PanzerAbility,
		PanzerAbilityEnd,
		PanzerBeam,
		PanzerDieL,
		ArmorZeroAbility,
		ArmorZeroAttack1,
		ArmorZeroAttack2,
		ArmorZeroAttack3,
		ArmorZeroAttack4,
		ArmorZeroAttack5,
		ArmorZeroOverHeat,
		ArmorZeroDieL,
		NinbusuAttack1,
		NinbusuAttack4,
		NinbusuAttack5,
		NinbusuAttack6,
		NinbusuAttack7,
		NinbusuAttack8,
		NinbusuAttack9,
		NinbusuAbilityReady,
		NinbusuAbility,
		NinbusuAbilityEnd,
		NinbusuDieL,
		ScorpionAttack1,
		ScorpionAttack2,
		ScorpionAttack3,
		ScorpionAttack4,
		ScorpionAttack5,
		GolemAttack1,
		GolemAttack2,
		GolemAttack3,
		GolemAttack4,
		GolemDieL,
		BahamuteAttack1,
		BahamuteAttack2,
		BahamuteAttack3,
		BahamuteAbility1,
		BahamuteAbility2,
		BahamuteAbility3,
		BahamuteDieL,
		FinisAttack1,
		FinisAttackL,
		FinisAttack2,
		FinisAttack3,
		FinisAbility1,
		FinisAbility2,
		FinisAbility2L,
		FinisDieL,
		MarlboroAttack1,
		MarlboroAttack2,
		MarlboroAttack3,
		MarlboroDieL,
		TonberryAttack1,
		TonberryAttack2,
		TonberryAttack3,
		TonberryAbility1,
		TonberryDieL,
		GunreibuchoAttack1,
		GunreibuchoAttack2,
		GunreibuchoAttack3,
		GunreibuchoDieL,
		ZeroMaxAttack1,
		ZeroMaxAttack1E,
		ZeroMaxAttack2,
		ZeroMaxAttack2E,
		ZeroMaxAttack3,
		ZeroMaxAttack4,
		ZeroMaxAttack7,
		ZeroMaxAttack8,
		ZeroMaxAttack10,
		ZeroMaxAttack11,
		ZeroMaxAttack12,
		ZeroMaxAttack13,
		ZeroMaxAttack14,
		ZeroMaxDieL,
		DriderAttack1,
		DriderAttack2,
		DriderAttack3,
		DriderAttack4,
		DriderAttack5,
		DriderAttack6,
		DriderIdle2,
		DriderTakeOff,
		DriderLanding,
		DriderDamaged2,
		DriderDamaged3,
		DriderDieL,
		DriderDie2,
		DriderDeadS,
		DriderDeadS2,
		Max
	}

	/// <summary>
	/// Only ChangeState writes the backing field. IsTargetedEnable treats None and
	/// StartMoveWallInside as not targetable, the guard methods switch between Guard and
	/// AutoAttacking, and the damage-animation paths set Damaged.
	/// </summary>
	internal enum State
	{
		None,
		StartMoveWallInside,
		Idle,
		AutoAttacking,
		PrepareAbility,
		UseAbility,
		ChangingTarget,
		Damaged,
		CanNotMove,
		Guard,
		Die
	}

	internal enum HateTarget
	{
		ThePlayer,
		FriendA,
		FriendB
	}

	/// <summary>
	/// Static, so one value governs every enemy. When true, SetAI replaces the RAIN components with
	/// a controller built in code. SetAI rewrites it from the BATTLE_RAIN_REMOVE_ENABLE constant
	/// unless a positive debug override is set.
	/// </summary>
	internal static Boolean IsEnableRAINRemove = false;

	/// <summary>
	/// Reads the backing field directly, but writes go through ChangeState, so assigning the state
	/// the enemy is already in changes nothing.
	/// </summary>
	internal EnemyCommonData.State CurrentState
	{
		get
		{
			return this.currentState;
		}
		set
		{
			this.ChangeState(value);
		}
	}

	/// <summary>
	/// Registers the shared animation table and marks the character as an enemy before Start runs,
	/// so the base animation calls can map Animation values to states from then on.
	/// </summary>
	internal override void Awake()
	{
		base.Awake();
		this.SetAnimationData(AnimationDataArray);
		this.SetCharacterType(CombatCharacterData.CharacterType.Enemy);
	}

	internal virtual void Start()
	{
		// The receiver is added to the animator's GameObject, which need not be this object, and
		// points back here through owner.
		this.eventReceiver = this.animator.gameObject.AddComponent<AnimationEventReceiver>();
		this.eventReceiver.owner = this;
		// The counter begins at the full ATTACK_DELAY rather than 0; Update adds to it while the
		// battle timer is enabled.
		this.timeAfterLastAttack = this.attribute.ATTACK_DELAY;
		// The random opening wait is drawn only outside raids and before the battle has started.
		// Random.Range with float bounds can return either end of the range.
		if (!MissionController.Instance.raidMission && !MissionController.Instance.inBattle)
		{
			this.battleStartAttackWaitTimer = Random.Range(Database<GameConstantDatabase, GameConstantData>.Get("MISSION_START_ENEMY_ATTACK_WAIT_TIME_MIN").FloatValue, Database<GameConstantDatabase, GameConstantData>.Get("MISSION_START_ENEMY_ATTACK_WAIT_TIME_MAX").FloatValue);
		}
		this.enemy_flag = true;
		this.breakingSightDuration = 0f;
		this.breakingSightElapsedTime = 0f;
		// The CharacterController stays disabled except inside MoveByCharaController, which turns
		// it on for a single Move call.
		this.charaController = base.gameObject.GetComponent<CharacterController>();
		this.charaController.enabled = false;
		// SetAI runs last, after the controller lookups; a controller it builds is ticked by
		// Update from the next frame.
		this.SetAI();
	}

	/// <summary>
	/// Per-frame order: base update, AI tick, attack timer, sight timers,
	/// IndividualAnimationControl, then (outside raids) the death fade, animation speed,
	/// root-motion movement, turning and ground snapping. Raid enemies skip that whole last block.
	/// </summary>
	internal override void Update()
	{
		base.Update();
		if (this.aiController != null)
		{
			// aiController exists only when SetAI switched away from RAIN; otherwise the RAIN
			// components run on their own.
			this.aiController.Update(Time.deltaTime);
		}
		if (MissionController.Instance.IsBattleTimerEnable())
		{
			// Time counts only while the battle timer is enabled, so frames with the timer off do
			// not bring the next attack closer.
			this.timeAfterLastAttack += Time.deltaTime;
		}
		// A dying enemy hides any breaking sight still attached, and neither sight timer advances
		// while dying.
		if (this.isPlayingDieAnimation())
		{
			if (this.sight != null)
			{
				BreakingSightManager.Instance.HideBreakingSight(this);
			}
		}
		else if (!MissionController.Instance.isPause && MissionController.Instance.inBattle)
		{
			// With no sight shown, breakingSightElapsedTime builds toward SIGHT_TIME_NEXT for
			// IsEnableBreakingSight; while a sight is shown, timeAfterSightShown grows instead.
			// Neither advances while paused or outside battle.
			if (this.sight == null)
			{
				this.breakingSightElapsedTime += Time.deltaTime;
			}
			else
			{
				this.timeAfterSightShown += Time.deltaTime;
			}
		}
		this.IndividualAnimationControl();
		if (!MissionController.Instance.raidMission)
		{
			// The fade countdown runs only while no party member targets this enemy, and it is not
			// reset when targeting resumes. Example: 0.6 s untargeted, a pause while targeted,
			// then 0.4 s untargeted reaches the 1 s mark. From then on StartFadeOut is called with
			// a 1 s fade on that frame and each later one.
			if (this.isPlayingDieAnimation() && !this.IsTargeted())
			{
				this.dieElapsedTime += Time.deltaTime;
				if (this.dieElapsedTime >= this.DieAfterFadeOutStartTime)
				{
					this.StartFadeOut(this.DieAfterFadeOutTime);
				}
			}
			if (MissionController.Instance.inBattle)
			{
				// In battle the speed is the product of slow, haste and MotionSpeed (for example
				// 0.5 × 1.2 × 1 = 0.6), and root motion goes through the CharacterController.
				// Outside battle only MotionSpeed applies and plain Move is used.
				this.SetAnimationSpeed(this.attribute.GetSlowSpeed() * this.attribute.GetHasteSpeed() * this.MotionSpeed);
				this.MoveByCharaController(this.GetAnimationDeltaPosition());
			}
			else
			{
				this.SetAnimationSpeed(this.MotionSpeed);
				this.Move(this.GetAnimationDeltaPosition());
			}
			// Rotation from root motion and ground snapping run in and out of battle alike.
			this.Turn(this.GetAnimationDeltaRotation());
			this.SetGround();
		}
	}

	/// <summary>
	/// Destroys the HP bar and breaking sight objects this enemy holds and clears both fields, so
	/// later null checks see them gone.
	/// </summary>
	internal override void OnDestroy()
	{
		if (this.hpBar != null)
		{
			Object.Destroy(this.hpBar);
			this.hpBar = null;
		}
		if (this.sight != null)
		{
			Object.Destroy(this.sight);
			this.sight = null;
		}
	}

	/// <summary>
	/// Applies this frame's root-motion delta with the CharacterController switched on for that one
	/// call only. When the target's charCollisionFlag is set and this enemy is not in the Run clip,
	/// the target's controller is also switched on around the move. Wall triggers are switched off
	/// around the move while the enemy is inside the walls. Each of these is undone after Move in
	/// reverse order.
	/// </summary>
	internal void MoveByCharaController(Vector3 moveVector)
	{
		if (this.targetPC != null && this.targetPC.charCollisionFlag && !this.isPlayingRunAnimation())
		{
			this.targetPC.charaController.enabled = true;
		}
		// The wall check uses the position at that moment, before the move here and after it
		// below.
		if (MissionController.Instance.IsPosInsideTheWalls(this.Position))
		{
			MissionController.Instance.ChangeWallTrigger(false);
		}
		this.charaController.enabled = true;
		this.charaController.Move(this.GetAnimationDeltaPosition());
		this.charaController.enabled = false;
		if (MissionController.Instance.IsPosInsideTheWalls(this.Position))
		{
			MissionController.Instance.ChangeWallTrigger(true);
		}
		if (this.targetPC != null && this.targetPC.charCollisionFlag && !this.isPlayingRunAnimation())
		{
			this.targetPC.charaController.enabled = false;
		}
		// Height is forced back to 0 after every move, whatever vertical motion the animation
		// carried.
		Vector3 position = base.transform.position;
		position.y = 0f;
		base.transform.position = position;
	}

	internal override void LateUpdate()
	{
		base.LateUpdate();
	}

	/// <summary>
	/// Copies one EnemyData row onto this enemy: name, scale, movement style, hate weights, combat
	/// stats, resistances and six ability slots, then builds the abilities and sets the effect
	/// size. Scale multiplies the existing localScale, so two calls compound: 1.5 twice gives 2.25
	/// times the prefab size.
	/// </summary>
	internal void InitializeData(EnemyData data)
	{
		this.enemyData = data;
		base.name = data.name;
		Single scale = data.scale;
		base.transform.localScale *= scale;
		this.turn_time = data.turn_time;
		this.damage_reaction_resistance = data.damage_reaction_resistance;
		this.damage_reaction_resistance2 = data.damage_reaction_resistance2;
		this.moveAround = data.move_around.GetSystemBool();
		// move_around_type 2 overrides the move_around flag, turning moving around off and
		// getDistance on.
		this.moveType = data.move_around_type;
		if (this.moveType == 2)
		{
			this.moveAround = false;
			this.getDistance = true;
		}
		this.movingDuration = data.move_duration;
		this.stopDuration = data.stop_duration;
		this.stepAway = data.step_away.GetSystemBool();
		this.stepAwayDistance = data.step_away_distance;
		this.HATE_TO_LEADER = data.hate_leader;
		this.HATE_TO_MELEE = data.hate_melee;
		this.HATE_TO_MAGIC = data.hate_magic;
		this.HATE_TO_BUFFER = data.hate_buffer;
		this.HATE_TO_DEBUFFER = data.hate_debuffer;
		this.HATE_TO_HEALER = data.hate_healer;
		// hate has three slots in the order SelectTargetPC walks allFriends, and only slot 0
		// receives the leader bonus. Example: hate_leader 20 gives weights 30, 10, 10 under these
		// fixed defaults.
		this.hate[0] = 10 + this.HATE_TO_LEADER;
		this.hate[1] = 10;
		this.hate[2] = 10;
		this.LAST_ATTACK_HATE_SCALE = 5f;
		this.ATTACK_HIGHEST_HP_CHARACTER_RATIO = 50f;
		this.REDUCTION = Database<GameConstantDatabase, GameConstantData>.Get("OUT_OF_SIGHT_HATE_REDUCTION").FloatValue;
		// Database constants replace the fixed defaults of 10, 10, 5 and 50.
		// ATTACK_HIGHEST_HP_CHARACTER_RATIO is stored as a percentage: a constant of 0.3 becomes
		// 30 and is compared against a 0–99 roll in SelectTargetPC.
		if (this.isBattleRefine)
		{
			this.hate[0] = Database<GameConstantDatabase, GameConstantData>.Get("PLAYER_BASE_HATE").IntValue + this.HATE_TO_LEADER;
			this.hate[1] = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_BASE_HATE").IntValue;
			this.hate[2] = Database<GameConstantDatabase, GameConstantData>.Get("FRIEND_BASE_HATE").IntValue;
			this.LAST_ATTACK_HATE_SCALE = Database<GameConstantDatabase, GameConstantData>.Get("LAST_ATTACK_HATE_SCALE").FloatValue;
			this.ATTACK_HIGHEST_HP_CHARACTER_RATIO = Database<GameConstantDatabase, GameConstantData>.Get("ATTACK_HIGHEST_HP_CHARACTER_RATIO").FloatValue * 100f;
		}
		this.attribute.MOVE_SPEED = data.speed;
		this.attribute.HP_MAX = data.hp;
		this.attribute.HP = data.hp;
		this.attribute.ATTACK_POWER = data.attack;
		this.attribute.MAGIC_ATTACK_POWER = data.magic;
		this.attribute.ATTACK_RANGE = data.attack_range;
		// When stepping away, the step distance is raised to at least one unit past attack range.
		// Example: range 3 with step_away_distance 2 gives 4, while a distance of 5 stays 5.
		if (this.stepAway && this.attribute.ATTACK_RANGE + 1f > this.stepAwayDistance)
		{
			this.stepAwayDistance = this.attribute.ATTACK_RANGE + 1f;
		}
		this.attribute.ATTACK_DELAY = data.cooltime;
		this.attribute.SIGHT_TIME_NEXT = data.sight_time_next;
		this.attribute.SIGHT_TIME = data.sight_time;
		this.attribute.SIGHT_PREFERENCE = data.sight_preference;
		this.attribute.KILLSIGHT_APPEAR_HP = data.killsight_appear_hp;
		this.attribute.KILLSIGHT_PREFERENCE = data.killsight_preference;
		this.attribute.DEFENSE_POWER = data.defense;
		this.attribute.MAGIC_DEFENSE = data.magic_defense;
		this.attribute.ATTACK_ACCURACY = data.accuracy;
		this.attribute.ATTACK_AVOIDANCE = data.avoid;
		this.attribute.STR = data.strength;
		this.attribute.VIT = data.vitality;
		this.attribute.DEX = data.dexterity;
		this.attribute.AGI = data.agility;
		this.attribute.INT = data.intelligence;
		this.attribute.MND = data.mind;
		this.attribute.SHOCK = data.shock;
		this.attribute.SHOCK_RESISTANCE = data.shock_resistance;
		this.attribute.PENETRATION = data.penetration;
		this.attribute.PENETRATION_RESISTANCE = data.penetration_resistance;
		this.attribute.CUT = data.cut;
		this.attribute.CUT_RESISTANCE = data.cut_resistance;
		this.attribute.FIRE = data.fire;
		this.attribute.FIRE_RESISTANCE = data.fire_resistance;
		this.attribute.ICE = data.ice;
		this.attribute.ICE_RESISTANCE = data.ice_resistance;
		this.attribute.THUNDER = data.thunder;
		this.attribute.THUNDER_RESISTANCE = data.thunder_resistance;
		this.attribute.WIND = data.wind;
		this.attribute.WIND_RESISTANCE = data.wind_resistance;
		this.attribute.LIGHT = data.light;
		this.attribute.LIGHT_RESISTANCE = data.light_resistance;
		this.attribute.DARK = data.dark;
		this.attribute.DARK_RESISTANCE = data.dark_resistance;
		// Copies one resistance for each of the first 20 BattleDebuffType values, casting the loop
		// index to the enum.
		for (Int32 i = 0; i < 20; i++)
		{
			this.attribute.DEBUFF_RESISTANCE[i] = data.GetDebuffResistance((BattleDebuffType)i);
		}
		// Slots 0 to 5 take ability ids and preferences 1 to 6. SetAbilities is called only after
		// all six are written, so it sees the complete set.
		this.abilityController.ABILITY_DEPENDENCY = data.ability_dependency;
		this.abilityController.ABILITY_ID_SETS[0] = data.ability_1_id;
		this.abilityController.ABILITY_PREFERENCES[0] = data.ability_1_preference;
		this.abilityController.ABILITY_ID_SETS[1] = data.ability_2_id;
		this.abilityController.ABILITY_PREFERENCES[1] = data.ability_2_preference;
		this.abilityController.ABILITY_ID_SETS[2] = data.ability_3_id;
		this.abilityController.ABILITY_PREFERENCES[2] = data.ability_3_preference;
		this.abilityController.ABILITY_ID_SETS[3] = data.ability_4_id;
		this.abilityController.ABILITY_PREFERENCES[3] = data.ability_4_preference;
		this.abilityController.ABILITY_ID_SETS[4] = data.ability_5_id;
		this.abilityController.ABILITY_PREFERENCES[4] = data.ability_5_preference;
		this.abilityController.ABILITY_ID_SETS[5] = data.ability_6_id;
		this.abilityController.ABILITY_PREFERENCES[5] = data.ability_6_preference;
		this.abilityController.SetAbilities(false);
		this.SetEffectSizeType(data.debuff_size);
		// Both this method and Start assign eventReceiver, so whichever of the two runs later
		// decides which receiver the trigger methods read.
		this.eventReceiver = this.AddAnimationEventReceiverComponent();
	}

	/// <summary>
	/// Raid loader. It sets scale, hate, HP, attack, defense, stats, elemental and debuff
	/// resistances and ability slots. It leaves name, move speed, movement style, reaction
	/// resistances and breaking-sight values as they already are on the component. The database
	/// hate constants are not applied here, so weights stay at 10, plus the leader bonus on slot 0.
	/// </summary>
	internal void InitializeData(RaidEnemyData data)
	{
		this.raidEnemyData = data;
		Single scale = data.scale;
		base.transform.localScale *= scale;
		this.HATE_TO_LEADER = data.hate_leader;
		this.HATE_TO_MELEE = data.hate_melee;
		this.HATE_TO_MAGIC = data.hate_magic;
		this.HATE_TO_BUFFER = data.hate_buffer;
		this.HATE_TO_DEBUFFER = data.hate_debuffer;
		this.HATE_TO_HEALER = data.hate_healer;
		this.hate[0] = 10 + this.HATE_TO_LEADER;
		this.hate[1] = 10;
		this.hate[2] = 10;
		this.attribute.HP_MAX = data.hp;
		this.attribute.HP = data.hp;
		this.attribute.ATTACK_POWER = data.attack;
		this.attribute.MAGIC_ATTACK_POWER = data.magic;
		this.attribute.ATTACK_RANGE = data.attack_range;
		// stepAway is not read from raid data, so this check uses the value already on the
		// component.
		if (this.stepAway && this.attribute.ATTACK_RANGE + 1f > this.stepAwayDistance)
		{
			this.stepAwayDistance = this.attribute.ATTACK_RANGE + 1f;
		}
		this.attribute.ATTACK_DELAY = data.cooltime;
		this.attribute.DEFENSE_POWER = data.defense;
		this.attribute.MAGIC_DEFENSE = data.magic_defense;
		this.attribute.ATTACK_ACCURACY = data.accuracy;
		this.attribute.ATTACK_AVOIDANCE = data.avoid;
		this.attribute.STR = data.strength;
		this.attribute.VIT = data.vitality;
		this.attribute.DEX = data.dexterity;
		this.attribute.AGI = data.agility;
		this.attribute.INT = data.intelligence;
		this.attribute.MND = data.mind;
		this.attribute.SHOCK = data.shock;
		this.attribute.SHOCK_RESISTANCE = data.shock_resistance;
		this.attribute.PENETRATION = data.penetration;
		this.attribute.PENETRATION_RESISTANCE = data.penetration_resistance;
		this.attribute.CUT = data.cut;
		this.attribute.CUT_RESISTANCE = data.cut_resistance;
		this.attribute.FIRE = data.fire;
		this.attribute.FIRE_RESISTANCE = data.fire_resistance;
		this.attribute.ICE = data.ice;
		this.attribute.ICE_RESISTANCE = data.ice_resistance;
		this.attribute.THUNDER = data.thunder;
		this.attribute.THUNDER_RESISTANCE = data.thunder_resistance;
		this.attribute.WIND = data.wind;
		this.attribute.WIND_RESISTANCE = data.wind_resistance;
		this.attribute.LIGHT = data.light;
		this.attribute.LIGHT_RESISTANCE = data.light_resistance;
		this.attribute.DARK = data.dark;
		this.attribute.DARK_RESISTANCE = data.dark_resistance;
		for (Int32 i = 0; i < 20; i++)
		{
			this.attribute.DEBUFF_RESISTANCE[i] = data.GetDebuffResistance((BattleDebuffType)i);
		}
		this.abilityController.ABILITY_DEPENDENCY = data.ability_dependency;
		this.abilityController.ABILITY_ID_SETS[0] = data.ability_1_id;
		this.abilityController.ABILITY_PREFERENCES[0] = data.ability_1_preference;
		this.abilityController.ABILITY_ID_SETS[1] = data.ability_2_id;
		this.abilityController.ABILITY_PREFERENCES[1] = data.ability_2_preference;
		this.abilityController.ABILITY_ID_SETS[2] = data.ability_3_id;
		this.abilityController.ABILITY_PREFERENCES[2] = data.ability_3_preference;
		this.abilityController.ABILITY_ID_SETS[3] = data.ability_4_id;
		this.abilityController.ABILITY_PREFERENCES[3] = data.ability_4_preference;
		this.abilityController.ABILITY_ID_SETS[4] = data.ability_5_id;
		this.abilityController.ABILITY_PREFERENCES[4] = data.ability_5_preference;
		this.abilityController.ABILITY_ID_SETS[5] = data.ability_6_id;
		this.abilityController.ABILITY_PREFERENCES[5] = data.ability_6_preference;
		this.abilityController.SetAbilities(false);
		this.SetEffectSizeType(data.debuff_size);
		this.eventReceiver = this.AddAnimationEventReceiverComponent();
	}

	/// <summary>
	/// Stores the new state only when it differs from the current one; there is no enter or exit
	/// handling here.
	/// </summary>
	internal void ChangeState(EnemyCommonData.State state)
	{
		if (this.currentState != state)
		{
			this.currentState = state;
		}
	}

	/// <summary>
	/// Reads Animator layer 0 only; states on other layers are not reported.
	/// </summary>
	protected AnimatorStateInfo GetCurrentAnimatorStateInfo()
	{
		return this.animator.GetCurrentAnimatorStateInfo(0);
	}

	/// <summary>
	/// Casts the enum to the int the base animation calls take; every wrapper below uses the same
	/// cast.
	/// </summary>
	internal void RequestPlayAnimation(EnemyCommonData.Animation anim)
	{
		base.RequestPlayAnimation((Int32)anim);
	}

	/// <summary>
	/// Passes requestCheck as true; the two-argument overload lets callers choose.
	/// </summary>
	internal Boolean IsCurrentAnimation(EnemyCommonData.Animation anim)
	{
		return base.IsCurrentAnimation((Int32)anim, true);
	}

	internal Boolean IsCurrentAnimation(EnemyCommonData.Animation anim, Boolean requestCheck)
	{
		return base.IsCurrentAnimation((Int32)anim, requestCheck);
	}

	internal override Boolean isPlayingIdleAnimation()
	{
		return this.IsCurrentAnimation(EnemyCommonData.Animation.Idle);
	}

	internal override Boolean isPlayingRunAnimation()
	{
		return this.IsCurrentAnimation(EnemyCommonData.Animation.Run);
	}

	internal override Boolean isPlayingNormalAttackAnimation()
	{
		return this.IsCurrentAnimation(EnemyCommonData.Animation.NormalAttack);
	}

	internal override Boolean isPlayingDamageAnimation()
	{
		return this.IsCurrentAnimation(EnemyCommonData.Animation.Damage);
	}

	/// <summary>
	/// Counts either the Die or the Dead clip as dying, so Update keeps hiding the sight and
	/// running the fade while either is current.
	/// </summary>
	internal override Boolean isPlayingDieAnimation()
	{
		return this.IsCurrentAnimation(EnemyCommonData.Animation.Die) || this.IsCurrentAnimation(EnemyCommonData.Animation.Dead);
	}

	/// <summary>
	/// Acts only when dragon_fly is 1. It jumps straight to the state named at entry 146 of the
	/// animation table, through avatarController when one exists and the Animator otherwise, then
	/// sets the Animator's fly flag.
	/// </summary>
	internal void PlayFlyLoopAnimationForce()
	{
		if (this.dragon_fly == 1)
		{
			if (this.avatarController != null)
			{
				this.avatarController.Play(AnimationDataArray[146].stateInfoName);
			}
			else
			{
				this.animator.Play(AnimationDataArray[146].stateInfoName);
			}
			this.animator.SetBool("fly", true);
		}
	}

	/// <summary>
	/// Picks the nearest living party member by squared distance. Each other enemy already
	/// targeting a member makes that member count as 25 percent farther. Example: A at squared
	/// distance 16 targeted by two others scores 16 × 1.25 × 1.25 = 25, and B at 24 with none
	/// scores 24, so B is chosen. Ties keep the earlier member because the comparison is strict.
	/// Returns null when there are no members or all are dead.
	/// </summary>
	internal virtual PlayerCharacterOnMission SelectFirstTargetPC()
	{
		PlayerAndFriends instance = PlayerAndFriends.Instance;
		EnemyCommonData[] allEnemiesAlive = MissionEnemyManager.Instance.GetAllEnemiesAlive();
		if (instance.allFriends == null || instance.allFriends.Length == 0)
		{
			return null;
		}
		PlayerCharacterOnMission result = null;
		Single num = 999999f;
		foreach (PlayerCharacterOnMission playerCharacterOnMission in instance.allFriends)
		{
			if (!playerCharacterOnMission.IsDead())
			{
				// Squared distance keeps the same ordering as real distance without a square root,
				// but the 1.25 factor is applied to the squared value.
				Single magnitude = (this.Position - playerCharacterOnMission.Position).sqrMagnitude;
				if (allEnemiesAlive != null && allEnemiesAlive.Length != 0)
				{
					foreach (EnemyCommonData enemyCommonData in allEnemiesAlive)
					{
						if (enemyCommonData != this && enemyCommonData.targetPC == playerCharacterOnMission)
						{
							magnitude *= 1.25f;
						}
					}
				}
				if (num > magnitude)
				{
					num = magnitude;
					result = playerCharacterOnMission;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Chooses the enemy's next target. Under isBattleRefine, a 0–99 roll above
	/// ATTACK_HIGHEST_HP_CHARACTER_RATIO goes straight to the member with the most HP. Otherwise it
	/// draws a weighted random pick over living members by hate. The last attacker's weight is
	/// multiplied by 5, and slot 0's weight is scaled by the out-of-sight reduction when this enemy
	/// is off screen. A dead result falls back to SelectAnyLivingMember.
	/// </summary>
	internal virtual PlayerCharacterOnMission SelectTargetPC()
	{
		MissionController instance = MissionController.Instance;
		PlayerCharacterOnMission playerCharacterOnMission = instance.thePlayer;
		PlayerAndFriends instance2 = PlayerAndFriends.Instance;
		Int32 num = 0;
		Int32 num2 = 0;
		Int32 num3 = 0;
		Single num4 = 5f;
		if (this.isBattleRefine)
		{
			Int32 num5 = Random.Range(0, 100);
			// Example: a ratio of 50 takes this branch on rolls 51 to 99, that is 49 times in 100.
			if ((Single)num5 > this.ATTACK_HIGHEST_HP_CHARACTER_RATIO)
			{
				Int32 num6 = 0;
				// Starts from index 0 and moves to any member with equal or greater HP, so ties go
				// to the later member and dead members are not skipped. Example: HP 300, 500, 500
				// picks index 2.
				for (Int32 j = 0; j < instance2.allFriends.Length; j++)
				{
					if (num6 != j && instance2.allFriends[num6].attribute.HP <= instance2.allFriends[j].attribute.HP)
					{
						num6 = j;
					}
				}
				playerCharacterOnMission = instance2.allFriends[num6];
				if (playerCharacterOnMission.IsDead())
				{
					playerCharacterOnMission = instance2.SelectAnyLivingMember();
				}
				return playerCharacterOnMission;
			}
		}
		// REDUCTION was cached by InitializeData; the constant is read again here only when
		// isBattleRefine is off.
		Single num7 = this.REDUCTION;
		if (!this.isBattleRefine)
		{
			num7 = Database<GameConstantDatabase, GameConstantData>.Get("OUT_OF_SIGHT_HATE_REDUCTION").FloatValue;
		}
		// The first pass totals the weights of living members. The second pass recomputes each
		// weight the same way and stops at the first running total above the roll, so both passes
		// must stay in step.
		for (num = 0; num < instance2.allFriends.Length; num++)
		{
			if (!instance2.allFriends[num].IsDead())
			{
				Int32 num8 = this.hate[num];
				if (this.whoAttacked != null && this.whoAttacked == instance2.allFriends[num].attribute.gameObject)
				{
					num8 = (Int32)(num4 * num8);
				}
				if (!this.isScreenVisible && num == 0)
				{
					num2 += (Int32)(num8 * num7);
				}
				else
				{
					num2 += num8;
				}
			}
		}
		num = 0;
		// Int Random.Range excludes the upper bound, giving 0 to total − 1. Example: player hate
		// 30 halved off screen to 15, friend A 10, and friend B as last attacker 10 × 5 = 50 give
		// a total of 75. Rolls 0–14 pick slot 0, 15–24 slot 1 and 25–74 slot 2.
		Int32 num9 = Random.Range(0, num2);
		num2 = 0;
		while (num < instance2.allFriends.Length)
		{
			if (!instance2.allFriends[num].IsDead())
			{
				Int32 num10 = this.hate[num];
				if (this.whoAttacked != null && this.whoAttacked == instance2.allFriends[num].attribute.gameObject)
				{
					num10 = (Int32)(num4 * num10);
				}
				if (!this.isScreenVisible && num == 0)
				{
					num2 += (Int32)(num10 * num7);
				}
				else
				{
					num2 += num10;
				}
			}
			// Setting num to 3 ends the loop once the pick is made. hate has three entries, so
			// allFriends is expected to hold no more than three members.
			if (num9 < num2)
			{
				num3 = num;
				num = 3;
			}
			else
			{
				num++;
			}
		}
		// If no running total exceeded the roll (all members dead gives a total and roll of 0),
		// num3 is still 0 and the dead check below handles it.
		playerCharacterOnMission = instance2.allFriends[num3];
		if (playerCharacterOnMission.IsDead())
		{
			playerCharacterOnMission = instance2.SelectAnyLivingMember();
		}
		return playerCharacterOnMission;
	}

	/// <summary>
	/// Empty here; a subclass can supply voice setup by overriding.
	/// </summary>
	internal virtual void VoiceToneSetting()
	{
	}

	/// <summary>
	/// Base coroutine yields true once and then ends.
	/// </summary>
	internal virtual IEnumerator UseAbility()
	{
		yield return true;
		yield break;
	}

	/// <summary>
	/// Runs from every Update. Once alive is false and neither Die nor Dead is current, it resets
	/// animation speed to 1 and requests Die, so slow or haste scaling does not carry into the
	/// death clip.
	/// </summary>
	internal virtual void IndividualAnimationControl()
	{
		if (!this.alive && !this.isPlayingDieAnimation())
		{
			this.SetAnimationSpeed(1f);
			this.RequestPlayAnimation(EnemyCommonData.Animation.Die);
		}
	}

	/// <summary>
	/// Marks the enemy dead and deactivates the particle systems that GetComponentsInChildren
	/// returns, which by default are only active ones. IndividualAnimationControl then requests Die
	/// on the next Update. Drops appear as pickups only outside raids but are recorded with
	/// MissionController in both cases. The kill is logged under the id of each data set that is
	/// non-null.
	/// </summary>
	internal virtual void Die()
	{
		MissionController instance = MissionController.Instance;
		this.alive = false;
		ParticleSystem[] componentsInChildren = base.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem particleSystem in componentsInChildren)
		{
			particleSystem.gameObject.SetActive(false);
		}
		if (!instance.raidMission)
		{
			this.DieDropItemShow();
		}
		// Entries equal to InvalidItemId are skipped here as in DieDropItemShow, so only real ids
		// reach the mission's drop record.
		foreach (Int32 num in this.dropItemIdList)
		{
			if (num != GlobalDefinition.InvalidItemId)
			{
				instance.AddGetDropItem(num);
			}
		}
		if (this.enemyData != null)
		{
			instance.AddKillEnemy(this.enemyData.id);
		}
		if (this.raidEnemyData != null)
		{
			instance.AddKillEnemy(this.raidEnemyData.id);
		}
	}

	internal void RemoveColliders()
	{
	}

	/// <summary>
	/// Places the dying-blood object under the parent of MissionController's transform. It goes at
	/// the round shadow node when one is set and at the animation pivot otherwise.
	/// </summary>
	internal void DieBloodShow()
	{
		MissionController instance = MissionController.Instance;
		Vector3 position = this.animationPivot.position;
		if (this.roundShadowAttachNode != null)
		{
			position = this.roundShadowAttachNode.position;
		}
		// The object is created at height -1 and its CoBloodModel animation is started first; only
		// then is it lifted to 0.001, just above the ground.
		position.y = -1f;
		GameObject gameObject = Utility.Instantiate(instance.transform.parent.gameObject, instance.dyingBlood, position, Quaternion.identity);
		gameObject.GetComponent<CoBloodModel>().StartAnimation();
		position.y = 0.001f;
		gameObject.transform.position = position;
	}

	/// <summary>
	/// Spawns one drop object per valid item id at the pivot, raised to height 1, and sends each in
	/// a direction turned a further 60 degrees from the enemy's facing. The first valid item goes
	/// straight ahead, the second at 60 degrees and the third at 120. A seventh would wrap round to
	/// straight ahead. Invalid ids do not use up an angle, and each object is added to
	/// dropItemObjectList.
	/// </summary>
	internal void DieDropItemShow()
	{
		Single num = 0f;
		foreach (Int32 num2 in this.dropItemIdList)
		{
			if (num2 != GlobalDefinition.InvalidItemId)
			{
				MissionController instance = MissionController.Instance;
				RarityCategory rarityCategory = ItemDatabase.GetRarityCategory(num2);
				Vector3 position = this.animationPivot.position;
				position.y = 1f;
				GameObject dropItem = instance.dropItem;
				GameObject gameObject = Utility.Instantiate(instance.transform.parent.gameObject, dropItem, position, Quaternion.identity);
				Single modelRadius = this.GetModelRadius();
				DropItemControl component = gameObject.GetComponent<DropItemControl>();
				Quaternion quaternion = this.Rotation * Quaternion.Euler(0f, num, 0f);
				component.StartAction(rarityCategory, quaternion * new Vector3(0f, 0f, 1f), modelRadius);
				instance.dropItemObjectList.Add(gameObject);
				num += 60f;
			}
		}
	}

	/// <summary>
	/// Returns at once while a Paralyze component is present on this GameObject.
	/// </summary>
	internal virtual void AutoAttacking()
	{
		Paralyze component = base.GetComponent<Paralyze>();
		if (component != null)
		{
			return;
		}
	}

	/// <summary>
	/// Decides the reaction to a hit, only outside raids and while not dying. Power is 10, or the
	/// hitting ability's damage_reaction_power. Resistance is damage_reaction_resistance, unless an
	/// ability in its Start phase carries its own non-negative value.
	/// </summary>
	internal override void Damaged()
	{
		if (!MissionController.Instance.raidMission && !this.isPlayingDieAnimation())
		{
			CombatCharacterData.DAMAGE_STATUS damage_STATUS = CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_NONE;
			Int32 num = 10;
			Int32 num2 = this.damage_reaction_resistance;
			if (this.damagedAbility != null)
			{
				num = this.damagedAbility.damage_reaction_power;
			}
			if (this.abilityController.status == AbilityController.AbilityStatus.Start && this.abilityController.preparedAbility != null && this.abilityController.preparedAbility.damage_reaction_resistance >= 0)
			{
				num2 = this.abilityController.preparedAbility.damage_reaction_resistance;
			}
			// Power above damage_reaction_resistance2 means down; otherwise power above the
			// resistance means hit, and anything else returns with no reaction. Example:
			// resistance 5 and resistance2 20 give hit for power 10, down for 25 and nothing for
			// 5.
			if (num > this.damage_reaction_resistance2)
			{
				damage_STATUS = CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_DOWN;
			}
			else
			{
				if (num <= num2)
				{
					return;
				}
				damage_STATUS = CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_HIT;
			}
			// Only a normal guard stores the result; every harder or invincible guard status
			// leaves damageStatus as it was.
			switch (this.guardStatus)
			{
			case CombatCharacterData.GUARD_STATUS.GUARD_STATUS_NORMAL:
				this.damageStatus = damage_STATUS;
				break;
			case CombatCharacterData.GUARD_STATUS.GUARD_STATUS_HARD:
				break;
			case CombatCharacterData.GUARD_STATUS.GUARD_STATUS_SUPER_HARD:
				break;
			case CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE_REVIVE:
				break;
			case CombatCharacterData.GUARD_STATUS.GUARD_STATUS_INVINCIBLE:
				break;
			}
		}
	}

	/// <summary>
	/// False while invincible, dead or in a raid mission; any one of these is enough.
	/// </summary>
	internal override Boolean IsEnableTemporarilyParalyze()
	{
		Boolean result = true;
		if (this.IsInvincible() || this.IsDead())
		{
			result = false;
		}
		if (MissionController.Instance.raidMission)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Stretches the stop time under Slow by (200 − intensity) percent.
	/// </summary>
	internal Single GetStopDuration()
	{
		Single num = this.stopDuration;
		if (this.IsEnableDebuff(BattleDebuffType.Slow))
		{
			Slow slow = this.GetEnableDebuff(BattleDebuffType.Slow) as Slow;
			// Example: stopDuration 2 with intensity 60 gives 2 × 140 / 100 = 2.8, while intensity
			// 100 leaves it at 2.
			num = num * (100 + (100 - slow.Intensity)) / 100f;
		}
		return num;
	}

	/// <summary>
	/// Plays the damage clip for a living enemy without changing CurrentState or damageStatus.
	/// </summary>
	internal void MeleeDamageKnockBack()
	{
		if (!this.IsDead())
		{
			this.RequestPlayAnimation(EnemyCommonData.Animation.Damage);
		}
	}

	/// <summary>
	/// Same as MeleeDamageKnockBack but also sets knockedUp; nothing in this class clears that
	/// flag.
	/// </summary>
	internal void KnockedUp()
	{
		if (!this.IsDead())
		{
			this.RequestPlayAnimation(EnemyCommonData.Animation.Damage);
			this.knockedUp = true;
		}
	}

	/// <summary>
	/// The base version only sets CurrentState, which stores Guard if it differs.
	/// </summary>
	internal virtual void StartGuardStance()
	{
		this.CurrentState = EnemyCommonData.State.Guard;
	}

	/// <summary>
	/// Returns to AutoAttacking, not to whatever state was held before guarding.
	/// </summary>
	internal virtual void StopGuardStance()
	{
		this.CurrentState = EnemyCommonData.State.AutoAttacking;
	}

	/// <summary>
	/// Refreshes the shared IsEnableRAINRemove flag, then switches this enemy from RAIN to a
	/// controller built in code when that flag is on.
	/// </summary>
	internal void SetAI()
	{
		// A debug override above 0 keeps the static value as it is; otherwise the constant
		// decides, with 1 meaning on.
		if (!GameManager.DebugRAINRemoveSetting.HasValue || GameManager.DebugRAINRemoveSetting.Value <= 0)
		{
			EnemyCommonData.IsEnableRAINRemove = (Database<GameConstantDatabase, GameConstantData>.Get("BATTLE_RAIN_REMOVE_ENABLE").IntValue == 1);
		}
		// Runs only when no controller exists yet, so a second call keeps the first controller.
		// Raids get a RaidBossAIController and missions a MissionEnemyAIController, each
		// initialized right away.
		if (this.aiController == null && EnemyCommonData.IsEnableRAINRemove)
		{
			base.GetComponent<RAINAgent>().enabled = false;
			base.GetComponent<RAIN.Motion.AICharacterController>().enabled = false;
			if (!MissionController.Instance.raidMission)
			{
				this.aiController = new MissionEnemyAIController(this);
			}
			else
			{
				this.aiController = new RaidBossAIController(this);
			}
			this.aiController.Initialize();
		}
	}

	/// <summary>
	/// Routes the flag to the code-built controller when there is one and to the RAINAgent
	/// otherwise, so Pause works in both modes.
	/// </summary>
	internal override void SetAIEnabled(Boolean enabled_flag)
	{
		if (base.gameObject != null)
		{
			if (this.aiController != null)
			{
				this.aiController.Enable = enabled_flag;
			}
			else
			{
				base.gameObject.GetComponent<RAINAgent>().enabled = enabled_flag;
			}
		}
	}

	/// <summary>
	/// Returns the gap between the two model surfaces: centre distance minus both radii, clamped at
	/// 0. Example: centres 5 apart with radii 1 and 1.5 give 2.5, and centres 2 apart give 0. With
	/// no target it also returns 0.
	/// </summary>
	internal override Single GetTargetDistanceExRadius()
	{
		Single num = 0f;
		Single modelRadius = this.GetModelRadius();
		if (this.targetPC != null)
		{
			modelRadius += this.targetPC.GetModelRadius();
			num = (this.Position - this.targetPC.Position).magnitude - modelRadius;
			if (num < 0f)
			{
				num = 0f;
			}
		}
		return num;
	}

	/// <summary>
	/// Plays the labelled voice at full volume on this object's AudioSource, adding one on first
	/// use. Because clip is replaced and Play restarts the source, a new line cuts off one still
	/// playing.
	/// </summary>
	internal void Speak(String voiceLabel)
	{
		AudioClip clip = VoiceDefinition.LoadVoiceClip(voiceLabel);
		AudioSource audioSource = base.GetComponent<AudioSource>();
		if (audioSource == null)
		{
			audioSource = base.gameObject.AddComponent<AudioSource>();
		}
		audioSource.clip = clip;
		audioSource.volume = 1f;
		audioSource.Play();
	}

	/// <summary>
	/// Base coroutine yields true once and then ends.
	/// </summary>
	internal virtual IEnumerator SelectFatalDamagedVoice(Single wait, Boolean distortionOn)
	{
		yield return true;
		yield break;
	}

	internal void PlaySE(GameObject target, AudioClip clip)
	{
		CombatSE instance = CombatSE.Instance;
		instance.PlaySound(target, clip);
	}

	/// <summary>
	/// Setting Animator speed to 0 freezes animation and AI is disabled; resuming sets the speed to
	/// exactly 1 and re-enables AI.
	/// </summary>
	internal virtual void Pause(Boolean value)
	{
		this.animator.speed = ((!value) ? 1f : 0f);
		this.SetAIEnabled(!value);
	}

	/// <summary>
	/// With a sight already attached, it only reports whether that sight is in mode None or Kill
	/// and changes nothing.
	/// </summary>
	internal Boolean IsEnableBreakingSight()
	{
		if (this.sight != null)
		{
			BreakingSight component = this.sight.GetComponent<BreakingSight>();
			return component.mode == BreakingSight.SightMode.None || component.mode == BreakingSight.SightMode.Kill;
		}
		MissionController instance = MissionController.Instance;
		Boolean result = false;
		// Otherwise a roll is made once the elapsed time reaches SIGHT_TIME_NEXT, an ability is in
		// its Start phase and the enemy is on screen. A 0–99 roll below SIGHT_PREFERENCE grants a
		// sight, so preference 30 succeeds on 0–29. The elapsed timer restarts after every roll,
		// whatever the outcome.
		if (this.breakingSightElapsedTime >= this.attribute.SIGHT_TIME_NEXT && this.abilityController.status == AbilityController.AbilityStatus.Start && this.isScreenVisible)
		{
			Int32 num = Random.Range(0, 100);
			if ((Single)this.attribute.SIGHT_PREFERENCE > num && this.sight == null)
			{
				this.breakingSightDuration = this.attribute.SIGHT_TIME;
				this.timeAfterSightShown = 0f;
				result = true;
			}
			else
			{
				this.breakingSightElapsedTime = 0f;
			}
			this.breakingSightElapsedTime = 0f;
		}
		// During the opening battle a forced sight returns true regardless of the roll, with a
		// fixed 5 second duration.
		if (instance.openingBattle && this.forceShowBreakingSight)
		{
			result = true;
			this.breakingSightDuration = 5f;
			this.timeAfterSightShown = 0f;
		}
		return result;
	}

	/// <summary>
	/// Leaders always get false. Others get true when a 0–99 roll is below KILLSIGHT_PREFERENCE and
	/// HP / HP_MAX × 100 is at or below KILLSIGHT_APPEAR_HP. The HP_MAX &gt; 0 test comes before
	/// the division, so &amp;&amp; stops before a zero divisor is used.
	/// </summary>
	internal Boolean KilledOrBroken()
	{
		if (this.isLeader)
		{
			return false;
		}
		Int32 num = Random.Range(0, 100);
		return (Single)num < this.attribute.KILLSIGHT_PREFERENCE && this.attribute.HP_MAX > 0 && this.attribute.HP / this.attribute.HP_MAX * 100f <= this.attribute.KILLSIGHT_APPEAR_HP;
	}

	/// <summary>
	/// Stores the sight object; from now on Update advances timeAfterSightShown instead of the
	/// elapsed timer.
	/// </summary>
	internal void StartBreakingSight(GameObject breakingSight)
	{
		this.sight = breakingSight;
	}

	/// <summary>
	/// Clears the reference without destroying the object and resets both timers and the forced
	/// flag, so the next sight needs a full SIGHT_TIME_NEXT again.
	/// </summary>
	internal void EndBreakingSight()
	{
		this.sight = null;
		this.breakingSightElapsedTime = 0f;
		this.timeAfterSightShown = 0f;
		this.forceShowBreakingSight = false;
	}

	internal virtual void BreakParticularPart(Ability ability)
	{
	}

	/// <summary>
	/// False only in None and StartMoveWallInside; every other state, Die included, allows
	/// targeting.
	/// </summary>
	internal Boolean IsTargetedEnable()
	{
		Boolean result = true;
		if (this.CurrentState == EnemyCommonData.State.None || this.CurrentState == EnemyCommonData.State.StartMoveWallInside)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Stores the flag only; IsTargeted below checks the party's targetEnemy fields, not this flag.
	/// </summary>
	internal void SetTargeted(Boolean isTargeted)
	{
		this.isTargetedFromPlayer = isTargeted;
	}

	/// <summary>
	/// Exposes targetPC as the base-class target, so base code sees whichever member was last
	/// stored there.
	/// </summary>
	internal override CombatCharacterData GetTarget()
	{
		return this.targetPC;
	}

	/// <summary>
	/// Coroutine that waits frame by frame until the receiver has counted trigger triggerID or the
	/// given animation stops being current. A negative animationID waits on the trigger alone. It
	/// then calls DecrementAbilityFlag for that trigger and yields true. With no receiver or flag
	/// array it ends at once without yielding true.
	/// </summary>
	internal IEnumerator WaitForAbilityTrigger(Int32 animationID, Int32 triggerID)
	{
		if (this.eventReceiver == null || this.eventReceiver.abilityFlag == null)
		{
			yield break;
		}
		// Each pass yields null, so the condition is rechecked once per frame.
		while (this.eventReceiver.abilityFlag[triggerID] == 0 && (animationID < 0 || base.IsCurrentAnimation(animationID, true)))
		{
			yield return null;
		}
		this.eventReceiver.DecrementAbilityFlag(triggerID);
		yield return true;
		yield break;
	}

	/// <summary>
	/// Checks a trigger count without consuming it, unlike WaitForAbilityTrigger; eventReceiver and
	/// its flag array must already be set.
	/// </summary>
	internal Boolean IsAbilityTrigger(Int32 triggerID)
	{
		Boolean result = false;
		if (this.eventReceiver.abilityFlag[triggerID] > 0)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Raids skip damage reactions. Only HIT puts the enemy in Damaged, resets any ability in
	/// progress, turns it toward the attacker over 0.08 and plays the damage clip; DOWN and NONE do
	/// nothing here.
	/// </summary>
	internal override void PlayDamageAnimation()
	{
		if (MissionController.Instance.raidMission)
		{
			return;
		}
		switch (this.damageStatus)
		{
		case CombatCharacterData.DAMAGE_STATUS.DAMAGE_STATUS_HIT:
			this.CurrentState = EnemyCommonData.State.Damaged;
			this.abilityController.Reset();
			if (this.whoAttacked != null)
			{
				this.SetLookAt(this.whoAttacked.transform.position, 0.08f);
			}
			this.RequestPlayAnimation(EnemyCommonData.Animation.Damage);
			break;
		}
	}

	/// <summary>
	/// Works like the HIT case of PlayDamageAnimation but ignores damageStatus and does not turn
	/// toward the attacker.
	/// </summary>
	internal override void PlayParalyzeDamageAnimation()
	{
		if (MissionController.Instance.raidMission)
		{
			return;
		}
		this.CurrentState = EnemyCommonData.State.Damaged;
		this.abilityController.Reset();
		this.RequestPlayAnimation(EnemyCommonData.Animation.Damage);
	}

	/// <summary>
	/// True when the player, either friend or any summoned NPC has this enemy as targetEnemy; null
	/// entries in the summoned list are skipped. Update uses this to hold back the death fade while
	/// anyone still aims at the enemy.
	/// </summary>
	internal Boolean IsTargeted()
	{
		Boolean result = false;
		MissionController instance = MissionController.Instance;
		if (instance != null)
		{
			if (instance.thePlayer != null && instance.thePlayer.targetEnemy == this)
			{
				result = true;
			}
			if (instance.friendA != null && instance.friendA.targetEnemy == this)
			{
				result = true;
			}
			if (instance.friendB != null && instance.friendB.targetEnemy == this)
			{
				result = true;
			}
			foreach (PlayerCharacterOnMission playerCharacterOnMission in instance.summonedNpcList)
			{
				if (playerCharacterOnMission != null && playerCharacterOnMission.targetEnemy == this)
				{
					result = true;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Raid-boss check for switching to the final ability. It runs only while finalAbilitySet is
	/// false, more than 1 whole second of raid time remains and Silence is not active. Then a 0–99
	/// roll below final_ability_preference commits. Returns true only on the frame it commits.
	/// </summary>
	internal Boolean EnemyFinalAttackAi(Boolean lockon = true)
	{
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		// Remaining time is truncated to whole seconds, so 1.9 s counts as 1 and already fails the
		// num > 1 test.
		Int32 num = (Int32)RaidMissionTimeoutMonitor.Instance.timeLeft;
		if (!this.finalAbilitySet && num > 1 && !this.IsEnableDebuff(BattleDebuffType.Silence))
		{
			// Condition 0 needs both remaining time below final_ability_time and HP at or below
			// final_ability_hp percent. Example: HP_MAX 10000 with final_ability_hp 30 sets an HP
			// threshold of 3000.
			if (raid_enemy_paramerter_data.final_ability_condition == 0 && raid_enemy_paramerter_data.final_ability_time > num && this.attribute.HP <= this.attribute.HP_MAX * raid_enemy_paramerter_data.final_ability_hp / 100)
			{
				if (Random.Range(0, 100) < raid_enemy_paramerter_data.final_ability_preference)
				{
					if (raid_enemy_paramerter_data.final_ability_name_disp != 0)
					{
						this.AbilityEffectNameDisp(raid_enemy_paramerter_data.final_ability_no, 1);
					}
					// Committing puts the final ability in slot 0 at dependency and preference 100
					// and rebuilds the set. It then widens that ability's selection distance to
					// 1000, forces the player as target and optionally turns toward them.
					// finalAbilitySet blocks any second trigger.
					this.finalAbilitySet = true;
					this.abilityController.ABILITY_ID_SETS[0] = raid_enemy_paramerter_data.final_ability_no;
					this.abilityController.ABILITY_DEPENDENCY = 100;
					this.abilityController.ABILITY_PREFERENCES[0] = 100;
					this.abilityController.SetAbilities(false);
					this.abilityController.ABILITIES[0].selectionMaxDistance = 1000f;
					this.targetPC = MissionController.Instance.thePlayer;
					if (lockon)
					{
						RaidMissionAbility.Instance.SetTargetAngle(this, 0.5f, 0.5f);
					}
					return true;
				}
			}
			else if (raid_enemy_paramerter_data.final_ability_condition == 1)
			{
				// Condition 1 accepts either the time test or the HP test and then repeats the
				// same commit steps; other condition values never trigger.
				if (raid_enemy_paramerter_data.final_ability_time > num || this.attribute.HP <= this.attribute.HP_MAX * raid_enemy_paramerter_data.final_ability_hp / 100)
				{
					if (Random.Range(0, 100) < raid_enemy_paramerter_data.final_ability_preference)
					{
						if (raid_enemy_paramerter_data.final_ability_name_disp != 0)
						{
							this.AbilityEffectNameDisp(raid_enemy_paramerter_data.final_ability_no, 1);
						}
						this.finalAbilitySet = true;
						this.abilityController.ABILITY_ID_SETS[0] = raid_enemy_paramerter_data.final_ability_no;
						this.abilityController.ABILITY_DEPENDENCY = 100;
						this.abilityController.ABILITY_PREFERENCES[0] = 100;
						this.abilityController.SetAbilities(false);
						this.abilityController.ABILITIES[0].selectionMaxDistance = 1000f;
						this.targetPC = MissionController.Instance.thePlayer;
						if (lockon)
						{
							RaidMissionAbility.Instance.SetTargetAngle(this, 0.5f, 0.5f);
						}
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Chooses the raid boss's next normal attack type by a weighted draw over four slots. It uses
	/// the second set once the AI change condition holds and the first set before that. If the last
	/// attack matches slot 2, 3 or 4 and that slot's continue flag is 1, that slot is left out of
	/// the next draw; slot 1 has no such exclusion. The result is stored in last_attack and
	/// returned, and 9999 means nothing was drawn.
	/// </summary>
	internal Int32 EnemyNormalAi()
	{
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		Int32 num = (Int32)RaidMissionTimeoutMonitor.Instance.timeLeft;
		Int32 num2 = 0;
		Int32 num3 = 0;
		Int32 num4 = 9999;
		// Condition 0 needs remaining time below ai_change_time and HP at or below ai_change_hp
		// percent; condition 1 needs either. Example: change time 60 and HP 50 with 90 s left and
		// HP at 40 percent switch under condition 1 but not under condition 0.
		if ((raid_enemy_paramerter_data.ai_change_condition == 0 && raid_enemy_paramerter_data.ai_change_time > num && this.attribute.HP <= this.attribute.HP_MAX * raid_enemy_paramerter_data.ai_change_hp / 100) || (raid_enemy_paramerter_data.ai_change_condition == 1 && (raid_enemy_paramerter_data.ai_change_time > num || this.attribute.HP <= this.attribute.HP_MAX * raid_enemy_paramerter_data.ai_change_hp / 100)))
		{
			// Slots are tested in the order 2, 3, 4, so if two slots share a type, the first match
			// decides which one is excluded.
			if (this.last_attack == raid_enemy_paramerter_data.second_attack_2_type && raid_enemy_paramerter_data.second_attack_2_continue == 1)
			{
				num3 = raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_3_preference + raid_enemy_paramerter_data.second_attack_4_preference;
				if (num3 > 0)
				{
					num2 = Random.Range(0, num3);
					if (num2 < raid_enemy_paramerter_data.second_attack_1_preference && raid_enemy_paramerter_data.second_attack_1_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_1_type;
					}
					else if (num2 < raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_3_preference && raid_enemy_paramerter_data.second_attack_3_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_3_type;
					}
					else if (raid_enemy_paramerter_data.second_attack_4_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_4_type;
					}
				}
			}
			else if (this.last_attack == raid_enemy_paramerter_data.second_attack_3_type && raid_enemy_paramerter_data.second_attack_3_continue == 1)
			{
				num3 = raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_2_preference + raid_enemy_paramerter_data.second_attack_4_preference;
				if (num3 > 0)
				{
					num2 = Random.Range(0, num3);
					if (num2 < raid_enemy_paramerter_data.second_attack_1_preference && raid_enemy_paramerter_data.second_attack_1_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_1_type;
					}
					else if (num2 < raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_2_preference && raid_enemy_paramerter_data.second_attack_2_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_2_type;
					}
					else if (raid_enemy_paramerter_data.second_attack_4_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_4_type;
					}
				}
			}
			else if (this.last_attack == raid_enemy_paramerter_data.second_attack_4_type && raid_enemy_paramerter_data.second_attack_4_continue == 1)
			{
				num3 = raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_2_preference + raid_enemy_paramerter_data.second_attack_3_preference;
				if (num3 > 0)
				{
					num2 = Random.Range(0, num3);
					if (num2 < raid_enemy_paramerter_data.second_attack_1_preference && raid_enemy_paramerter_data.second_attack_1_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_1_type;
					}
					else if (num2 < raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_2_preference && raid_enemy_paramerter_data.second_attack_2_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_2_type;
					}
					else if (raid_enemy_paramerter_data.second_attack_3_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_3_type;
					}
				}
			}
			else
			{
				// Thresholds are cumulative. Example: weights 10, 20, 30, 40 total 100, so rolls
				// 0–9 give type 1, 10–29 type 2, 30–59 type 3 and 60–99 type 4. The > 0 guards
				// stop a zero-weight slot from being picked.
				num3 = raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_2_preference + raid_enemy_paramerter_data.second_attack_3_preference + raid_enemy_paramerter_data.second_attack_4_preference;
				if (num3 > 0)
				{
					num2 = Random.Range(0, num3);
					if (num2 < raid_enemy_paramerter_data.second_attack_1_preference && raid_enemy_paramerter_data.second_attack_1_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_1_type;
					}
					else if (num2 < raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_2_preference && raid_enemy_paramerter_data.second_attack_2_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_2_type;
					}
					else if (num2 < raid_enemy_paramerter_data.second_attack_1_preference + raid_enemy_paramerter_data.second_attack_2_preference + raid_enemy_paramerter_data.second_attack_3_preference && raid_enemy_paramerter_data.second_attack_3_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_3_type;
					}
					else if (raid_enemy_paramerter_data.second_attack_4_preference > 0)
					{
						num4 = raid_enemy_paramerter_data.second_attack_4_type;
					}
				}
			}
		}
		else if (this.last_attack == raid_enemy_paramerter_data.first_attack_2_type && raid_enemy_paramerter_data.first_attack_2_continue == 1)
		{
			// The first set uses the same draws over the first_attack columns. Excluding slot 2
			// with weights 10, 30, 40 gives rolls 0–9 type 1, 10–39 type 3 and 40–79 type 4.
			num3 = raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_3_preference + raid_enemy_paramerter_data.first_attack_4_preference;
			if (num3 > 0)
			{
				num2 = Random.Range(0, num3);
				if (num2 < raid_enemy_paramerter_data.first_attack_1_preference && raid_enemy_paramerter_data.first_attack_1_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_1_type;
				}
				else if (num2 < raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_3_preference && raid_enemy_paramerter_data.first_attack_3_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_3_type;
				}
				else if (raid_enemy_paramerter_data.first_attack_4_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_4_type;
				}
			}
		}
		else if (this.last_attack == raid_enemy_paramerter_data.first_attack_3_type && raid_enemy_paramerter_data.first_attack_3_continue == 1)
		{
			num3 = raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_2_preference + raid_enemy_paramerter_data.first_attack_4_preference;
			if (num3 > 0)
			{
				num2 = Random.Range(0, num3);
				if (num2 < raid_enemy_paramerter_data.first_attack_1_preference && raid_enemy_paramerter_data.first_attack_1_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_1_type;
				}
				else if (num2 < raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_2_preference && raid_enemy_paramerter_data.first_attack_2_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_2_type;
				}
				else if (raid_enemy_paramerter_data.first_attack_4_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_4_type;
				}
			}
		}
		else if (this.last_attack == raid_enemy_paramerter_data.first_attack_4_type && raid_enemy_paramerter_data.first_attack_4_continue == 1)
		{
			num3 = raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_2_preference + raid_enemy_paramerter_data.first_attack_3_preference;
			if (num3 > 0)
			{
				num2 = Random.Range(0, num3);
				if (num2 < raid_enemy_paramerter_data.first_attack_1_preference && raid_enemy_paramerter_data.first_attack_1_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_1_type;
				}
				else if (num2 < raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_2_preference && raid_enemy_paramerter_data.first_attack_2_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_2_type;
				}
				else if (raid_enemy_paramerter_data.first_attack_3_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_3_type;
				}
			}
		}
		else
		{
			num3 = raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_2_preference + raid_enemy_paramerter_data.first_attack_3_preference + raid_enemy_paramerter_data.first_attack_4_preference;
			if (num3 > 0)
			{
				num2 = Random.Range(0, num3);
				if (num2 < raid_enemy_paramerter_data.first_attack_1_preference && raid_enemy_paramerter_data.first_attack_1_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_1_type;
				}
				else if (num2 < raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_2_preference && raid_enemy_paramerter_data.first_attack_2_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_2_type;
				}
				else if (num2 < raid_enemy_paramerter_data.first_attack_1_preference + raid_enemy_paramerter_data.first_attack_2_preference + raid_enemy_paramerter_data.first_attack_3_preference && raid_enemy_paramerter_data.first_attack_3_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_3_type;
				}
				else if (raid_enemy_paramerter_data.first_attack_4_preference > 0)
				{
					num4 = raid_enemy_paramerter_data.first_attack_4_type;
				}
			}
		}
		// Stored even when it is 9999, so the next call compares the slot types against that
		// value.
		this.last_attack = num4;
		return num4;
	}

	/// <summary>
	/// True while the boss is in its first AI phase and false once the change condition used by
	/// EnemyNormalAi holds. This tells callers which attack set EnemyNormalAi will draw from.
	/// </summary>
	internal Boolean GetEnemyNormalAiType()
	{
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		Int32 num = (Int32)RaidMissionTimeoutMonitor.Instance.timeLeft;
		Boolean result = true;
		if ((raid_enemy_paramerter_data.ai_change_condition == 0 && raid_enemy_paramerter_data.ai_change_time > num && this.attribute.HP <= this.attribute.HP_MAX * raid_enemy_paramerter_data.ai_change_hp / 100) || (raid_enemy_paramerter_data.ai_change_condition == 1 && (raid_enemy_paramerter_data.ai_change_time > num || this.attribute.HP <= this.attribute.HP_MAX * raid_enemy_paramerter_data.ai_change_hp / 100)))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns the ability 1 "a" effect prefab key for the saved graphics quality, reading the
	/// matching low, normal or high column of the raid parameter data. Every getter below follows
	/// this pattern with its own columns.
	/// </summary>
	internal String GetAbilityPrefabKey1a()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		// Only Low, Normal and High are handled; any other quality leaves result null. A column
		// that is null or equals the string "nothing" also yields null.
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_1_a_low != null && raid_enemy_paramerter_data.ability_1_a_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_a_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_1_a_normal != null && raid_enemy_paramerter_data.ability_1_a_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_a_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_1_a_high != null && raid_enemy_paramerter_data.ability_1_a_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_a_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_1_b columns, with null for
	/// unset, "nothing" or unlisted quality.
	/// </summary>
	internal String GetAbilityPrefabKey1b()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_1_b_low != null && raid_enemy_paramerter_data.ability_1_b_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_b_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_1_b_normal != null && raid_enemy_paramerter_data.ability_1_b_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_b_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_1_b_high != null && raid_enemy_paramerter_data.ability_1_b_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_b_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_1_c columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey1c()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_1_c_low != null && raid_enemy_paramerter_data.ability_1_c_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_c_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_1_c_normal != null && raid_enemy_paramerter_data.ability_1_c_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_c_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_1_c_high != null && raid_enemy_paramerter_data.ability_1_c_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_c_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_1_d columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey1d()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_1_d_low != null && raid_enemy_paramerter_data.ability_1_d_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_d_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_1_d_normal != null && raid_enemy_paramerter_data.ability_1_d_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_d_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_1_d_high != null && raid_enemy_paramerter_data.ability_1_d_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_d_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_1_e columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey1e()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_1_e_low != null && raid_enemy_paramerter_data.ability_1_e_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_e_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_1_e_normal != null && raid_enemy_paramerter_data.ability_1_e_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_e_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_1_e_high != null && raid_enemy_paramerter_data.ability_1_e_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_1_e_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_2_a columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey2a()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_2_a_low != null && raid_enemy_paramerter_data.ability_2_a_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_a_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_2_a_normal != null && raid_enemy_paramerter_data.ability_2_a_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_a_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_2_a_high != null && raid_enemy_paramerter_data.ability_2_a_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_a_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_2_b columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey2b()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_2_b_low != null && raid_enemy_paramerter_data.ability_2_b_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_b_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_2_b_normal != null && raid_enemy_paramerter_data.ability_2_b_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_b_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_2_b_high != null && raid_enemy_paramerter_data.ability_2_b_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_b_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_2_c columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey2c()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_2_c_low != null && raid_enemy_paramerter_data.ability_2_c_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_c_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_2_c_normal != null && raid_enemy_paramerter_data.ability_2_c_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_c_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_2_c_high != null && raid_enemy_paramerter_data.ability_2_c_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_c_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_2_d columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey2d()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_2_d_low != null && raid_enemy_paramerter_data.ability_2_d_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_d_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_2_d_normal != null && raid_enemy_paramerter_data.ability_2_d_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_d_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_2_d_high != null && raid_enemy_paramerter_data.ability_2_d_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_d_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_2_e columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey2e()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_2_e_low != null && raid_enemy_paramerter_data.ability_2_e_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_e_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_2_e_normal != null && raid_enemy_paramerter_data.ability_2_e_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_e_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_2_e_high != null && raid_enemy_paramerter_data.ability_2_e_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_2_e_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_3_a columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey3a()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_3_a_low != null && raid_enemy_paramerter_data.ability_3_a_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_a_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_3_a_normal != null && raid_enemy_paramerter_data.ability_3_a_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_a_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_3_a_high != null && raid_enemy_paramerter_data.ability_3_a_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_a_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_3_b columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey3b()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_3_b_low != null && raid_enemy_paramerter_data.ability_3_b_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_b_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_3_b_normal != null && raid_enemy_paramerter_data.ability_3_b_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_b_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_3_b_high != null && raid_enemy_paramerter_data.ability_3_b_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_b_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_3_c columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey3c()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_3_c_low != null && raid_enemy_paramerter_data.ability_3_c_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_c_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_3_c_normal != null && raid_enemy_paramerter_data.ability_3_c_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_c_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_3_c_high != null && raid_enemy_paramerter_data.ability_3_c_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_c_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_3_d columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey3d()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_3_d_low != null && raid_enemy_paramerter_data.ability_3_d_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_d_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_3_d_normal != null && raid_enemy_paramerter_data.ability_3_d_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_d_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_3_d_high != null && raid_enemy_paramerter_data.ability_3_d_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_d_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_3_e columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey3e()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_3_e_low != null && raid_enemy_paramerter_data.ability_3_e_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_e_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_3_e_normal != null && raid_enemy_paramerter_data.ability_3_e_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_e_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_3_e_high != null && raid_enemy_paramerter_data.ability_3_e_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_3_e_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_4_a columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey4a()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_4_a_low != null && raid_enemy_paramerter_data.ability_4_a_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_a_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_4_a_normal != null && raid_enemy_paramerter_data.ability_4_a_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_a_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_4_a_high != null && raid_enemy_paramerter_data.ability_4_a_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_a_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_4_b columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey4b()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_4_b_low != null && raid_enemy_paramerter_data.ability_4_b_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_b_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_4_b_normal != null && raid_enemy_paramerter_data.ability_4_b_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_b_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_4_b_high != null && raid_enemy_paramerter_data.ability_4_b_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_b_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_4_c columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey4c()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_4_c_low != null && raid_enemy_paramerter_data.ability_4_c_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_c_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_4_c_normal != null && raid_enemy_paramerter_data.ability_4_c_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_c_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_4_c_high != null && raid_enemy_paramerter_data.ability_4_c_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_c_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_4_d columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey4d()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_4_d_low != null && raid_enemy_paramerter_data.ability_4_d_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_d_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_4_d_normal != null && raid_enemy_paramerter_data.ability_4_d_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_d_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_4_d_high != null && raid_enemy_paramerter_data.ability_4_d_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_d_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_4_e columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey4e()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_4_e_low != null && raid_enemy_paramerter_data.ability_4_e_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_e_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_4_e_normal != null && raid_enemy_paramerter_data.ability_4_e_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_e_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_4_e_high != null && raid_enemy_paramerter_data.ability_4_e_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_4_e_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_5_a columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey5a()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_5_a_low != null && raid_enemy_paramerter_data.ability_5_a_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_a_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_5_a_normal != null && raid_enemy_paramerter_data.ability_5_a_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_a_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_5_a_high != null && raid_enemy_paramerter_data.ability_5_a_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_a_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_5_b columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey5b()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_5_b_low != null && raid_enemy_paramerter_data.ability_5_b_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_b_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_5_b_normal != null && raid_enemy_paramerter_data.ability_5_b_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_b_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_5_b_high != null && raid_enemy_paramerter_data.ability_5_b_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_b_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_5_c columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey5c()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_5_c_low != null && raid_enemy_paramerter_data.ability_5_c_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_c_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_5_c_normal != null && raid_enemy_paramerter_data.ability_5_c_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_c_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_5_c_high != null && raid_enemy_paramerter_data.ability_5_c_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_c_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_5_d columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey5d()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_5_d_low != null && raid_enemy_paramerter_data.ability_5_d_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_d_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_5_d_normal != null && raid_enemy_paramerter_data.ability_5_d_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_d_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_5_d_high != null && raid_enemy_paramerter_data.ability_5_d_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_d_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the ability_5_e columns; null in the same
	/// cases.
	/// </summary>
	internal String GetAbilityPrefabKey5e()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.ability_5_e_low != null && raid_enemy_paramerter_data.ability_5_e_low != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_e_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.ability_5_e_normal != null && raid_enemy_paramerter_data.ability_5_e_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_e_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.ability_5_e_high != null && raid_enemy_paramerter_data.ability_5_e_high != "nothing")
			{
				result = raid_enemy_paramerter_data.ability_5_e_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_1 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey1()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_1_low != null && raid_enemy_paramerter_data.common_1_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_1_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_1_normal != null && raid_enemy_paramerter_data.common_1_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_1_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_1_high != null && raid_enemy_paramerter_data.common_1_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_1_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_2 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey2()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_2_low != null && raid_enemy_paramerter_data.common_2_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_2_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_2_normal != null && raid_enemy_paramerter_data.common_2_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_2_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_2_high != null && raid_enemy_paramerter_data.common_2_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_2_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_3 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey3()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_3_low != null && raid_enemy_paramerter_data.common_3_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_3_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_3_normal != null && raid_enemy_paramerter_data.common_3_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_3_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_3_high != null && raid_enemy_paramerter_data.common_3_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_3_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_4 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey4()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_4_low != null && raid_enemy_paramerter_data.common_4_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_4_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_4_normal != null && raid_enemy_paramerter_data.common_4_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_4_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_4_high != null && raid_enemy_paramerter_data.common_4_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_4_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_5 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey5()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_5_low != null && raid_enemy_paramerter_data.common_5_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_5_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_5_normal != null && raid_enemy_paramerter_data.common_5_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_5_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_5_high != null && raid_enemy_paramerter_data.common_5_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_5_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_6 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey6()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_6_low != null && raid_enemy_paramerter_data.common_6_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_6_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_6_normal != null && raid_enemy_paramerter_data.common_6_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_6_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_6_high != null && raid_enemy_paramerter_data.common_6_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_6_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_7 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey7()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_7_low != null && raid_enemy_paramerter_data.common_7_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_7_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_7_normal != null && raid_enemy_paramerter_data.common_7_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_7_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_7_high != null && raid_enemy_paramerter_data.common_7_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_7_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_8 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey8()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_8_low != null && raid_enemy_paramerter_data.common_8_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_8_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_8_normal != null && raid_enemy_paramerter_data.common_8_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_8_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_8_high != null && raid_enemy_paramerter_data.common_8_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_8_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_9 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey9()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_9_low != null && raid_enemy_paramerter_data.common_9_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_9_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_9_normal != null && raid_enemy_paramerter_data.common_9_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_9_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_9_high != null && raid_enemy_paramerter_data.common_9_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_9_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the common_10 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetCommonPrefabKey10()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.common_10_low != null && raid_enemy_paramerter_data.common_10_low != "nothing")
			{
				result = raid_enemy_paramerter_data.common_10_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.common_10_normal != null && raid_enemy_paramerter_data.common_10_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.common_10_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.common_10_high != null && raid_enemy_paramerter_data.common_10_high != "nothing")
			{
				result = raid_enemy_paramerter_data.common_10_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the chant columns; null in the same cases.
	/// </summary>
	internal String GetChantPrefabKey()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.chant_low != null && raid_enemy_paramerter_data.chant_low != "nothing")
			{
				result = raid_enemy_paramerter_data.chant_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.chant_normal != null && raid_enemy_paramerter_data.chant_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.chant_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.chant_high != null && raid_enemy_paramerter_data.chant_high != "nothing")
			{
				result = raid_enemy_paramerter_data.chant_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_1 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey1()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_1_low != null && raid_enemy_paramerter_data.final_1_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_1_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_1_normal != null && raid_enemy_paramerter_data.final_1_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_1_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_1_high != null && raid_enemy_paramerter_data.final_1_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_1_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_2 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey2()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_2_low != null && raid_enemy_paramerter_data.final_2_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_2_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_2_normal != null && raid_enemy_paramerter_data.final_2_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_2_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_2_high != null && raid_enemy_paramerter_data.final_2_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_2_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_3 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey3()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_3_low != null && raid_enemy_paramerter_data.final_3_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_3_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_3_normal != null && raid_enemy_paramerter_data.final_3_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_3_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_3_high != null && raid_enemy_paramerter_data.final_3_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_3_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_4 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey4()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_4_low != null && raid_enemy_paramerter_data.final_4_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_4_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_4_normal != null && raid_enemy_paramerter_data.final_4_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_4_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_4_high != null && raid_enemy_paramerter_data.final_4_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_4_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_5 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey5()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_5_low != null && raid_enemy_paramerter_data.final_5_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_5_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_5_normal != null && raid_enemy_paramerter_data.final_5_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_5_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_5_high != null && raid_enemy_paramerter_data.final_5_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_5_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_6 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey6()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_6_low != null && raid_enemy_paramerter_data.final_6_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_6_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_6_normal != null && raid_enemy_paramerter_data.final_6_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_6_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_6_high != null && raid_enemy_paramerter_data.final_6_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_6_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_7 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey7()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_7_low != null && raid_enemy_paramerter_data.final_7_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_7_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_7_normal != null && raid_enemy_paramerter_data.final_7_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_7_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_7_high != null && raid_enemy_paramerter_data.final_7_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_7_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_8 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey8()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_8_low != null && raid_enemy_paramerter_data.final_8_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_8_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_8_normal != null && raid_enemy_paramerter_data.final_8_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_8_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_8_high != null && raid_enemy_paramerter_data.final_8_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_8_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_9 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey9()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_9_low != null && raid_enemy_paramerter_data.final_9_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_9_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_9_normal != null && raid_enemy_paramerter_data.final_9_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_9_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_9_high != null && raid_enemy_paramerter_data.final_9_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_9_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Same quality lookup as GetAbilityPrefabKey1a over the final_10 columns; null in the same
	/// cases.
	/// </summary>
	internal String GetFinalPrefabKey10()
	{
		String result = null;
		RaidEnemyParamerterData raid_enemy_paramerter_data = RaidMissionController.Instance.raid_enemy_paramerter_data;
		SaveData instance = SaveDataManager.Instance;
		switch (instance.graphicsQuality)
		{
		case GraphicsQuality.Low:
			if (raid_enemy_paramerter_data.final_10_low != null && raid_enemy_paramerter_data.final_10_low != "nothing")
			{
				result = raid_enemy_paramerter_data.final_10_low;
			}
			break;
		case GraphicsQuality.Normal:
			if (raid_enemy_paramerter_data.final_10_normal != null && raid_enemy_paramerter_data.final_10_normal != "nothing")
			{
				result = raid_enemy_paramerter_data.final_10_normal;
			}
			break;
		case GraphicsQuality.High:
			if (raid_enemy_paramerter_data.final_10_high != null && raid_enemy_paramerter_data.final_10_high != "nothing")
			{
				result = raid_enemy_paramerter_data.final_10_high;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// Shows the enemy ability's name, only in battle, gated by the ENEMY_ABILITY_NAME_DISP
	/// constant. A value of 0 hides every name, 1 shows only calls with a non-zero type
	/// (EnemyFinalAttackAi passes 1), and any other value shows every call.
	/// </summary>
	internal void AbilityEffectNameDisp(Int32 ability_id, Int32 type = 0)
	{
		Int32 intValue = Database<GameConstantDatabase, GameConstantData>.Get("ENEMY_ABILITY_NAME_DISP").IntValue;
		if (intValue == 0)
		{
			return;
		}
		if (intValue == 1 && type == 0)
		{
			return;
		}
		if (MissionController.Instance.inBattle)
		{
			AbilityManager.Instance.ShowAbilityName(Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(ability_id).name);
		}
	}

	/// <summary>
	/// Backing field for CurrentState, written only through ChangeState.
	/// </summary>
	private EnemyCommonData.State currentState;

	/// <summary>
	/// Set on the component through Unity serialization. InitializeData writes its six slots and
	/// EnemyFinalAttackAi overwrites slot 0.
	/// </summary>
	[SerializeField]
	internal EnemyAbilityController abilityController;

	/// <summary>
	/// Null unless SetAI built a controller; Update and SetAIEnabled check it to choose between it
	/// and RAIN.
	/// </summary>
	internal AIController aiController;

	/// <summary>
	/// Set by the EnemyData loader; Die logs a kill under its id when non-null.
	/// </summary>
	internal EnemyData enemyData;

	/// <summary>
	/// Set by the raid loader; Die also logs a kill under its id when non-null.
	/// </summary>
	internal RaidEnemyData raidEnemyData;

	/// <summary>
	/// Leaders never get a kill sight from KilledOrBroken.
	/// </summary>
	internal Boolean isLeader;

	internal Boolean firstAttack;

	/// <summary>
	/// Current target. SelectFirstTargetPC on other enemies reads it to spread targets,
	/// MoveByCharaController uses it for collision, and GetTarget and GetTargetDistanceExRadius
	/// read it; EnemyFinalAttackAi forces it to the player.
	/// </summary>
	internal PlayerCharacterOnMission targetPC;

	/// <summary>
	/// Set through SetTargeted; IsTargeted does not read it.
	/// </summary>
	internal Boolean isTargetedFromPlayer;

	/// <summary>
	/// Seconds since the last attack, counted only while the battle timer runs; Start sets it to
	/// ATTACK_DELAY.
	/// </summary>
	internal Single timeAfterLastAttack;

	/// <summary>
	/// Random opening wait drawn in Start for non-raid enemies that start before battle begins.
	/// </summary>
	internal Single battleStartAttackWaitTimer;

	internal GameObject hpBar;

	internal Boolean touchedTheWall;

	/// <summary>
	/// Copied from move_around_type; the value 2 turns moveAround off and getDistance on in
	/// InitializeData.
	/// </summary>
	internal Int32 moveType;

	internal Single timeAfterStartMoving;

	internal Single timeAfterStopped;

	internal Boolean knockedUp;

	internal Boolean animationStopped;

	/// <summary>
	/// Item ids this enemy drops on death; entries equal to InvalidItemId are skipped by Die and
	/// DieDropItemShow.
	/// </summary>
	internal List<Int32> dropItemIdList = new List<Int32>();

	[SerializeField]
	internal Boolean hasBlood = true;

	/// <summary>
	/// Cleared by Die; once false, IndividualAnimationControl requests the Die clip.
	/// </summary>
	internal Boolean alive = true;

	[SerializeField]
	internal Int32 hitCount;

	internal Int32 HATE_TO_LEADER;

	internal Int32 HATE_TO_HEALER;

	internal Int32 HATE_TO_MELEE;

	internal Int32 HATE_TO_MAGIC;

	internal Int32 HATE_TO_BUFFER;

	internal Int32 HATE_TO_DEBUFFER;

	[SerializeField]
	internal Int32 numberToBreak;

	/// <summary>
	/// Base hate weight per slot 0, 1, 2, indexed like allFriends in SelectTargetPC; slot 0
	/// includes HATE_TO_LEADER.
	/// </summary>
	internal Int32[] hate = new Int32[3];

	[SerializeField]
	internal Single stepBackRate;

	[SerializeField]
	internal Single knockBackRate;

	/// <summary>
	/// Default of 2 seconds, overwritten by the EnemyData loader from move_duration.
	/// </summary>
	[SerializeField]
	internal Single movingDuration = 2f;

	[SerializeField]
	internal Single targetOffset;

	[SerializeField]
	internal Boolean stepAway;

	[SerializeField]
	internal Boolean moveAround;

	[SerializeField]
	internal Boolean getDistance;

	/// <summary>
	/// Both loaders raise it to at least ATTACK_RANGE + 1 when stepAway is set.
	/// </summary>
	[SerializeField]
	internal Single stepAwayDistance;

	[SerializeField]
	internal Single stopDuration;

	/// <summary>
	/// Breaking sight attached by StartBreakingSight and cleared by EndBreakingSight. OnDestroy
	/// destroys it, and whether it is set decides which sight timer Update advances.
	/// </summary>
	internal GameObject sight;

	/// <summary>
	/// Seconds without a sight, counted in battle while unpaused; reset after each roll in
	/// IsEnableBreakingSight and by EndBreakingSight.
	/// </summary>
	public Single breakingSightElapsedTime;

	/// <summary>
	/// Seconds the current sight has been up; reset when a sight is granted and when it ends.
	/// </summary>
	internal Single timeAfterSightShown;

	/// <summary>
	/// Duration granted to the current sight: SIGHT_TIME after a successful roll, or 5 for a forced
	/// opening sight.
	/// </summary>
	public Single breakingSightDuration;

	/// <summary>
	/// Makes IsEnableBreakingSight return true during the opening battle; EndBreakingSight clears
	/// it.
	/// </summary>
	internal Boolean forceShowBreakingSight;

	/// <summary>
	/// Accumulates while dying and untargeted, and is compared with DieAfterFadeOutStartTime in
	/// Update.
	/// </summary>
	private Single dieElapsedTime;

	/// <summary>
	/// Selects the database hate constants in InitializeData, and the highest-HP branch and cached
	/// REDUCTION in SelectTargetPC.
	/// </summary>
	private Boolean isBattleRefine = true;

	/// <summary>
	/// Latched true by EnemyFinalAttackAi so the final ability is set up only once.
	/// </summary>
	internal Boolean finalAbilitySet;

	/// <summary>
	/// Static table shared by every enemy and handed to the base class in Awake. Each entry pairs
	/// an Animator state path with a second string. Entries follow the Animation enum in order, so
	/// position must match enum value, and several enum values reuse the same state path.
	/// </summary>
	private static readonly CombatCharacterData.AnimationData[] AnimationDataArray = new CombatCharacterData.AnimationData[]
	{
		new CombatCharacterData.AnimationData("Base Layer.Idle", "idle"),
		new CombatCharacterData.AnimationData("Base Layer.Run", "run"),
		new CombatCharacterData.AnimationData("Base Layer.Normal Attack", "attack"),
		new CombatCharacterData.AnimationData("Base Layer.Damaged", "damaged"),
		new CombatCharacterData.AnimationData("Base Layer.Die", "die"),
		new CombatCharacterData.AnimationData("Base Layer.Dead", "dead"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 1", "ability1"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 2", "ability2"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 3", "ability3"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 4", "ability4"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 5", "ability5"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 1 Start", "ability1"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 1 Loop", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability 1 End", "loopend"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 2 Start", "ability2"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 2 Loop", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability 2 End", "loopend"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 3 Start", "ability3"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 3 Loop", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability 3 End", "loopend"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 4 Start", "ability4"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 4 Loop", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability 4 End", "loopend"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 5 Start", "ability5"),
		new CombatCharacterData.AnimationData("Base Layer.Ability 5 Loop", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability 5 End", "loopend"),
		new CombatCharacterData.AnimationData("Base Layer.Reload Start", "reload"),
		new CombatCharacterData.AnimationData("Base Layer.Reload Loop", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Reload End", "loopend"),
		new CombatCharacterData.AnimationData("Base Layer.Shoot Start", "shoot"),
		new CombatCharacterData.AnimationData("Base Layer.Shoot Loop", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Shoot", "loopend"),
		new CombatCharacterData.AnimationData("Base Layer.Shoot End", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.turn_l", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.New Attack 1", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.New Attack 2", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.New Attack 3", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Meteo", "ability2"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Set 1", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Idle2", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", "ability3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack5", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Transform", "ability1"),
		new CombatCharacterData.AnimationData("Base Layer.Transback", "ability5"),
		new CombatCharacterData.AnimationData("Base Layer.Chant", "chant"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Die2 L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Die", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Die2", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability1", "ability2"),
		new CombatCharacterData.AnimationData("Base Layer.Ability2", "ability4"),
		new CombatCharacterData.AnimationData("Base Layer.Start", "start"),
		new CombatCharacterData.AnimationData("Base Layer.Attack Ready 1", "attack_r1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack Ready 2", "attack_r2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Attack5", "attack5"),
		new CombatCharacterData.AnimationData("Base Layer.Attack End", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability Ready", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability End", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Beam", "beam"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability", "ability1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Attack5", "attack5"),
		new CombatCharacterData.AnimationData("Base Layer.Overheat", "overheat"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack5", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack6", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack7", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Attack8", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack9", "attack5"),
		new CombatCharacterData.AnimationData("Base Layer.Ability Ready", "ability_start"),
		new CombatCharacterData.AnimationData("Base Layer.Ability", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability End", "ability_end"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack5", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Ability1", "ability1"),
		new CombatCharacterData.AnimationData("Base Layer.Ability2", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Ability3", "ability2"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.AttackL", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Ability1", "ability1"),
		new CombatCharacterData.AnimationData("Base Layer.Ability2", "ability2"),
		new CombatCharacterData.AnimationData("Base Layer.Ability2L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Ability1", "ability1"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack1 E", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", "attack1_2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2 E", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", "attack1_3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack7", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Attack8", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack10", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack11", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack12", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Attack13", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack14", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Die L", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack1", "attack1"),
		new CombatCharacterData.AnimationData("Base Layer.Attack2", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack3", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Attack4", "attack2"),
		new CombatCharacterData.AnimationData("Base Layer.Attack5", "attack4"),
		new CombatCharacterData.AnimationData("Base Layer.Attack6", "attack3"),
		new CombatCharacterData.AnimationData("Base Layer.Idle2", "idle2"),
		new CombatCharacterData.AnimationData("Base Layer.TakeOff", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Landing", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Damaged2", "damaged2"),
		new CombatCharacterData.AnimationData("Base Layer.Damaged3", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.DieL", String.Empty),
		new CombatCharacterData.AnimationData("Base Layer.Die2", "die2"),
		new CombatCharacterData.AnimationData("Base Layer.DeadS", "dead"),
		new CombatCharacterData.AnimationData("Base Layer.DeadS2", "dead2")
	};

	/// <summary>
	/// Stored as a percentage (the constant × 100 or 50) and compared with a 0–99 roll in
	/// SelectTargetPC.
	/// </summary>
	private Single ATTACK_HIGHEST_HP_CHARACTER_RATIO;

	/// <summary>
	/// Set to 5, or to the LAST_ATTACK_HATE_SCALE constant under isBattleRefine, in the EnemyData
	/// loader.
	/// </summary>
	private Single LAST_ATTACK_HATE_SCALE;

	/// <summary>
	/// Factor applied to slot 0's hate while this enemy is off screen, cached from
	/// OUT_OF_SIGHT_HATE_REDUCTION.
	/// </summary>
	private Single REDUCTION;

	/// <summary>
	/// Seconds of untargeted death before fading starts.
	/// </summary>
	private readonly Single DieAfterFadeOutStartTime = 1f;

	/// <summary>
	/// Fade length passed to StartFadeOut.
	/// </summary>
	private readonly Single DieAfterFadeOutTime = 1f;

	/// <summary>
	/// Attack type last returned by EnemyNormalAi, 9999 when none was drawn; it decides which slot
	/// the next draw leaves out.
	/// </summary>
	internal Int32 last_attack;

	internal GameObject miyuuEffect;

	/// <summary>
	/// Only the value 1 lets PlayFlyLoopAnimationForce act.
	/// </summary>
	internal Int32 dragon_fly;
}
