/*
 * Manages an enemy's abilities across six index-aligned slots in ABILITY_ID_SETS,
 * ABILITY_PREFERENCES and ABILITIES. SetAbilities builds the Ability objects and UseAbilityOrNot
 * rolls whether to act. SelectAbility picks a slot weighted by preference and stores it in
 * preparedAbility, then Invoke starts its cool-down and spawns its effect. While the base reports
 * preparing, Update turns prepareTime into a progress ratio that drives three staged charge
 * effects; MakeEffect resets that staging afterwards.
 */
using System;
using UnityEngine;

using BattleTable;

class EnemyAbilityController : AbilityController
{
	[SerializeField]
	internal EnemyCommonData thisEnemy;
	[SerializeField]
	internal int ABILITY_DEPENDENCY;
	internal Ability preparedAbility;
	internal float preparedRatio = 0.0f;
	internal float startPreparedTime = 0.0f;
	internal int[] ABILITY_PREFERENCES = new int[6];
	internal int[] ABILITY_ID_SETS = new int[6];
	internal Ability[] ABILITIES = new Ability[6];

	internal int prepareStep = 0;
	internal bool lastEffects = false;
	internal bool startPrepared = false;
	internal GameObject prepareEffect = null;
	[SerializeField]
	internal Vector3 prepareEffectOffset = Vector3.zero;
	[SerializeField]
	internal Vector3 prepareUpEffectOffset = Vector3.zero;

	/// <summary>
	/// Set by AbilityCoolDown and counted down in Update while the battle timer runs.
	/// </summary>
	internal bool interval;
	internal float ability_interval;

	[SerializeField]
	internal float effectScale = 1.0f;

	internal override void Start()
	{
		base.Start();
	}

	internal override void Update()
	{
		base.Update();
		if(preparing && MissionController.Instance.IsBattleTimerEnable())
		{
			if(!startPrepared)
			{
				// The first prepareTime seen is kept as the full duration. With a start of 3 and a
				// current value of 1.5, the ratio is (3 − 1.5) / 3 = 0.5.
				startPreparedTime = prepareTime;
				startPrepared = true;
			}
			preparedRatio = (startPreparedTime - prepareTime)/ startPreparedTime;
			SetPrepareEffects(preparedRatio);
		}
		if(interval && MissionController.Instance.IsBattleTimerEnable())
		{
			// The countdown pauses whenever the battle timer is disabled.
			ability_interval -= Time.deltaTime;
			if(ability_interval <= 0.0f)
			{
				interval = false;
			}
		}

	}

	internal override void OnDestroy()
	{
		if(ABILITIES != null)
		{
			for(int value = 0; value < ABILITIES.Length; value++)
			{
				if (ABILITIES[value] != null)
				{
					UnityEngine.Object.Destroy (ABILITIES[value].gameObject);
					ABILITIES [value] = null;
				}
			}
		}

		if(preparedAbility != null)
		{
			UnityEngine.Object.Destroy(preparedAbility.gameObject);
			preparedAbility = null;
		}
	}

	internal override void SetAbilities(bool isPlayer = false)
	{
		int count = ABILITY_ID_SETS.Length;
		for(int i = 0; i < count; i++)
		{
			int abilityId = ABILITY_ID_SETS[i];
			// Slots whose id is 0 stay null. Each built Ability is a child of this object at its
			// local origin and carries the enemy's attribute.
			if(abilityId != 0)
			{
				EnemyAbilityData characterAbilityData = Database<EnemyAbilityDatabase, EnemyAbilityData>.Get(abilityId);

				GameObject gameObject = new GameObject();
				Ability ability = gameObject.AddComponent<Ability>();
				ability.SetAbilityData(characterAbilityData, thisEnemy.attribute);
				ability.onMission = true;
				ABILITIES[i] = ability;
				ability.gameObject.transform.parent = base.gameObject.transform;
				ability.gameObject.transform.localPosition = UnityEngine.Vector3.zero;
			}
		}

	}

	private void SetPrepareEffects(float nowRatio)
	{
		// At most one stage advances per call. Stage 1 fires at any ratio above 0, stage 2 above
		// 0.33 and stage 3 above 0.66. Each stage replaces the previous numbered effect, and after
		// stage 3 lastEffects stops further stages.
		if(nowRatio > prepareStep * 0.33f && lastEffects == false)
		{
			prepareStep++;
			if(prepareEffect != null)
				UnityEngine.Object.Destroy(prepareEffect);
			prepareEffect = Utility.Instantiate(thisEnemy.GetComponent<CombatCharacterData>().targetPivot.gameObject, Resources.Load("Mission/System/AbilityEffect/common_effect/co_enability0" + prepareStep.ToString()) as GameObject, Vector3.zero, Quaternion.identity);
			// Scale grows from 0.6 to 1.0 with progress; a ratio of 0.5 gives 0.8 × effectScale.
			prepareEffect.transform.localScale = new Vector3(1.0f,1.0f,1.0f) * (.6f + nowRatio *.4f) * effectScale;
			prepareEffect.transform.localPosition = prepareEffectOffset;
			// The up effect is not kept in a field, so initPrepareEffects does not remove it.
			var upEffect = Utility.Instantiate(thisEnemy.GetComponent<CombatCharacterData>().targetPivot.gameObject, Resources.Load("Mission/System/AbilityEffect/common_effect/co_enability_up") as GameObject, Vector3.zero, Quaternion.identity);
			upEffect.transform.localScale = thisEnemy.transform.localScale * effectScale;
			upEffect.transform.localPosition = prepareUpEffectOffset;
		}
		if(prepareStep == 3)
		{
			lastEffects = true;
		}
	}

	/// <summary>
	/// Clears the staging so the next preparation starts again at stage 1 with a freshly captured
	/// duration.
	/// </summary>
	internal void initPrepareEffects()
	{
		if(prepareEffect != null)
			UnityEngine.Object.Destroy(prepareEffect);
		prepareStep = 0;
		startPreparedTime = 0;
		prepareTime = 0;
		lastEffects = false;
		startPrepared = false;
	}

	internal bool UseAbilityOrNot()
	{
		if (IsSilence ()) {
			return false;
		}
		int roll = UnityEngine.Random.Range(0, 100);
		if(roll < ABILITY_DEPENDENCY)
		{
			return true;
		}
		return false;
	}

	internal bool IsSilence()
	{
		return thisEnemy.IsEnableDebuff(BattleDebuffType.Silence);
	}

	internal virtual Ability SelectAbility()
	{
		// An empty slot 0 returns null without checking the other slots.
		if(ABILITIES[0] ==  null)
			return null;
		int i = 0;
		int count = ABILITY_PREFERENCES.Length;
		int totalPreference = 0;

		// An eligible slot is filled and available, and is not blocked by silence; silence only
		// excludes abilities whose silence_enable is set. The target distance must also lie within
		// the slot's inclusive min/max range.
		float dis = thisEnemy.GetTargetDistanceExRadius();
		for(; i < count; i++)
		{
			if(ABILITIES[i] != null && ABILITIES[i].available)
			{
				if(!IsSilence() || !ABILITIES[i].silence_enable)
				{
					if(ABILITIES [i].selectionMinDistance <= dis && dis <= ABILITIES [i].selectionMaxDistance)
						totalPreference += ABILITY_PREFERENCES [i];
				}
			}
		}
		if(totalPreference == 0)
			return null;
		// Walks the slots in the same order and picks the first eligible slot whose running weight
		// reaches the roll. With weights 2 and 3, the total is 5: rolls 0–2 pick the first slot
		// and rolls 3–4 the second.
		int roll = UnityEngine.Random.Range(0, totalPreference);
		i = 0;
		totalPreference = 0;
		for(; i < count; i++)
		{
			if(ABILITIES[i] != null && ABILITIES[i].available)
			{
				if(!IsSilence() || !ABILITIES[i].silence_enable)
				{
					if(ABILITIES [i].selectionMinDistance <= dis && dis <= ABILITIES [i].selectionMaxDistance)
					{
						totalPreference += ABILITY_PREFERENCES [i];
						if(roll <= totalPreference)
						{
							preparedAbility = ABILITIES[i];
							return preparedAbility;
						}
					}
				}
			}
		}
		return null;
	}

	internal float GetShortestCoolDownTime()
	{
		// Returns the smallest COOL_TIME among filled slots, or 0 when slot 0 is empty.
		float result = 0f;
		if(ABILITIES[0] ==  null)
			return result;
		for(int i = 0; i < ABILITIES.Length; i++)
		{
			if(ABILITIES[i] != null)
			{
				if(result == 0.0f || result > ABILITIES[i].COOL_TIME)
				{
					result = ABILITIES[i].COOL_TIME;
				}
			}
		}
		return result;
	}

	internal Ability GetAbilityFromID(int n)
	{
		if(ABILITIES[0] ==  null)
			return null;
		if(n > ABILITY_PREFERENCES.Length)
		{
			n = ABILITY_PREFERENCES.Length;
		}
		int i = 0;
		int count = ABILITY_PREFERENCES.Length;
		int totalPreference = 0;
		for(; i < count; i++)
		{
			if(ABILITIES[i] != null)
				totalPreference += ABILITY_PREFERENCES[i];
		}
		i = 0;
		totalPreference = 0;
		// Picks the first slot whose running weight total reaches n, counting empty slots too, and
		// stores it in preparedAbility. With weights 10 and 20, n = 15 gives slot 1.
		for(; i < count; i++)
		{
			totalPreference += ABILITY_PREFERENCES[i];
			if(n <= totalPreference)
			{
				preparedAbility = ABILITIES[i];
				return ABILITIES[i];
			}
		}
		preparedAbility = ABILITIES[i];
		return ABILITIES[i];
	}

	internal override void Invoke()
	{
		// Preparation flags are cleared before the target check, so a cancelled invoke also leaves
		// preparation off.
		magic = false;
		prepareTime = 0f;
		preparing = false;
		// Cancels when the enemy has no target, or when the ability target's HP is below zero.
		if(thisEnemy.targetPC == null || (abilityTarget != null && abilityTarget.HP < 0f))
		{
			Cancel();
			return;
		}
		thisEnemy.timeAfterLastAttack = 0f;
		AbilityCoolDown();
		MakeEffect(preparedAbility);
	}

	internal void AbilityCoolDown()
	{
		if(preparedAbility != null)
		{
			// The interval only runs when it is positive. The ability is marked unavailable, which
			// keeps SelectAbility from choosing it.
			ability_interval = preparedAbility.ABILITY_INTERVAL;
			if(ability_interval > 0.0f)
			{
				interval = true;
			}
			preparedAbility.available = false;
			preparedAbility.coolDownNow = true;
		}
	}

	internal override void MakeEffect(Ability ability)
	{
		// The effect component is found by name, so ability id 5400220 attaches
		// AbilityEffect_5400220.
		string text = "AbilityEffect_" + ability.abilityID.ToString();
		this.effect = new GameObject(text);
		this.effect.transform.parent = thisEnemy.transform;
		this.abilityEffectSubstance = (this.effect.AddComponent(text) as AbilityEffect);
		Debug.Log("<color=cyan>" +this.abilityEffectSubstance + "</color>");
		this.abilityEffectSubstance.StartEffect(this, ability, this.thisEnemy, this.abilityTarget);
		// Staging is reset only after the effect has started.
		initPrepareEffects();
	}
}
