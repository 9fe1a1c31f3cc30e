using UnityEngine;

/// <summary>
/// リミットブレイクのゲージ. 通常攻撃が当たる/受けると溜まる.
/// </summary>
internal class LimitBreak : MonoBehaviour
{
	internal const float GAUGE_MAX = 100f;
	[SerializeField] internal float chargeByHit = 2f;			// 通常攻撃が当たった時
	[SerializeField] internal float chargeByMeleeDamage = 4f;	// 通常攻撃を受けた時
	internal float gauge;

	internal void ChargeByHit()
	{
		Charge(chargeByHit);
	}

	internal void ChargeByMeleeDamage()
	{
		Charge(chargeByMeleeDamage);
	}

	private void Charge(float amount)
	{
		gauge = Mathf.Min(GAUGE_MAX, gauge + amount);
	}

	internal bool canBreakLimit()
	{
		return gauge >= GAUGE_MAX;
	}

	// リミットブレイクを使う（ゲージが空になる）
	internal void BreakLimit()
	{
		gauge = 0f;
	}
}
