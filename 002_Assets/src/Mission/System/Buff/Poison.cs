using UnityEngine;

/// <summary>
/// 毒：効果中、一定間隔で Intensity に応じた毒ダメージ（Damage.MeleePoisonDamage）
/// </summary>
internal class Poison : Debuff
{
	/// <summary> ダメージの間隔（秒） </summary>
	internal const float DAMAGE_INTERVAL = 1.0f;

	private float damageTimer;

	protected override void OnAttach()
	{
		damageTimer = 0f;
	}

	protected override void OnUpdate(float deltaTime)
	{
		damageTimer += deltaTime;
		while (damageTimer >= DAMAGE_INTERVAL)
		{
			damageTimer -= DAMAGE_INTERVAL;
			if (owner.attribute != null && !owner.IsDead())
			{
				Damage.MeleePoisonDamage(owner.attribute, Intensity, 0f);
			}
		}
	}
}
