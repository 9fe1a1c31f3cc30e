/*
 * Holds one combat character's base stats and derives the effective values that combat code reads,
 * such as attack, defense, accuracy, avoidance, resistances, movement speed, attack delay,
 * cooldown speed and limit-charge gains. Base stats are filled from a BattleParameterCharacter or
 * SummonedNpcData record, and HP is kept in a guarded property. Each getter starts from a stored
 * stat and applies percentage modifiers for whichever buffs and debuffs the sibling
 * CombatCharacterData reports as active. Tuning ratios come from the GameConstantDatabase by key.
 * Awake must run before any getter, since every buff check goes through thisCharacter, and Start
 * decides the enemy flag and the debug invincibility that the HP setter and Update rely on.
 */
using UnityEngine;

internal class CombatAttributes : MonoBehaviour
{
	internal int LEVEL;

	internal Job JOB_ID;

	internal int JOB_LEVEL;

	private float _HP;

	[SerializeField]
	internal float HP
	{
		get
		{
			return _HP;
		}
		set
		{
			_HP = value;
			// Any positive fraction below one is raised to 1, so a living character never holds
			// less than 1 HP. For example, 0.4 becomes 1, while 0 and negative values are kept as
			// they are unless invincibility applies below.
			if( _HP < 1 && _HP > 0 )
			{
				_HP = 1;
			}

			// Under debug invincibility, a hit that would drop HP to 0 or below leaves the
			// character at 1 instead. Update then refills HP to the maximum.
			if( debug_invincible )
			{
				if( _HP <= 0 )
				{
					_HP = 1;
				}
			}
		}
	}

	[SerializeField]
	internal int HP_MAX = 0; 
	[SerializeField]
	internal LimitBreak limitBreak;

	/// <summary>
	/// Nothing in this class reads or writes this value. It is only read or written by other code.
	/// </summary>
	internal float LIMIT_CHARGE = 0;
	[SerializeField]
	internal int LIMIT_CHARGE_RATE_BY_DAMAGE = 0;
	[SerializeField]
	internal int LIMIT_CHARGE_RATE_BY_HIT = 0;

	[SerializeField]
	internal int ATTACK_POWER = 0;
	[SerializeField]
	internal float ATTACK_RANGE = 0;
	[SerializeField]
	internal float ATTACK_DELAY = 0;
	[SerializeField]
	internal float SIGHT_TIME_NEXT = 0;
	[SerializeField]
	internal float SIGHT_TIME = 0;
	[SerializeField]
	internal int SIGHT_PREFERENCE = 0;
	[SerializeField]
	internal int KILLSIGHT_APPEAR_HP = 0;
	[SerializeField]
	internal int KILLSIGHT_PREFERENCE = 0;
	[SerializeField]
	internal int ATTACK_ACCURACY = 0;
	[SerializeField]
	internal float CRITICAL_RATE = 0;
	[SerializeField]
	internal float CRITICAL_BONUS = 0;
	[SerializeField]
	internal int ATTACK_AVOIDANCE = 0;

	[SerializeField]
	internal int SHOCK = 0;
	[SerializeField]
	internal int PENETRATION = 0;
	[SerializeField]
	internal int CUT = 0;
	[SerializeField]
	internal int MAGIC_ATTACK_POWER = 0;
	[SerializeField]
	internal int FIRE = 0;
	[SerializeField]
	internal int ICE = 0;
	[SerializeField]
	internal int THUNDER = 0;
	[SerializeField]
	internal int WIND = 0;
	[SerializeField]
	internal int LIGHT = 0;
	[SerializeField]
	internal int DARK = 0;

	[SerializeField]
	internal int DEFENSE_POWER = 0;
	[SerializeField]
	internal int SHOCK_RESISTANCE = 0;
	[SerializeField]
	internal int PENETRATION_RESISTANCE = 0;
	[SerializeField]
	internal int CUT_RESISTANCE = 0;
	[SerializeField]
	internal int STR = 0;
	[SerializeField]
	internal int VIT = 0;
	[SerializeField]
	internal int DEX = 0;
	[SerializeField]
	internal int AGI = 0;
	[SerializeField]
	internal int INT = 0;
	[SerializeField]
	internal int MND = 0;

	[SerializeField]
	internal int MAGIC_DEFENSE = 0;
	[SerializeField]
	internal int FIRE_RESISTANCE = 0;
	[SerializeField]
	internal int ICE_RESISTANCE = 0;
	[SerializeField]
	internal int THUNDER_RESISTANCE = 0;
	[SerializeField]
	internal int WIND_RESISTANCE = 0;
	[SerializeField]
	internal int LIGHT_RESISTANCE = 0;
	[SerializeField]
	internal int DARK_RESISTANCE = 0;

	[SerializeField]
	internal int[] DEBUFF_RESISTANCE = new int[20];

	[SerializeField]
	internal int MOVE_SPEED = 0;

	/// <summary>
	/// Selects the base accuracy and limit-charge factor for non-enemy characters. Weapon
	/// categories other than the three listed get neither bonus.
	/// </summary>
	internal WeaponCategory weaponCategory = WeaponCategory.Sword;

	/// <summary>
	/// Found in Awake and required by nearly every getter, because all buff and debuff queries are
	/// made through it.
	/// </summary>
	internal CombatCharacterData thisCharacter = null;

	/// <summary>
	/// Set in Start when the object also carries an EnemyCommonData component. GetAttackAccuracy
	/// then uses the enemy base accuracy instead of the weapon-based one.
	/// </summary>
	internal bool enemyFlag = false;

	/// <summary>
	/// When true, the HP setter never lets HP fall to 0 or below, and Update refills HP after
	/// damage.
	/// </summary>
	internal bool debug_invincible = false;

	/// <summary>
	/// Counts seconds while a debug-invincible character sits below full HP. It resets once HP is
	/// full again or is zero.
	/// </summary>
	float debug_hpRecoverTimer = 0;

	internal float reflect_damage = 0;

	//--------------------------------------------------------------//
	#region MonoBehaviour methods
	void Awake()
	{
		// Caches the sibling component once, so later getters do not search for it every frame.
		thisCharacter = GetComponent<CombatCharacterData>();
	}

	// Use this for initialization
	void Start()
	{
		// Looks up the scene's debug settings object, whose invincibility switches are read just
		// below.
		DebugMissionData debugMissionData = UnityEngine.Object.FindObjectOfType( typeof( DebugMissionData ) ) as DebugMissionData;

		EnemyCommonData tmpEnemy = GetComponent<EnemyCommonData>();
		if( tmpEnemy != null )
		{
			enemyFlag = true;
			// Debug invincibility applies only in standalone mode and never in raid missions.
			// Enemies and players each have their own switch.
			if( MissionController.Instance.standAloneMode && debugMissionData.enemiesInvincible && !MissionController.Instance.raidMission ) debug_invincible = true;
		}
		else
		{
			if( MissionController.Instance.standAloneMode && debugMissionData.playersInvincible && !MissionController.Instance.raidMission ) debug_invincible = true;
		}
		// Starts the character at full HP. Because this runs after invincibility is decided, the
		// setter already sees the final flag.
		HP = HP_MAX;
	}

	// Update is called once per frame
	void Update()
	{
		if( debug_invincible )
		{
			// A debug-invincible character that has taken damage but is not at zero accumulates
			// time, and after one second it is refilled to HP_MAX in a single step.
			if( HP < HP_MAX && HP > 0 )
			{
				debug_hpRecoverTimer += Time.deltaTime;
				if( debug_hpRecoverTimer >= 1.0f )
				{
					HP = HP_MAX;
				}
			}
			else
			{
				// At full HP, or at zero, the timer is cleared so the next damage starts a fresh
				// one-second wait.
				debug_hpRecoverTimer = 0;
			}
		}
	}
	#endregion
	//--------------------------------------------------------------//
	#region public mothods
	internal void CopyUserData( BattleParameterCharacter battleParams )
	{

		// Maximum HP is taken from hp_plus, and current HP is reset to it through the setter, so
		// the fractional and invincibility rules apply.
		HP_MAX = battleParams.hp_plus;
		HP = HP_MAX;
		ATTACK_POWER = battleParams.attack;

		SHOCK = battleParams.shock;
		PENETRATION = battleParams.penetration;
		CUT = battleParams.cut;
		ATTACK_ACCURACY = battleParams.accuracy;
		// Friends get their attack delay scaled by a constant ratio. For example, with
		// attack_delay 2.0 and a ratio of 1.5, ATTACK_DELAY becomes 3.0. Everyone else uses the
		// raw value.
		if( thisCharacter.IsFriend() )
		{
			ATTACK_DELAY = battleParams.attack_delay * Database<GameConstantDatabase, GameConstantData>.Get( "FRIEND_ATTACK_DELAY_RATIO" ).FloatValue;
		}
		else
		{
			ATTACK_DELAY = battleParams.attack_delay;
		}

		ATTACK_RANGE = battleParams.attack_distance;
		CRITICAL_RATE = battleParams.critical_rate;
		CRITICAL_BONUS = battleParams.crit_bonus_rate;

		MAGIC_ATTACK_POWER = battleParams.magic_attack;
		FIRE = battleParams.fire;
		ICE = battleParams.ice;
		THUNDER = battleParams.thunder;
		WIND = battleParams.wind;
		LIGHT = battleParams.light;
		DARK = battleParams.dark;

		DEFENSE_POWER = battleParams.defense;
		ATTACK_AVOIDANCE = battleParams.dodge;

		SHOCK_RESISTANCE = battleParams.shock_resistance;
		PENETRATION_RESISTANCE = battleParams.penetration_resistance;
		CUT_RESISTANCE = battleParams.cut_resistance;

		MAGIC_DEFENSE = battleParams.magic_defense;
		FIRE_RESISTANCE = battleParams.fire_resistance;
		ICE_RESISTANCE = battleParams.ice_resistance;
		THUNDER_RESISTANCE = battleParams.thunder_resistance;
		WIND_RESISTANCE = battleParams.wind_resistance;
		LIGHT_RESISTANCE = battleParams.light_resistance;
		DARK_RESISTANCE = battleParams.dark_resistance;

		STR = battleParams.strength;
		DEX = battleParams.dexterity;
		AGI = battleParams.agility;
		VIT = battleParams.vitality;
		INT = battleParams.intelligence;
		MND = battleParams.mind;
	}

	internal void CopySummonedNpcData( SummonedNpcData data )
	{
		// Unlike CopyUserData, this does not write SHOCK, PENETRATION, CUT or ATTACK_RANGE, so
		// those fields keep whatever values they held before.
		HP_MAX = data.hp;
		HP = HP_MAX;
		ATTACK_POWER = data.attack;
		
		ATTACK_ACCURACY = data.accuracy;
		ATTACK_DELAY = data.attack_delay;
		CRITICAL_RATE = data.critical_rate;
		CRITICAL_BONUS = data.crit_bonus_rate;

		MAGIC_ATTACK_POWER = data.magic_attack;
		FIRE = data.fire;
		ICE = data.ice;
		THUNDER = data.thunder;
		WIND = data.wind;
		LIGHT = data.light;
		DARK = data.dark;

		DEFENSE_POWER = data.defense;
		ATTACK_AVOIDANCE = data.dodge;

		SHOCK_RESISTANCE = data.shock_resistance;
		PENETRATION_RESISTANCE = data.penetration_resistance;
		CUT_RESISTANCE = data.cut_resistance;

		MAGIC_DEFENSE = data.magic_defense;
		FIRE_RESISTANCE = data.fire_resistance;
		ICE_RESISTANCE = data.ice_resistance;
		THUNDER_RESISTANCE = data.thunder_resistance;
		WIND_RESISTANCE = data.wind_resistance;
		LIGHT_RESISTANCE = data.light_resistance;
		DARK_RESISTANCE = data.dark_resistance;

		STR = data.strength;
		DEX = data.dexterity;
		AGI = data.agility;
		VIT = data.vitality;
		INT = data.intelligence;
		MND = data.mind;
	}


	internal void Reset()
	{
		// Restores full HP through the setter. No other stat is touched.
		HP = HP_MAX;
	}

	internal float GetAttackPower()
	{
		float retVal = ATTACK_POWER;
		// A zero attack stat is treated as 1, so the multipliers below always have a nonzero base.
		if( retVal == 0 ) retVal = 1.0f;
		// Each active buff multiplies the running total by (100 + Intensity)/100, so the buffs
		// compound. For example, 100 attack with Berserk 30 gives 130, and adding DarkAvenger 20
		// gives 156.
		if( thisCharacter.IsEnableBuff( BattleBuffType.Berserk ) )
		{
			Berserk berserk = thisCharacter.GetEnableBuff( BattleBuffType.Berserk ) as Berserk;
			retVal = retVal * ( 100 + berserk.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.DarkAvenger ) )
		{
			DarkAvenger darkAvenger = thisCharacter.GetEnableBuff( BattleBuffType.DarkAvenger ) as DarkAvenger;
			retVal = retVal * ( 100 + darkAvenger.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.SoulEater ) )
		{
			SoulEater soulEater = thisCharacter.GetEnableBuff( BattleBuffType.SoulEater ) as SoulEater;
			retVal = retVal * ( 100 + soulEater.Intensity ) / 100.0f;
		}
		return retVal;
	}

	internal float GetDefensePower()
	{
		float retVal = DEFENSE_POWER;
		// A zero defense is treated as 1 before the modifiers are applied.
		if( retVal == 0 ) retVal = 1.0f;
		// Berserk and LastResort lower defense by their intensity in percent, while Protect,
		// Benediction, the Guard buffs and the Cover buffs raise it. All of them compound. For
		// example, 200 defense with Berserk 20 gives 160, and adding Protect 25 gives 200.
		if( thisCharacter.IsEnableBuff( BattleBuffType.Berserk ) )
		{
			Berserk berserk = thisCharacter.GetEnableBuff( BattleBuffType.Berserk ) as Berserk;
			retVal = retVal * ( 100 - berserk.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.LastResort ) )
		{
			LastResort lastResort = thisCharacter.GetEnableBuff( BattleBuffType.LastResort ) as LastResort;
			retVal = retVal * ( 100 - lastResort.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.Protect ) )
		{
			Protect protect = thisCharacter.GetEnableBuff( BattleBuffType.Protect ) as Protect;
			retVal = retVal * ( 100 + protect.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.LimitBreakBenediction ) )
		{
			Benediction benediction = thisCharacter.GetEnableBuff( BattleBuffType.LimitBreakBenediction ) as Benediction;
			retVal = retVal * ( 100 + benediction.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.Guard ) )
		{
			Guard guard = thisCharacter.GetEnableBuff( BattleBuffType.Guard ) as Guard;
			retVal = retVal * ( 100 + guard.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.GuardNoEffect ) )
		{
			GuardNoEffect guard = thisCharacter.GetEnableBuff( BattleBuffType.GuardNoEffect ) as GuardNoEffect;
			retVal = retVal * ( 100 + guard.Intensity ) / 100.0f;
		}

		// A KnockedUp debuff cuts the running defense to 80 percent.
		if( thisCharacter.IsEnableDebuff( BattleDebuffType.KnockedUp ) )
		{
			retVal *= 0.8f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.RaidJobCover ) )
		{
			Cover cover = thisCharacter.GetEnableBuff( BattleBuffType.RaidJobCover ) as Cover;
			retVal = retVal * ( 100 + cover.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.RaidJobCover_FromAnotherPlayer ) )
		{
			Cover_FromAnotherPlayer cover_fromAnotherPlayer = thisCharacter.GetEnableBuff( BattleBuffType.RaidJobCover_FromAnotherPlayer ) as Cover_FromAnotherPlayer;
			retVal = retVal * ( 100 + cover_fromAnotherPlayer.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.Concentration ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "DEFENSE_UP_RATIO_IN_CONCENTRATION" ).FloatValue;
		}

		if( thisCharacter.IsEnableBuff( BattleBuffType.RevivalBuff ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "CONTINUE_BUFF_DEFENSE_UP_RATIO" ).FloatValue;
		}
		
		// A reduction can bring the total to exactly 0, for example Berserk at intensity 100. In
		// that case it is set back to 1, which keeps defense nonzero for the code that consumes
		// it.
		if( retVal == 0 ) retVal = 1.0f;

		return retVal;
	}

	internal float GetMagicAttackPower()
	{
		float retVal = MAGIC_ATTACK_POWER;
		// Only the zero-to-one substitution is applied here, with no buff or debuff modifiers.
		if( retVal == 0 ) retVal = 1.0f;
		return retVal;
	}

	internal float GetMagicDefense()
	{
		float retVal = MAGIC_DEFENSE;
		// Uses the same compounding scheme as GetDefensePower but with its own set of buffs,
		// including Shell and the concentration and revival constants for magic defense. Unlike
		// GetDefensePower, there is no zero check at the end.
		if( retVal == 0 ) retVal = 1.0f;

		if( thisCharacter.IsEnableBuff( BattleBuffType.Guard ) )
		{
			Guard guard = thisCharacter.GetEnableBuff( BattleBuffType.Guard ) as Guard;
			retVal = retVal * ( 100 + guard.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.GuardNoEffect ) )
		{
			GuardNoEffect guard = thisCharacter.GetEnableBuff( BattleBuffType.GuardNoEffect ) as GuardNoEffect;
			retVal = retVal * ( 100 + guard.Intensity ) / 100.0f;
		}

		if( thisCharacter.IsEnableDebuff( BattleDebuffType.KnockedUp ) )
		{
			retVal *= 0.8f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.Shell ) )
		{
			Shell shell = thisCharacter.GetEnableBuff( BattleBuffType.Shell ) as Shell;
			retVal = retVal * ( 100 + shell.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.RaidJobCover ) )
		{
			Cover cover = thisCharacter.GetEnableBuff( BattleBuffType.RaidJobCover ) as Cover;
			retVal = retVal * ( 100 + cover.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.RaidJobCover_FromAnotherPlayer ) )
		{
			Cover_FromAnotherPlayer cover_fromAnotherPlayer = thisCharacter.GetEnableBuff( BattleBuffType.RaidJobCover_FromAnotherPlayer ) as Cover_FromAnotherPlayer;
			retVal = retVal * ( 100 + cover_fromAnotherPlayer.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.Concentration ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "MAGIC_DEFENSE_UP_IN_CONCENTRATION" ).FloatValue;
		}

		if( thisCharacter.IsEnableBuff( BattleBuffType.RevivalBuff ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "CONTINUE_BUFF_MAGIC_DEFENSE_UP_RATIO" ).FloatValue;
		}

		return retVal;
	}

	internal float GetAttackAccuracy()
	{
		// Starts from the accuracy stat plus DEX, then adds a flat base accuracy from the constant
		// table that depends on whether this is an enemy or on the player's weapon.
		float retVal = ATTACK_ACCURACY + DEX;

		if( !enemyFlag )
		{
			switch( this.weaponCategory )
			{
			case WeaponCategory.Sword:
			{
				retVal += Database<GameConstantDatabase, GameConstantData>.Get( "SWORD_BASE_ACCURACY" ).IntValue;
				break;
			}
			case WeaponCategory.Spear:
			{
				retVal += Database<GameConstantDatabase, GameConstantData>.Get( "SPEAR_BASE_ACCURACY" ).IntValue;
				break;
			}
			case WeaponCategory.MagicalGun:
			{
				retVal += Database<GameConstantDatabase, GameConstantData>.Get( "MAGIC_GUN_BASE_ACCURACY" ).IntValue;
				break;
			}
			}
		}
		else
		{
			retVal += Database<GameConstantDatabase, GameConstantData>.Get( "ENEMY_BASE_ACCURACY" ).IntValue;
		}


		// Blind reduces the total accuracy after the base bonus is added. For example, 80 with
		// Blind 25 gives 60.
		if( thisCharacter.IsEnableDebuff( BattleDebuffType.Blind ) )
		{
			Blind blind = thisCharacter.GetEnableDebuff( BattleDebuffType.Blind ) as Blind;
			retVal = retVal * ( 100 - blind.Intensity ) / 100.0f;
		}

		// Only an exact zero is replaced by 1. A negative total is returned unchanged.
		if( retVal == 0 ) retVal = 1.0f;

		return retVal;
	}

	internal float GetCriticalRate()
	{
		// Zero is returned as zero here. LastResort raises the rate by its intensity in percent,
		// for example 10 with LastResort 50 gives 15.
		float retVal = CRITICAL_RATE;
		if( thisCharacter.IsEnableBuff( BattleBuffType.LastResort ) )
		{
			LastResort lastResort = thisCharacter.GetEnableBuff( BattleBuffType.LastResort ) as LastResort;
			retVal = retVal * ( 100 + lastResort.Intensity ) / 100.0f;
		}
		
		return retVal;
	}

	internal float GetAvoidance()
	{
		// Avoidance is the dodge stat plus AGI.
		float retVal = ATTACK_AVOIDANCE + AGI;
		if( thisCharacter.IsEnableBuff( BattleBuffType.PerfectDodge ) )
		{
			// PerfectDodge replaces the base with 100, but the LastResort, Blink and revival
			// modifiers below still scale it. For example, 100 with LastResort 20 gives 80.
			retVal = 100;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.LastResort ) )
		{
			LastResort lastResort = thisCharacter.GetEnableBuff( BattleBuffType.LastResort ) as LastResort;
			retVal = retVal * ( 100 - lastResort.Intensity ) / 100.0f;
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.Blink ) )
		{
			Blink blink = thisCharacter.GetEnableBuff( BattleBuffType.Blink ) as Blink;
			retVal = retVal * ( 100 + blink.Intensity ) / 100.0f;
		}

		if( thisCharacter.IsEnableBuff( BattleBuffType.RevivalBuff ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "CONTINUE_BUFF_DODGE_UP_RATIO" ).FloatValue;
		}

		if( retVal == 0 ) retVal = 1.0f;
		return retVal;
	}

	internal int GetElementResistance( AbilityElement element )
	{
		// Each element returns its stored resistance. Fire, ice and thunder also add their Bar
		// buff's intensity as a flat amount, for example 10 plus Barfire 15 gives 25. Any element
		// not listed returns 0.
		int retVal = 0;
		switch( element )
		{
		case AbilityElement.Fire:
		{
			retVal = FIRE_RESISTANCE;
			if( thisCharacter.IsEnableBuff( BattleBuffType.Barfire ) )
			{
				Barfire barfire = thisCharacter.GetEnableBuff( BattleBuffType.Barfire ) as Barfire;
				retVal += barfire.Intensity;
			}
			break;
		}
		case AbilityElement.Ice:
		{
			retVal = ICE_RESISTANCE;
			if( thisCharacter.IsEnableBuff( BattleBuffType.Barblizzard ) )
			{
				Barblizzard barblizzard = thisCharacter.GetEnableBuff( BattleBuffType.Barblizzard ) as Barblizzard;
				retVal += barblizzard.Intensity;
			}
			break;
		}
		case AbilityElement.Thunder:
		{
			retVal = THUNDER_RESISTANCE;
			if( thisCharacter.IsEnableBuff( BattleBuffType.Barthunder ) )
			{
				Barthunder barthunder = thisCharacter.GetEnableBuff( BattleBuffType.Barthunder ) as Barthunder;
				retVal += barthunder.Intensity;
			}
			break;
		}
		case AbilityElement.Wind:
		{
			retVal = WIND_RESISTANCE;
			break;
		}
		case AbilityElement.Light:
		{
			retVal = LIGHT_RESISTANCE;
			break;
		}
		case AbilityElement.Dark:
		{
			retVal = DARK_RESISTANCE;
			break;
		}
		
		case AbilityElement.Cut:
		{
			retVal = CUT_RESISTANCE;
			break;
		}
		case AbilityElement.Penetration:
		{
			retVal = PENETRATION_RESISTANCE;
			break;
		}
		case AbilityElement.Shock:
		{
			retVal = SHOCK_RESISTANCE;
			break;
		}
		}

		return retVal;
	}

	internal float GetElementDebuffRevision( AbilityElement element )
	{
		// This is a damage multiplier, 1 by default. An element's matching debuff raises it to
		// (100 + Intensity)/100, so Burn 20 gives 1.2 for fire.
		float retVal = 1.0f;

		switch( element )
		{
		case AbilityElement.Fire:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Burn ) )
			{
				Burn burn = thisCharacter.GetEnableDebuff( BattleDebuffType.Burn ) as Burn;
				retVal = (100 + burn.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Ice:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Frost ) )
			{
				Frost frost = thisCharacter.GetEnableDebuff( BattleDebuffType.Frost ) as Frost;
				retVal = (100 + frost.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Thunder:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Shock ) )
			{
				Shock shock = thisCharacter.GetEnableDebuff( BattleDebuffType.Shock ) as Shock;
				retVal = (100 + shock.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Wind:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Choke ) )
			{
				Choke choke = thisCharacter.GetEnableDebuff( BattleDebuffType.Choke ) as Choke;
				retVal = (100 + choke.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Light:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Dia ) )
			{
				Dia dia = thisCharacter.GetEnableDebuff( BattleDebuffType.Dia ) as Dia;
				retVal = (100 + dia.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Dark:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Bio ) )
			{
				Bio bio = thisCharacter.GetEnableDebuff( BattleDebuffType.Bio ) as Bio;
				retVal = (100 + bio.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Cut:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Scission ) )
			{
				Scission scission = thisCharacter.GetEnableDebuff( BattleDebuffType.Scission ) as Scission;
				retVal = (100 + scission.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Penetration:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Transfixion ) )
			{
				Transfixion transfixion = thisCharacter.GetEnableDebuff( BattleDebuffType.Transfixion ) as Transfixion;
				retVal = (100 + transfixion.Intensity) / 100.0f;
			}
			break;
		}
		case AbilityElement.Shock:
		{
			if( thisCharacter.IsEnableDebuff( BattleDebuffType.Impulsion ) )
			{
				Impulsion impulsion = thisCharacter.GetEnableDebuff( BattleDebuffType.Impulsion ) as Impulsion;
				retVal = (100 + impulsion.Intensity) / 100.0f;
			}
			break;
		}
		}
		return retVal;
	}

	internal float GetCutDebuffRevision()
	{
		// Gives the same value as the Cut case of GetElementDebuffRevision.
		float retVal = 1.0f;

		if( thisCharacter.IsEnableDebuff( BattleDebuffType.Scission ) )
		{
			Scission scission = thisCharacter.GetEnableDebuff( BattleDebuffType.Scission ) as Scission;
			retVal = (100 + scission.Intensity) / 100.0f;
		}
		return retVal;
	}

	internal float GetPenetrationDebuffRevision()
	{
		// Gives the same value as the Penetration case of GetElementDebuffRevision.
		float retVal = 1.0f;

		if( thisCharacter.IsEnableDebuff( BattleDebuffType.Transfixion ) )
		{
			Transfixion transfixion = thisCharacter.GetEnableDebuff( BattleDebuffType.Transfixion ) as Transfixion;
			retVal = (100 + transfixion.Intensity) / 100.0f;
		}
		return retVal;
	}

	internal float GetShockDebuffRevision()
	{
		// Gives the same value as the Shock case of GetElementDebuffRevision.
		float retVal = 1.0f;

		if( thisCharacter.IsEnableDebuff( BattleDebuffType.Impulsion ) )
		{
			Impulsion impulsion = thisCharacter.GetEnableDebuff( BattleDebuffType.Impulsion ) as Impulsion;
			retVal = (100 + impulsion.Intensity) / 100.0f;
		}
		return retVal;
	}

	internal float GetHasteSpeed()
	{
		// Haste only counts while a battle is in progress. Outside battle the multiplier stays at
		// 1, and Haste 50 inside battle gives 1.5.
		if( thisCharacter.IsEnableBuff( BattleBuffType.Haste ) && MissionController.Instance.inBattle )
		{
			Haste haste = thisCharacter.GetEnableBuff( BattleBuffType.Haste ) as Haste;
			return (100 + haste.Intensity) / 100.0f;
		}
		return 1;
	}

	internal float GetSlowSpeed()
	{
		// Slow applies only in battle and gives (100 - Intensity)/100, so Slow 40 gives 0.6 and
		// Slow 95 would give 0.05 before the lower bound below.
		if( thisCharacter.IsEnableDebuff( BattleDebuffType.Slow ) && MissionController.Instance.inBattle )
		{
			Slow slow = thisCharacter.GetEnableDebuff( BattleDebuffType.Slow ) as Slow;
			float value = (100 - slow.Intensity) / 100.0f;

			//最低でも0.1倍までは遅くならなくしておく
			if( value < 0.1f )
			{
				value = 0.1f;
			}

			return value;
		}
		return 1;
	}

	internal int GetMoveSpeed()
	{
		int retVal = MOVE_SPEED;
		// Freeze, Bind, or a KnockedUp component that reports completed each stop movement
		// outright, and the speed modifiers are skipped.
		if( thisCharacter.IsEnableDebuff( BattleDebuffType.Freeze ) )
		{
			return 0;
		}

		if( thisCharacter.IsEnableDebuff( BattleDebuffType.Bind ) )
		{
			return 0;
		}

		KnockedUp knockedUp = GetComponent<KnockedUp>();
		if( knockedUp != null && knockedUp.completed )
		{
			return 0;
		}

		// The slow multiplier is applied first, truncating to an integer, and haste is applied
		// only if some speed remains. For example, MOVE_SPEED 5 with Slow 50 gives 2, and Haste 50
		// then gives 3.
		retVal = (int)( retVal * GetSlowSpeed() );
		if( retVal > 0 )
		{
			retVal = (int)( retVal * GetHasteSpeed() );
		}
		// A negative stored speed is clamped to zero.
		if( retVal < 0 ) retVal = 0;
		return retVal;
	}

	internal float GetAttackDelay()
	{
		float retVal = ATTACK_DELAY;
		// Dividing by the speed multipliers lengthens the delay under Slow and shortens it under
		// Haste. For example, a delay of 2 with Slow 50 gives 4, and Haste 100 brings it back to
		// 2.
		retVal /= GetSlowSpeed();
		retVal /= GetHasteSpeed();

		if( thisCharacter.IsEnableBuff( BattleBuffType.DarkAvenger ) )
		{
			DarkAvenger darkAvenger = thisCharacter.GetEnableBuff( BattleBuffType.DarkAvenger ) as DarkAvenger;
			// DarkAvenger shortens the delay by its intensity in percent.
			retVal = retVal * ( 100 - darkAvenger.Intensity ) / 100.0f;
		}

		if( thisCharacter.IsEnableBuff( BattleBuffType.RevivalBuff ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "CONTINUE_BUFF_ATTACK_SPEED_RATIO" ).FloatValue;
		}

		if( thisCharacter.IsEnableBuff( BattleBuffType.ChargeAttack ) )
		{
			// This path requires a PlayerCharacterOnMission with an ability slot on the same
			// object. It searches the auto-ability slot for the first ability whose abilityID is
			// 7201.
			PlayerCharacterOnMission pCharOnMission = thisCharacter.GetComponent<PlayerCharacterOnMission>();

			Ability chargeAbility = null;
			foreach( Ability ability in pCharOnMission.ability.autoAbilitySlot )
			{
				if( ability.abilityID == 7201 )
				{
					chargeAbility = ability;
					break;
				}
			}
			if( chargeAbility != null && chargeAbility.VARIABLE_1 > 0 )
			{
				// A positive VARIABLE_1 on that ability lengthens the delay by that many percent,
				// for example 2.0 with 50 gives 3.0.
				retVal = retVal * ( 100 + chargeAbility.VARIABLE_1 ) / 100.0f;
			}
		}

		return retVal;
	}

	internal float GetAbilityCoolDownSpeed()
	{
		// The base rate comes from the constant table, using the concentration value only when the
		// Concentration buff is present and reports itself enabled, and the melee-style value in
		// every other case.
		float retVal = 1;

		if( thisCharacter.IsEnableBuff( BattleBuffType.Concentration ) )
		{
			Concentration concentration = thisCharacter.GetEnableBuff( BattleBuffType.Concentration ) as Concentration;
			if( concentration.IsEnableConcentration() )
			{
				retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "COOLDOWN_SPEED_IN_CONCENTRATION" ).FloatValue;
			}
			else
			{
				retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "COOLDOWN_SPEED_IN_MELEE_STYLE" ).FloatValue;
			}
		}
		else
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "COOLDOWN_SPEED_IN_MELEE_STYLE" ).FloatValue;
		}

		if( thisCharacter.IsEnableBuff( BattleBuffType.RaidJobManafont ) )
		{
			// Manafont's rate is skipped only for a player while the mission is in the ability
			// state of a raid. In every other case the rate replaces the value chosen above
			// instead of multiplying it.
			if( !thisCharacter.IsPlayer() || MissionController.Instance.nowState != MissionController.playState.ability || !MissionController.Instance.raidMission )
			{
				Manafont manafont = thisCharacter.GetEnableBuff( BattleBuffType.RaidJobManafont ) as Manafont;
				if( thisCharacter.IsEnableBuff( BattleBuffType.RaidJobManafont_FromAnotherPlayer ) )
				{
					Manafont_FromAnotherPlayer manafont_fromAnotherPlayer = thisCharacter.GetEnableBuff( BattleBuffType.RaidJobManafont_FromAnotherPlayer ) as Manafont_FromAnotherPlayer;
					// When both Manafont buffs are active, their intensities are summed and scaled
					// by 0.75. For example, 100 and 100 give 200 × 75 / 10000 = 1.5.
					retVal = 1 * ( manafont.Intensity + manafont_fromAnotherPlayer.Intensity ) * 75.0f / 100.0f / 100.0f;
				}
				else
				{
					retVal = 1 * ( manafont.Intensity ) / 100.0f;
				}
			}
		}
		else if( thisCharacter.IsEnableBuff( BattleBuffType.RaidJobManafont_FromAnotherPlayer ) )
		{
			if( !thisCharacter.IsPlayer() || MissionController.Instance.nowState != MissionController.playState.ability || !MissionController.Instance.raidMission )
			{
				Manafont_FromAnotherPlayer manafont_fromAnotherPlayer = thisCharacter.GetEnableBuff( BattleBuffType.RaidJobManafont_FromAnotherPlayer ) as Manafont_FromAnotherPlayer;
				retVal = 1 * ( manafont_fromAnotherPlayer.Intensity ) / 100.0f;
			}
		}

		// Slow and Haste scale the cooldown rate directly, so a slower character recovers
		// abilities more slowly.
		retVal *= GetSlowSpeed();
		retVal *= GetHasteSpeed();

		if( thisCharacter.IsEnableBuff( BattleBuffType.RevivalBuff ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "CONTINUE_BUFF_COOLDOWN_RATIO" ).FloatValue;
		}
		
		//リミブレ：魔導の才
		if( thisCharacter.IsEnableBuff( BattleBuffType.LimitBreakChainSpell ) )
		{
			// Multiplies the final rate a hundredfold, after every other modifier.
			retVal *= 100;
		}

		//タミットA：ファストキャスト
		if( thisCharacter.IsEnableBuff( BattleBuffType.Ace_FastCast ) )
		{
			// A further tenfold multiplier. It stacks with the one above, so both buffs together
			// give a thousandfold rate.
			retVal *= 10;
		}

		return retVal;
	}

	internal float GetLimitChargeAmountByHit()
	{
		// The per-hit charge is a base constant times the weapon factor. Weapon categories other
		// than the three listed keep the base unchanged, and Concentration then scales the result
		// again.
		float retVal = Database<GameConstantDatabase, GameConstantData>.Get( "LIMIT_CHARGE_AMOUNT_BY_HIT" ).FloatValue;
		switch( this.weaponCategory )
		{
		case WeaponCategory.Sword:
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "SWORD_LIMIT_CHARGE_FACTOR" ).FloatValue;
			break;
		}
		case WeaponCategory.Spear:
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "SPEAR_LIMIT_CHARGE_FACTOR" ).FloatValue;
			break;
		}
		case WeaponCategory.MagicalGun:
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "MAGIC_GUN_LIMIT_CHARGE_FACTOR" ).FloatValue;
			break;
		}
		}
		if( thisCharacter.IsEnableBuff( BattleBuffType.Concentration ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "LIMIT_CHARGE_IN_CONCENTRATION" ).FloatValue;
		}

		return retVal;
	}

	internal float GetLimitChargeAmountByDamage()
	{
		// Charge from damage ignores the weapon and is scaled only by Concentration.
		float retVal = Database<GameConstantDatabase, GameConstantData>.Get( "LIMIT_CHARGE_AMOUNT_BY_DAMAGE" ).FloatValue;
		if( thisCharacter.IsEnableBuff( BattleBuffType.Concentration ) )
		{
			retVal *= Database<GameConstantDatabase, GameConstantData>.Get( "LIMIT_CHARGE_IN_CONCENTRATION" ).FloatValue;
		}
		return retVal;
	}

	internal void ShowAttackGuarded()
	{
	}

	internal void ShowBackAttackSucceeded()
	{
	}
	#endregion

}	// CombatAttributes
