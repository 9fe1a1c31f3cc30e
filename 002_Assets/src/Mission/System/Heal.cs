using UnityEngine;

/// <summary>
/// HPの回復（Damage の対）。回復量を HP_MAX までHPに足し、回復の数字を出す。倒れているキャラクターは回復しない。
/// </summary>
internal static class Heal
{
	/// <summary>
	/// 回復アビリティ：回復量はアビリティの INTENSITY（回復量）
	/// </summary>
	internal static int MeleeAbilityHeal(Ability ability, CombatAttributes user, CombatAttributes target)
	{
		if (ability == null)
		{
			return 0;
		}
		return HealBySpecifiedValue(target, ability.INTENSITY);
	}

	/// <summary>
	/// 味方への回復（全体回復の一人分）
	/// </summary>
	internal static int HealAnother(CombatAttributes user, CombatAttributes target, Ability ability)
	{
		return MeleeAbilityHeal(ability, user, target);
	}

	/// <summary>
	/// 全回復
	/// </summary>
	internal static int HealCompletely(CombatAttributes target)
	{
		if (target == null)
		{
			return 0;
		}
		return HealBySpecifiedValue(target, Mathf.CeilToInt(target.HP_MAX - target.HP));
	}

	/// <summary>
	/// 指定値の回復。実際に回復した量を返す
	/// </summary>
	internal static int HealBySpecifiedValue(CombatAttributes target, int healHP)
	{
		if (target == null || target.HP <= 0f || healHP <= 0)
		{
			return 0;
		}
		int healed = Mathf.Min(healHP, Mathf.CeilToInt(target.HP_MAX - target.HP));
		if (healed < 0)
		{
			healed = 0;
		}
		target.HP = Mathf.Min(target.HP + healHP, (float)target.HP_MAX);
		if (target.thisCharacter != null)
		{
			target.StartCoroutine(Damage.ShowDamage(target.thisCharacter, healHP, 0f, true, false, false, false));
		}
		return healed;
	}
}
