/// <summary>
/// 例)ヒットエフェクトあり用アビリティエフェクトクラス.
/// </summary>
internal class AbilityEffect_5101452 : AbilityEffect_5100121 {

	//! コンストラクタ.
	public AbilityEffect_5101452() {
	}
}
