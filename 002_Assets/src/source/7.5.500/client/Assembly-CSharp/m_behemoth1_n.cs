using UnityEngine;

/// <summary>
/// 敵：ベヒーモス。アビリティ（AbilityEffect_5400430）が両手のエフェクト位置を使う
/// </summary>
internal class m_behemoth1_n : EnemyCommonData
{
	[SerializeField]
	internal Transform transformEffRightHand;

	[SerializeField]
	internal Transform transformEffLeftHand;
}
