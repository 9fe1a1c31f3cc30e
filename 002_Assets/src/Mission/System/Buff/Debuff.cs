/// <summary>
/// デバフ（掛かった側に不利な状態）の基底。共通の部分（効果時間・掛け直し・終了）は BattleStatusEffect。
/// </summary>
internal class Debuff : BattleStatusEffect
{
	/// <summary> 種類 </summary>
	internal BattleDebuffType debuffType = BattleDebuffType.None;

	/// <summary>
	/// 付与（CharacterBuffManagerから）
	/// </summary>
	internal void Attach(CombatCharacterData owner, BattleDebuffType debuffType, int intensity, float duration)
	{
		this.debuffType = debuffType;
		Attach(owner, intensity, duration);
	}

	protected override void DetachFromOwner()
	{
		owner.DetachDebuff(debuffType);
	}
}
