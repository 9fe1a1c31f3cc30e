/// <summary>
/// バフ（味方に掛かる有利な状態）の基底。共通の部分（効果時間・掛け直し・終了）は BattleStatusEffect。
/// </summary>
internal class Buff : BattleStatusEffect
{
	/// <summary> 種類 </summary>
	internal BattleBuffType buffType = BattleBuffType.None;

	/// <summary>
	/// 付与（CharacterBuffManagerから）
	/// </summary>
	internal void Attach(CombatCharacterData owner, BattleBuffType buffType, int intensity, float duration)
	{
		this.buffType = buffType;
		Attach(owner, intensity, duration);
	}

	protected override void DetachFromOwner()
	{
		owner.DetachBuff(buffType);
	}
}
