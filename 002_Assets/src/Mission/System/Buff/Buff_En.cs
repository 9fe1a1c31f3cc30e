using UnityEngine;

/// <summary>
/// エン系バフ（通常攻撃に属性の追加ダメージ）の基底。追加ダメージは Damage が Intensity から計算し、
/// 当たったときのエフェクトとSEをこのバフが持つ。
/// </summary>
internal class Buff_En : Buff
{
	/// <summary> 追加ダメージが当たったときのエフェクト </summary>
	internal GameObject AttackHitEffectPrefab;

	/// <summary> 追加ダメージが当たったときのSE </summary>
	internal string attackHitSE = string.Empty;

	protected override void OnAttach()
	{
		string name = buffType.GetName();
		AttackHitEffectPrefab = Resources.Load("Mission/System/AbilityEffect/common_effect/" + name) as GameObject;
		attackHitSE = "COMBAT_" + name.ToUpper();
	}

	/// <summary>
	/// 当たったときのSEを鳴らす
	/// </summary>
	internal void PlayAttackHitSE(GameObject target)
	{
		if (!string.IsNullOrEmpty(attackHitSE))
		{
			SoundUtility.PlaySE(target, attackHitSE);
		}
	}
}
