using UnityEngine;

/// <summary>
/// リジェネ：効果中、一定間隔で Intensity だけHPを回復する
/// </summary>
internal class Regen : Buff
{
	/// <summary> 回復の間隔（秒） </summary>
	internal const float HEAL_INTERVAL = 1.0f;

	private float healTimer;

	protected override void OnAttach()
	{
		healTimer = 0f;
	}

	protected override void OnUpdate(float deltaTime)
	{
		healTimer += deltaTime;
		while (healTimer >= HEAL_INTERVAL)
		{
			healTimer -= HEAL_INTERVAL;
			if (owner.attribute != null && !owner.IsDead())
			{
				Heal.HealBySpecifiedValue(owner.attribute, Intensity);
			}
		}
	}
}
