using UnityEngine;

/// <summary>
/// 敵：旧式アーマー。射撃アビリティ（AbilityEffect_2300310）が発射炎・弾・爆発のプレハブを使う
/// </summary>
internal class m_old_armor1 : EnemyCommonData
{
	[SerializeField]
	internal GameObject muzzleFirePrefab;

	[SerializeField]
	internal GameObject bulletPrefab;

	[SerializeField]
	internal GameObject explosionPrefab;
}
