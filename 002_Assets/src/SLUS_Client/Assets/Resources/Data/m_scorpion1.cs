using UnityEngine;

/// <summary>
/// 敵：スコーピオン。アビリティ（1203110_scorpion、1203130_scorpion）が足の当たり位置とミサイルの発射口を使う
/// </summary>
internal class m_scorpion1 : EnemyCommonData
{
	/// <summary> 右前足・左前足の当たり位置 </summary>
	[SerializeField]
	internal Transform transformRightFrontFootHit;
	[SerializeField]
	internal Transform transformLeftFrontFootHit;

	/// <summary> ミサイルの発射口（右・左・尻尾） </summary>
	[SerializeField]
	internal Transform transformRightMissileMuzzle;
	[SerializeField]
	internal Transform transformLeftMissileMuzzle;
	[SerializeField]
	internal Transform transformTailMissileMuzzle;
}
