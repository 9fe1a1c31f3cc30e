using UnityEngine;

/// <summary>
/// オートアビリティ（装備するだけで効くアビリティ）の基底。AbilityController が "AutoAbility_" + ID の名前で付け、
/// InitAutoAbility でアビリティを渡す。最初のフレームで StartAutoAbility が呼ばれ、以後 IsStarted。
/// 派生は StartAutoAbility か Update で、条件に合えばバフを掛け（AttachAutoAbilityBuff）、外れたら外す。
/// </summary>
internal class AutoAbility : MonoBehaviour
{
	/// <summary> このオートアビリティ </summary>
	internal Ability theAbility;

	/// <summary> 持ち主 </summary>
	protected CombatCharacterData character;

	/// <summary> 持ち主のパラメータ </summary>
	protected CombatAttributes attribute;

	private bool isStarted;

	/// <summary> このオートアビリティが掛けたバフ </summary>
	private BattleBuffType autoAbilityBuffType = BattleBuffType.None;

	/// <summary> 始まったか </summary>
	protected bool IsStarted
	{
		get { return isStarted; }
	}

	/// <summary>
	/// 初期化：アビリティと持ち主を覚える
	/// </summary>
	internal void InitAutoAbility(Ability ability)
	{
		theAbility = ability;
		if (ability != null && ability.abilityOwner != null)
		{
			character = ability.abilityOwner;
		}
		else
		{
			character = GetComponent<CombatCharacterData>();
		}
		if (character != null)
		{
			attribute = character.attribute;
		}
	}

	internal virtual void Start()
	{
		if (!isStarted && theAbility != null && character != null)
		{
			StartAutoAbility();
		}
	}

	/// <summary>
	/// 効果の開始
	/// </summary>
	protected virtual void StartAutoAbility()
	{
		isStarted = true;
	}

	internal virtual void Update()
	{
	}

	/// <summary>
	/// オートアビリティのバフを掛ける（効果時間は無期限）
	/// </summary>
	protected void AttachAutoAbilityBuff(BattleBuffType buffType, int intensity)
	{
		if (character != null)
		{
			character.AttachBuff(buffType, intensity, 0f);
			autoAbilityBuffType = buffType;
		}
	}

	/// <summary>
	/// オートアビリティのバフが効いているか
	/// </summary>
	protected bool IsEnableAutoAbilityBuff()
	{
		return character != null && autoAbilityBuffType != BattleBuffType.None && character.IsEnableBuff(autoAbilityBuffType);
	}

	/// <summary>
	/// オートアビリティのバフを外す
	/// </summary>
	protected void DetachAutoAbilityBuff()
	{
		if (character != null && autoAbilityBuffType != BattleBuffType.None)
		{
			character.DetachBuff(autoAbilityBuffType);
		}
		autoAbilityBuffType = BattleBuffType.None;
	}
}
